using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.Style;
using LidorSystems.IntegralUI.Style;

namespace C2Controls
{
	/// <summary>
	/// Base of the configuration grids: builds the tree-list and its images, then calls UserInit,
	/// where the grid sets up its columns. Clicks, keys and the context menu are passed on to the
	/// grid and to the row they concern.
	/// </summary>
	public class EvdariaBaseTlvControl : System.Windows.Forms.UserControl
	{
		protected TreeListViewControl treeListView1;

		protected ListItemColorStyle EvenNormalStyle;
		protected ListItemColorStyle EvenHoverStyle;
		protected ListItemColorStyle EvenSelectedStyle;
		protected ListItemColorStyle EvenFocusedStyle;
		protected ListItemColorStyle OddNormalStyle;
		protected ListItemColorStyle OddHoverStyle;
		protected ListItemColorStyle OddSelectedStyle;
		protected ListItemColorStyle OddFocusedStyle;

		private ContextMenuStrip m_ContextMenu;
		private EnableConfigItemControls m_EnableControls = null;
		// The column of the last mouse press, for the context menu and the space key.
		private int m_Column = -1;
		// The width UserInit gave the last column; UpdateColumnWidth only widens it.
		private int m_LastColumnWidth = -1;

		public static Color BackGroundColor
		{
			get { return Color.FromArgb(236, 240, 244); }
		}

		/// <summary>
		/// Told which of the add, remove, up, down and sort buttons apply to the selected row.
		/// </summary>
		public EnableConfigItemControls EnableControls
		{
			get { return m_EnableControls; }
			set { m_EnableControls = value; }
		}

		public EvdariaBaseTlvControl()
		{
			treeListView1 = new TreeListViewControl();
			treeListView1.Dock = DockStyle.Fill;
			treeListView1.ImageList = CreateImageList();
			m_ContextMenu = new ContextMenuStrip();
			m_ContextMenu.Opening += new CancelEventHandler(OnContextMenuOpening);
			treeListView1.ContextMenuStrip = m_ContextMenu;
			treeListView1.KeyDown += new KeyEventHandler(OnTreeKeyDown);
			treeListView1.MouseDown += new MouseEventHandler(OnTreeMouseDown);
			treeListView1.MouseClick += new MouseEventHandler(OnTreeMouseClick);
			treeListView1.MouseDoubleClick += new MouseEventHandler(OnTreeMouseDoubleClick);
			treeListView1.SelectedNodeChanged += new EventHandler(OnSelectedNodeChanged);
			treeListView1.Resize += new EventHandler(OnTreeResize);
			this.Controls.Add(treeListView1);

			UserInit();
		}

		/// <summary>
		/// Images 0-3 are the check box states (checked, unchecked, disabled checked, disabled
		/// unchecked), 4-10 the blank header images of the check box columns.
		/// </summary>
		private static ImageList CreateImageList()
		{
			ImageList images = new ImageList();
			images.ColorDepth = ColorDepth.Depth32Bit;
			images.ImageSize = new Size(16, 16);
			ButtonState[] states = { ButtonState.Checked, ButtonState.Normal,
				ButtonState.Checked | ButtonState.Inactive, ButtonState.Inactive };
			for (int i = 0; i < 11; i++)
			{
				Bitmap bmp = new Bitmap(16, 16);
				if (i < states.Length)
				{
					using (Graphics g = Graphics.FromImage(bmp))
						ControlPaint.DrawCheckBox(g, 1, 1, 14, 14, states[i] | ButtonState.Flat);
				}
				images.Images.Add(bmp);
			}
			return images;
		}

		protected virtual void UserInit()
		{
		}

