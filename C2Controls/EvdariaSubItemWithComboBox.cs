using System;
using System.Windows.Forms;

using LidorSystems.IntegralUI.Lists;

namespace C2Controls
{
	/// <summary>
	/// Cell choosing one of a list of values, shown by their texts; edits with an EvdariaComboBox.
	/// </summary>
	public class EvdariaSubItemWithComboBox : EvdariaSubItemWithControl
	{
		private object[] m_Values = new object[0];
		private string[] m_Texts = new string[0];
		private int m_Selected = -1;

		public EvdariaSubItemWithComboBox()
		{
		}

		/// <summary>
		/// values and texts are paired by index; the editor takes the width of the column.
		/// </summary>
		protected void Init(TreeListViewNode parent, object[] values, string[] texts, object initValue, int width, string toolTip)
		{
			m_ToolTip = toolTip;
			SetNewList(values, texts, initValue);
		}

		/// <summary>
		/// The value selected, null if none. Setting it raises no ValueChanged.
		/// </summary>
		public object SelectedObject
		{
			get { return (m_Selected >= 0) ? m_Values[m_Selected] : null; }
			set
			{
				m_Selected = Array.IndexOf(m_Values, value);
				Text = (m_Selected >= 0) ? m_Texts[m_Selected] : "";
			}
		}

		public void SetNewList(object[] values, string[] texts, object keepSelection)
		{
			m_Values = values;
			m_Texts = texts;
			SelectedObject = keepSelection;
		}

		protected override EvdariaInputControl CreateEditor()
		{
			EvdariaComboBox combo = new EvdariaComboBox();
			combo.Init(m_Values, m_Texts, SelectedObject, m_ToolTip);
			return combo;
		}

		protected override void TakeValue(object editorValue)
		{
			SelectedObject = editorValue;
		}
	}
}
