// Stand-in for the item types of LidorSystems IntegralUI TreeListView (a commercial WinForms tree-list
// library that no registry serves): rows (nodes) with their hierarchy, cells (sub-items), columns and
// their collections. Only the members the C2Controls grids use. Written on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LidorSystems.IntegralUI.Collections;
using LidorSystems.IntegralUI.Lists.Style;
using LidorSystems.IntegralUI.Lists.TreeListView;

namespace LidorSystems.IntegralUI
{
	/// <summary>
	/// Base of the rows: their colour styles and check state (stored; the control draws NormalStyle and
	/// SelectedStyle).
	/// </summary>
	public class ListBaseItem : IDisposable
	{
		public bool Checked { get; set; }
		public bool StyleFromParent { get; set; } = true;
		public ListItemColorStyle NormalStyle { get; set; }
		public ListItemColorStyle HoverStyle { get; set; }
		public ListItemColorStyle SelectedStyle { get; set; }
		public ListItemColorStyle FocusedStyle { get; set; }

		public virtual void Dispose()
		{
		}
	}
}

namespace LidorSystems.IntegralUI.Collections
{
	/// <summary>
	/// List of items; the typed collections learn of every item added or removed.
	/// </summary>
	public class ObjectCollection
	{
		private readonly List<object> m_List = new List<object>();

		public int Count
		{
			get { return m_List.Count; }
		}

		public object this[int index]
		{
			get { return m_List[index]; }
			set
			{
				object old = m_List[index];
				m_List[index] = value;
				OnRemoved(old);
				OnAdded(value);
			}
		}

		public void Add(object item)
		{
			Insert(m_List.Count, item);
		}

		public void AddRange(object[] items)
		{
			foreach (object item in items)
				Add(item);
		}

		public void Insert(int index, object item)
		{
			m_List.Insert(index, item);
			OnAdded(item);
		}

		public void RemoveAt(int index)
		{
			object item = m_List[index];
			m_List.RemoveAt(index);
			OnRemoved(item);
		}

		public void Remove(object item)
		{
			int index = m_List.IndexOf(item);
			if (index >= 0)
				RemoveAt(index);
		}

		public int IndexOf(object item)
		{
			return m_List.IndexOf(item);
		}

		protected virtual void OnAdded(object item)
		{
		}

		protected virtual void OnRemoved(object item)
		{
		}
	}
}

namespace LidorSystems.IntegralUI.Lists.TreeListView
{
	public class TreeListViewNodeCollection : ObjectCollection
	{
		private readonly TreeListViewNode m_OwnerNode;
		private readonly TreeListViewControl m_Control;

		internal TreeListViewNodeCollection(TreeListViewNode ownerNode, TreeListViewControl control)
		{
			m_OwnerNode = ownerNode;
			m_Control = control;
		}

		public new TreeListViewNode this[int index]
		{
			get { return (TreeListViewNode)base[index]; }
		}

		internal TreeListViewControl Control
		{
			get { return m_Control ?? m_OwnerNode.TreeListView; }
		}

		protected override void OnAdded(object item)
		{
			TreeListViewNode node = (TreeListViewNode)item;
			node.Attach(this, m_OwnerNode, m_Control);
			if (Control != null)
				Control.RequestLayout();
		}

		protected override void OnRemoved(object item)
		{
			TreeListViewNode node = (TreeListViewNode)item;
			TreeListViewControl control = Control;
			node.Attach(null, null, null);
			if (control != null)
				control.NodeRemoved(node);
		}
	}

	public class TreeListViewSubItemCollection : ObjectCollection
	{
		private readonly TreeListViewNode m_Owner;

		internal TreeListViewSubItemCollection(TreeListViewNode owner)
		{
			m_Owner = owner;
		}

		public new TreeListViewSubItem this[int index]
		{
			get { return (TreeListViewSubItem)base[index]; }
			set { base[index] = value; }
		}

		protected override void OnAdded(object item)
		{
			TreeListViewSubItem sub = item as TreeListViewSubItem;
			if (sub != null)
				sub.Node = m_Owner;
			m_Owner.Invalidate();
		}

		protected override void OnRemoved(object item)
		{
			TreeListViewSubItem sub = item as TreeListViewSubItem;
			if (sub != null && sub.Node == m_Owner)
			{
				if (m_Owner.TreeListView != null)
					m_Owner.TreeListView.SubItemRemoved(sub);
				sub.Node = null;
			}
			m_Owner.Invalidate();
		}
	}

	public class TreeListViewColumnCollection : ObjectCollection
	{
		public new TreeListViewColumn this[int index]
		{
			get { return (TreeListViewColumn)base[index]; }
		}
	}
}

namespace LidorSystems.IntegralUI.Lists
{
	/// <summary>
	/// A row: its cells (SubItems, cell i in column i) and its child rows.
	/// </summary>
	public class TreeListViewNode : ListBaseItem
	{
		private readonly TreeListViewSubItemCollection m_SubItems;
		private readonly TreeListViewNodeCollection m_Nodes;
		private TreeListViewNodeCollection m_Owner;
		private TreeListViewNode m_Parent;
		private TreeListViewControl m_Control;
		private bool m_Expanded;

