/*
 * Shows one PLP (physical layer pipe) as a row in a tree list view and keeps the row's editable
 * columns in step with a TC2PlpParams object held by the node. Typed sub-items sit at fixed column
 * indices: edits made through them, checkbox toggles and the two dialogs all write into PlpParams
 * and then raise PlpParamsChanged. A static table shared by every node counts how many nodes use
 * each PLP ID from 0 to 255. The constructor takes the lowest free ID, ID edits and SetPlpParams
 * move the count, and disposal gives the ID back. Enabled states depend on ISSY, PSI reprocessing,
 * PLP type, FEC type, ACM headers and the current data slice type.
 */
using System;
using C2Config;
using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.TreeListView;
using System.IO;
using LidorSystems.IntegralUI;

namespace C2Controls
{
    public class EvdariaPlpNode : EvdariaConfigNode, IDisposable
    {
        #region Events

        /// <summary>
        /// Raised after every accepted edit, toggle, dialog action and ID change. The args are the
        /// sub-item's ValueChangedEventArgs for column edits, and EventArgs.Empty for Toggle and
        /// DoubleClicked.
        /// </summary>
        public event EventHandler PlpParamsChanged;
        #endregion

        #region SubItems
        /// <summary>
        /// Each property reads or replaces a fixed SubItems index: 0 ID, 1 bundled, 2 type, 3
        /// group, 4 modulation, 5 code rate, 6 ACM, 7 FEC, 8 HEM, 9 ISSY, 10 buffers, 11 output
        /// delay, 12 NPD, 13 CCM, 14 header counter, 15 PSI reprocessing, 16 TS ID, 17 ONW ID, 18
        /// source. Toggle and DoubleClicked use the same numbers. The slots must exist before these
        /// properties are used, and a getter throws InvalidCastException if another type sits at
        /// its index.
        /// </summary>
        EvdariaSubItemTextNum SubItemPlpId
        {
            get { return (EvdariaSubItemTextNum)SubItems[0]; }
            set { SubItems[0] = value; }
        }
        EvdariaSubItemCheckBox SubItemBundled
        {
            get { return (EvdariaSubItemCheckBox)SubItems[1]; }
            set { SubItems[1] = value; }
        }
        EvdariaSubItemTextNum SubItemGroupId
        {
            get { return (EvdariaSubItemTextNum)SubItems[3]; }
            set { SubItems[3] = value; }
        }
        EvdariaSubItemPlpType SubItemPlpType
        {
            get { return (EvdariaSubItemPlpType)SubItems[2]; }
            set { SubItems[2] = value; }
        }
        EvdariaSubItemPlpModulation SubItemPlpMod
        {
            get { return (EvdariaSubItemPlpModulation)SubItems[4]; }
            set { SubItems[4] = value; }
        }
        EvdariaSubItemPlpCodeRate SubItemPlpCod
        {
            get { return (EvdariaSubItemPlpCodeRate)SubItems[5]; }
            set { SubItems[5] = value; }
        }
        EvdariaSubItemItemInfo SubItemAcmTest
        {
            get { return (EvdariaSubItemItemInfo)SubItems[6]; }
            set { SubItems[6] = value; }
        }
        EvdariaSubItemFecType SubItemPlpFec
        {
            get { return (EvdariaSubItemFecType)SubItems[7]; }
            set { SubItems[7] = value; }
        }
        EvdariaSubItemCheckBox SubItemNpd
        {
            get { return (EvdariaSubItemCheckBox)SubItems[12]; }
            set { SubItems[12] = value; }
        }
        EvdariaSubItemIssyType SubItemIssy
        {
            get { return (EvdariaSubItemIssyType)SubItems[9]; }
            set { SubItems[9] = value; }
        }
        EvdariaSubItemUpDownNum SubItemIssyBufs
        {
            get { return (EvdariaSubItemUpDownNum)SubItems[10]; }
            set { SubItems[10] = value; }
        }
        EvdariaSubItemUpDownNum SubItemIssyOutputDelay
        {
            get { return (EvdariaSubItemUpDownNum)SubItems[11]; }
            set { SubItems[11] = value; }
        }
        EvdariaSubItemCheckBox SubItemHem
        {
            get { return (EvdariaSubItemCheckBox)SubItems[8]; }
            set { SubItems[8] = value; }
        }
        EvdariaSubItemHdrCtr SubItemHdrCtr
        {
            get { return (EvdariaSubItemHdrCtr)SubItems[14]; }
            set { SubItems[14] = value; }
        }
        EvdariaSubItemCheckBox SubItemCcm
        {
            get { return (EvdariaSubItemCheckBox)SubItems[13]; }
            set { SubItems[13] = value; }
        }
        EvdariaSubItemCheckBox SubItemPsiReproc
        {
            get { return (EvdariaSubItemCheckBox)SubItems[15]; }
            set { SubItems[15] = value; }
        }
        EvdariaSubItemTextNum SubItemOnwId
        {
            get { return (EvdariaSubItemTextNum)SubItems[17]; }
            set { SubItems[17] = value; }
        }
        EvdariaSubItemTextNum SubItemTsId
        {
            get { return (EvdariaSubItemTextNum)SubItems[16]; }
            set { SubItems[16] = value; }
        }
        EvdariaSubItemItemInfo SubItemInfile
        {
            get { return (EvdariaSubItemItemInfo)SubItems[18]; }
            set { SubItems[18] = value; }
        }
        #endregion
 
