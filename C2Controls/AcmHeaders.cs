/*
 * Edits a list of ACM headers as rows of a tree list view with five centred, fixed-width columns.
 * Each row is an EvdariaAcmHdrNode that converts to and from a TAcmHeader. SetAcmHeaders replaces
 * every row and GetAcmHeaders reads them back in display order. Rows are added and removed through
 * the Insert and Delete keys, the context menu and the public AddItem and RemoveItem wrappers,
 * while MoveUpItem, MoveDownItem and SortItems reorder them. Throughout, rows keep alternating
 * even and odd colour styles. Adds, removals and per-row edits raise AcmHeadersChanged, and the
 * row count is capped at MaxNumAcmHeaders.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.Style;
using C2Config;

namespace C2Controls
{
    public class AcmHeaders : EvdariaBaseTlvControl
    {
        /// <summary>
        /// Upper limit on the row count. SetAcmHeaders and AddAcmHdr throw when it would be
        /// exceeded, while the context menu, the Insert key and InsertItem simply add nothing at
        /// the limit.
        /// </summary>
        private static int MaxNumAcmHeaders = 256;

        /// <summary>
        /// Node that was right-clicked when the context menu was last built. The menu builder
        /// resets it to null, and OnRemoveAcmHdrClick reads it.
        /// </summary>
        private EvdariaConfigNode contextMenuAcmHdrNode_;

        //--------------------------------------------------------------------
        /// <summary>
        /// Event for when the ACM headers are changed
        /// </summary>
        public event EventHandler AcmHeadersChanged;

        //--------------------------------------------------------------------
        /// <summary>
        /// Raise the ACM headers changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RaiseAcmHeadersChanged(object sender, EventArgs e)
        {
            // The delegate is copied to a local so the null check and the call see the same
            // invocation list, even if a handler unsubscribes in between.
            EventHandler handler = AcmHeadersChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private EvdariaConfigNode ContextMenuAcmHdrNode
        {
            get { return contextMenuAcmHdrNode_; }
            set { contextMenuAcmHdrNode_ = value; }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Initialize all necessary objects used by this control
        /// </summary>
        protected override void UserInit()
        {
            base.UserInit();

            // Setup the tree list view
            TreeListViewColumn c0;

            // Add the property columns
            for (uint i=0; i<5; ++i) {
                TreeListViewColumn treeListViewColumn = new TreeListViewColumn();
                treeListViewColumn.StyleFromParent = false;
                treeListViewColumn.FooterText = "";
                ListColumnFormatStyle formatStyle = new ListColumnFormatStyle();
                formatStyle.HeaderTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                formatStyle.ContentAlign = System.Windows.Forms.HorizontalAlignment.Center;
                treeListViewColumn.FormatStyle = formatStyle;
                // A single colour style object serves the normal, selected and hover states, so
                // the column background stays BackGroundColor in every state.
                ListColumnColorStyle columnStyle = new ListColumnColorStyle();
                columnStyle.BackColor = EvdariaBaseTlvControl.BackGroundColor;
                treeListViewColumn.NormalStyle = columnStyle;
                treeListViewColumn.SelectedStyle = columnStyle;
                treeListViewColumn.HoverStyle = columnStyle;
                treeListView1.Columns.Add(treeListViewColumn);
            }

            // The five columns are configured by index, so this order fixes the left-to-right
            // order of the headings.
            c0 = treeListView1.Columns[0];
            c0.ContentType = ColumnContentType.PlainText;
            c0.ContentControlVisibility = ContentControlVisibility.Always;
            c0.FormatStyle.ContentAlign = System.Windows.Forms.HorizontalAlignment.Center;
            c0.HeaderText = "FEC Type";
            c0.Width = 80;
            c0.FixedWidth = true;

            TreeListViewColumn c1 = treeListView1.Columns[1];
            c1.ContentType = ColumnContentType.PlainText;
            c1.ContentControlVisibility = ContentControlVisibility.Always;
            c1.FormatStyle.ContentAlign = System.Windows.Forms.HorizontalAlignment.Center;
            c1.HeaderText = "Modulation";
            c1.Width = 80;
            c1.FixedWidth = true;

            TreeListViewColumn c2 = treeListView1.Columns[2];
            c2.ContentType = ColumnContentType.PlainText;
            c2.ContentControlVisibility = ContentControlVisibility.Always;
            c2.FormatStyle.ContentAlign = System.Windows.Forms.HorizontalAlignment.Center;
            c2.HeaderText = "Code rate";
            c2.Width = 80;
            c2.FixedWidth = true;

            TreeListViewColumn c3 = treeListView1.Columns[3];
            c3.ContentType = ColumnContentType.PlainText;
            c3.ContentControlVisibility = ContentControlVisibility.Always;
            c3.FormatStyle.ContentAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // The embedded newline splits this heading over two lines.
            c3.HeaderText = "Header\ncounter";
            c3.Width = 80;
            c3.FixedWidth = true;

            TreeListViewColumn c4 = treeListView1.Columns[4];
            c4.ContentType = ColumnContentType.PlainText;
            c4.ContentControlVisibility = ContentControlVisibility.Always;
            c4.FormatStyle.ContentAlign = System.Windows.Forms.HorizontalAlignment.Center;
            c4.HeaderText = "#XFEC frames";
            c4.Width = 80;
            c4.FixedWidth = true;

            InitColors();

            //
            // Set up tree list view
            //
            ListItemColorStyle viewStyle  = new ListItemColorStyle();
            viewStyle.BackColor = EvdariaBaseTlvControl.BackGroundColor;
            viewStyle.FillStyle = LidorSystems.IntegralUI.Style.FillStyle.FillViewArea;
            treeListView1.ColorStyle = viewStyle;

            UpdateColumnWidth();
            // Clears any callback, so DetermineControlsToEnable reports nothing until a host
            // assigns EnableControls.
            EnableControls = null;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Get the number of ACM headers
        /// </summary>
        /// <returns>The number of ACM headers</returns>
        public int GetNumAcmHeaders()
        {
            return treeListView1.Nodes.Count;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Get an ACM header
        /// </summary>
        /// <param name="idx">Index of the ACM header</param>
        /// <returns>The ACM header</returns>
        public EvdariaAcmHdrNode GetAcmHeader(int idx)
        {
            // Throws InvalidCastException if a row is not a EvdariaAcmHdrNode, and ArgumentOutOfRange
            // for an idx outside 0..Count-1.
            return (EvdariaAcmHdrNode)treeListView1.Nodes[idx];
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Get the current ACM header configuration
        /// </summary>
        /// <returns>ACM header configuration</returns>
        public List<TAcmHeader> GetAcmHeaders()
        {
            // The capacity is preset to the row count. Every row is cast to EvdariaAcmHdrNode, so
            // a row of any other type throws InvalidCastException. No rows gives an empty list.
            List<TAcmHeader> acmHdrs = new List<TAcmHeader>(treeListView1.Nodes.Count);

            for (int i = 0; i < treeListView1.Nodes.Count; ++i)
            {
                EvdariaAcmHdrNode n = (EvdariaAcmHdrNode)treeListView1.Nodes[i];
                acmHdrs.Add(n.GetAcmHeader());
            }

            return acmHdrs;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Set the current ACM header configuration
        /// </summary>
        /// <param name="acmHdrs">ACM header configuration</param>
        public void SetAcmHeaders(List<TAcmHeader> acmHdrs)
        {
            // The size is checked before anything is touched, so an oversized list leaves the
            // current rows in place.
            if (acmHdrs.Count > MaxNumAcmHeaders)
            {
                throw new ApplicationException("Config contains too many ACM headers");
            }

            // One suspend covers the clear and every append, and it is resumed at the end of the
            // method.
            treeListView1.SuspendUpdate();

            // Clear out the existing ACM headers
            while (treeListView1.Nodes.Count > 0)
            {
                // Rows are taken from the front until none remain. Each row is detached from the
                // collection before it is disposed.
                TreeListViewNode node = treeListView1.Nodes[0];
                treeListView1.Nodes.RemoveAt(0);
                if (node != null)
                {
                    node.Dispose();
                }
            }

            // Add each ACM header into the tree
            for (int i = 0; i < acmHdrs.Count; ++i)
            {
                // Passes false because updates are already suspended here. Each append colours
                // only the new last row, so a three-header list colours rows 0, 1 and 2 one at a
                // time. Each node is subscribed to OnAcmHdrNodeChanged before its values are set.
                EvdariaAcmHdrNode node = AddAcmHdr(-1, false);
                node.SetAcmHeader(acmHdrs[i]);
            }

            // Raise event
            RaiseAcmHeadersChanged(this, EventArgs.Empty);

            // Update node colors
            UpdateColors(-1);

            treeListView1.ResumeUpdate();
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Update node colors
        /// </summary>
        /// <param name="idx">Start index (negative means last modified)</param>
        public void UpdateColors(int idx)
        {
            // A negative start means the last row only, or 0 when the list is empty. With 4 rows
            // and idx -1, idx becomes 3 and only row 3 is restyled. With 0 rows, idx becomes 0 and
            // the loop does nothing.
            if (idx < 0)
            {
                idx = treeListView1.Nodes.Count - 1;
                idx = (idx >= 0) ? idx : 0;
            }

            // Every row from the start index to the end is restyled, because an insert or removal
            // shifts the parity of all rows after it.
            for (; idx < treeListView1.Nodes.Count; ++idx)
            {
                EvdariaAcmHdrNode node = (EvdariaAcmHdrNode)treeListView1.Nodes[idx];

                // Even indices get the Even styles and odd indices the Odd styles, counting from
                // row 0.
                if (idx % 2 == 0)
                {
                    node.SetColorStyles(EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
                }
                else
                {
                    node.SetColorStyles(OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
                }
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Add an ACM header
        /// </summary>
        /// <param name="idx">Index to add at (negative means add at the end)</param>
        /// <param name="suspend">Suspend the tree list view updates or not</param>
        /// <returns>The ACM header node</returns>
        public EvdariaAcmHdrNode AddAcmHdr(int idx, bool suspend)
        {
            // The check runs before suspending or inserting, so a throw leaves the list unchanged.
            if (treeListView1.Nodes.Count >= MaxNumAcmHeaders)
            {
                throw new ApplicationException("Maximum number of ACM headers reached");
            }

            // SetAcmHeaders passes false so its own single suspend covers a whole batch of adds.
            if (suspend)
            {
                treeListView1.SuspendUpdate();
            }

            EvdariaAcmHdrNode acmHdr = new EvdariaAcmHdrNode();
            if (idx < 0)
            {
                treeListView1.Nodes.Add(acmHdr);
            }
            else
            {
                treeListView1.Nodes.Insert(idx, acmHdr);
            }

            // Uses the caller's idx, not the final position. A negative idx appends, and
            // UpdateColors then restyles just the last row. Inserting at 1 into 3 rows restyles
            // rows 1 to 3, whose parity has shifted.
            UpdateColors(idx);
            // Later edits inside the row surface as AcmHeadersChanged through OnAcmHdrNodeChanged.
            acmHdr.AcmHdrNodeChanged += OnAcmHdrNodeChanged;

            if (suspend)
            {
                treeListView1.ResumeUpdate();
            }

            return acmHdr;   
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Add a ACM header
        /// </summary>
        /// <param name="idx">Index to add at (negative means add at the end)</param>
        /// <returns>The ACM header node</returns>
        public EvdariaAcmHdrNode AddAcmHdr(int idx)
        {
            // The single-row overload suspends and resumes updates itself.
            return AddAcmHdr(idx, true);
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Remove an ACM header item
        /// </summary>
        /// <param name="acmHdr">The ACM header to remove</param>
        public void RemoveAcmHdr(EvdariaConfigNode acmHdr)
        {
            // First change selection so that scrolling works fine if we
            // are close to the end of the list
            TreeListViewNode tlvn = acmHdr.NextNode;
            // The neighbour to select is found before removal: the next row, else the previous
            // one. It is null when the removed row was the only one.
            if (tlvn == null)
            {
                tlvn = acmHdr.PrevNode;
            }

            // Do the removal
            treeListView1.SuspendUpdate();
            int idx = treeListView1.Nodes.IndexOf(acmHdr);
            treeListView1.Nodes.RemoveAt(idx);
            // Rows from the removed slot onward moved up one and are restyled. Removing index 1 of
            // 4 recolours the rows now at 1 and 2. Removing the last row makes idx equal Count, so
            // nothing is restyled.
            UpdateColors(idx);
            treeListView1.ResumeUpdate();

            // Now change the selection properly
            treeListView1.SelectedNode = tlvn;
            if (treeListView1.SelectedNode != null)
            {
                treeListView1.SelectedNode.EnsureVisible();
            }

            if (acmHdr != null)
            {
                // The node is disposed last, after it has been detached and the selection has
                // moved off it.
                acmHdr.Dispose();
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Create the context menu
        /// </summary>
        /// <param name="contextMenuStrip">Context menu</param>
        /// <param name="node">Node to create the context menu for</param>
        protected override void CreateContextMenu(ContextMenuStrip contextMenuStrip, EvdariaConfigNode node)
        {
            // Reset first so a node stored from an earlier menu cannot be removed by this one.
            ContextMenuAcmHdrNode = null;

            // Clear out all context menu items
            contextMenuStrip.Items.Clear();

            // Add generic items
            if (treeListView1.Nodes.Count < MaxNumAcmHeaders)
            {
                // Offered only below the cap, which is why OnInsertPathClick does no cap check of
                // its own.
                ToolStripMenuItem insertAcmHdrItem = new ToolStripMenuItem();
                insertAcmHdrItem.Text = "Insert ACM header";
                insertAcmHdrItem.Click += OnInsertPathClick;
                contextMenuStrip.Items.Add(insertAcmHdrItem);
            }

            // "Remove all" is offered on every menu, even when the list is empty.
            ToolStripMenuItem removeAcmHdrsItem = new ToolStripMenuItem();
            removeAcmHdrsItem.Text = "Remove all ACM headers";
            removeAcmHdrsItem.Click += OnClearPathsClick;
            contextMenuStrip.Items.Add(removeAcmHdrsItem);

            // See if right clicking on a ACM header node
            if (node != null && node.GetType() == typeof(EvdariaAcmHdrNode)) {
                // The exact type comparison means only EvdariaAcmHdrNode itself, not a subclass,
                // gets the single-row remove entry.
                ContextMenuAcmHdrNode = node;

                ToolStripMenuItem removeAcmHdrItem = new ToolStripMenuItem();
                removeAcmHdrItem.Text = "Remove ACM header";
                removeAcmHdrItem.Click += OnRemoveAcmHdrClick;
                contextMenuStrip.Items.Add(removeAcmHdrItem);
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Handle specific key presses
        /// </summary>
        /// <param name="node">Node selected when key pressed</param>
        /// <param name="key">Key that was pressed</param>
        /// <returns>True if handled, false otherwise</returns>
        protected override bool HandleKeyDown(EvdariaConfigNode node, Keys key)
        {
            bool handled = false;

            // Both branches append at the end rather than at the selected row. Nothing is added
            // when at the cap or when the selected node is of another type, yet the key is still
            // reported as handled.
            if (key == Keys.Insert)
            {
                EvdariaConfigNode tn;

                if ((node == null) && (treeListView1.Nodes.Count < MaxNumAcmHeaders))
                {
                    // Add a new ACM header at the end
                    tn = AddAcmHdr(-1);
                    // Opens the new row's first sub-item right after it is added.
                    treeListView1.OpenSubItem(tn.SubItems[0], false);
                    RaiseAcmHeadersChanged(this, EventArgs.Empty);
                }
                else if ((node != null) && (node.GetType() == typeof(EvdariaAcmHdrNode)) && (treeListView1.Nodes.Count < MaxNumAcmHeaders))
                {
                    tn = AddAcmHdr(-1);
                    treeListView1.OpenSubItem(tn.SubItems[0], false);
                    RaiseAcmHeadersChanged(this, EventArgs.Empty);
                }

                handled = true;
            }
            else if (key == Keys.Delete)
            {
                // Delete removes only ACM header rows. The key counts as handled either way.
                if (node != null && node.GetType() == typeof(EvdariaAcmHdrNode))
                {
                    RemoveAcmHdr((EvdariaAcmHdrNode)node);
                    RaiseAcmHeadersChanged(this, EventArgs.Empty);
                }

                handled = true;
            }

            // Only Insert and Delete return true; every other key returns false.
            return handled;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// An ACM header node changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAcmHdrNodeChanged(object sender, EventArgs e)
        {
            // Re-raised with the control, not the row, as sender, so subscribers see one sender
            // for every change.
            RaiseAcmHeadersChanged(this, e);
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Insert an ACM header
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnInsertPathClick(object sender, System.EventArgs e)
        {
            // Appends at the end like the Insert key. AddAcmHdr would throw at the cap, but the
            // menu hides this entry there.
            EvdariaConfigNode tn = AddAcmHdr(-1);
            treeListView1.OpenSubItem(tn.SubItems[0], false);
            RaiseAcmHeadersChanged(this, EventArgs.Empty);
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Remove an ACM header
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRemoveAcmHdrClick(object sender, System.EventArgs e)
        {
            // Removes the row captured when the menu was built, not the current selection.
            RemoveAcmHdr(ContextMenuAcmHdrNode);
            RaiseAcmHeadersChanged(this, EventArgs.Empty);
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Remove all ACM headers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClearPathsClick(object sender, System.EventArgs e)
        {
            // Button2 is the default, so pressing Enter answers No and keeps the rows.
            if (System.Windows.Forms.MessageBox.Show("Are you sure you want to remove all items?", "Confirm Remove",
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question,
                System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
            {
                // Remove all nodes
                treeListView1.SuspendUpdate();

                while (treeListView1.Nodes.Count > 0)
                {
                    TreeListViewNode node = treeListView1.Nodes[0];
                    treeListView1.Nodes.RemoveAt(0);
                    if (node != null)
                    {
                        node.Dispose();
                    }
                }

                // The change is raised only when the user confirms and the rows have actually been
                // cleared.
                RaiseAcmHeadersChanged(this, EventArgs.Empty);

                treeListView1.ResumeUpdate();            
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Insert a item
        /// </summary>
        public void AddItem()
        {
            // The public wrappers pass the current selection. `as` makes it null when nothing is
            // selected or the selection is not an EvdariaConfigNode.
            InsertItem(treeListView1.SelectedNode as EvdariaConfigNode);
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Remove a item
        /// </summary>
        private void RemoveItem(EvdariaConfigNode node)
        {
            if (node != null && node.GetType() == typeof(EvdariaAcmHdrNode)) {
                RemoveAcmHdr((EvdariaAcmHdrNode)node);
                RaiseAcmHeadersChanged(this, EventArgs.Empty);
            }

            // Refreshed after removal because RemoveAcmHdr has moved the selection to a neighbour
            // row.
            DetermineControlsToEnable();
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Remove a item
        /// </summary>
        public void RemoveItem()
        {
            RemoveItem(treeListView1.SelectedNode as EvdariaConfigNode);
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Move up a item
        /// </summary>
        private void MoveUpItem(EvdariaConfigNode node)
        {
            // Swap item with the previous item
            int idx = treeListView1.Nodes.IndexOf(node);
            // Skips the first row (0) and a node not in the list (-1).
            if (idx >= 1)
            {
                treeListView1.SuspendUpdate();

                // n0 is the row moving up and n1 is the row above it.
                EvdariaConfigNode n0 = (EvdariaConfigNode)treeListView1.Nodes[idx];
                EvdariaConfigNode n1 = (EvdariaConfigNode)treeListView1.Nodes[idx - 1];

                // Swap checked state
                bool n0Checked = n0.Checked;
                bool n1Checked = n1.Checked;

                // Colours are set for the positions the nodes will take. For idx 2, n1 lands at 2
                // and gets Even, while n0 lands at 1 and gets Odd.
                if (idx % 2 == 0)
                {
                    n1.SetColorStyles(EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
                    n0.SetColorStyles(OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
                }
                else
                {
                    n0.SetColorStyles(EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
                    n1.SetColorStyles(OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
                }

                // The higher index is removed first so idx - 1 still points at n1. The two nodes
                // are then reinserted in swapped order.
                treeListView1.Nodes.RemoveAt(idx);
                treeListView1.Nodes.RemoveAt(idx - 1);
                treeListView1.Nodes.Insert(idx - 1, n0);
                treeListView1.Nodes.Insert(idx, n1);

                // The saved Checked values are reapplied after reinsertion, so each node keeps its
                // own state through the move.
                n0.Checked = n0Checked;
                n1.Checked = n1Checked;

                treeListView1.Focus();
                treeListView1.ResumeUpdate();

                // Reselects the moved node at its new position and scrolls it into view.
                treeListView1.SelectedNode = node;
                if (treeListView1.SelectedNode != null)
                {
                    treeListView1.SelectedNode.EnsureVisible();
                }
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Move up a item
        /// </summary>
        public void MoveUpItem()
        {
            MoveUpItem(treeListView1.SelectedNode as EvdariaConfigNode);
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Move down a item
        /// </summary>
        private void MoveDownItem(EvdariaConfigNode node)
        {
            // Swap item with the next item
            int idx = treeListView1.Nodes.IndexOf(node);
            // Stops the last row from moving down, and a node not in the list (idx -1).
            if ((idx >= 0) && (idx < treeListView1.Nodes.Count - 1))
            {
                treeListView1.SuspendUpdate();

                // n0 is the row below, and n1 is the row moving down.
                EvdariaConfigNode n0 = (EvdariaConfigNode)treeListView1.Nodes[idx + 1];
                EvdariaConfigNode n1 = (EvdariaConfigNode)treeListView1.Nodes[idx];

                // Swap checked state
                bool n0Checked = n0.Checked;
                bool n1Checked = n1.Checked;

                // For idx 0 (even), n0 lands at 0 and gets Even, while n1 lands at 1 and gets Odd.
                // For an odd idx the styles are reversed.
                if (idx % 2 == 0)
                {
                    n0.SetColorStyles(EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
                    n1.SetColorStyles(OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
                }
                else
                {
                    n1.SetColorStyles(EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
                    n0.SetColorStyles(OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
                }

                // Removing idx + 1 before idx keeps the lower index valid for the second removal.
                treeListView1.Nodes.RemoveAt(idx + 1);
                treeListView1.Nodes.RemoveAt(idx);
                treeListView1.Nodes.Insert(idx, n0);
                treeListView1.Nodes.Insert(idx + 1, n1);

                n0.Checked = n0Checked;
                n1.Checked = n1Checked;

                treeListView1.Focus();
                treeListView1.ResumeUpdate();

                treeListView1.SelectedNode = node;
                if (treeListView1.SelectedNode != null)
                {
                    treeListView1.SelectedNode.EnsureVisible();
                }
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Move down a item
        /// </summary>
        public void MoveDownItem()
        {
            MoveDownItem(treeListView1.SelectedNode as EvdariaConfigNode);
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Sort items
        /// </summary>
        public void SortItems()
        {
            // Passes the selection so the same node is reselected wherever sorting puts it.
            SortPaths(treeListView1.SelectedNode as EvdariaConfigNode);
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Determine which controls to enable by raising an event
        /// </summary>
        protected override void DetermineControlsToEnable()
        {
            EvdariaConfigNode tn = treeListView1.SelectedNode as EvdariaConfigNode;

            // Control state
            bool moveDownState, moveUpState;
            bool removeState;

            // Remove is enabled only on an ACM header row. Move down needs a following row and
            // move up needs a preceding one.
            if (tn != null && tn.GetType() == typeof(EvdariaAcmHdrNode))
            {
                removeState = true;
                moveDownState = tn.NextNode != null;
                moveUpState = tn.PrevNode != null;
            }
            else
            {
                moveDownState = moveUpState = false;
                removeState = false;
            }

            if (EnableControls != null)
            {
                // The first and fifth arguments are true in both branches. The remove, up and down
                // flags go in between.
                EnableControls(true, removeState, moveUpState, moveDownState, true);
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Insert a item
        /// </summary>
        /// <param name="node">The selected node</param>
        private void InsertItem(EvdariaConfigNode node)
        {
            // At the cap nothing is added, as with the context menu and the Insert key.
            if (treeListView1.Nodes.Count >= MaxNumAcmHeaders)
                return;
            // Both branches append at the end. They differ only in whether the change event is
            // raised before or after the first cell is opened.
            if (node != null && node.GetType() == typeof(EvdariaAcmHdrNode))
            {
                EvdariaConfigNode tn = AddAcmHdr(-1);
                treeListView1.OpenSubItem(tn.SubItems[0], false);
                RaiseAcmHeadersChanged(this, EventArgs.Empty);
            }
            else
            {
                EvdariaConfigNode tn = AddAcmHdr(-1);
                RaiseAcmHeadersChanged(this, EventArgs.Empty);
                treeListView1.OpenSubItem(tn.SubItems[0], false);
            }

            // Refreshes control state after the add, which may have moved the selection.
            DetermineControlsToEnable();
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Sort the ACM headers
        /// </summary>
        /// <param name="node">The selected node</param>
        private void SortPaths(EvdariaConfigNode node)
        {
            // Sort the ACM headers
            treeListView1.SuspendUpdate();
            // Bubble sort on the live rows. Each outer pass carries the largest row in 0..i to
            // position i. For [C, A, B], the pass with i = 2 gives [A, C, B] and then [A, B, C],
            // and the pass with i = 1 swaps nothing. Equal rows are never swapped, so their order
            // is kept. 256 rows need 32,640 comparisons.
            for (int i = treeListView1.Nodes.Count - 1; i >= 0; --i)
            {
                for (int j = 1; j <= i; ++j)
                {
                    // n0 is the later row (j) and n1 the earlier one (j - 1). They are swapped
                    // when the earlier compares greater.
                    EvdariaConfigNode n0 = (EvdariaConfigNode)treeListView1.Nodes[j];
                    EvdariaConfigNode n1 = (EvdariaConfigNode)treeListView1.Nodes[j - 1];

                    // Swap checked state
                    bool n0Checked = n0.Checked;
                    bool n1Checked = n1.Checked;

                    if (n1.CompareTo(n0) > 0)
                    {
                        // The higher index is removed first so j - 1 stays valid, and the nodes
                        // are then reinserted in swapped order.
                        treeListView1.Nodes.RemoveAt(j);
                        treeListView1.Nodes.RemoveAt(j - 1);
                        treeListView1.Nodes.Insert(j - 1, n0);
                        treeListView1.Nodes.Insert(j, n1);

                        n0.Checked = n0Checked;
                        n1.Checked = n1Checked;
                    }
                }
            }

            // Swaps leave the row parity mixed, so every row is recoloured from 0.
            UpdateColors(0);

            treeListView1.Focus();
            treeListView1.ResumeUpdate();

            // Reselects the node that was selected before sorting, at its new position, and
            // scrolls it into view.
            treeListView1.SelectedNode = node;
            if (treeListView1.SelectedNode != null)
            {
                treeListView1.SelectedNode.EnsureVisible();
            }
        }
    }
}
