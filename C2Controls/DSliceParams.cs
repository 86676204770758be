/*
 * Presents an editable list of data slices as the top-level rows of a tree list view, each row an
 * EvdariaDSliceNode with its collection of pipe nodes beneath it. SetDSliceConfig rebuilds the
 * rows from a list of TC2DSlice objects and GetDSliceConfig reads them back in row order, while
 * the context menu, keyboard and public Add/Remove/Move/Sort methods edit them one at a time. The
 * shared start frequency, bandwidth and guard interval are held here, pushed to every existing row
 * and copied into each new one. Row colors alternate by index parity and are recomputed from the
 * first shifted row after each insert or removal. Every structural change raises
 * DSliceParamsChanged, and each row's own change event is relayed through the same event.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.Style;
using C2Config;

namespace C2Controls
{
    /// <summary>
    /// Evdaria Data Slice Control
    /// </summary>
    public class DSliceParams : EvdariaBaseTlvControl
    {
        /// <summary>
        /// The cap of 255 slices is checked before loading a config, in AddDSlice, when building
        /// the context menu and on the Insert key.
        /// </summary>
        private static int MaxNumDSlices = 255;

        //
        // Public event
        //
        public event EventHandler DSliceParamsChanged;

        //
        // Private context menu member fields
        //
        private EvdariaConfigNode ContextMenuDSliceNode
        {
            get { return m_ContextMenuDSliceNode; }
            set { m_ContextMenuDSliceNode = value; }
        }
        /// <summary>
        /// Set by CreateContextMenu to the data slice the menu was opened on, or left null when it
        /// was opened elsewhere. The insert-above, insert-below and remove click handlers read it,
        /// so the menu must be built before any of those handlers run.
        /// </summary>
        private EvdariaConfigNode m_ContextMenuDSliceNode = null;

        //
        // Member fields and properties
        //
        private int m_StartFreq = 0;
        /// <summary>
        /// The setter stores the value and also pushes it into every existing top-level row.
        /// AddDSlice copies the stored value into each new row, so all rows share one start
        /// frequency.
        /// </summary>
        public int StartFreq
        {
            set { m_StartFreq = value; SetStartFreq(value); }
            get { return m_StartFreq; }
        }
        /// <summary>
        /// Defaults here match the ones UserInit resets to, so a new row gets bw_8 and gi_1_64
        /// until the setters are used.
        /// </summary>
        private tBandwidth m_Bandwidth = tBandwidth.bw_8;
        /// <summary>
        /// Like StartFreq, assigning this updates the field and then every current row through
        /// SetBandwidth.
        /// </summary>
        public tBandwidth Bandwidth
        {
            set { m_Bandwidth = value; SetBandwidth(value); }
            get { return m_Bandwidth; }
        }
        private tGuardItv m_GuardItv = tGuardItv.gi_1_64;
        /// <summary>
        /// Like StartFreq, assigning this updates the field and then every current row through
        /// SetGuardItv.
        /// </summary>
        public tGuardItv GuardItv
        {
            set { m_GuardItv = value; SetGuardItv(value); }
            get { return m_GuardItv; }
        }

        #region Control initialization

        /// <summary>
        /// Control initialization
        /// </summary>
        protected override void UserInit()
        {
            // Call base class initialization
            base.UserInit();
            
            // Set member variables
            m_StartFreq = 0;
            // Resets the shared values before any row exists, so the first AddDSlice copies these
            // defaults.
            m_Bandwidth = tBandwidth.bw_8;
            m_GuardItv = tGuardItv.gi_1_64;

            // -------------------
            // Setup tree list view control
            // -------------------
            for (uint i = 0; i < 20; i++)
            {
                // Twenty columns are created with one shared look: centered header and content,
                // the control background color in every state, and no style taken from the parent.
                // The code below then overrides columns 0 to 18 by index, so column 19 keeps only
                // these defaults.
                TreeListViewColumn col = new TreeListViewColumn();
                col.StyleFromParent = false;
                col.FooterText = "";
                ListColumnFormatStyle colFormatStyle = new ListColumnFormatStyle();
                colFormatStyle.HeaderTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                colFormatStyle.ContentAlign = HorizontalAlignment.Center;
                col.FormatStyle = colFormatStyle;
                ListColumnColorStyle colColorStyle = new ListColumnColorStyle();
                colColorStyle.BackColor = BackGroundColor;
                col.NormalStyle = colColorStyle;
                col.SelectedStyle = colColorStyle;
                col.HoverStyle = colColorStyle;
                treeListView1.Columns.Add(col);
            }
            // Column 0 holds the slice ID as editable text, and its editor shows only while the
            // row is selected and focused.
            TreeListViewColumn dsliceIdCol = treeListView1.Columns[0];
            dsliceIdCol.ContentType = ColumnContentType.String;
            dsliceIdCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            dsliceIdCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            dsliceIdCol.HeaderText = "DSlice ID";
            dsliceIdCol.Width = 80;
            dsliceIdCol.FixedWidth = true;
            TreeListViewColumn constConfCol = treeListView1.Columns[1];
            // Check-box columns (1, 8, 12, 13 and 15) use Always visibility, so the box is drawn
            // on every row and not only on the focused one.
            constConfCol.ContentType = ColumnContentType.CheckBox;
            constConfCol.ContentControlVisibility = ContentControlVisibility.Always;
            constConfCol.HeaderText = "Const.\nConfig";
            constConfCol.Width = 42;
            constConfCol.FixedWidth = true;
            TreeListViewColumn typeCol = treeListView1.Columns[2];
            typeCol.ContentType = ColumnContentType.String;
            typeCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            typeCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            typeCol.HeaderText = "Type";
            typeCol.Width = 72;
            typeCol.FixedWidth = true;
            TreeListViewColumn tunePosCol = treeListView1.Columns[3];
            tunePosCol.ContentType = ColumnContentType.String;
            tunePosCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            tunePosCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            tunePosCol.HeaderText = "Tune\nposition";
            tunePosCol.Width = 62;
            tunePosCol.FixedWidth = true;
            TreeListViewColumn offsetLeftCol = treeListView1.Columns[4];
            offsetLeftCol.ContentType = ColumnContentType.String;
            offsetLeftCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            offsetLeftCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            offsetLeftCol.HeaderText = "Offset left";
            offsetLeftCol.Width = 75;
            offsetLeftCol.FixedWidth = true;
            TreeListViewColumn offsetRightCol = treeListView1.Columns[5];
            offsetRightCol.ContentType = ColumnContentType.String;
            offsetRightCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            offsetRightCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            offsetRightCol.HeaderText = "Offset right";
            offsetRightCol.Width = 75;
            offsetRightCol.FixedWidth = true;
            TreeListViewColumn tuneInfoCol = treeListView1.Columns[6];
            // Column 6 is a ValueBox rather than a string column, and its header shows two tuning
            // values, left and right.
            tuneInfoCol.ContentType = ColumnContentType.ValueBox;
            tuneInfoCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            tuneInfoCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            tuneInfoCol.HeaderText = "Tune (MHz)\nLeft / Right";
            tuneInfoCol.Width = 80;
            tuneInfoCol.FixedWidth = true;
            TreeListViewColumn fecHdrCol = treeListView1.Columns[7];
            fecHdrCol.ContentType = ColumnContentType.String;
            fecHdrCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            fecHdrCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            fecHdrCol.HeaderText = "FEC\nheader";
            fecHdrCol.Width = 67;
            fecHdrCol.FixedWidth = true;
            TreeListViewColumn leftNotchCol = treeListView1.Columns[8];
            leftNotchCol.ContentType = ColumnContentType.CheckBox;
            leftNotchCol.ContentControlVisibility = ContentControlVisibility.Always;
            leftNotchCol.HeaderText = "Left\nNotch";
            leftNotchCol.Width = 40;
            leftNotchCol.FixedWidth = true;
            TreeListViewColumn tiCol = treeListView1.Columns[9];
            tiCol.ContentType = ColumnContentType.String;
            tiCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            tiCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            tiCol.HeaderText = "TI depth";
            tiCol.Width = 64;
            tiCol.FixedWidth = true;
            TreeListViewColumn modtc2Col = treeListView1.Columns[10];
            modtc2Col.ContentType = ColumnContentType.String;
            modtc2Col.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            modtc2Col.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            // Columns 10, 11, 12, 13, 14, 15, 16 and 17 all get empty header text here.
            modtc2Col.HeaderText = "";
            modtc2Col.Width = 77;
            modtc2Col.FixedWidth = true;
            TreeListViewColumn absenceDetectTimeCol = treeListView1.Columns[11];
            absenceDetectTimeCol.ContentType = ColumnContentType.String;
            absenceDetectTimeCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            absenceDetectTimeCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            absenceDetectTimeCol.HeaderText = "";
            absenceDetectTimeCol.Width = 77;
            absenceDetectTimeCol.FixedWidth = true;
            // Columns are configured by index and not in list order: 15 is set before 12, 13 and
            // 14, and 17 before 16.
            TreeListViewColumn extraCheckCol = treeListView1.Columns[15];
            extraCheckCol.ContentType = ColumnContentType.CheckBox;
            extraCheckCol.ContentControlVisibility = ContentControlVisibility.Always;
            extraCheckCol.HeaderText = "";
            extraCheckCol.Width = 40;
            extraCheckCol.FixedWidth = true;
            TreeListViewColumn enhancedCol = treeListView1.Columns[12];
            enhancedCol.ContentType = ColumnContentType.CheckBox;
            enhancedCol.ContentControlVisibility = ContentControlVisibility.Always;
            enhancedCol.HeaderText = "";
            enhancedCol.Width = 40;
            enhancedCol.FixedWidth = true;
            TreeListViewColumn backupCol = treeListView1.Columns[13];
            backupCol.ContentType = ColumnContentType.CheckBox;
            backupCol.ContentControlVisibility = ContentControlVisibility.Always;
            backupCol.HeaderText = "";
            backupCol.Width = 40;
            backupCol.FixedWidth = true;
            TreeListViewColumn cntCol = treeListView1.Columns[14];
            cntCol.ContentType = ColumnContentType.String;
            cntCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            cntCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            cntCol.HeaderText = "";
            cntCol.Width = 47;
            cntCol.FixedWidth = true;
            TreeListViewColumn himmCol = treeListView1.Columns[17];
            himmCol.ContentType = ColumnContentType.String;
            himmCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            himmCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            himmCol.HeaderText = "";
            himmCol.Width = 45;
            himmCol.FixedWidth = true;
            TreeListViewColumn redCol = treeListView1.Columns[16];
            redCol.ContentType = ColumnContentType.String;
            redCol.ContentControlVisibility = ContentControlVisibility.WhenItemSelectedAndFocused;
            redCol.FormatStyle.ContentAlign = HorizontalAlignment.Center;
            redCol.HeaderText = "";
            redCol.Width = 42;
            redCol.FixedWidth = true;
            // Column 18 is the widest at 183 pixels, is left-aligned and shows its ValueBox on
            // every row.
            TreeListViewColumn spacerCol = treeListView1.Columns[18];
            spacerCol.ContentType = ColumnContentType.ValueBox;
            spacerCol.ContentControlVisibility = ContentControlVisibility.Always;
            spacerCol.FormatStyle.ContentAlign = HorizontalAlignment.Left;
            spacerCol.HeaderText = "";
            spacerCol.Width = 183;
            spacerCol.FixedWidth = true;

            // Setup colors
            InitColors();

            // Rows are painted with a solid fill of the same background color as the columns.
            // InitColors runs first, because it prepares the colors used here and the even and odd
            // row styles used later by UpdateColors.
            ListItemColorStyle itemColorStyle = new ListItemColorStyle();
            itemColorStyle.BackColor = BackGroundColor;
            itemColorStyle.FillStyle = LidorSystems.IntegralUI.Style.FillStyle.Solid;
            treeListView1.ColorStyle = itemColorStyle;
            // Runs only after every column has its final fixed width.
            UpdateColumnWidth();

            // Instantiate controls to be enabled/disabled
            EnableControls = null;
        }

        #endregion

        #region Public methods

        /// <summary>
        ///  Get DSlice configuration as an array list of TC2Dslice objects
        /// </summary>
        /// <returns></returns>
        public ArrayList GetDSliceConfig()
        {
            // Entries follow row order. Every top-level node is cast to EvdariaDSliceNode.
            ArrayList dslices = new ArrayList(treeListView1.Nodes.Count);
            // Builds one entry per top-level row from GetDSliceParams; pipe rows are not visited
            // directly. With no rows the result is an empty list.
            for (int i = 0; i < treeListView1.Nodes.Count; i++)
            {
                EvdariaDSliceNode dslice = (EvdariaDSliceNode)treeListView1.Nodes[i];
                dslices.Add(dslice.GetDSliceParams());
            }
            return dslices;
        }

        /// <summary>
        /// Setting DSlice configuration from array list of TC2Dslice objects
        /// </summary>
        /// <param name="dslices"></param>
        public void SetDSliceConfig(ArrayList dslices)
        {
            // Checks the count before any row is removed, so a list that is too long leaves the
            // current rows unchanged.
            if (dslices.Count > MaxNumDSlices)
            {
                throw new ApplicationException("Config contains too many DSlices");
            }

            // Remove existing dslices
            treeListView1.SuspendUpdate();
            // Removes rows one by one from the front and disposes each, until the list is empty.
            if (treeListView1.Nodes.Count > 0)
            {
                do
                {
                    TreeListViewNode node = treeListView1.Nodes[0];
                    treeListView1.Nodes.RemoveAt(0);
                    if( node != null )
                        node.Dispose();
                }
                while (treeListView1.Nodes.Count > 0);
            }
            // Both static bookkeeping stores are cleared only after every node is gone, so the
            // rebuilt rows start from a clean state.
            EvdariaDSliceNode.ClearDSliceAdmin();
            EvdariaPlpNode.ClearPlpAdmin();

            // Add required number of dslices
            for (int i = 0; i < dslices.Count; i++)
            {
                // Passes false for suspend because this method has already suspended updates for
                // the whole rebuild. Each call appends a row that starts with the shared start
                // frequency, bandwidth and guard interval, and its parameters are then overwritten
                // from the list entry.
                EvdariaDSliceNode dslice = AddDSlice(-1, false);
                dslice.SetDSliceParams((TC2DSlice)dslices[i]);
                dslice.ExpandAll();
            }
            // Raised once for the whole load rather than once for each added slice.
            if (DSliceParamsChanged != null)
                DSliceParamsChanged(this, EventArgs.Empty);

            // UpdateColors with -1 recolors only the last row; earlier rows were colored by
            // AddDSlice as they were appended.
            UpdateColors(-1);
            treeListView1.ResumeUpdate();
        }

        #endregion


        #region Private methods

        #region Common properties
        /// <summary>
        /// Set starting freq for all DSlices
        /// </summary>
        /// <param name="f"></param>
        private void SetStartFreq(int f)
        {
            // Walks only the top-level rows, and casts each one, so every top-level node must be
            // an EvdariaDSliceNode.
            for (int i = 0; i < treeListView1.Nodes.Count; i++)
            {
                EvdariaDSliceNode dslice = (EvdariaDSliceNode)treeListView1.Nodes[i];
                dslice.StartFreq = f;
            }
        }
        
        /// <summary>
        /// Set bandwidth for all DSlices
        /// </summary>
        /// <param name="bw"></param>
        private void SetBandwidth(tBandwidth bw)
        {
            // Same walk as SetStartFreq, applying the bandwidth to each row.
            for (int i = 0; i < treeListView1.Nodes.Count; i++)
            {
                EvdariaDSliceNode dslice = (EvdariaDSliceNode)treeListView1.Nodes[i];
                dslice.Bandwidth = bw;
            }
        }

        /// <summary>
        /// Set guard itv for all DSlices
        /// </summary>
        /// <param name="gi"></param>
        private void SetGuardItv(tGuardItv gi)
        {
            // Same walk as SetStartFreq, applying the guard interval to each row.
            for (int i = 0; i < treeListView1.Nodes.Count; i++)
            {
                EvdariaDSliceNode dslice = (EvdariaDSliceNode)treeListView1.Nodes[i];
                dslice.GuardItv = gi;
            }
        }

        #endregion

        #region Colors
 
        /// <summary>
        /// Update background colors
        /// </summary>
        /// <param name="idx"></param>
        public void UpdateColors(int idx)
        {
            // A negative index means the last row, or 0 when the list is empty. Example: with 3
            // rows, -1 becomes 2, so only row 2 is recolored.
            if (idx < 0)
            {
                idx = treeListView1.Nodes.Count-1;
                idx = (idx < 0) ? 0 : idx;
            }

            // Pipe collection rows get one of two fixed fills, chosen so that they differ from the
            // parent row's parity style.
            ListItemColorStyle innerColorStyle = new ListItemColorStyle();
            innerColorStyle.BackColor = System.Drawing.Color.FromArgb(152, 204, 152);
            innerColorStyle.FillStyle = LidorSystems.IntegralUI.Style.FillStyle.Solid;

            ListItemColorStyle innerOddColorStyle = new ListItemColorStyle();
            innerOddColorStyle.BackColor = System.Drawing.Color.FromArgb(168, 204, 204);
            innerOddColorStyle.FillStyle = LidorSystems.IntegralUI.Style.FillStyle.Solid;

            // Colors every row from idx to the end, because an insert or removal at idx changes
            // the parity of every row after it. If idx equals the row count, as after removing the
            // last row, nothing is recolored.
            while( idx < treeListView1.Nodes.Count)
            {
                EvdariaDSliceNode node = (EvdariaDSliceNode)treeListView1.Nodes[idx];
                // Even rows take the Even styles with the (168, 204, 204) inner fill; odd rows
                // take the Odd styles with the (152, 204, 152) inner fill. MoveUpItem and
                // MoveDownItem follow the same parity rule for the row styles.
                if (idx % 2 == 0)
                {
                    node.SetColorStyles(EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
                    node.PlpsNode.SetColorStyles(innerOddColorStyle, innerOddColorStyle, innerOddColorStyle, innerOddColorStyle);
                }
                else
                {
                    node.SetColorStyles(OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
                    node.PlpsNode.SetColorStyles(innerColorStyle, innerColorStyle, innerColorStyle, innerColorStyle);
                }
                idx++;
            }
        }

        #endregion

        #region Control item management

        /// <summary>
        /// Insert dslice after index 'idx' and return the added node
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public EvdariaDSliceNode AddDSlice(int idx, bool suspend)
        {
            // At 255 rows this throws before the list is touched, so callers check the count first
            // or let the exception propagate.
            if (treeListView1.Nodes.Count >= MaxNumDSlices)
            {
                throw new ApplicationException("Maximum number of DSlices reached");
            }
            // Callers that batch many additions pass false and suspend updates themselves, as
            // SetDSliceConfig does.
            if( suspend )
                treeListView1.SuspendUpdate();
            // Add new dslice node
            EvdariaDSliceNode node = new EvdariaDSliceNode();

            // Set properties to be the same as existing dslices
            node.StartFreq = StartFreq;
            // Copies the shared values so the new row matches the existing ones.
            node.Bandwidth = Bandwidth;
            node.GuardItv = GuardItv;

            // Insert node
            if (idx < 0)
            {
                // A negative idx appends the row at the end.
                treeListView1.Nodes.Add(node);
            }
            else
            {
                // A non-negative idx puts the new row at that position and moves the row that was
                // there, and every row after it, down by one. Example: idx 2 in a 4-row list makes
                // the new row row 2, and old rows 2 and 3 become rows 3 and 4.
                treeListView1.Nodes.Insert(idx, node);
            }

            // Update colors
            UpdateColors(idx);

            // Add event handler for dslice changes
            node.DSliceParamsChanged += new EventHandler(OnDSliceParamChanged);
            // The change handler is attached after insertion and recoloring, and forwards this
            // row's later edits as this control's DSliceParamsChanged.
            if( suspend )
                treeListView1.ResumeUpdate();
            return node;
        }

        public EvdariaDSliceNode AddDSlice(int idx)
        {
             // Convenience form that suspends and resumes view updates around a single addition.
             return AddDSlice(idx, true);
        }

        /// <summary>
        /// Remove the selected dslice node
        /// </summary>
        public void RemoveDSlice(EvdariaConfigNode dslice)
        {
            // The next row is chosen as the new selection, or the previous row when the removed
            // one is last. It is read before removal, while the sibling links still hold.
            TreeListViewNode newSelectionNode = dslice.NextNode;
            if (newSelectionNode == null)
                newSelectionNode = dslice.PrevNode;

            treeListView1.SuspendUpdate();
            // Rows from the removed position onward have moved up by one, so they are recolored
            // from the same index.
            int idx = treeListView1.Nodes.IndexOf(dslice);
            treeListView1.Nodes.RemoveAt(idx);
            UpdateColors(idx);
            treeListView1.ResumeUpdate();

            // Set node to the new node to be selected
            treeListView1.SelectedNode = newSelectionNode;
            // After the only row is removed no row is selected, so EnsureVisible is skipped.
            if (treeListView1.SelectedNode != null)
            {
                treeListView1.SelectedNode.EnsureVisible();
            }

            // The node is disposed only after it has left the list and the selection has moved
            // away from it.
            if (dslice != null)
                dslice.Dispose();
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Called when a context menu is about to be displayed
        /// </summary>
        /// <param name="contextMenuStrip"></param>
        /// <param name="node"></param>
        protected override void CreateContextMenu(ContextMenuStrip contextMenuStrip, EvdariaConfigNode node)
        {
            //
            // Force context menu node to null to ensure we never get a stale node
            //
            ContextMenuDSliceNode = null;

            // Clear context menu
            contextMenuStrip.Items.Clear();

            // Add new dslice
            if ((node != null) && (node.GetType() == typeof(EvdariaDSliceNode)) && (treeListView1.Nodes.Count < MaxNumDSlices))
            {
                // The insert items appear only for a data slice row while the cap leaves room;
                // they later insert at, or one past, that row's index.
                ToolStripMenuItem insertAboveItem = new ToolStripMenuItem();
                insertAboveItem.Text = "Insert Data Slice above";
                insertAboveItem.Click += new EventHandler(this.OnInsertDSliceAboveClick);
                contextMenuStrip.Items.Add(insertAboveItem);

                ToolStripMenuItem insertBelowItem = new ToolStripMenuItem();
                insertBelowItem.Text = "Insert Data Slice below";
                insertBelowItem.Click += new EventHandler(this.OnInsertDSliceBelowClick);
                contextMenuStrip.Items.Add(insertBelowItem);
            }
            else if (treeListView1.Nodes.Count < MaxNumDSlices)
            {
                // Reached for an empty area or a non-slice row such as a pipe row; the new slice
                // is appended at the end.
                ToolStripMenuItem addItem = new ToolStripMenuItem();
                addItem.Text = "Add Data Slice";
                addItem.Click += new EventHandler(this.OnAddDSliceClick);
                contextMenuStrip.Items.Add(addItem);
            }

            // Remove all dslices
            ToolStripMenuItem removeAllItem = new ToolStripMenuItem();
            // Always offered, even at the cap or on an empty list; its handler asks for
            // confirmation first.
            removeAllItem.Text = "Remove all Data Slices";
            removeAllItem.Click += new EventHandler(this.OnClearDSlicesClick);
            contextMenuStrip.Items.Add(removeAllItem);

            // Remove dslice
            if( (node != null) && (node.GetType() == typeof(EvdariaDSliceNode)) )
            {
                // Only an exact EvdariaDSliceNode is stored; GetType comparison excludes
                // subclasses as well as pipe rows.
                ContextMenuDSliceNode = node;
                ToolStripMenuItem removeItem = new ToolStripMenuItem();
                removeItem.Text = "Remove Data Slice";
                removeItem.Click += new EventHandler(this.OnRemoveDSliceClick);
                contextMenuStrip.Items.Add(removeItem);
            }
        }

        /// <summary>
        /// Returns true for Insert, Delete, Add, Subtract and Multiply even when no change was
        /// made, and false for any other key.
        /// </summary>
        protected override bool HandleKeyDown(EvdariaConfigNode node, Keys key)
        {
            bool processed = false;

            // With no node, or on a data slice row, Insert appends a new slice at the end while
            // the cap leaves room. On a pipe collection or pipe row it appends a pipe to that
            // collection.
            if (key == Keys.Insert)
            {
                if (node == null)
                {
                    // Add a new a DVB-T2 dslice
                    if (treeListView1.Nodes.Count < MaxNumDSlices)
                    {
                        EvdariaDSliceNode dsliceNode = AddDSlice(-1);
                        treeListView1.OpenSubItem(dsliceNode.SubItems[0], false);
                        dsliceNode.ExpandAll();

                        if (DSliceParamsChanged != null)
                            DSliceParamsChanged(this, EventArgs.Empty);
                    }
                }
                else if ((node.GetType() == typeof(EvdariaDSliceNode)) && (treeListView1.Nodes.Count < MaxNumDSlices))
                {
                    // Add a new a DVB-T2 dslice
                    int idx = treeListView1.Nodes.IndexOf(ContextMenuDSliceNode);
                    // The slice is appended with -1, so Insert on a slice row also adds at the end
                    // and not next to that row.
                    EvdariaDSliceNode dsliceNode = AddDSlice(-1);
                    treeListView1.OpenSubItem(dsliceNode.SubItems[0], false);
                    dsliceNode.ExpandAll();
                    if (DSliceParamsChanged != null)
                        DSliceParamsChanged(this, EventArgs.Empty);
                }
                else if (node.GetType() == typeof(EvdariaPlpCollectionNode))
                {
                    // Add a new a DVB-T2 plp
                    EvdariaPlpCollectionNode parentCollectNode = (EvdariaPlpCollectionNode)node;
                    // AddPlp is called with -1, and the new pipe's first sub-item is opened, as is
                    // done for new slices.
                    EvdariaPlpNode plpNode = parentCollectNode.AddPlp(-1);
                    treeListView1.OpenSubItem(plpNode.SubItems[0], false);

                    if (DSliceParamsChanged != null)
                        DSliceParamsChanged(this, EventArgs.Empty);
                }
                else if (node.GetType() == typeof(EvdariaPlpNode))
                {
                    // Add a new a DVB-T2 plp
                    EvdariaPlpCollectionNode parentCollectNode = (EvdariaPlpCollectionNode)node.Parent;
                    // The parent of a pipe row is cast to EvdariaPlpCollectionNode, and the new
                    // pipe goes to the end of that collection.
                    int idx = parentCollectNode.Nodes.IndexOf(node);
                    EvdariaPlpNode plpNode = parentCollectNode.AddPlp(-1);
                    treeListView1.OpenSubItem(plpNode.SubItems[0], false);

                    if (DSliceParamsChanged != null)
                        DSliceParamsChanged(this, EventArgs.Empty);
                }
                processed = true;
            }
            else if (key == Keys.Delete)
            {
                // Delete removes a data slice or a single pipe; on a pipe collection row it does
                // nothing.
                if (node != null)
                {
                    if (node.GetType() == typeof(EvdariaDSliceNode))
                    {
                        RemoveDSlice((EvdariaDSliceNode)node);
                        if (DSliceParamsChanged != null)
                            DSliceParamsChanged(this, EventArgs.Empty);
                    }
                    else if (node.GetType() == typeof(EvdariaPlpCollectionNode))
                    {
                    }
                    else if (node.GetType() == typeof(EvdariaPlpNode))
                    {
                        // Remove the plp
                        EvdariaPlpCollectionNode parentCollectNode = (EvdariaPlpCollectionNode)node.Parent;
                        // Removal is done by the parent collection, and the change event is raised
                        // afterwards.
                        parentCollectNode.RemovePlp((EvdariaPlpNode)node);

                        if (DSliceParamsChanged != null)
                            DSliceParamsChanged(this, EventArgs.Empty);
                    }
                }
                processed = true;
            }
            else if (key == Keys.Add)
            {
                // Keypad plus expands the focused row, minus collapses it and multiply expands its
                // whole subtree.
                if (node != null)
                {
                    node.Expand();
                }
                processed = true;
            }
            else if (key == Keys.Subtract)
            {
                if (node != null)
                {
                    node.Collapse();
                }
                processed = true;
            }
            else if (key == Keys.Multiply)
            {
                if (node != null)
                {
                    node.ExpandAll();
                }
                processed = true;
            }
            return processed;
        }

        /// <summary>
        /// DslicePararm configuration changed event handler
        /// </summary>
        private void OnDSliceParamChanged(object sender, EventArgs e)
        {
            // Forwards a row's change with this control as sender while keeping the row's event
            // arguments.
            if (DSliceParamsChanged != null)
                DSliceParamsChanged(this, e);
        }

        /// <summary>
        /// Handle the Add DSlice event
        /// </summary>
        private void OnAddDSliceClick(object sender, EventArgs e)
        {
            // AddDSlice can throw at the cap; the menu only offers this item while there is room.
            EvdariaDSliceNode node = AddDSlice(-1);
            treeListView1.OpenSubItem(node.SubItems[0], false);
            node.ExpandAll();
            if (DSliceParamsChanged != null)
                DSliceParamsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handle the Insert DSlice event
        /// </summary>
        private void OnInsertDSliceAboveClick(object sender, EventArgs e)
        {
            EvdariaDSliceNode node;
            // With the stored slice at row 3, the new slice takes row 3 and the stored slice moves
            // to row 4, so it lands above.
            int idx = treeListView1.Nodes.IndexOf(ContextMenuDSliceNode);
            node = AddDSlice(idx);
            treeListView1.OpenSubItem(node.SubItems[0], false);
            node.ExpandAll();
            if (DSliceParamsChanged != null)
                DSliceParamsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handle the Insert DSlice event
        /// </summary>
        private void OnInsertDSliceBelowClick(object sender, EventArgs e)
        {
            EvdariaDSliceNode node;
            // idx + 1 puts the new slice just below the stored one. On the last of 5 rows idx is
            // 4, and inserting at 5 appends.
            int idx = treeListView1.Nodes.IndexOf(ContextMenuDSliceNode);
            node = AddDSlice(idx + 1);
            treeListView1.OpenSubItem(node.SubItems[0], false);
            node.ExpandAll();
            if (DSliceParamsChanged != null)
                DSliceParamsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handle the remove DSlice event
        /// </summary>
        private void OnRemoveDSliceClick(object sender, EventArgs e)
        {
            // Removes the slice stored when the menu was built, not the current selection.
            RemoveDSlice(ContextMenuDSliceNode);
            if (DSliceParamsChanged != null)
                DSliceParamsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handle remove all DSlices event
        /// </summary>
        private void OnClearDSlicesClick(object sender, EventArgs e)
        {
            // Button2 is the default, so pressing Enter on the dialog chooses No and keeps the
            // rows.
            DialogResult res = MessageBox.Show("Are you sure you want to remove all items?", 
                                              "Confirm Remove",
                                              MessageBoxButtons.YesNo, 
                                              MessageBoxIcon.Question, 
                                              MessageBoxDefaultButton.Button2);

            // The removal loop is the same as in SetDSliceConfig, run only after a Yes answer.
            if (res == DialogResult.Yes)
            {
                treeListView1.SuspendUpdate();
                if (treeListView1.Nodes.Count > 0)
                {
                    do
                    {
                        TreeListViewNode node = treeListView1.Nodes[0];
                        treeListView1.Nodes.RemoveAt(0);
                        if( node != null )
                            node.Dispose();
                    }
                    while (treeListView1.Nodes.Count > 0);
                }
                // Runs only after every node is removed, so the next added slice and pipe start
                // from cleared bookkeeping, as in SetDSliceConfig.
                EvdariaDSliceNode.ClearDSliceAdmin();
                EvdariaPlpNode.ClearPlpAdmin();
                // The event is raised while updates are still suspended, before ResumeUpdate.
                if (DSliceParamsChanged != null)
                    DSliceParamsChanged(this, EventArgs.Empty);
                treeListView1.ResumeUpdate();
            }

        }


        /// <summary>
        /// The public editing methods act on the selected node; a selection that is not an
        /// EvdariaConfigNode becomes null through the as cast.
        /// </summary>
        public void AddItem()
        {
            InsertItem(treeListView1.SelectedNode as EvdariaConfigNode);
        }
        private void RemoveItem(EvdariaConfigNode node)
        {
            // Only a selected data slice is removed; for any other selection only the control
            // states are refreshed.
            if( node != null )
            {
                if (node.GetType() == typeof(EvdariaDSliceNode))
                {
                    RemoveDSlice((EvdariaDSliceNode)node);
                    if (DSliceParamsChanged != null)
                        DSliceParamsChanged(this, EventArgs.Empty);
                }
            }
            // Runs on every path so the remove and move controls match the new selection.
            DetermineControlsToEnable();
        }
        public void RemoveItem()
        {
            RemoveItem(treeListView1.SelectedNode as EvdariaConfigNode);
        }
        private void MoveUpItem(EvdariaConfigNode node)
        {
            // IndexOf searches top-level rows only, so a pipe row gives -1. Like the first row
            // (0), it fails the idx >= 1 test and nothing moves.
            int idx = treeListView1.Nodes.IndexOf(node);
            if (idx >= 1)
            {
                treeListView1.SuspendUpdate();

                EvdariaConfigNode nodePrev;
                EvdariaConfigNode nodeCurr = (EvdariaConfigNode)treeListView1.Nodes[idx];
                nodePrev = (EvdariaConfigNode)treeListView1.Nodes[idx - 1];
                // Check states are read before the swap and written back after reinsertion, so
                // they are kept across the remove and insert.
                bool enableCurr = nodeCurr.Checked;
                bool enablePrev = nodePrev.Checked;
                // Styles follow the positions after the swap. Example: idx 2 is even, so the
                // previous row, which moves to 2, takes the Even styles and the current row, which
                // moves to 1, takes the Odd ones.
                if( idx % 2 == 0 )
                {
                    nodePrev.SetColorStyles(EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);   
                    nodeCurr.SetColorStyles(OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
                }
                else
                {
                    nodeCurr.SetColorStyles(EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
                    nodePrev.SetColorStyles(OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
                }
                // The higher index is removed first so that idx - 1 still names the previous row.
                // Inserting at idx - 1 and then idx leaves the two rows in swapped order.
                treeListView1.Nodes.RemoveAt(idx);
                treeListView1.Nodes.RemoveAt(idx - 1);
                treeListView1.Nodes.Insert(idx - 1, nodeCurr);
                treeListView1.Nodes.Insert(idx, nodePrev);
                nodeCurr.Checked = enableCurr;
                nodePrev.Checked = enablePrev;

                // Focus is set and updates resumed before reselecting, so the moved row is
                // selected and scrolled into view.
                treeListView1.Focus();

                treeListView1.ResumeUpdate();
                // Set focus to the selected node
                treeListView1.SelectedNode = node;
                if (treeListView1.SelectedNode != null)
                {
                    treeListView1.SelectedNode.EnsureVisible();
                }
            }

        }
        public void MoveUpItem()
        {
            MoveUpItem(treeListView1.SelectedNode as EvdariaConfigNode);
        }
        private void MoveDownItem(EvdariaConfigNode node)
        {
            int idx = treeListView1.Nodes.IndexOf(node);
            // The last row cannot move down, nor a node not in the list (idx -1).
            if ((idx >= 0) && (idx < treeListView1.Nodes.Count - 1))
            {
                treeListView1.SuspendUpdate();

                EvdariaConfigNode nodeNext;
                // Here nodeCurr is the row below the selected one and nodeNext is the selected row
                // itself; the swap moves the selected row down.
                EvdariaConfigNode nodeCurr = (EvdariaConfigNode)treeListView1.Nodes[idx+1];
                nodeNext = (EvdariaConfigNode)treeListView1.Nodes[idx];
                bool enableCurr = nodeCurr.Checked;
                bool enableNext = nodeNext.Checked;
                // Example: idx 0 is even, so the lower row, which moves up to 0, takes the Even
                // styles and the selected row, which moves to 1, takes the Odd ones.
                if (idx % 2 == 0)
                {
                    nodeCurr.SetColorStyles(EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
                    nodeNext.SetColorStyles(OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
                }
                else
                {
                    nodeNext.SetColorStyles(EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
                    nodeCurr.SetColorStyles(OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
                }
                // Removes idx + 1 and then idx, then reinserts the lower row at idx and the
                // selected row at idx + 1.
                treeListView1.Nodes.RemoveAt(idx+1);
                treeListView1.Nodes.RemoveAt(idx);
                treeListView1.Nodes.Insert(idx, nodeCurr);
                treeListView1.Nodes.Insert(idx+1, nodeNext);
                nodeCurr.Checked = enableCurr;
                nodeNext.Checked = enableNext;

                treeListView1.Focus();

                treeListView1.ResumeUpdate();
                // Set focus to the selected node
                treeListView1.SelectedNode = node;
                if (treeListView1.SelectedNode != null)
                {
                    treeListView1.SelectedNode.EnsureVisible();
                }
            }

        }
        public void MoveDownItem()
        {
            MoveDownItem(treeListView1.SelectedNode as EvdariaConfigNode);
        }
        public void SortItems()
        {
            // Sorts every top-level row; the selected node is passed only so it can be selected
            // again afterwards.
            SortDSlices(treeListView1.SelectedNode as EvdariaConfigNode);
        }
        protected override void DetermineControlsToEnable()
        {
            bool moveDown = false;
            bool moveUp = false;
            bool remove = false;
            // Only a selected data slice enables removal, and moving up or down only where a
            // previous or next sibling exists. The first and last arguments passed to
            // EnableControls are always true.
            EvdariaConfigNode node = treeListView1.SelectedNode as EvdariaConfigNode;
            if (node != null)
            {
                if (node.GetType() == typeof(EvdariaDSliceNode))
                {
                    remove = true;
                    moveDown = node.NextNode != null;
                    moveUp = node.PrevNode != null;
                }
                else
                {
                    moveUp = false;
                    moveDown = false;
                    remove = false;
                }

            }
            // Call the delegate
            if (EnableControls != null)
                EnableControls(true, remove, moveUp, moveDown, true);
        }
        /// <summary>
        /// Shared by AddItem. Unlike the menu and key paths, it does not call ExpandAll on the new
        /// row.
        /// </summary>
        private void InsertItem(EvdariaConfigNode node)
        {
            // At the cap nothing is added, as with the context menu and the Insert key.
            if (treeListView1.Nodes.Count >= MaxNumDSlices)
                return;
            // With a slice selected, the new row takes that slice's index, so it is inserted above
            // the selection; otherwise it is appended at the end.
            if ((node != null) && (node.GetType() == typeof(EvdariaDSliceNode)))
            {
                // Add a new a DVB-T2 dslice
                int idx = treeListView1.Nodes.IndexOf(node);
                EvdariaDSliceNode dsliceNode = AddDSlice(idx);
                treeListView1.OpenSubItem(dsliceNode.SubItems[0], false);
                if (DSliceParamsChanged != null)
                    DSliceParamsChanged(this, EventArgs.Empty);
            }
            else
            {
                // Add a new a DVB-T2 dslice
                EvdariaDSliceNode dsliceNode = AddDSlice(-1);
                if (DSliceParamsChanged != null)
                    DSliceParamsChanged(this, EventArgs.Empty);
                // On this path the event is raised before the first sub-item is opened, the
                // reverse of the branch above.
                treeListView1.OpenSubItem(dsliceNode.SubItems[0], false);
            }
            DetermineControlsToEnable();
        }
        private void SortDSlices(EvdariaConfigNode node)
        {
            treeListView1.SuspendUpdate();
            int i;
            // Bubble sort: after each pass over rows 0..i, the largest of them has reached row i.
            // Example: 3,1,2 becomes 1,3,2 and then 1,2,3 in the first pass, and the later passes
            // make no swaps.
            for (i = treeListView1.Nodes.Count-1; i >= 0; i--)
            {
                // n rows take n(n-1)/2 comparisons, so 255 rows take at most 32385.
                for (int j = 1; j <= i; j++)
                {
                    EvdariaConfigNode nodeCurr = (EvdariaConfigNode)treeListView1.Nodes[j];
                    EvdariaConfigNode nodePrev = (EvdariaConfigNode)treeListView1.Nodes[j - 1];
                    bool enableCurr = nodeCurr.Checked;
                    bool enablePrev = nodePrev.Checked;
                    // Rows swap only when CompareTo is strictly positive, so rows that compare
                    // equal keep their relative order.
                    if (nodePrev.CompareTo(nodeCurr) > 0)
                    {
                        // Uses the same remove-high, remove-low, insert-low, insert-high swap as
                        // MoveUpItem, restoring both check states afterwards.
                        treeListView1.Nodes.RemoveAt(j);
                        treeListView1.Nodes.RemoveAt(j-1);
                        treeListView1.Nodes.Insert(j-1, nodeCurr);
                        treeListView1.Nodes.Insert(j, nodePrev);
                        nodeCurr.Checked = enableCurr;
                        nodePrev.Checked = enablePrev;
                    }
                }
            }
            // Rows are recolored from 0 because any row may have changed position.
            UpdateColors(0);

            treeListView1.Focus();

            treeListView1.ResumeUpdate();
            // Set focus to the selected node
            treeListView1.SelectedNode = node;
            if (treeListView1.SelectedNode != null)
            {
                treeListView1.SelectedNode.EnsureVisible();
            }
        }


        #endregion

        #endregion
    }
}
