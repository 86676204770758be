using System.Windows.Forms;

using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.Style;

namespace C2Controls
{
	/// <summary>
	/// Base of every row of the configuration grids. The grid calls these on clicks, keys and its
	/// context menu; each default does nothing.
	/// </summary>
	public class EvdariaConfigNode : TreeListViewNode
	{
		/// <summary>
		/// The row and column the context menu was built for.
		/// </summary>
		protected EvdariaConfigNode ContextMenuNode = null;
		protected int ContextMenuColumn = -1;
		protected bool m_NodeEnabled = true;

		public EvdariaConfigNode()
			: base()
		{
		}

		/// <summary>
		/// Greater than 0 when this row sorts after the other.
		/// </summary>
		public virtual int CompareTo(EvdariaConfigNode otherNode)
		{
			return 0;
		}

		public virtual void LeftMouseClicked(int column)
		{
		}

		/// <summary>
		/// Flips the check box in the column; true if there was one.
		/// </summary>
		public virtual bool Toggle(int column)
		{
			return false;
		}

		public virtual void DoubleClicked(int column)
		{
		}

		public virtual void CreateContextMenu(ContextMenuStrip contextMenuStrip, int column, EvdariaConfigNode node)
		{
		}

		public virtual bool NodeEnabled
		{
			get { return m_NodeEnabled; }
			set { m_NodeEnabled = value; }
		}

		public virtual void SetColorStyles(
			ListItemColorStyle normalStyle,
			ListItemColorStyle hoverStyle,
			ListItemColorStyle selectedStyle,
			ListItemColorStyle focusedStyle)
		{
			NormalStyle = normalStyle;
			HoverStyle = hoverStyle;
			SelectedStyle = selectedStyle;
			FocusedStyle = focusedStyle;
		}

		public virtual void CopyColorStyles(TreeListViewNode node)
		{
			NormalStyle = node.NormalStyle;
			HoverStyle = node.HoverStyle;
			SelectedStyle = node.SelectedStyle;
			FocusedStyle = node.FocusedStyle;
		}
	}
}