		protected void InitColors()
		{
			EvenNormalStyle = NewStyle(Color.FromArgb(226, 240, 226));
			EvenHoverStyle = NewStyle(Color.FromArgb(226, 240, 226));
			EvenSelectedStyle = NewStyle(Color.FromArgb(255, 228, 168));
			EvenFocusedStyle = NewStyle(Color.FromArgb(255, 228, 168));
			OddNormalStyle = NewStyle(Color.FromArgb(226, 236, 244));
			OddHoverStyle = NewStyle(Color.FromArgb(226, 236, 244));
			OddSelectedStyle = NewStyle(Color.FromArgb(255, 228, 168));
			OddFocusedStyle = NewStyle(Color.FromArgb(255, 228, 168));
		}

		private static ListItemColorStyle NewStyle(Color backColor)
		{
			ListItemColorStyle style = new ListItemColorStyle();
			style.BackColor = backColor;
			style.FillStyle = FillStyle.Solid;
			return style;
		}

		/// <summary>
		/// Widens the last column to the free width of the grid.
		/// </summary>
		protected void UpdateColumnWidth()
		{
			int count = treeListView1.Columns.Count;
			if (count == 0)
				return;
			TreeListViewColumn last = treeListView1.Columns[count - 1];
			if (m_LastColumnWidth < 0)
				m_LastColumnWidth = last.Width;
			int used = SystemInformation.VerticalScrollBarWidth;
			for (int i = 0; i < count - 1; i++)
				used += treeListView1.Columns[i].Width;
			last.Width = Math.Max(m_LastColumnWidth, treeListView1.ClientSize.Width - used);
			treeListView1.Invalidate();
		}

		protected virtual void CreateContextMenu(ContextMenuStrip contextMenuStrip, EvdariaConfigNode node)
		{
		}

		/// <summary>
		/// Returns true if the key was handled.
		/// </summary>
		protected virtual bool HandleKeyDown(EvdariaConfigNode node, Keys key)
		{
			return false;
		}

		protected virtual void DetermineControlsToEnable()
		{
		}

		private void OnContextMenuOpening(object sender, CancelEventArgs e)
		{
			// A right click has selected the row under the mouse (none on empty space).
			EvdariaConfigNode node = treeListView1.SelectedNode as EvdariaConfigNode;
			m_ContextMenu.Items.Clear();
			CreateContextMenu(m_ContextMenu, node);
			if (node != null)
				node.CreateContextMenu(m_ContextMenu, m_Column, node);
			e.Cancel = (m_ContextMenu.Items.Count == 0);
		}

		private void OnTreeKeyDown(object sender, KeyEventArgs e)
		{
			EvdariaConfigNode node = treeListView1.SelectedNode as EvdariaConfigNode;
			e.Handled = HandleKeyDown(node, e.KeyCode);
			if (!e.Handled && e.KeyCode == Keys.Space && node != null)
				e.Handled = node.Toggle(m_Column);
			DetermineControlsToEnable();
		}

		private void OnTreeMouseDown(object sender, MouseEventArgs e)
		{
			treeListView1.GetNodeAt(e.Location, out m_Column);
		}

		private void OnTreeMouseClick(object sender, MouseEventArgs e)
		{
			int column;
			EvdariaConfigNode node = treeListView1.GetNodeAt(e.Location, out column) as EvdariaConfigNode;
			if (e.Button != MouseButtons.Left || node == null || column < 0)
				return;
			node.LeftMouseClicked(column);
			if (column < node.SubItems.Count)
				treeListView1.OpenSubItem(node.SubItems[column], false);
		}

		private void OnTreeMouseDoubleClick(object sender, MouseEventArgs e)
		{
			int column;
			EvdariaConfigNode node = treeListView1.GetNodeAt(e.Location, out column) as EvdariaConfigNode;
			if (e.Button == MouseButtons.Left && node != null && column >= 0)
				node.DoubleClicked(column);
		}

		private void OnSelectedNodeChanged(object sender, EventArgs e)
		{
			DetermineControlsToEnable();
		}

		private void OnTreeResize(object sender, EventArgs e)
		{
			UpdateColumnWidth();
		}
	}
}
