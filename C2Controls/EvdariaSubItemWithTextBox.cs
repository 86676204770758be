using System.Windows.Forms;

using LidorSystems.IntegralUI.Lists;

namespace C2Controls
{
	/// <summary>
	/// Cell holding a text typed in a text box. A subclass converts the text (ConvertToMyType) into
	/// the value offered through ValueChanged, and chooses the texts shown.
	/// </summary>
	public class EvdariaSubItemWithTextBox : EvdariaSubItemWithControl
	{
		private string m_TextValue;
		private int m_MaxLength;
		private HorizontalAlignment m_Align;

		public string ErrorInfo
		{
			get { return m_ErrorInfo; }
			set { m_ErrorInfo = value; }
		}
		string m_ErrorInfo = null;

		/// <summary>
		/// Calls no virtual member: a subclass is not set up yet.
		/// </summary>
		public EvdariaSubItemWithTextBox(TreeListViewNode parent, string initText, int width, int maxLength,
			HorizontalAlignment align, string toolTip)
		{
			m_TextValue = initText;
			m_MaxLength = maxLength;
			m_Align = align;
			m_ToolTip = toolTip;
			Text = initText;
		}

		/// <summary>
		/// The committed text. Setting it raises no ValueChanged.
		/// </summary>
		public string TextValue
		{
			get { return m_TextValue; }
			set
			{
				m_TextValue = value;
				UpdateText();
			}
		}

		protected override void UpdateText()
		{
			Text = GetTextForSubItem();
		}

		protected virtual string GetTextForSubItem()
		{
			return m_TextValue;
		}

		protected virtual string GetTextForTextBox()
		{
			return m_TextValue;
		}

		protected virtual bool ConvertToMyType(string txt, ref object obj)
		{
			obj = txt;
			return true;
		}

		protected override EvdariaInputControl CreateEditor()
		{
			EvdariaTextBox box = new EvdariaTextBox();
			box.MaxLength = m_MaxLength;
			box.TextAlign = m_Align;
			box.SetText(GetTextForTextBox());
			box.ToolTipText = m_ToolTip;
			return box;
		}

		/// <summary>
		/// A changed text that converts is offered; accepted, it becomes TextValue.
		/// </summary>
		protected override bool ToCellValue(object editorValue, ref object value)
		{
			return ConvertToMyType((string)editorValue, ref value);
		}

		protected override void TakeValue(object editorValue)
		{
			TextValue = (string)editorValue;
		}
	}
}
