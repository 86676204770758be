using System;

namespace C2Controls
{
	/// <summary>
	/// Carries a value the user has committed in an input control. The handler sets Accepted to
	/// keep it; left false, the control shows the old value again.
	/// </summary>
	public class ValueChangedEventArgs : EventArgs
	{
		private object m_Value;
		private bool m_Accepted;

		public ValueChangedEventArgs(object value)
		{
			m_Value = value;
			m_Accepted = false;
		}

		public object Value
		{
			get { return m_Value; }
		}

		public bool Accepted
		{
			get { return m_Accepted; }
			set { m_Accepted = value; }
		}
	}
}
