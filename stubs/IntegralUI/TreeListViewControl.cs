// Stand-in for the TreeListView control of LidorSystems IntegralUI (a commercial WinForms tree-list
// library that no registry serves). A custom-drawn Control on System.Windows.Forms with only what the
// C2Controls grids use: rows in a hierarchy with expand/collapse, columns with multi-line headers, cells
// drawn with their text and ImageIndex from the ImageList, selection, EnsureVisible, SuspendUpdate/
// ResumeUpdate, hit-testing by cell, and a cell's editor control laid over the cell while it edits.
// The namespace Lists.TreeListView exists, so the control cannot take the plain name TreeListView.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LidorSystems.IntegralUI.Lists.Style;
using LidorSystems.IntegralUI.Lists.TreeListView;

namespace LidorSystems.IntegralUI.Lists
{
	public class TreeListViewControl : Control
	{
		private const int Indent = 16;
		private const int MinRowHeight = 22;

		private readonly TreeListViewNodeCollection m_Nodes;
		private readonly TreeListViewColumnCollection m_Columns = new TreeListViewColumnCollection();
		private readonly VScrollBar m_VScroll = new VScrollBar();
		private readonly HScrollBar m_HScroll = new HScrollBar();
		// The visible rows in display order; m_RowTops holds the top of each row and then the total height.
		private readonly List<TreeListViewNode> m_Rows = new List<TreeListViewNode>();
		private readonly List<int> m_RowTops = new List<int>();
		private bool m_LayoutValid;
		private bool m_VNeeded;
		private bool m_HNeeded;
		private int m_HeaderHeight;
		private int m_Suspend;
		private TreeListViewNode m_Selected;
		private TreeListViewSubItem m_EditSub;
		private Control m_Editor;
		private ListItemColorStyle m_ColorStyle;

		public event EventHandler SelectedNodeChanged;

		public TreeListViewControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			m_Nodes = new TreeListViewNodeCollection(null, this);
			m_VScroll.Dock = DockStyle.Right;
			m_HScroll.Dock = DockStyle.Bottom;
			m_VScroll.Visible = false;
			m_HScroll.Visible = false;
			m_VScroll.ValueChanged += OnScroll;
			m_HScroll.ValueChanged += OnScroll;
			Controls.Add(m_VScroll);
			Controls.Add(m_HScroll);
			BackColor = SystemColors.Window;
		}

		public TreeListViewNodeCollection Nodes
		{
			get { return m_Nodes; }
		}

		public TreeListViewColumnCollection Columns
		{
			get { return m_Columns; }
		}

		public ImageList ImageList { get; set; }

		public ListItemColorStyle ColorStyle
		{
			get { return m_ColorStyle; }
			set
			{
				m_ColorStyle = value;
				if (value != null && !value.BackColor.IsEmpty)
					BackColor = value.BackColor;
			}
		}

		/// <summary>
		/// Selecting another row (or none) commits the open cell editor.
		/// </summary>
		public TreeListViewNode SelectedNode
		{
			get { return m_Selected; }
			set
			{
				if (value == m_Selected)
					return;
				CloseEditor(true);
				m_Selected = value;
				Invalidate();
				if (SelectedNodeChanged != null)
					SelectedNodeChanged(this, EventArgs.Empty);
			}
		}

		public void SuspendUpdate()
		{
			m_Suspend++;
		}

		public void ResumeUpdate()
		{
			if (m_Suspend > 0)
				m_Suspend--;
			RequestLayout();
		}

		/// <summary>
		/// Opens the cell's editor over the cell; a read-only cell opens nothing.
		/// </summary>
		public void OpenSubItem(TreeListViewSubItem subItem, bool selectAll)
		{
			TreeListViewNode node = (subItem != null) ? subItem.Node : null;
			if (node == null || node.TreeListView != this)
				return;
			CloseEditor(true);
			if (node.SubItems.IndexOf(subItem) >= m_Columns.Count)
				return;
			SelectedNode = node;
			EnsureVisible(node);
			Control editor = subItem.BeginEdit();
			if (editor == null)
				return;
			m_EditSub = subItem;
			m_Editor = editor;
			Controls.Add(editor);
			editor.BringToFront();
			PlaceEditor();
			editor.Leave += OnEditorLeave;
			editor.Focus();
		}