        /// <summary>
        /// Starts from -1, and ~(-1) is 0, so any other PLP node compares as equal (0). Anything
        /// else, including null, gives -1.
        /// </summary>
        public override int CompareTo(EvdariaConfigNode otherNode)
        {
            int ret = -1;
            if ((otherNode as EvdariaPlpNode) != null)
                ret = ~ret;
            return ret;
        }

        /// <summary>
        /// Usage count per PLP ID, indexed 0..255 and shared by all instances. A count above 1
        /// means bundled PLPs share that ID.
        /// </summary>
        static int[] PlpIds;
        /// <summary>
        /// Creates and zeroes the table on first use only, so later nodes see the counts left by
        /// earlier ones.
        /// </summary>
        static void InitPlpIdAdmin()
        {
            if (PlpIds == null)
            {
                PlpIds = new int[256];
                ClearPlpAdmin();
            }
        }
        /// <summary>
        /// Sets every count to zero, so afterwards each ID reads as free whatever nodes still
        /// exist. It also creates the table if needed.
        /// </summary>
        public static void ClearPlpAdmin()
        {
            if (PlpIds == null)
                PlpIds = new int[256];
            for (int i = 0; i < 256; i++)
            {
                PlpIds[i] = 0;
            }
        }
        /// <summary>
        /// Scans from 0 and takes the first ID whose count is not positive. For example, with
        /// counts 1,1,0 it returns 2 and sets that count to 1. The sentinel 256 remains only when
        /// every ID is in use, and then the method throws instead.
        /// </summary>
        int GetFreePlpId()
        {
            int ret = 256;
            for (int i = 0; i < 256; i++)
            {
                if (PlpIds[i] > 0)
                    continue;
                ret = i;
                break;
            }
            if (ret > 255)
                throw new ApplicationException("Too many PLPs");
            PlpIds[ret] = 1;
            return ret;
        }
        /// <summary>
        /// Increments the count whether or not the ID was free, and returns true only if it was
        /// unused before. An id outside 0..255 throws IndexOutOfRangeException.
        /// </summary>
        bool AllocPlpId(int id)
        {
            bool ret = (PlpIds[id] == 0);
            ++PlpIds[id];
            return ret;
        }
        /// <summary>
        /// Throws for an out-of-range ID or one with no recorded use, so the count never drops
        /// below zero here.
        /// </summary>
        void ReturnPlpId(int id)
        {
            if (id < 0 || id > 255 || PlpIds[id] < 1)
                throw new ApplicationException("PLP was not in use" + id.ToString());
            --PlpIds[id];
        }

        /// <summary>
        /// The node's working parameter set. It stays null if the constructor fails before creating
        /// it, which _Dispose checks before returning an ID.
        /// </summary>
        C2Config.TC2PlpParams PlpParams;
        bool m_PreventCheckBoxRecursion;
        /// <summary>
        /// Starts as type2, TC2DSlice's default, until SetDSliceType is called.
        /// </summary>
        tDSliceType CurDSliceType;

