using System;
using System.Drawing;
using System.Windows.Forms;

namespace C2Controls
{
	/// <summary>
	/// Drop-down list of values shown by their texts. A selection by the user (picked, or left in
	/// the box on Enter or when it loses the focus) raises ValueChanged with the item's value; not
	/// accepted, the previous selection comes back. SetSelection raises nothing.
	/// </summary>
	public class EvdariaComboBox : EvdariaInputControl
	{
		private ComboBox m_ComboBox;
		private object[] m_Values = new object[0];
		private int m_SelIndex = -1;

		public EvdariaComboBox()
		{
			m_ComboBox = new ComboBox();
			m_ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			m_ComboBox.SelectionChangeCommitted += new EventHandler(OnSelectionChangeCommitted);
			Host(m_ComboBox, 121, 21);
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

		/// <summary>
		/// Proposes a choice still pending: Mono raises SelectionChangeCommitted for mouse picks only.
		/// </summary>
		public override void Commit()
		{
			OnSelectionChangeCommitted(this, EventArgs.Empty);
		}

		private void OnSelectionChangeCommitted(object sender, EventArgs e)
		{
			int idx = m_ComboBox.SelectedIndex;
			if (idx < 0 || idx == m_SelIndex)
				return;
			if (Propose(m_Values[idx]))
				m_SelIndex = idx;
			else
				m_ComboBox.SelectedIndex = m_SelIndex;
		}
	}
}
