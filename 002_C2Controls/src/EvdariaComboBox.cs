using System;
using System.Drawing;
using System.Windows.Forms;

namespace C2Controls
{
	/// <summary>
	/// Drop-down list of values shown by their texts. A selection by the user raises ValueChanged
	/// with the item's value; not accepted, the previous selection comes back. SetSelection raises
	/// nothing.
	/// </summary>
	public class EvdariaComboBox : System.Windows.Forms.UserControl
	{
		public event ValueChangedEventHandler ValueChanged = null;

		private ComboBox m_ComboBox;
		private ToolTip m_ToolTip;
		private string m_ToolTipText;
		private object[] m_Values = new object[0];
		private int m_SelIndex = -1;

		public EvdariaComboBox()
		{
			m_ComboBox = new ComboBox();
			m_ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			m_ComboBox.Dock = DockStyle.Fill;
			m_ComboBox.SelectionChangeCommitted += new EventHandler(OnSelectionChangeCommitted);
			m_ToolTip = new ToolTip();
			this.Controls.Add(m_ComboBox);
			this.Size = new Size(121, 21);
		}

		public string ToolTipText
		{
			get { return m_ToolTipText; }
			set
			{
				m_ToolTipText = value;
				m_ToolTip.SetToolTip(m_ComboBox, value);
			}
		}

		/// <summary>
		/// values and texts are paired by index.
		/// </summary>
		public void Init(object[] values, string[] texts, object initValue, string toolTip)
		{
			m_Values = values;
			m_ComboBox.Items.Clear();
			m_ComboBox.Items.AddRange(texts);
			ToolTipText = toolTip;
			SetSelection(initValue);
		}

		public void GetSelection(ref object value)
		{
			if (m_SelIndex >= 0)
				value = m_Values[m_SelIndex];
		}

		public void SetSelection(object value)
		{
			m_SelIndex = Array.IndexOf(m_Values, value);
			m_ComboBox.SelectedIndex = m_SelIndex;
		}

		private void OnSelectionChangeCommitted(object sender, EventArgs e)
		{
			int idx = m_ComboBox.SelectedIndex;
			if (idx < 0 || idx == m_SelIndex)
				return;
			ValueChangedEventArgs args = new ValueChangedEventArgs(m_Values[idx]);
			ValueChangedEventHandler handler = ValueChanged;
			if (handler == null)
				args.Accepted = true;
			else
				handler(this, args);
			if (args.Accepted)
				m_SelIndex = idx;
			else
				m_ComboBox.SelectedIndex = m_SelIndex;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_ToolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