        /// <summary>
        /// The parent is used only to copy colour styles. Everything runs inside try/finally: if
        /// any step throws, ok stays false and Dispose runs, which returns the PLP ID if PlpParams
        /// was already created.
        /// </summary>
        public EvdariaPlpNode( TreeListViewNode parent)
            : base()
        {
            bool ok = false;
            try
            {
                InitPlpIdAdmin();
                int plpId = GetFreePlpId();
                PlpParams = new TC2PlpParams(plpId);
                CurDSliceType = tDSliceType.type2;
                StyleFromParent = false;
                // Adds 20 placeholder sub-items so that indices 0..19 exist before the typed
                // sub-items below replace them through the property setters.
                for (uint i = 20; i > 0; i--)	// 20 columns
                {
                    SubItems.Add(new LidorSystems.IntegralUI.Lists.TreeListViewSubItem());
                }
                SubItemPlpId = new EvdariaSubItemTextNum(this, PlpParams.PlpId, 255, 36, "Unique identification of PLP in a C2 system, range 0..255");
                SubItemPlpId.ShowControl = false;
                SubItemBundled = new EvdariaSubItemCheckBox(this, PlpParams.Bundled, 42, "PLP bundled with other Data Slice(s)");
                SubItemGroupId = new EvdariaSubItemTextNum(this, PlpParams.GroupId, 255, 62, "Identifies the group to which the PLP is associated, range 0..255");
                SubItemGroupId.ShowControl = false;
                SubItemPlpType = new EvdariaSubItemPlpType(this, PlpParams.Type, 72, "PLP type");
                SubItemPlpType.ShowControl = false;
                // Group ID is editable only for grouped and common PLPs; OnPlpTypeChanged and
                // SetPlpParams apply the same rule.
                SubItemGroupId.Enabled = (PlpParams.Type == tPlpType.grouped || PlpParams.Type == tPlpType.common);
                SubItemPlpMod = new EvdariaSubItemPlpModulation(this, PlpParams.Modulation, 75, "PLP modulation");
                SubItemPlpMod.ShowControl = false;
                SubItemPlpCod = new EvdariaSubItemPlpCodeRate(this, PlpParams.CodeRate, 75, "PLP code rate");
                SubItemPlpCod.ShowControl = false;
                // SetCr8_9Option is on only for ldpc_16k FEC. OnFecTypeChanged and SetPlpParams
                // recompute it whenever the FEC type changes.
                SubItemPlpCod.SetCr8_9Option(PlpParams.FecType == tFecType.ldpc_16k);
                SubItemPlpFec = new EvdariaSubItemFecType(this, PlpParams.FecType , 67, "PLP FEC type");
                SubItemPlpFec.ShowControl = false;
                SubItemAcmTest = new EvdariaSubItemItemInfo(this, "-", 80);
                SubItemHem = new EvdariaSubItemCheckBox(this, PlpParams.Hem, 40, "High Efficiency Mode");
                SubItemIssy = new EvdariaSubItemIssyType(this, PlpParams.Issy, 64, "ISSY insertion");
                SubItemIssy.ShowControl = false;
                // Buffer size is limited to 0..2097152 and displayed through DecToText.
                SubItemIssyBufs = new EvdariaSubItemUpDownNum(this, PlpParams.IssyBufs, 0, 2097152, 77, "Requested receiver buffer size", DecToText);
                SubItemIssyBufs.ShowControl = false;
                // Buffer size and output delay are editable only while ISSY is in use.
                // OnIssyChanged and SetPlpParams apply the same rule.
                if (PlpParams.Issy == tIssy.none)
                    SubItemIssyBufs.Enabled = false;
                else
                    SubItemIssyBufs.Enabled = true;
                // The range starts at -1 because -1 is the automatic setting: DecOutDelayToText
                // shows it as "Auto" and DecOutDelayToText2 replaces it with ComputeOutputDelay's
                // value.
                SubItemIssyOutputDelay = new EvdariaSubItemUpDownNum(this, PlpParams.IssyOutputDelay, -1, 0x10000000, 77, "Delay (in T units) between the incoming data and the output TS in the receiver model.", DecOutDelayToText, DecOutDelayToText2);
                SubItemIssyOutputDelay.ShowControl = false;
                if (PlpParams.Issy == tIssy.none)
                    SubItemIssyOutputDelay.Enabled = false;
                else
                    SubItemIssyOutputDelay.Enabled = true;
                SubItemNpd = new EvdariaSubItemCheckBox(this, PlpParams.Npd, 40, "Null packet deletion");
                SubItemCcm = new EvdariaSubItemCheckBox(this, PlpParams.Ccm, 40, "CCM/ACM");
                SubItemHdrCtr = new EvdariaSubItemHdrCtr(this, PlpParams.HdrCntr, 47, "#FECFrames following the FECFrame header");
                SubItemHdrCtr.ShowControl = false;
                SubItemPsiReproc = new EvdariaSubItemCheckBox(this, PlpParams.PsiReproc, 40, "PSI Reprocessing");
                SubItemOnwId = new EvdariaSubItemTextNum(this, PlpParams.OnwId, 65535, 45, "Original Network ID");
                SubItemOnwId.ShowControl = false;
                SubItemTsId = new EvdariaSubItemTextNum(this, PlpParams.TsId, 65535, 42, "Transport Stream ID");
                SubItemTsId.ShowControl = false;
                // ONW ID and TS ID are editable only while PSI reprocessing is off. Toggle on
                // column 15 and SetPlpParams keep the same rule.
                SubItemOnwId.Enabled = !PlpParams.PsiReproc;
                SubItemTsId.Enabled = !PlpParams.PsiReproc;
                // The default source is a PRBS input whose first argument is the PLP ID plus 4096.
                // For example, PLP ID 3 gives 4099.
                PlpParams.PlpSource = new TPlpInPrbs((plpId + 4096), 0, 0, 0);
                // This label matches the one SetPlpParams and DoubleClicked show for a TPlpInPrbs
                // source.
                SubItemInfile = new EvdariaSubItemItemInfo(this, "O151 PRBS", 183);
                // Handlers are attached only after every sub-item is built. The checkbox columns
                // and the two info columns get no ValueChanged handler and change only through
                // Toggle and DoubleClicked.
                SubItemPlpId.ValueChanged += new ValueChangedEventHandler(OnPlpIdChanged);
                SubItemGroupId.ValueChanged += new ValueChangedEventHandler(OnGroupChanged);
                SubItemPlpType.ValueChanged += new ValueChangedEventHandler(OnPlpTypeChanged);
                SubItemPlpMod.ValueChanged += new ValueChangedEventHandler(OnPlpModulationChanged);
                SubItemPlpCod.ValueChanged += new ValueChangedEventHandler(OnCodeRateChanged);
                SubItemPlpFec.ValueChanged += new ValueChangedEventHandler(OnFecTypeChanged);
                SubItemIssy.ValueChanged += new ValueChangedEventHandler(OnIssyChanged);
                SubItemIssyBufs.ValueChanged += new ValueChangedEventHandler(OnIssyBufsChanged);
                SubItemIssyOutputDelay.ValueChanged += new ValueChangedEventHandler(OnIssyOutputDelayChanged);
                SubItemHdrCtr.ValueChanged += new ValueChangedEventHandler(OnHdrCtrChanged);
                SubItemOnwId.ValueChanged += new ValueChangedEventHandler(OnOnwIdChanged);
                SubItemTsId.ValueChanged += new ValueChangedEventHandler(OnTsIdChanged);
                CopyColorStyles(parent);
                ok = true;
            }
            finally
            {
                // Cleans up a half-built node so that its PLP ID is not left counted as in use.
                if (!ok)
                    Dispose();
            }
        }

