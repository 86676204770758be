/*
 * A tree-list node that owns a list of PLP child nodes, builds them from a parameter list and
 * reads them back, and keeps each child's color styles, enabled state and data-slice type in step
 * with its own. SetPlpConfigs clears the children and rebuilds them through AddPlp, which also
 * hooks each child's change event so that any child edit is re-raised as this node's
 * PlpParamsChanged. The context-menu handlers insert, remove or clear children and then raise the
 * same event themselves. Disposal detaches and disposes every sub-item and child node before the
 * base node is disposed.
 */
using System;
using System.Collections;

using LidorSystems.IntegralUI.Lists;

using C2Config;
using LidorSystems.IntegralUI.Lists.Style;
using System.Windows.Forms;


namespace C2Controls
{
    public class EvdariaPlpCollectionNode : EvdariaConfigNode, System.IDisposable
    {
        /// <summary>
        /// Raised with this node as sender, both when a child reports a change and after the bulk
        /// edits below, so a subscriber cannot tell from the sender which child changed.
        /// </summary>
        public event EventHandler PlpParamsChanged;
        /// <summary>
        /// Holds the last value given to SetDSliceType; the constructor starts it at type2.
        /// </summary>
        public tDSliceType m_LastDSliceType;

        protected void RaisePlpParamsChanged(object sender, EventArgs e)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave the call on a null reference.
            EventHandler handler = PlpParamsChanged;
            if (handler != null)
                handler(sender, e);
        }

        public override void SetColorStyles(
            ListItemColorStyle normalStyle,
            ListItemColorStyle hoverStyle,
            ListItemColorStyle selectedStyle,
            ListItemColorStyle focusedStyle)
        {
            base.SetColorStyles(normalStyle, hoverStyle, selectedStyle, focusedStyle);

            // Every child must be a EvdariaPlpNode or the cast throws. Children copy from this node,
            // so they take the styles just set.
            for (int i = 0; i < Nodes.Count; i++)
                ((EvdariaPlpNode)Nodes[i]).CopyColorStyles(this);
        }

        public override void CopyColorStyles(TreeListViewNode node)
        {
            // The base copies from the given node, then each child copies from this node, so the
            // style flows down the whole subtree; a child of any other type makes the cast throw.
            base.CopyColorStyles(node);

            for (int i = 0; i < Nodes.Count; i++)
                ((EvdariaPlpNode)Nodes[i]).CopyColorStyles(this);
        }

