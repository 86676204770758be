using System;
using System.Drawing;
using System.Windows.Forms;

namespace C2Controls
{
	/// <summary>
	/// Text field. Text the user commits (Enter, leaving the control) raises ValueChanged with the
	/// string; not accepted, the old text comes back. SetText raises nothing.
	/// </summary>
	public class EvdariaTextBox : System.Windows.Forms.UserControl
	{
		public event ValueChangedEventHandler ValueChanged = null;

		private TextBox m_TextBox;
		private ToolTip m_ToolTip;
		private string m_ToolTipText;
		private string m_Text = "";

		public EvdariaTextBox()
		{
			m_TextBox = new TextBox();
			m_TextBox.Dock = DockStyle.Fill;
			m_ToolTip = new ToolTip();
			this.Controls.Add(m_TextBox);
			this.Size = new Size(100, 20);
		}

		public string ToolTipText
		{
			get { return m_ToolTipText; }
			set
			{
				m_ToolTipText = value;
				m_ToolTip.SetToolTip(m_TextBox, value);
			}
		}

		public string GetText()
		{
			return m_Text;
		}

		public void SetText(string txt)
		{
			m_Text = txt;
			m_TextBox.Text = txt;
		}

		private void Commit()
		{
			string txt = m_TextBox.Text;
			if (txt == m_Text)
				return;
			ValueChangedEventArgs e = new ValueChangedEventArgs(txt);
			ValueChangedEventHandler handler = ValueChanged;
			if (handler == null)
				e.Accepted = true;
			else
				handler(this, e);
			if (e.Accepted)
				m_Text = txt;
			else
				m_TextBox.Text = m_Text;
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

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_ToolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