        /// <summary>
        /// Returns the PLP ID first (none when the constructor failed before it had one), then
        /// removes and disposes every sub-item and child node. Each item is removed before it is
        /// disposed, so no disposed item stays in a collection.
        /// </summary>
        void _Dispose()
        {
            // Returns the ID before the sub-items are removed.
            if (PlpParams != null)
                ReturnPlpId(PlpParams.PlpId);
            while (SubItems.Count > 0)
            {
                TreeListViewSubItem item = SubItems[0];
                SubItems.RemoveAt(0);
                if (item != null)
                    item.Dispose();
            }
            while (Nodes.Count > 0)
            {
                TreeListViewNode item = Nodes[0];
                Nodes.RemoveAt(0);
                if (item != null)
                    item.Dispose();
            }
        }

        /// <summary>
        /// The result is a new object filled from PlpParams by op_Assign, so the returned instance
        /// itself is not the node's PlpParams.
        /// </summary>
        public TC2PlpParams GetPlpParams()
        {
            TC2PlpParams plp = new TC2PlpParams(SubItemPlpId.Number);
            plp.op_Assign(PlpParams);	// copy all
            return plp;
        }

        /// <summary>
        /// A PlpId of -1 means keep the current ID, and that value is written back into the
        /// caller's object. Sub-items are updated first, then the source label is chosen, which can
        /// throw. The ID bookkeeping and the copy into PlpParams come last, so an unsupported
        /// source leaves PlpParams and the ID table unchanged.
        /// </summary>
        public void SetPlpParams(TC2PlpParams plp)
        {
            if (plp.PlpId == -1)
                plp.PlpId = PlpParams.PlpId;
            SubItemPlpId.Number = plp.PlpId;
            SubItemBundled.CheckState = plp.Bundled;
            SubItemGroupId.Number = plp.GroupId;
            SubItemPlpType.PlpType = plp.Type;
            SubItemGroupId.Enabled = (plp.Type == tPlpType.grouped || plp.Type == tPlpType.common);
            SubItemPlpMod.PlpModulation = plp.Modulation;
            SubItemPlpCod.PlpCodeRate = plp.CodeRate;
            SubItemPlpCod.SetCr8_9Option(plp.FecType == tFecType.ldpc_16k);
            SubItemPlpFec.FecType = plp.FecType;
            SubItemHdrCtr.HdrCtr = plp.HdrCntr;
            // Same rule as UpdateAcmTest, but applied to the incoming headers. For example, 3
            // headers on a type2 slice show "3 ACM" and lock FEC, modulation and code rate.
            bool isAcm = plp.AcmHeaders.Count > 0 && CurDSliceType == tDSliceType.type2;
            if (isAcm)
            {
                SubItemAcmTest.Text = plp.AcmHeaders.Count.ToString() + " ACM";
            }
            else
            {
                SubItemAcmTest.Text = "-";
            }
            SubItemPlpFec.Enabled = !isAcm;
            SubItemPlpMod.Enabled = !isAcm;
            SubItemPlpCod.Enabled = !isAcm;
            SubItemHdrCtr.Enabled = !isAcm && CurDSliceType == tDSliceType.type2;
            SubItemHem.CheckState = plp.Hem;
            SubItemNpd.CheckState = plp.Npd;
            SubItemIssy.Issy = plp.Issy;
            if (plp.Issy == tIssy.none)
            {
                SubItemIssyBufs.Enabled = false;
                SubItemIssyOutputDelay.Enabled = false;
            }
            else
            {
                SubItemIssyBufs.Enabled = true;
                SubItemIssyOutputDelay.Enabled = true;
            }
            SubItemIssyBufs.Number = plp.IssyBufs;
            SubItemIssyOutputDelay.Number = plp.IssyOutputDelay;
            SubItemCcm.CheckState = plp.Ccm;
            SubItemPsiReproc.CheckState = plp.PsiReproc;
            SubItemOnwId.Number = plp.OnwId;
            SubItemTsId.Number = plp.TsId;
            SubItemOnwId.Enabled = !plp.PsiReproc;
            SubItemTsId.Enabled = !plp.PsiReproc;
            // Exact type comparison: a subclass of one of these source types does not match and
            // reaches the exception.
            if (plp.PlpSource.GetType() == typeof(TPlpInFile))
                SubItemInfile.ItemInfo = System.IO.Path.GetFileName(((TPlpInFile)plp.PlpSource).TsFile);
            else if (plp.PlpSource.GetType() == typeof(TPlpPsInFile))
                SubItemInfile.ItemInfo = System.IO.Path.GetFileName(((TPlpPsInFile)plp.PlpSource).TsFile) + " (Partial)";
            else if (plp.PlpSource.GetType() == typeof(TPlpInPrbs))
                SubItemInfile.ItemInfo = "O151 PRBS";
            else if (plp.PlpSource.GetType() == typeof(TPlpInGseRamp))
                SubItemInfile.ItemInfo = "GSE ramp";
            else if (plp.PlpSource.GetType() == typeof(TPlpInGseFile))
                SubItemInfile.ItemInfo = "GSE file";
            else if (plp.PlpSource.GetType() == typeof(TPlpNoData))
                SubItemInfile.ItemInfo = "No data";
            else
                throw new ApplicationException("Unsupported PLP source");
            // Return comes before allocate, so reapplying the same ID leaves its count unchanged
            // (1, then 0, then 1). Moving from 5 to 7 lowers 5 and raises 7.
            ReturnPlpId(PlpParams.PlpId);
            AllocPlpId(plp.PlpId);
            PlpParams.op_Assign(plp);
            UpdateSubItems();
        }

