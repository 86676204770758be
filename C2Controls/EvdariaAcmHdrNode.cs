/*
 * Shows one ACM header as a tree-list row with five editable subitems (FEC type, modulation, code
 * rate, header counter, XFEC frame count), kept in step with a private TAcmHeader. The constructor
 * adds five placeholder subitems, replaces each by index with an editor seeded from the header,
 * fills them, and only then hooks their ValueChanged events. Each edit goes from an editor to its
 * handler, which writes the header field, accepts the change and raises AcmHdrNodeChanged.
 * SetAcmHeader works the other way, assigning a header in and refreshing every editor. Disposal
 * removes and disposes all subitems and child nodes before the base disposal.
 */
using System;
using System.Windows.Forms;
using C2Config;
using LidorSystems.IntegralUI.Lists;

namespace C2Controls
{
    public class EvdariaAcmHdrNode : EvdariaConfigNode, IDisposable
    {
        #region Public Events

        /// <summary>
        /// Raised after each accepted edit, with this node as sender and the editor's
        /// ValueChangedEventArgs passed through unchanged.
        /// </summary>
        public event EventHandler AcmHdrNodeChanged;

        #endregion

        #region Private Members

        /// <summary>
        /// The node's working header: editors take their starting values from it, the change
        /// handlers write into it, and GetAcmHeader and SetAcmHeader copy out of and into it.
        /// </summary>
        private TAcmHeader AcmHeader;
        
        #endregion

        #region Private SubItems

        /// <summary>
        /// Fixed subitem slots: 0 FEC type, 1 modulation, 2 code rate, 3 header counter, 4 XFEC
        /// count. The getters cast, so reading one before the constructor has replaced the
        /// placeholder in that slot throws.
        /// </summary>
        private EvdariaSubItemFecType SubItemPlpFec
        {
            get { return (EvdariaSubItemFecType)SubItems[0]; }
            set { SubItems[0] = value; }
        }

        private EvdariaSubItemPlpModulation SubItemPlpMod
        {
            get { return (EvdariaSubItemPlpModulation)SubItems[1]; }
            set { SubItems[1] = value; }
        }

        private EvdariaSubItemPlpCodeRate SubItemPlpCod
        {
            get { return (EvdariaSubItemPlpCodeRate)SubItems[2]; }
            set { SubItems[2] = value; }
        }

        private EvdariaSubItemHdrCtr SubItemHdrCtr
        {
            get { return (EvdariaSubItemHdrCtr)SubItems[3]; }
            set { SubItems[3] = value; }
        }

        private EvdariaSubItemUpDownNum SubItemXFecFrameCount
        {
            get { return (EvdariaSubItemUpDownNum)SubItems[4]; }
            set { SubItems[4] = value; }
        }

        #endregion

        #region Overriden Functions
        /*********************************************************************/
        public override int CompareTo(EvdariaConfigNode otherNode)
        {
            int result = -1;
            EvdariaAcmHdrNode acmHdrNode = otherNode as EvdariaAcmHdrNode;

            // Returns 0 when the other node is also a EvdariaAcmHdrNode (~(-1) == 0) and -1 for any
            // other node type, so header rows compare equal among themselves.
            if (acmHdrNode != null)    // both are acm header nodes
                result = ~result;
            
            return result;
        }
        #endregion

        #region Constructor / Destructor

        public EvdariaAcmHdrNode()
            : base()
        {
            // Stays true until the last constructor step. Any exception therefore reaches the
            // finally block with it set, and Dispose releases the subitems made so far while the
            // exception still propagates.
            bool disposing = true;
            try
            {
                AcmHeader = new TAcmHeader();

                this.StyleFromParent = false;

                uint i = 5; // 5 = number of modifyable values
                // A do-while starting at 5 runs exactly five times. This creates slots 0 to 4 so
                // the setters below can assign by index.
                do
                {
                    SubItems.Add(new TreeListViewSubItem());
                    i--;
                } while (i > 0);

                // Create editable controls for the subitems and add them
                SubItemPlpFec = new EvdariaSubItemFecType(this, AcmHeader.FecType, 80, "PLP FEC type");
                SubItemPlpFec.ShowControl = false;

                SubItemPlpMod = new EvdariaSubItemPlpModulation(this, AcmHeader.Modulation, 80, "PLP modulation");
                SubItemPlpMod.ShowControl = false;

                SubItemPlpCod = new EvdariaSubItemPlpCodeRate(this, AcmHeader.CodeRate, 80, "PLP code rate");
                SubItemPlpCod.ShowControl = false;
                // The 8/9 code rate option is offered only for ldpc_16k; UpdateSubItems and
                // OnFecTypeChanged apply the same rule and must stay in step.
                SubItemPlpCod.SetCr8_9Option(AcmHeader.FecType == tFecType.ldpc_16k);

                SubItemHdrCtr = new EvdariaSubItemHdrCtr(this, AcmHeader.HdrCntr, 80, "#FECFrames following the FECFrame header");
                SubItemHdrCtr.ShowControl = false;

                SubItemXFecFrameCount = new EvdariaSubItemUpDownNum(this, AcmHeader.XFecCount, 1, 256, 80, "Number of successive XFEC frames using these parameters"); // 1...256: Hard-coded UI limits only!
                SubItemXFecFrameCount.ShowControl = false;

                // Runs before the handlers are attached, so any ValueChanged raised while the
                // editors are filled from the header reaches no handler.
                UpdateSubItems();

                SubItemPlpFec.ValueChanged += OnFecTypeChanged;
                SubItemPlpMod.ValueChanged += OnPlpModulationChanged;
                SubItemPlpCod.ValueChanged += OnCodeRateChanged;
                SubItemHdrCtr.ValueChanged += OnHdrCtrChanged;
                SubItemXFecFrameCount.ValueChanged += OnXFecFrameCountChanged;

                // Reached only when every step above has succeeded, which stops the finally block
                // from disposing the new node.
                disposing = false;
            }
            finally
            {
                if (disposing)
                    Dispose();
            }
        }
        #endregion
        #region Disposal method