		public TreeListViewNode()
		{
			m_SubItems = new TreeListViewSubItemCollection(this);
			m_Nodes = new TreeListViewNodeCollection(this, null);
		}

		public TreeListViewSubItemCollection SubItems
		{
			get { return m_SubItems; }
		}

		public TreeListViewNodeCollection Nodes
		{
			get { return m_Nodes; }
		}

		public TreeListViewNode Parent
		{
			get { return m_Parent; }
		}

		/// <summary>
		/// The control showing the row, null while the row is detached.
		/// </summary>
		public TreeListViewControl TreeListView
		{
			get { return m_Parent != null ? m_Parent.TreeListView : m_Control; }
		}

		public int Index
		{
			get { return m_Owner != null ? m_Owner.IndexOf(this) : -1; }
		}

		public TreeListViewNode NextNode
		{
			get
			{
				int index = Index;
				return (index >= 0 && index + 1 < m_Owner.Count) ? m_Owner[index + 1] : null;
			}
		}

		public TreeListViewNode PrevNode
		{
			get
			{
				int index = Index;
				return (index > 0) ? m_Owner[index - 1] : null;
			}
		}

		public bool CheckBoxVisible { get; set; }

		internal bool IsExpanded
		{
			get { return m_Expanded; }
		}

		public void Expand()
		{
			m_Expanded = true;
			Invalidate();
		}

		public void Collapse()
		{
			m_Expanded = false;
			Invalidate();
		}

		public void ExpandAll()
		{
			m_Expanded = true;
			for (int i = 0; i < m_Nodes.Count; i++)
				m_Nodes[i].ExpandAll();
			Invalidate();
		}

		public void EnsureVisible()
		{
			if (TreeListView != null)
				TreeListView.EnsureVisible(this);
		}

		internal void Attach(TreeListViewNodeCollection owner, TreeListViewNode parent, TreeListViewControl control)
		{
			m_Owner = owner;
			m_Parent = parent;
			m_Control = control;
		}

		internal void Invalidate()
		{
			if (TreeListView != null)
				TreeListView.RequestLayout();
		}

		/// <summary>
		/// Takes the row out of its collection.
		/// </summary>
		public override void Dispose()
		{
			if (m_Owner != null)
				m_Owner.Remove(this);
		}
	}

	/// <summary>
	/// A cell: text and image (ImageIndex in the control's ImageList). A cell that edits in place returns
	/// its editor from BeginEdit; the control lays it over the cell until it calls EndEdit.
	/// </summary>
	public class TreeListViewSubItem : IDisposable
	{
		private string m_Text = "";
		private int m_ImageIndex = -1;
		private bool m_Grayed;

		public string Text
		{
			get { return m_Text; }
			set
			{
				m_Text = value ?? "";
				Invalidate();
			}
		}

		public int ImageIndex
		{
			get { return m_ImageIndex; }
			set
			{
				m_ImageIndex = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Draws the text in the grey of disabled text.
		/// </summary>
		public bool Grayed
		{
			get { return m_Grayed; }
			set
			{
				m_Grayed = value;
				Invalidate();
			}
		}

		public bool StyleFromParent { get; set; } = true;
		public ListItemColorStyle NormalStyle { get; set; }
		public ListItemColorStyle HoverStyle { get; set; }
		public ListItemColorStyle SelectedStyle { get; set; }

		/// <summary>
		/// The row holding the cell.
		/// </summary>
		public TreeListViewNode Node { get; internal set; }

		/// <summary>
		/// Returns the control to lay over the cell while it edits, or null for a read-only cell.
		/// </summary>
		public virtual Control BeginEdit()
		{
			return null;
		}

		/// <summary>
		/// Ends the edit begun by BeginEdit; commit is false when the user cancelled.
		/// </summary>
		public virtual void EndEdit(bool commit)
		{
		}

		private void Invalidate()
		{
			if (Node != null)
				Node.Invalidate();
		}

		/// <summary>
		/// Closes the cell's editor if it is open.
		/// </summary>
		public virtual void Dispose()
		{
			if (Node != null && Node.TreeListView != null)
				Node.TreeListView.SubItemRemoved(this);
		}
	}

	public class TreeListViewColumn
	{
		private ListColumnFormatStyle m_FormatStyle = new ListColumnFormatStyle();

		public string HeaderText { get; set; } = "";
		public string FooterText { get; set; }
		public int Width { get; set; } = 100;
		public bool FixedWidth { get; set; }
		public bool StyleFromParent { get; set; } = true;
		public ColumnContentType ContentType { get; set; }
		public ContentControlVisibility ContentControlVisibility { get; set; }
		public ListColumnColorStyle NormalStyle { get; set; }
		public ListColumnColorStyle SelectedStyle { get; set; }
		public ListColumnColorStyle HoverStyle { get; set; }

		public ListColumnFormatStyle FormatStyle
		{
			get { return m_FormatStyle; }
			set { m_FormatStyle = value ?? new ListColumnFormatStyle(); }
		}
	}
}