        /// <summary>
        /// The header counter is usable only for type2 slices. UpdateAcmTest then reapplies the ACM
        /// rule to that column and to the others.
        /// </summary>
        public void SetDSliceType(tDSliceType dsliceType)
        {
            CurDSliceType = dsliceType;
            SubItemHdrCtr.Enabled = (dsliceType == tDSliceType.type2);
            UpdateAcmTest();
        }

        /// <summary>
        /// ACM counts as active only when headers exist and the slice is type2. On other slice
        /// types the headers are kept but show "-", and FEC, modulation and code rate stay
        /// editable.
        /// </summary>
        public void UpdateAcmTest()
        {
            bool isAcm = PlpParams.AcmHeaders.Count > 0 && CurDSliceType == tDSliceType.type2;
            if (isAcm)
            {
                SubItemAcmTest.Text = PlpParams.AcmHeaders.Count.ToString() + " ACM";
            }
            else
            {
                SubItemAcmTest.Text = "-";
            }
            SubItemPlpFec.Enabled = !isAcm;
            SubItemPlpMod.Enabled = !isAcm;
            SubItemPlpCod.Enabled = !isAcm;
            SubItemHdrCtr.Enabled = !isAcm && CurDSliceType == tDSliceType.type2;
        }

        /// <summary>
        /// Writes the output delay back into its sub-item so an automatic (-1) delay is shown again
        /// with ComputeOutputDelay's current result. The flag is raised only for the duration of
        /// that write.
        /// </summary>
        public void UpdateSubItems()
        {
            m_PreventCheckBoxRecursion = true;
            SubItemIssyOutputDelay.Number = PlpParams.IssyOutputDelay;
            m_PreventCheckBoxRecursion = false;
        }

