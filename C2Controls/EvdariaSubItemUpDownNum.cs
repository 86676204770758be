using System;
using System.Windows.Forms;

using LidorSystems.IntegralUI.Lists;

namespace C2Controls
{
	/// <summary>
	/// Cell holding a whole number edited with an EvdariaNumUpDown. toText gives the text in the
	/// spinner, toText2 (if given) the text of the cell.
	/// </summary>
	public class EvdariaSubItemUpDownNum : EvdariaSubItemWithControl
	{
		private int m_Number;
		private int m_Min;
		private int m_Max;
		private EvdariaNumUpDown.DecToTextConvertor m_ToText;
		private EvdariaNumUpDown.DecToTextConvertor m_ToText2;

		public EvdariaSubItemUpDownNum(TreeListViewNode parent, int value, int min, int max, int width, string toolTip)
			: this(parent, value, min, max, width, toolTip, null, null)
		{
		}

		public EvdariaSubItemUpDownNum(TreeListViewNode parent, int value, int min, int max, int width, string toolTip,
			EvdariaNumUpDown.DecToTextConvertor toText)
			: this(parent, value, min, max, width, toolTip, toText, null)
		{
		}

		public EvdariaSubItemUpDownNum(TreeListViewNode parent, int value, int min, int max, int width, string toolTip,
			EvdariaNumUpDown.DecToTextConvertor toText, EvdariaNumUpDown.DecToTextConvertor toText2)
		{
			m_Min = min;
			m_Max = max;
			m_ToolTip = toolTip;
			m_ToText = toText;
			m_ToText2 = toText2;
			Number = value;
		}

		/// <summary>
		/// Setting it raises no ValueChanged and shows the text anew.
		/// </summary>
		public int Number
		{
			get { return m_Number; }
			set
			{
				m_Number = value;
				UpdateText();
			}
		}

		protected override void UpdateText()
		{
			string txt = "";
			EvdariaNumUpDown.DecToTextConvertor conv = (m_ToText2 != null) ? m_ToText2 : m_ToText;
			if (conv == null || !conv(m_Number, ref txt))
				txt = m_Number.ToString();
			Text = txt;
		}

		protected override EvdariaInputControl CreateEditor()
		{
			EvdariaNumUpDown nud = new EvdariaNumUpDown();
			nud.Init(1, 1, false, m_Min, m_Max, m_Number, 0, m_ToText, m_ToText2, m_ToolTip);
			return nud;
		}

		protected override void TakeValue(object editorValue)
		{
			Number = Decimal.ToInt32((decimal)editorValue);
		}
	}
}