		/// <summary>
		/// The row at a point of the control and the column under it; column is -1 on the expander
		/// or outside the columns. Returns null outside the rows.
		/// </summary>
		public TreeListViewNode GetNodeAt(Point pt, out int column)
		{
			EnsureLayout();
			column = -1;
			if (pt.Y < m_HeaderHeight)
				return null;
			int y = pt.Y - m_HeaderHeight + ScrollY;
			TreeListViewNode node = null;
			for (int r = 0; r < m_Rows.Count && node == null; r++)
			{
				if (y >= m_RowTops[r] && y < m_RowTops[r + 1])
					node = m_Rows[r];
			}
			if (node == null)
				return null;
			int x = pt.X + ScrollX;
			int left = 0;
			for (int c = 0; c < m_Columns.Count; c++)
			{
				int width = m_Columns[c].Width;
				if (x >= left && x < left + width)
				{
					if (!(c == 0 && node.Nodes.Count > 0 && x < left + ContentIndent(node)))
						column = c;
					break;
				}
				left += width;
			}
			return node;
		}

		internal void EnsureVisible(TreeListViewNode node)
		{
			for (TreeListViewNode parent = node.Parent; parent != null; parent = parent.Parent)
			{
				if (!parent.IsExpanded)
					parent.Expand();
			}
			EnsureLayout();
			int row = m_Rows.IndexOf(node);
			if (row < 0 || !m_VNeeded)
				return;
			int value = m_VScroll.Value;
			if (m_RowTops[row] < value)
				value = m_RowTops[row];
			else if (m_RowTops[row + 1] > value + m_VScroll.LargeChange)
				value = m_RowTops[row + 1] - m_VScroll.LargeChange;
			SetScroll(m_VScroll, value);
		}

		internal void RequestLayout()
		{
			m_LayoutValid = false;
			if (m_Suspend == 0)
			{
				Invalidate();
				PlaceEditor();
			}
		}

		/// <summary>
		/// A row left the control: its selection and open editor go with it.
		/// </summary>
		internal void NodeRemoved(TreeListViewNode node)
		{
			if (m_EditSub != null && IsUnder(m_EditSub.Node, node))
				CloseEditor(false);
			if (IsUnder(m_Selected, node))
				SelectedNode = null;
			RequestLayout();
		}

		internal void SubItemRemoved(TreeListViewSubItem subItem)
		{
			if (subItem == m_EditSub)
				CloseEditor(false);
		}

		private static bool IsUnder(TreeListViewNode node, TreeListViewNode root)
		{
			for (; node != null; node = node.Parent)
			{
				if (node == root)
					return true;
			}
			return false;
		}

		private int ScrollX
		{
			get { return m_HNeeded ? m_HScroll.Value : 0; }
		}

		private int ScrollY
		{
			get { return m_VNeeded ? m_VScroll.Value : 0; }
		}

		private static int Level(TreeListViewNode node)
		{
			int level = 0;
			for (node = node.Parent; node != null; node = node.Parent)
				level++;
			return level;
		}

		private static int ContentIndent(TreeListViewNode node)
		{
			return (Level(node) + 1) * Indent;
		}

		private static int LineCount(string text)
		{
			return string.IsNullOrEmpty(text) ? 1 : text.Split('\n').Length;
		}

		private void EnsureLayout()
		{
			if (m_LayoutValid)
				return;
			m_LayoutValid = true;
			int lines = 1;
			for (int c = 0; c < m_Columns.Count; c++)
				lines = Math.Max(lines, LineCount(m_Columns[c].HeaderText));
			m_HeaderHeight = lines * Font.Height + 6;
			m_Rows.Clear();
			m_RowTops.Clear();
			int y = 0;
			AddRows(m_Nodes, ref y);
			m_RowTops.Add(y);

			int width = 0;
			for (int c = 0; c < m_Columns.Count; c++)
				width += m_Columns[c].Width;
			int viewWidth = ClientSize.Width;
			int viewHeight = ClientSize.Height - m_HeaderHeight;
			m_HNeeded = width > viewWidth;
			if (m_HNeeded)
				viewHeight -= m_HScroll.Height;
			m_VNeeded = y > viewHeight;
			if (m_VNeeded)
			{
				viewWidth -= m_VScroll.Width;
				if (!m_HNeeded && width > viewWidth)
				{
					m_HNeeded = true;
					viewHeight -= m_HScroll.Height;
				}
			}
			SetScrollBar(m_VScroll, m_VNeeded, y, viewHeight);
			SetScrollBar(m_HScroll, m_HNeeded, width, viewWidth);
		}