        /// <summary>
        /// The change is rejected by default. It is accepted when the new ID has no users, or when
        /// this PLP is bundled, since bundled PLPs may share an ID. One use then moves from the old
        /// ID to the new one. A rejected change alters no state and raises no event.
        /// </summary>
        void OnPlpIdChanged(object sender, ValueChangedEventArgs e)
        {
            int newId = (int)e.Value;
            e.Accepted = false;
            if (PlpIds[newId] == 0 || PlpParams.Bundled)
            {
                --PlpIds[PlpParams.PlpId];
                ++PlpIds[newId];
                PlpParams.PlpId = newId;
                e.Accepted = true;
                if (PlpParamsChanged != null)
                    PlpParamsChanged(this, e);
            }
        }

        void OnGroupChanged(object sender, ValueChangedEventArgs e)
        {
            PlpParams.GroupId = (int)e.Value;
            e.Accepted = true;
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, e);
        }

        void OnCodeRateChanged(object sender, ValueChangedEventArgs e)
        {
            PlpParams.CodeRate = (tPlpCodeRate)e.Value;
            e.Accepted = true;
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, e);
        }

        /// <summary>
        /// The 8/9 code rate option follows the FEC type, so it is offered only for ldpc_16k.
        /// </summary>
        void OnFecTypeChanged(object sender, ValueChangedEventArgs e)
        {
            PlpParams.FecType = (tFecType)e.Value;
            e.Accepted = true;
            SubItemPlpCod.SetCr8_9Option(PlpParams.FecType == tFecType.ldpc_16k);
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, e);
        }

        void OnPlpModulationChanged(object sender, ValueChangedEventArgs e)
        {
            PlpParams.Modulation = (tPlpModulation)e.Value;
            e.Accepted = true;
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, e);
        }

        /// <summary>
        /// Besides enabling or disabling the buffer and delay columns, this refreshes the delay
        /// display, because the automatic delay is 0 whenever ISSY is none.
        /// </summary>
        void OnIssyChanged(object sender, ValueChangedEventArgs e)
        {
            PlpParams.Issy = (tIssy)e.Value;
            e.Accepted = true;
            if (PlpParams.Issy == tIssy.none)
            {
                SubItemIssyBufs.Enabled = false;
                SubItemIssyOutputDelay.Enabled = false;
            }
            else
            {
                SubItemIssyBufs.Enabled = true;
                SubItemIssyOutputDelay.Enabled = true;
            }
            UpdateSubItems();			// Because fo auto Output Delay which depends on ISSY
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, e);
        }
        /// <summary>
        /// The up-down value arrives as decimal, and Decimal.ToInt32 truncates it toward zero. The
        /// refresh shows the new automatic delay, which depends on buffer size.
        /// </summary>
        void OnIssyBufsChanged(object sender, ValueChangedEventArgs e)
        {
            PlpParams.IssyBufs = Decimal.ToInt32((decimal)e.Value);
            e.Accepted = true;
            UpdateSubItems();			// Because fo auto Output Delay which depends on Buffer size
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, e);
        }
        void OnIssyOutputDelayChanged(object sender, ValueChangedEventArgs e)
        {
            PlpParams.IssyOutputDelay = Decimal.ToInt32((decimal)e.Value);
            e.Accepted = true;
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, e);
        }
        void OnHdrCtrChanged(object sender, ValueChangedEventArgs e)
        {
            PlpParams.HdrCntr = (int)e.Value;
            e.Accepted = true;
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, e);
        }
        /// <summary>
        /// The group ID column is re-enabled only for grouped or common types. The stored GroupId
        /// is kept either way.
        /// </summary>
        void OnPlpTypeChanged(object sender, ValueChangedEventArgs e)
        {
            PlpParams.Type = (tPlpType)e.Value;
            e.Accepted = true;
            SubItemGroupId.Enabled = (PlpParams.Type == tPlpType.grouped || PlpParams.Type == tPlpType.common);
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, e);
        }
        void OnOnwIdChanged(object sender, ValueChangedEventArgs e)
        {
            PlpParams.OnwId = (int)e.Value;
            e.Accepted = true;
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, e);
        }
        void OnTsIdChanged(object sender, ValueChangedEventArgs e)
        {
            PlpParams.TsId = (int)e.Value;
            e.Accepted = true;
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, e);
        }
        /// <summary>
        /// The format groups digits with the current culture's separator and always shows at least
        /// one digit. For example, 2097152 becomes "2,097,152" under an English culture, and 0
        /// becomes "0".
        /// </summary>
        bool DecToText(decimal dec, ref string txt)
        {
            txt = dec.ToString("###,###,##0");
            return true;
        }
 
        bool DecOutDelayToText(decimal dec, ref string txt)
        {
            if (dec == -1)
                txt = "Auto";
            else
                txt = dec.ToString("###,###,##0");
            return true;
        }

        /// <summary>
        /// Shows the resolved number instead of "Auto" for -1. Any other value is formatted as is.
        /// </summary>
        bool DecOutDelayToText2(decimal dec, ref string txt)
        {
            if (dec == -1)
                txt = ComputeOutputDelay().ToString("###,###,##0");
            else
                txt = dec.ToString("###,###,##0");
            return true;
        }

        /// <summary>
        /// Returns 0 unless ISSY is used and the source reports a positive TS rate. Otherwise half
        /// the buffer (integer division) is scaled by 64/7·1e6, divided by the rate and rounded to
        /// the nearest 10000. For example, 2097152 and 38,000,000 give 1048576·64/7·1e6/38e6 ≈
        /// 252289, and (int)(25.23+0.5) = 25 gives 250000.
        /// </summary>
        int ComputeOutputDelay()
        {
            if (PlpParams.Issy != tIssy.none && PlpParams.PlpSource.PlpTsRate > 0)
            {
                double delay = ((PlpParams.IssyBufs / 2) * 64d / 7d * 1e6);
                return (int)((delay / PlpParams.PlpSource.PlpTsRate / 10000d) + 0.5) * 10000;
            }
            return 0;
        }
	 
        #region interfaces
        
		/// <summary>
		/// The boolean from Toggle is ignored, so a click on a non-checkbox column does nothing.
		/// </summary>
		public override void LeftMouseClicked( int column )
		{
			Toggle( column );
		}
		
        /// <summary>
        /// Only columns 1, 8, 12, 13 and 15 are checkboxes. Each one flips the displayed state and
        /// copies it into PlpParams. Any other column returns false without raising
        /// PlpParamsChanged.
        /// </summary>
        public override bool Toggle(int column)
        {
            if (column == 1)
            {
                SubItemBundled.CheckState = !SubItemBundled.CheckState;
                PlpParams.Bundled = SubItemBundled.CheckState;
            }
            else if (column == 8)
            {
                SubItemHem.CheckState = !SubItemHem.CheckState;
                PlpParams.Hem = SubItemHem.CheckState;
            }
            else if (column == 12)
            {
                SubItemNpd.CheckState = !SubItemNpd.CheckState;
                PlpParams.Npd = SubItemNpd.CheckState;
            }
            else if (column == 13)
            {
                SubItemCcm.CheckState = !SubItemCcm.CheckState;
                PlpParams.Ccm = SubItemCcm.CheckState;
            }
            else if (column == 15)
            {
                SubItemPsiReproc.CheckState = !SubItemPsiReproc.CheckState;
                PlpParams.PsiReproc = SubItemPsiReproc.CheckState;
                SubItemOnwId.Enabled = !PlpParams.PsiReproc;
                SubItemTsId.Enabled = !PlpParams.PsiReproc;
            }
            else return false;
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, EventArgs.Empty);
            return true;
        }

		/// <summary>
		/// Column 6 opens the ACM header editor, but only on type2 slices. On other slices it
		/// returns early with no refresh or event. Column 18 opens the source selector. Every other
		/// column, and a cancelled dialog, still reaches the delay refresh and raises
		/// PlpParamsChanged.
		/// </summary>
		public override void DoubleClicked(int column)
		{
			if (column == 6)
			{
				if (CurDSliceType != tDSliceType.type2)
					return;
				AcmHdrsDialog form = new AcmHdrsDialog();
				form.SetAcmHdrs(PlpParams.AcmHeaders);
				if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					PlpParams.AcmHeaders = form.GetAcmHdrs();
					UpdateAcmTest();
				}
				form.Dispose();
			}
			else if (column == 18)
			{
				PlpSourceDialog form = new PlpSourceDialog("PLP Source Selection");
				form.SetPlpSource(PlpParams.PlpSource, true);
				if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					// The source is stored before its label is chosen, so an unknown type throws
					// with PlpParams.PlpSource already replaced.
					PlpParams.PlpSource = form.GetPlpSource();
					if (PlpParams.PlpSource.GetType() == typeof(TPlpInFile))
						SubItemInfile.ItemInfo = System.IO.Path.GetFileName(((TPlpInFile)PlpParams.PlpSource).TsFile);
					else if (PlpParams.PlpSource.GetType() == typeof(TPlpPsInFile))
						SubItemInfile.ItemInfo = System.IO.Path.GetFileName(((TPlpPsInFile)PlpParams.PlpSource).TsFile) + " (Partial)";
					else if (PlpParams.PlpSource.GetType() == typeof(TPlpInPrbs))
						SubItemInfile.ItemInfo = "O151 PRBS";
					else if (PlpParams.PlpSource.GetType() == typeof(TPlpInGseRamp))
						SubItemInfile.ItemInfo = "GSE ramp";
					else if (PlpParams.PlpSource.GetType() == typeof(TPlpInGseFile))
						SubItemInfile.ItemInfo = "GSE file";
					else if (PlpParams.PlpSource.GetType() == typeof(TPlpNoData))
						SubItemInfile.ItemInfo = "No data";
					else
						throw new ApplicationException("Unsupported PLP source");
				}
				form.Dispose();
			}
            // The delay is refreshed because the automatic output delay depends on the source's TS
            // rate.
            UpdateSubItems();		// Because fo auto Output Delay which depends on Input source ts rate
            if (PlpParamsChanged != null)
                PlpParamsChanged(this, EventArgs.Empty);
            return;
        }

        /// <summary>
        /// Records which node and column the menu was requested for, then passes itself to the
        /// parent so that the parent builds the menu. A parent that is not an EvdariaConfigNode
        /// adds nothing.
        /// </summary>
        public override void CreateContextMenu(System.Windows.Forms.ContextMenuStrip contextMenuStrip, int column, EvdariaConfigNode node)
        {
            ContextMenuNode = node;
            ContextMenuColumn = column;

            EvdariaConfigNode pn = Parent as EvdariaConfigNode;
            if (pn != null)
                pn.CreateContextMenu(contextMenuStrip, column, this);
        }

        #region IDispose Implementation
        /// <summary>
        /// The base Dispose runs in finally, so base cleanup still happens if returning the PLP ID
        /// throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    _Dispose();
                }
                finally
                {
                    base.Dispose();
                }
            }
        }

        /// <summary>
        /// Sealed so that every disposal goes through Dispose(true). The node has no finalizer work
        /// left after that, so finalization is suppressed.
        /// </summary>
        public override sealed void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion




        #endregion
    }
}
