using System;
using System.Drawing;
using System.Windows.Forms;

namespace C2Controls
{
	/// <summary>
	/// Base of the Evdaria input controls: hosts one control, filling it, with a tool tip. A value
	/// the user commits is offered through ValueChanged and kept only if a handler sets Accepted
	/// (or none listens); values set by code raise nothing.
	/// </summary>
	public class EvdariaInputControl : System.Windows.Forms.UserControl
	{
		public event ValueChangedEventHandler ValueChanged = null;

		private Control m_Inner;
		private ToolTip m_ToolTip = new ToolTip();
		private string m_ToolTipText;

		/// <summary>
		/// Places the inner control; called from the subclass constructor.
		/// </summary>
		protected void Host(Control inner, int width, int height)
		{
			m_Inner = inner;
			inner.Dock = DockStyle.Fill;
			this.Controls.Add(inner);
			this.Size = new Size(width, height);
		}

		public string ToolTipText
		{
			get { return m_ToolTipText; }
			set
			{
				m_ToolTipText = value;
				m_ToolTip.SetToolTip(m_Inner, value);
				foreach (Control c in m_Inner.Controls)
					m_ToolTip.SetToolTip(c, value);
			}
		}

		/// <summary>
		/// Offers what the user left in the control; called on Enter and on leaving it. The
		/// default has nothing pending.
		/// </summary>
		public virtual void Commit()
		{
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Enter)
			{
				Commit();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnLeave(EventArgs e)
		{
			Commit();
			base.OnLeave(e);
		}

		/// <summary>
		/// Raises ValueChanged; true if the value is to be kept.
		/// </summary>
		protected bool Propose(object value)
		{
			ValueChangedEventArgs e = new ValueChangedEventArgs(value);
			if (ValueChanged == null)
				e.Accepted = true;
			else
				ValueChanged(this, e);
			return e.Accepted;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_ToolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
