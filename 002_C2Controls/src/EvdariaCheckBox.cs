using System;
using System.Drawing;
using System.Windows.Forms;

namespace C2Controls
{
	/// <summary>
	/// Check box with its label. A click by the user raises ValueChanged with the new state as a
	/// bool; not accepted, the box keeps its state. Setting Checked raises nothing.
	/// </summary>
	public class EvdariaCheckBox : System.Windows.Forms.UserControl
	{
		public event ValueChangedEventHandler ValueChanged = null;

		private CheckBox m_CheckBox;
		private ToolTip m_ToolTip;
		private string m_ToolTipText;

		public EvdariaCheckBox()
		{
			m_CheckBox = new CheckBox();
			m_CheckBox.AutoCheck = false;
			m_CheckBox.Dock = DockStyle.Fill;
			m_CheckBox.Click += new EventHandler(OnCheckBoxClick);
			m_ToolTip = new ToolTip();
			this.Controls.Add(m_CheckBox);
			this.Size = new Size(133, 17);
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

		public string ToolTipText
		{
			get { return m_ToolTipText; }
			set
			{
				m_ToolTipText = value;
				m_ToolTip.SetToolTip(m_CheckBox, value);
			}
		}

		private void OnCheckBoxClick(object sender, EventArgs e)
		{
			bool newState = !m_CheckBox.Checked;
			ValueChangedEventArgs args = new ValueChangedEventArgs(newState);
			ValueChangedEventHandler handler = ValueChanged;
			if (handler == null)
				args.Accepted = true;
			else
				handler(this, args);
			if (args.Accepted)
				m_CheckBox.Checked = newState;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_ToolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