		private void AddRows(TreeListViewNodeCollection nodes, ref int y)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				TreeListViewNode node = nodes[i];
				int lines = 1;
				for (int s = 0; s < node.SubItems.Count; s++)
				{
					if (node.SubItems[s] != null)
						lines = Math.Max(lines, LineCount(node.SubItems[s].Text));
				}
				m_Rows.Add(node);
				m_RowTops.Add(y);
				y += Math.Max(MinRowHeight, lines * Font.Height + 4);
				if (node.IsExpanded)
					AddRows(node.Nodes, ref y);
			}
		}

		private static void SetScrollBar(ScrollBar bar, bool needed, int total, int page)
		{
			bar.Visible = needed;
			if (!needed)
				return;
			bar.Minimum = 0;
			bar.Maximum = Math.Max(0, total - 1);
			bar.LargeChange = Math.Max(1, page);
			bar.SmallChange = MinRowHeight;
			SetScroll(bar, bar.Value);
		}

		private static void SetScroll(ScrollBar bar, int value)
		{
			bar.Value = Math.Max(0, Math.Min(value, bar.Maximum + 1 - bar.LargeChange));
		}

		private Rectangle CellBounds(int row, int column)
		{
			int x = -ScrollX;
			for (int c = 0; c < column; c++)
				x += m_Columns[c].Width;
			int width = m_Columns[column].Width;
			if (column == 0)
			{
				int indent = ContentIndent(m_Rows[row]);
				x += indent;
				width = Math.Max(0, width - indent);
			}
			return new Rectangle(x, m_HeaderHeight + m_RowTops[row] - ScrollY, width, m_RowTops[row + 1] - m_RowTops[row]);
		}

		private void PlaceEditor()
		{
			if (m_Editor == null)
				return;
			EnsureLayout();
			int row = m_Rows.IndexOf(m_EditSub.Node);
			int column = m_EditSub.Node.SubItems.IndexOf(m_EditSub);
			if (row < 0 || column < 0 || column >= m_Columns.Count)
			{
				CloseEditor(true);
				return;
			}
			Rectangle cell = CellBounds(row, column);
			Rectangle bounds = new Rectangle(cell.X, cell.Y + Math.Max(0, (cell.Height - m_Editor.Height) / 2), cell.Width, m_Editor.Height);
			// A row scrolled under the header or below the view closes its editor.
			if (bounds.Top < m_HeaderHeight || bounds.Bottom > ClientSize.Height - (m_HNeeded ? m_HScroll.Height : 0))
			{
				CloseEditor(true);
				return;
			}
			m_Editor.Bounds = bounds;
		}

		private void CloseEditor(bool commit)
		{
			if (m_Editor == null)
				return;
			TreeListViewSubItem subItem = m_EditSub;
			Control editor = m_Editor;
			m_EditSub = null;
			m_Editor = null;
			editor.Leave -= OnEditorLeave;
			bool hadFocus = editor.ContainsFocus;
			subItem.EndEdit(commit);
			Controls.Remove(editor);
			if (hadFocus)
				Focus();
			Invalidate();
		}

		private void OnEditorLeave(object sender, EventArgs e)
		{
			// Closed after the focus has moved on, not while it moves.
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(delegate
				{
					if (m_Editor == sender)
						CloseEditor(true);
				}));
		}

		private void OnScroll(object sender, EventArgs e)
		{
			PlaceEditor();
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			RequestLayout();
			base.OnResize(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			int column;
			TreeListViewNode node = GetNodeAt(e.Location, out column);
			if (e.Y >= m_HeaderHeight)
				SelectedNode = node;
			if (node != null && column < 0 && e.Button == MouseButtons.Left && node.Nodes.Count > 0)
			{
				if (node.IsExpanded)
					node.Collapse();
				else
					node.Expand();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (m_VNeeded)
				SetScroll(m_VScroll, m_VScroll.Value - e.Delta / 120 * 3 * MinRowHeight);
			base.OnMouseWheel(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
				return;
			EnsureLayout();
			int row = m_Rows.IndexOf(m_Selected);
			if (e.KeyCode == Keys.Down && row + 1 < m_Rows.Count)
				SelectedNode = m_Rows[row + 1];
			else if (e.KeyCode == Keys.Up && row > 0)
				SelectedNode = m_Rows[row - 1];
			else if (e.KeyCode == Keys.Right && m_Selected != null)
				m_Selected.Expand();
			else if (e.KeyCode == Keys.Left && m_Selected != null)
				m_Selected.Collapse();
			else
				return;
			if (m_Selected != null)
				EnsureVisible(m_Selected);
			e.Handled = true;
		}

		/// <summary>
		/// Enter commits the open cell editor, Escape cancels it.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (m_Editor != null && (keyData == Keys.Enter || keyData == Keys.Escape))
			{
				CloseEditor(keyData == Keys.Enter);
				Focus();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			EnsureLayout();
			int bottom = ClientSize.Height - (m_HNeeded ? m_HScroll.Height : 0);
			for (int r = 0; r < m_Rows.Count; r++)
			{
				int y = m_HeaderHeight + m_RowTops[r] - ScrollY;
				int height = m_RowTops[r + 1] - m_RowTops[r];
				if (y + height <= m_HeaderHeight)
					continue;
				if (y >= bottom)
					break;
				DrawRow(e.Graphics, m_Rows[r], -ScrollX, y, height);
			}
			DrawHeader(e.Graphics, -ScrollX);
			base.OnPaint(e);
		}

		private void DrawRow(Graphics g, TreeListViewNode node, int x, int y, int height)
		{
			bool selected = (node == m_Selected);
			ListItemColorStyle style = (selected && node.SelectedStyle != null) ? node.SelectedStyle : node.NormalStyle;
			Color back = (style != null && !style.BackColor.IsEmpty) ? style.BackColor : BackColor;
			int left = x;
			for (int c = 0; c < m_Columns.Count; c++)
			{
				TreeListViewColumn column = m_Columns[c];
				Rectangle cell = new Rectangle(x, y, column.Width, height);
				x += column.Width;
				TreeListViewSubItem subItem = (c < node.SubItems.Count) ? node.SubItems[c] : null;
				Color cellBack = back;
				if (subItem != null && !subItem.StyleFromParent && subItem.NormalStyle != null && !subItem.NormalStyle.BackColor.IsEmpty)
					cellBack = subItem.NormalStyle.BackColor;
				using (SolidBrush brush = new SolidBrush(cellBack))
					g.FillRectangle(brush, cell);
				g.DrawLine(SystemPens.ControlDark, cell.Right - 1, cell.Top, cell.Right - 1, cell.Bottom - 1);
				g.DrawLine(SystemPens.ControlDark, cell.Left, cell.Bottom - 1, cell.Right - 1, cell.Bottom - 1);
				if (c == 0)
				{
					int indent = ContentIndent(node);
					if (node.Nodes.Count > 0)
						DrawExpander(g, cell.X + indent - Indent + 3, cell.Y + height / 2 - 4, node.IsExpanded);
					cell = new Rectangle(cell.X + indent, cell.Y, Math.Max(0, cell.Width - indent), cell.Height);
				}
				if (subItem != null)
					DrawCell(g, subItem, cell, column.FormatStyle.ContentAlign);
			}
			if (selected)
			{
				using (Pen pen = new Pen(SystemColors.Highlight, 2))
					g.DrawRectangle(pen, left + 1, y + 1, x - left - 2, height - 2);
			}
		}

		private static void DrawExpander(Graphics g, int x, int y, bool expanded)
		{
			g.FillRectangle(SystemBrushes.Window, x, y, 8, 8);
			g.DrawRectangle(SystemPens.ControlDarkDark, x, y, 8, 8);
			g.DrawLine(SystemPens.ControlText, x + 2, y + 4, x + 6, y + 4);
			if (!expanded)
				g.DrawLine(SystemPens.ControlText, x + 4, y + 2, x + 4, y + 6);
		}

		private void DrawCell(Graphics g, TreeListViewSubItem subItem, Rectangle cell, HorizontalAlignment align)
		{
			string text = subItem.Text;
			if (ImageList != null && subItem.ImageIndex >= 0 && subItem.ImageIndex < ImageList.Images.Count)
			{
				Size size = ImageList.ImageSize;
				int ix = (text.Length == 0) ? cell.X + (cell.Width - size.Width) / 2 : cell.X + 2;
				ImageList.Draw(g, ix, cell.Y + (cell.Height - size.Height) / 2, subItem.ImageIndex);
				if (text.Length > 0)
					cell = new Rectangle(cell.X + size.Width + 4, cell.Y, Math.Max(0, cell.Width - size.Width - 4), cell.Height);
			}
			if (text.Length == 0)
				return;
			using (StringFormat format = new StringFormat())
			using (SolidBrush brush = new SolidBrush(subItem.Grayed ? SystemColors.GrayText : ForeColor))
			{
				format.Alignment = (align == HorizontalAlignment.Center) ? StringAlignment.Center :
					(align == HorizontalAlignment.Right) ? StringAlignment.Far : StringAlignment.Near;
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				g.DrawString(text, Font, brush, cell, format);
			}
		}

		private void DrawHeader(Graphics g, int x)
		{
			g.FillRectangle(SystemBrushes.Control, 0, 0, ClientSize.Width, m_HeaderHeight);
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				for (int c = 0; c < m_Columns.Count; c++)
				{
					Rectangle cell = new Rectangle(x, 0, m_Columns[c].Width, m_HeaderHeight);
					x += cell.Width;
					ControlPaint.DrawBorder3D(g, cell, Border3DStyle.RaisedInner);
					g.DrawString(m_Columns[c].HeaderText, Font, SystemBrushes.ControlText, cell, format);
				}
			}
		}
	}
}
