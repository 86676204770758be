using System;
using System.Drawing;
using System.Windows.Forms;

namespace C2Controls
{
	/// <summary>
	/// Text field. Text the user commits (Enter, leaving the control) raises ValueChanged with the
	/// string; not accepted, the old text comes back. SetText raises nothing.
	/// </summary>
	public class EvdariaTextBox : EvdariaInputControl
	{
		private TextBox m_TextBox;
		private string m_Text = "";

		public EvdariaTextBox()
		{
			m_TextBox = new TextBox();
			Host(m_TextBox, 100, 20);
		}

		public int MaxLength
		{
			get { return m_TextBox.MaxLength; }
			set { m_TextBox.MaxLength = value; }
		}

		public HorizontalAlignment TextAlign
		{
			get { return m_TextBox.TextAlign; }
			set { m_TextBox.TextAlign = value; }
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

		public override void Commit()
		{
			string txt = m_TextBox.Text;
			if (txt == m_Text)
				return;
			if (Propose(txt))
				m_Text = txt;
			else
				m_TextBox.Text = m_Text;
		}
	}
}
