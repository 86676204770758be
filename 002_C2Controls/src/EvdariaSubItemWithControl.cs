using System.Windows.Forms;

using LidorSystems.IntegralUI.Lists;

namespace C2Controls
{
	/// <summary>
	/// Base of the cells that edit in place: while the cell edits, the tree lays the control from
	/// CreateEditor over it. A value the user commits is offered through ValueChanged, and the cell
	/// takes it only when a handler sets Accepted.
	/// </summary>
	public class EvdariaSubItemWithControl : TreeListViewSubItem
	{
		public event ValueChangedEventHandler ValueChanged;

		private bool m_Enabled = true;
		private bool m_ShowControl = false;
		private Control m_Editor = null;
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

		protected virtual Control CreateEditor()
		{
			return null;
		}

		/// <summary>
		/// Offers what the user left in the editor.
		/// </summary>
		protected virtual void CommitEditor(Control editor)
		{
		}

		public override Control BeginEdit()
		{
			m_Editor = m_Enabled ? CreateEditor() : null;
			return m_Editor;
		}

		public override void EndEdit(bool commit)
		{
			Control editor = m_Editor;
			if (editor == null)
				return;
			if (commit)
				CommitEditor(editor);
			// Cleared first: what the editor raises while it goes is ignored.
			m_Editor = null;
			editor.Dispose();
		}

		protected bool IsEditor(object sender)
		{
			return sender != null && sender == m_Editor;
		}

		/// <summary>
		/// Returns true if a handler accepted the value.
		/// </summary>
		protected bool RaiseValueChanged(ValueChangedEventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
			return e.Accepted;
		}

		public override void Dispose()
		{
			base.Dispose();
			if (m_Editor != null)
				EndEdit(false);
		}
	}
}