        public EvdariaPlpCollectionNode(TreeListViewNode parent)
        {
            // Set true only as the last step, so if anything earlier throws, the finally disposes
            // the half-built node and the exception still propagates.
            bool constructed = false;
            try
            {
                this.StyleFromParent = false;

                // Nineteen placeholder sub-items, one per column in this order, some built from
                // text and some from a number.
                this.SubItems.AddRange(new Object[19]
                {
                    new EvdariaDummySubItem("PLP ID"),
                    new EvdariaDummySubItem(4),
                    new EvdariaDummySubItem("Type"),
                    new EvdariaDummySubItem("Group ID"),
                    new EvdariaDummySubItem("Modulation"),
                    new EvdariaDummySubItem("Code rate"),
                    new EvdariaDummySubItem("ACM test"),
                    new EvdariaDummySubItem("FEC"),
                    new EvdariaDummySubItem(7),
                    new EvdariaDummySubItem("ISSY"),
                    new EvdariaDummySubItem("BUFS"),
                    new EvdariaDummySubItem("Output\nDelay"),
                    new EvdariaDummySubItem(8),
                    new EvdariaDummySubItem(5),
                    new EvdariaDummySubItem("Header\nCounter"),
                    new EvdariaDummySubItem(9),
                    new EvdariaDummySubItem("TS ID"),
                    new EvdariaDummySubItem("Onw ID"),
                    new EvdariaDummySubItem("Source")
                });

                m_LastDSliceType = tDSliceType.type2;



                CheckBoxVisible = false;

                constructed = true;
            }
            finally
            {
                if (!constructed)
                    this.Dispose();
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(bool disposing)
        {
            // Nothing is torn down unless disposing is true; the finally makes base.Dispose run
            // even when disposing the children throws.
            if (disposing)
            {
                try
                {
                    DisposeInternal();
                }
                finally
                {
                    // This calls the base class's Dispose, not the sealed override below, so it
                    // does not loop back into Dispose(true).
                    base.Dispose();
                }
            }
        }
        #region IDisposable Members
        public sealed override void Dispose()
        {
            // Dispose(true) must run before finalization is suppressed.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        private void DisposeInternal()
        {
            // Always takes index 0 and removes it before disposing it, so the collection never
            // holds a disposed entry; null entries are removed without a Dispose call, and an
            // entry that is not IDisposable makes the cast throw.
            while (this.SubItems.Count > 0)
            {
                TreeListViewSubItem item = this.SubItems[0];
                this.SubItems.RemoveAt(0);

                if (item != null)
                    ((System.IDisposable)item).Dispose();
            }

            while (this.Nodes.Count > 0)
            {
                TreeListViewNode item = this.Nodes[0];
                this.Nodes.RemoveAt(0);

                if (item != null)
                    ((System.IDisposable)item).Dispose();
            }
        }

        public override bool NodeEnabled
        {
            // Only the setter is overridden; the value is stored in m_NodeEnabled and then pushed
            // to every child.
            set
            {
                m_NodeEnabled = value;

                for (int i = 0; i < this.Nodes.Count; i++)
                    ((EvdariaPlpNode)this.Nodes[i]).NodeEnabled = value;
            }
        }

        /// <summary>
        /// One entry per child, in tree order, from each child's GetPlpParams; with no children the
        /// result is an empty list.
        /// </summary>
        public ArrayList GetPlpConfigs()
        {
            // return an ArrayList of PlpParams
            ArrayList plps = new ArrayList(Nodes.Count);

            for (int i = 0; i < Nodes.Count; i++)
            {
                EvdariaPlpNode plpNode = (EvdariaPlpNode)Nodes[i];
                plps.Add(plpNode.GetPlpParams());
            }
            return plps;
        }

        public void SetPlpConfigs(ArrayList plps)
        {
             // The limit is checked before anything changes, so a list of 256 or more leaves the
             // existing children untouched; a null list throws here on Count.
             if (plps.Count > 255)
             {
                 throw new System.ApplicationException("Config contains too many PLPs");
             }

            // Redraw is suspended only while the node sits in a TreeListView, and then resumed at
            // the end.
            if (this.TreeListView != null)
                this.TreeListView.SuspendUpdate();

            // remove existing items
            while (this.Nodes.Count > 0)
            {
                TreeListViewNode node = this.Nodes[0];
                this.Nodes.RemoveAt(0);
                if (node != null)
                    ((System.IDisposable)node).Dispose();
            }


            // create new Plp structures
            for (int i = 0; i < plps.Count; i++)
            {
                // Passes suspend false because redraw is already suspended above; each entry must
                // be a TC2PlpParams or the cast throws. For three entries, three new children are
                // appended at the end in list order.
                AddPlp(-1, false).SetPlpParams((TC2PlpParams)plps[i]);
            }

            // notify parent that PLP configuration has changed
            RaisePlpParamsChanged(this, EventArgs.Empty);

            if (this.TreeListView != null)
                this.TreeListView.ResumeUpdate();
        }

        public void SetDSliceType(tDSliceType dsliceType)
        {
            // Stored so that PLPs added later through AddPlp pick up the same type, then pushed to
            // every existing child.
            m_LastDSliceType = dsliceType;

            for (int i = 0; i < this.Nodes.Count; i++)
                ((EvdariaPlpNode)this.Nodes[i]).SetDSliceType(dsliceType);
        }

        /// <summary>
        /// An idx of -1 appends and any other value inserts at that index, where an out-of-range
        /// index throws from Insert. With suspend true the node must already be in a TreeListView.
        /// AddPlp does not raise PlpParamsChanged itself; its callers do.
        /// </summary>
        public EvdariaPlpNode AddPlp(int idx, bool suspend)
        {
            // disable redrawing of the list
            if (suspend)
                this.TreeListView.SuspendUpdate();

            EvdariaPlpNode plp = new EvdariaPlpNode(this);
            // New PLPs take the last data-slice type set, type2 until SetDSliceType is called, so
            // they match their siblings.
            plp.SetDSliceType(m_LastDSliceType);

            // if index is -1, add to end of list, else insert at index
            if (idx == -1)
                this.Nodes.Add(plp);
            else
                this.Nodes.Insert(idx, plp);

            // The new child mirrors this node's enabled state.
            plp.NodeEnabled = this.NodeEnabled;

            // Hooked so that later edits inside the child reach this node's subscribers.
            plp.PlpParamsChanged += OnPlpParamsChanged;

            // enable redrawing of the list
            if (suspend)
                this.TreeListView.ResumeUpdate();

            return plp;
        }

        /// <summary>
        /// Always suspends redraw, so this overload needs the node to be in a TreeListView.
        /// </summary>
        public EvdariaPlpNode AddPlp(int idx)
        {
            return AddPlp(idx, true);
        }

        public void RemovePlp(EvdariaPlpNode plp)
        {
            //select different node
            TreeListViewNode newSel = plp.NextNode;

            if (newSel == null)
            {
                newSel = plp.PrevNode;

                if (newSel == null)
                    newSel = plp.Parent;
            }

            this.Nodes.Remove(plp);

            // Selection moves before the removed node is disposed.
            newSel.TreeListView.SelectedNode = newSel;
            plp.Dispose();
        }

        public override void CreateContextMenu(ContextMenuStrip contextMenuStrip, int column, EvdariaConfigNode node)
        {
            // Stores the clicked node and column for the click handlers, then lets the parent
            // config node add its items first, so this node's items follow the parent's.
            ContextMenuNode = node;
            ContextMenuColumn = column;

            EvdariaConfigNode pNode = Parent as EvdariaConfigNode;

            if (pNode != null)
                pNode.CreateContextMenu(contextMenuStrip, column, this);

            // This is an exact type match, so a subclass of EvdariaPlpNode gets the collection menu
            // instead of above/below.
            if (ContextMenuNode != null && ContextMenuNode.GetType() == typeof(EvdariaPlpNode))
            {
                ToolStripMenuItem aboveMenuItem = new ToolStripMenuItem();
                aboveMenuItem.Text = "Insert PLP above";
                aboveMenuItem.Click += OnInsertPlpAboveClick;
                contextMenuStrip.Items.Add(aboveMenuItem);

                ToolStripMenuItem belowMenuItem = new ToolStripMenuItem();
                belowMenuItem.Text = "Insert PLP below";
                belowMenuItem.Click += OnInsertPlpBelowClick;
                contextMenuStrip.Items.Add(belowMenuItem);
            }
            else
            {
                ToolStripMenuItem insertMenuItem = new ToolStripMenuItem();
                insertMenuItem.Text = "Insert PLP";
                insertMenuItem.Click += OnInsertPlpClick;
                contextMenuStrip.Items.Add(insertMenuItem);
            }

            ToolStripMenuItem clearMenuItem = new ToolStripMenuItem();
            clearMenuItem.Text = "Remove all PLPs";
            clearMenuItem.Click += OnClearPlpsClick;
            contextMenuStrip.Items.Add(clearMenuItem);

            // Only a clicked PLP child gets a single-remove item; "Remove all PLPs" is always
            // offered.
            if (ContextMenuNode != null && ContextMenuNode.GetType() == typeof(EvdariaPlpNode))
            {
                ToolStripMenuItem removeMenuItem = new ToolStripMenuItem();
                removeMenuItem.Text = "Remove PLP";
                removeMenuItem.Click += OnRemovePlpClick;
                contextMenuStrip.Items.Add(removeMenuItem);
            }
        }
        #region Private Methods
        private void OnPlpParamsChanged(object sender, EventArgs e)
        {
            RaisePlpParamsChanged(this, e);
        }

        private void OnInsertPlpClick(object sender, EventArgs e)
        {
            // When the menu was opened on this collection node, IndexOf gives -1 and AddPlp
            // appends. When it was opened on a child at index 2, the new PLP goes in at index 2
            // and the old one moves to 3, i.e. above it.
            int idx = Nodes.IndexOf(ContextMenuNode);
            AddPlp(idx);
            RaisePlpParamsChanged(this, EventArgs.Empty);
            Expand();
        }

        private void OnInsertPlpAboveClick(object sender, EventArgs e)
        {
            OnInsertPlpClick(sender, e);
        }

        private void OnInsertPlpBelowClick(object sender, EventArgs e)
        {
            // For a child clicked at index 2, the new PLP goes in at index 3, directly below it.
            int idx = Nodes.IndexOf(ContextMenuNode);
            AddPlp(idx + 1);
            RaisePlpParamsChanged(this, EventArgs.Empty);
            Expand();
        }

        private void OnRemovePlpClick(object sender, EventArgs e)
        {
            // The cast holds because this item is only added when ContextMenuNode is exactly an
            // EvdariaPlpNode.
            RemovePlp((EvdariaPlpNode)ContextMenuNode);
            RaisePlpParamsChanged(this, EventArgs.Empty);
        }

        private void OnClearPlpsClick(object sender, EventArgs e)
        {
            // Button2 makes "No" the default, so pressing Enter does not clear the list; the event
            // is raised only when the user answers Yes.
            if (MessageBox.Show("Are you sure you want to remove all items?", "Confirm Remove",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                while (this.Nodes.Count > 0)
                {
                    TreeListViewNode node = this.Nodes[0];
                    this.Nodes.RemoveAt(0);
                    if (node != null)
                        ((System.IDisposable)node).Dispose();
                }

                RaisePlpParamsChanged(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
