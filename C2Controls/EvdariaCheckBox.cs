using System;
using System.Drawing;
using System.Windows.Forms;

namespace C2Controls
{
	/// <summary>
	/// Check box with its label. A click by the user raises ValueChanged with the new state as a
	/// bool; not accepted, the box keeps its state. Setting Checked raises nothing.
	/// </summary>
	public class EvdariaCheckBox : EvdariaInputControl
	{
		private CheckBox m_CheckBox;

		public EvdariaCheckBox()
		{
			m_CheckBox = new CheckBox();
			m_CheckBox.AutoCheck = false;
			m_CheckBox.Click += new EventHandler(OnCheckBoxClick);
			Host(m_CheckBox, 133, 17);
		}

		public bool Checked
		{
			get { return m_CheckBox.Checked; }
			set { m_CheckBox.Checked = value; }
		}

		public string LabelText
		{
			get { return m_CheckBox.Text; }
			set { m_CheckBox.Text = value; }
		}

		private void OnCheckBoxClick(object sender, EventArgs e)
		{
			bool newState = !m_CheckBox.Checked;
			if (Propose(newState))
				m_CheckBox.Checked = newState;
		}
	}
}