        /// <summary>
        /// Dispose(false) does nothing. With true, the base Dispose still runs if releasing the
        /// children throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseChildren();
                }
                finally
                {
                    base.Dispose();
                }
            }
        }

        /// <summary>
        /// Sealed, so subclasses change cleanup by overriding Dispose(bool) instead.
        /// </summary>
        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Private Methods

        private void ReleaseChildren()
        {
            if (SubItems.Count > 0)
            {
	            do
	            {
		            // Each item is taken out of the collection before it is disposed, so no
		            // disposed item stays listed. Null entries are removed without a call.
		            TreeListViewSubItem subitem = SubItems[0];
                    SubItems.RemoveAt(0);
		            if (subitem != null)
		                subitem.Dispose();
	            }
                while (SubItems.Count > 0);
            }

	        if (Nodes.Count > 0)
	        {
	            do
			    {
		            // Child nodes are released the same way as subitems, front first, until none
		            // remain.
		            TreeListViewNode node = Nodes[0];
                    Nodes.RemoveAt(0);
		            if (node != null)
		                node.Dispose();
                }
                while (Nodes.Count > 0);
            }

        }

        #endregion

        #region Public Methods

        /*********************************************************************/
        public TAcmHeader GetAcmHeader()
        {
            // Returns a new TAcmHeader filled through op_Assign rather than the field itself.
            TAcmHeader acmHdr = new TAcmHeader();
            acmHdr.op_Assign(AcmHeader);
            return acmHdr;
        }

        public void SetAcmHeader(TAcmHeader acmHdr)
        {
            // Assigns into the existing field, then refreshes every editor, including the 8/9
            // code-rate option for the new FEC type.
            AcmHeader.op_Assign(acmHdr);
            UpdateSubItems();
        }

        public void UpdateSubItems()
        {
            SubItemPlpFec.FecType = AcmHeader.FecType;
            SubItemPlpMod.PlpModulation = AcmHeader.Modulation;
            SubItemPlpCod.PlpCodeRate = AcmHeader.CodeRate;
            SubItemPlpCod.SetCr8_9Option(AcmHeader.FecType == tFecType.ldpc_16k);
            SubItemHdrCtr.HdrCtr = AcmHeader.HdrCntr;
            SubItemXFecFrameCount.Number = AcmHeader.XFecCount;
        }
        #endregion
        #region Events on SubItem changed

        private void OnCodeRateChanged(object sender, ValueChangedEventArgs e)
        {
            // e.Value is unboxed as the enum type, so a value of any other type throws here before
            // the header or event is touched.
            AcmHeader.CodeRate = (tPlpCodeRate)e.Value;
            e.Accepted = true;
            if (AcmHdrNodeChanged != null) AcmHdrNodeChanged(this, e);
        }
        private void OnFecTypeChanged(object sender, ValueChangedEventArgs e)
        {
            AcmHeader.FecType = (tFecType)e.Value;
            e.Accepted = true;
            // The 8/9 option follows the new FEC type: switching to ldpc_16k offers it, and any
            // other type withdraws it. The stored code rate is not altered here.
            SubItemPlpCod.SetCr8_9Option(AcmHeader.FecType == tFecType.ldpc_16k);
            if (AcmHdrNodeChanged != null) AcmHdrNodeChanged(this, e);
        }
        private void OnPlpModulationChanged(object sender, ValueChangedEventArgs e)
        {
            AcmHeader.Modulation = (tPlpModulation)e.Value;
            e.Accepted = true;
            if (AcmHdrNodeChanged != null) AcmHdrNodeChanged(this, e);
        }
        private void OnHdrCtrChanged(object sender, ValueChangedEventArgs e)
        {
            // Unboxes e.Value as int, so the header-counter editor must supply a boxed int.
            AcmHeader.HdrCntr = (int)e.Value;
            e.Accepted = true;
            if (AcmHdrNodeChanged != null) AcmHdrNodeChanged(this, e);
        }

        private void OnXFecFrameCountChanged(object sender, ValueChangedEventArgs e)
        {
            // e.Value must be a boxed decimal. Decimal.ToInt32 truncates toward zero, so 3.7
            // becomes 3. The editor was created with limits 1 to 256.
            AcmHeader.XFecCount = Decimal.ToInt32((decimal)e.Value);
            e.Accepted = true;
            if (AcmHdrNodeChanged != null) AcmHdrNodeChanged(this, e);
        }
        #endregion

        #region Context Menu
        /*********************************************************************/
        public override void CreateContextMenu(ContextMenuStrip contextMenuStrip,
                                               int column,
                                               EvdariaConfigNode node)
        {
            // Stores the row and column in the base members, then passes this node to the parent
            // so the parent builds the menu for this header row.
            ContextMenuNode = node;
            ContextMenuColumn = column;

            // With no EvdariaConfigNode parent, no items are added for this row.
            EvdariaConfigNode parentNode = Parent as EvdariaConfigNode;

            if (parentNode != null)
                parentNode.CreateContextMenu(contextMenuStrip, column, this);
        }
        #endregion
    }
}
