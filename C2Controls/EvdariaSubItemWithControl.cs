using System.Windows.Forms;

using LidorSystems.IntegralUI.Lists;

namespace C2Controls
{
	/// <summary>
	/// Base of the cells that edit in place: while the cell edits, the tree lays the input control
	/// from CreateEditor over it. A value the user commits there is offered through ValueChanged,
	/// and the cell takes it only when a handler sets Accepted.
	/// </summary>
	public class EvdariaSubItemWithControl : TreeListViewSubItem
	{
		public event ValueChangedEventHandler ValueChanged;

		private bool m_Enabled = true;
		private bool m_ShowControl = false;
		private EvdariaInputControl m_Editor = null;
		protected string m_ToolTip = null;

		/// <summary>
		/// Stored only: the editor shows while the cell edits.
		/// </summary>
		public bool ShowControl
		{
			get { return m_ShowControl; }
			set { m_ShowControl = value; }
		}

		/// <summary>
		/// A disabled cell is greyed and does not edit.
		/// </summary>
		public bool Enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				Grayed = !value;
				UpdateText();
			}
		}

		protected virtual void UpdateText()
		{
		}

		protected virtual EvdariaInputControl CreateEditor()
		{
			return null;
		}

		/// <summary>
		/// Converts the editor's value into the value offered; false refuses it.
		/// </summary>
		protected virtual bool ToCellValue(object editorValue, ref object value)
		{
			value = editorValue;
			return true;
		}

		/// <summary>
		/// Shows the accepted editor value.
		/// </summary>
		protected virtual void TakeValue(object editorValue)
		{
		}

		public override Control BeginEdit()
		{
			m_Editor = m_Enabled ? CreateEditor() : null;
			if (m_Editor != null)
				m_Editor.ValueChanged += new ValueChangedEventHandler(OnEditorValueChanged);
			return m_Editor;
		}

		public override void EndEdit(bool commit)
		{
			EvdariaInputControl editor = m_Editor;
			if (editor == null)
				return;
			if (commit)
				editor.Commit();
			// Cleared first: what the editor raises while it goes is ignored.
			m_Editor = null;
			editor.Dispose();
		}

		private void OnEditorValueChanged(object sender, ValueChangedEventArgs e)
		{
			object value = null;
			if (sender != m_Editor || !ToCellValue(e.Value, ref value))
				return;
			ValueChangedEventArgs args = new ValueChangedEventArgs(value);
			if (ValueChanged != null)
				ValueChanged(this, args);
			e.Accepted = args.Accepted;
			if (e.Accepted)
				TakeValue(e.Value);
		}

		public override void Dispose()
		{
			base.Dispose();
			if (m_Editor != null)
				EndEdit(false);
		}
	}
}
