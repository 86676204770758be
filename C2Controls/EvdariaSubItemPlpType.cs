/*
 * Defines dropdown sub items for tree-list rows, each tying one C2Config setting to a fixed list
 * of values with display labels, plus one checkbox sub item. Each combo class passes the shared
 * Init of EvdariaSubItemWithComboBox a value array, a label array in the same order, the starting
 * value, a width and a tooltip. It then exposes a typed property that unboxes or stores
 * SelectedObject. Each constructor disposes the half-built item if Init throws, and the exception
 * still propagates. The code-rate item can later swap its labels through SetCr8_9Option and keep
 * the chosen value.
 */
using System;
using System.Collections.Generic;
using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.TreeListView;
using C2Config;

namespace C2Controls
{
    public class EvdariaSubItemPlpType : EvdariaSubItemWithComboBox
    {
        public C2Config.tPlpType PlpType
        {
            get
            {
                // This is an unboxing cast, so SelectedObject must hold a boxed tPlpType. A null
                // throws NullReferenceException, and any other boxed type throws
                // InvalidCastException.
                return (C2Config.tPlpType)this.SelectedObject;
            }

            set
            {
                // The enum is boxed into object when stored, which is the form the getter's cast
                // expects back.
                this.SelectedObject = value;
            }
        }

        public EvdariaSubItemPlpType(
               TreeListViewNode parent,
               C2Config.tPlpType type,
               int    width,
               String toolTipTxt)
        {
            // Success becomes true only after Init returns, so the finally block disposes the item
            // only when Init threw.
            bool Success = false;
            try
            {
                // The order of these arrays is the order of the dropdown, and each label sits at
                // the same index as its value.
                base.Init(
                    parent,
                    new object[] { C2Config.tPlpType.common, C2Config.tPlpType.grouped, C2Config.tPlpType.normal },
                    new string[] { "Common", "Grouped", "Normal" },
                    type,
                    width,
                    toolTipTxt);

                Success = true;
            }
            finally
            {
                // Disposing here releases the partly built sub item, while the exception from Init
                // keeps propagating to the caller.
                if (!Success)
                    this.Dispose();
            }
        }
        
    }
    public class EvdariaSubItemPlpCodeRate : EvdariaSubItemWithComboBox
    {
        public C2Config.tPlpCodeRate PlpCodeRate
        {
            get
            {
                return (C2Config.tPlpCodeRate)this.SelectedObject;
            }

            set
            {
                this.SelectedObject = value;
            }
        }
        public EvdariaSubItemPlpCodeRate(
               TreeListViewNode parent,
               C2Config.tPlpCodeRate cr,
               int width,
               String toolTipTxt)
        {
            bool Success = false;
            try
            {
                // The last entry, cr_8_9_or_9_10, starts labelled "9/10", the same list that
                // SetCr8_9Option(false) rebuilds.
                base.Init(
                    parent,
                    new object[] { C2Config.tPlpCodeRate.cr_2_3, C2Config.tPlpCodeRate.cr_3_4, C2Config.tPlpCodeRate.cr_4_5, C2Config.tPlpCodeRate.cr_5_6, C2Config.tPlpCodeRate.cr_8_9_or_9_10 },
                    new string[] { "2/3", "3/4", "4/5", "5/6", "9/10" },
                    cr,
                    width,
                    toolTipTxt);

                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }

		/// <summary>
		/// Only the label of the last entry changes between "8/9" and "9/10"; the value stays
		/// cr_8_9_or_9_10, so a stored selection stays valid in both lists.
		/// </summary>
		public void SetCr8_9Option( bool Cr8_9 )
        {
            // getting current values so we can restore 
            // the selection to the user
			Object keepObject = this.SelectedObject;

			// true labels the last entry "8/9" and false labels it "9/10". The first four entries
			// and all five values are the same in both branches.
			if( Cr8_9 )
			{
				// keepObject, read before the list is replaced, is handed in as the selection to
				// restore. Because the value set is unchanged, a stored cr_8_9_or_9_10 still
				// matches an entry.
				this.SetNewList( new Object[] { C2Config.tPlpCodeRate.cr_2_3, C2Config.tPlpCodeRate.cr_3_4, C2Config.tPlpCodeRate.cr_4_5, C2Config.tPlpCodeRate.cr_5_6, C2Config.tPlpCodeRate.cr_8_9_or_9_10 },
								new string[] { "2/3", "3/4", "4/5", "5/6", "8/9" },
								keepObject );
			}
			else
			{
				this.SetNewList( new Object[] { C2Config.tPlpCodeRate.cr_2_3, C2Config.tPlpCodeRate.cr_3_4, C2Config.tPlpCodeRate.cr_4_5, C2Config.tPlpCodeRate.cr_5_6, C2Config.tPlpCodeRate.cr_8_9_or_9_10 },
								new string[] { "2/3", "3/4", "4/5", "5/6", "9/10" },
								keepObject );
			}
        }
        
    }
    public class EvdariaSubItemPlpModulation : EvdariaSubItemWithComboBox
    {
        public C2Config.tPlpModulation PlpModulation
        {
            get
            {
                return (C2Config.tPlpModulation)this.SelectedObject;
            }

            set
            {
                this.SelectedObject = value;
            }
        }
        public EvdariaSubItemPlpModulation(
               TreeListViewNode parent,
               C2Config.tPlpModulation mod,
               int width,
               String toolTipTxt)
        {
            bool Success = false;
            try
            {
                // There are seven modulation values, and the labels line up by index, so qam1024
                // shows as "1K QAM" and qam64k as "64K QAM".
                base.Init(
                    parent,
                    new object[] { 
                        C2Config.tPlpModulation.qam16, 
                        C2Config.tPlpModulation.qam64, 
                        C2Config.tPlpModulation.qam256,
                        C2Config.tPlpModulation.qam1024,
                        C2Config.tPlpModulation.qam4096,
                        C2Config.tPlpModulation.qam16k,
                        C2Config.tPlpModulation.qam64k },
                    new string[] { 
                        "16 QAM", 
                        "64 QAM", 
                        "256 QAM", 
                        "1K QAM", 
                        "4K QAM",
                        "16K QAM",
                        "64K QAM"},
                    mod,
                    width,
                    toolTipTxt);

                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }

    }
    
    public class EvdariaSubItemFecType : EvdariaSubItemWithComboBox
    {
        public C2Config.tFecType FecType
        {
            get
            {
                return (C2Config.tFecType)this.SelectedObject;
            }

            set
            {
                this.SelectedObject = value;
            }
        }

        public EvdariaSubItemFecType(
               TreeListViewNode parent,
               C2Config.tFecType fec,
               int width,
               String toolTipTxt)
        {
            bool Success = false;
            try
            {
                // Only two FEC choices are offered, ldpc_16k shown as "16K" and ldpc_64k shown as
                // "64K".
                base.Init(
                    parent,
                    new object[] { C2Config.tFecType.ldpc_16k, C2Config.tFecType.ldpc_64k },
                    new string[] { "16K", "64K" },
                    fec,
                    width,
                    toolTipTxt);

                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }

    }

    public class EvdariaSubItemIssyType : EvdariaSubItemWithComboBox
    {
        public C2Config.tIssy Issy
        {
            get
            {
                return (C2Config.tIssy)this.SelectedObject;
            }

            set
            {
                this.SelectedObject = value;
            }
        }

        public EvdariaSubItemIssyType(
               TreeListViewNode parent,
               C2Config.tIssy issy,
               int width,
               String toolTipTxt)
        {
            bool Success = false;
            try
            {
                // The order here is none, issy_3, issy_2, so the dropdown shows issy_3 as "Long"
                // and issy_2 as "Short".
                base.Init(
                    parent,
                    new object[] { C2Config.tIssy.none, C2Config.tIssy.issy_3, C2Config.tIssy.issy_2 },
                    new string[] { "None", "Long", "Short" },
                    issy,
                    width,
                    toolTipTxt);

                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }

    }

    public class EvdariaSubItemHdrCtr : EvdariaSubItemWithComboBox
    {
        public int HdrCtr
        {
            get
            {
                // The stored object is a boxed int from the list below, so the property returns 0
                // or 1, not the "1Fr"/"2Fr" label text.
                return (int)this.SelectedObject;
            }

            set
            {
                this.SelectedObject = value;
            }
        }

        public EvdariaSubItemHdrCtr(
               TreeListViewNode parent,
               int hdrCtr,
               int width,
               String toolTipTxt)
        {
            bool Success = false;
            try
            {
                // The values are plain ints rather than an enum, so hdrCtr must be 0 or 1 to match
                // an entry. 0 shows as "1Fr" and 1 as "2Fr".
                base.Init(
                    parent,
                    new object[] { 0, 1 },
                    new string[] { "1Fr", "2Fr" },
                    hdrCtr,
                    width,
                    toolTipTxt);

                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }
    }

    public class EvdariaSubItemILType : EvdariaSubItemWithComboBox
    {
        public int ILType
        {
            get
            {
                // The getter unboxes to int and returns 0 or 1, which here match their labels "0"
                // and "1".
                return (int)this.SelectedObject;
            }

            set
            {
                this.SelectedObject = value;
            }
        }

        public EvdariaSubItemILType(
               TreeListViewNode parent,
               int il,
               int width,
               String toolTipTxt)
        {
            bool Success = false;
            try
            {
                base.Init(
                    parent,
                    new object[] { 0, 1 },
                    new string[] { "0", "1" },
                    il,
                    width,
                    toolTipTxt);

                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }
    }

    /// <summary>
    /// Checkbox for the Tree List View is implemented here.
    /// The sub item contains only an 'On' or 'Off' symbol.
    /// </summary>
    public class EvdariaSubItemCheckBox : EvdariaSubItemWithCheckBoxImage
    {
        /// <summary>
        /// This goes through the base Checked setter, which recalculates ImageIndex with
        /// SelectImage, so the drawn box follows each change at once.
        /// </summary>
        public bool CheckState
        {
            get
            {
                return base.Checked;
            }
            set
            {
                base.Checked = value;
            }
        }

        public EvdariaSubItemCheckBox(
            TreeListViewNode parent,
            bool checkState,
            int width,
            String toolTipTxt)
        {
            bool Success = false;
            try
            {
                // Init only sets Checked. The base constructor has already set Visible and Enabled
                // to true, so a new item shows image 0 when checked and 1 when unchecked.
                base.Init(parent, checkState);

                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }
    }
    public class EvdariaSubItemTiDepth : EvdariaSubItemWithComboBox
    {
        public C2Config.tTiDepth TiDepth
        {
            get
            {
                return (C2Config.tTiDepth)this.SelectedObject;
            }

            set
            {
                this.SelectedObject = value;
            }
        }

        public EvdariaSubItemTiDepth(
               TreeListViewNode parent,
               C2Config.tTiDepth type,
               int width,
               String toolTipTxt)
        {
            bool Success = false;

            try
            {
                // There are four interleaving depths, starting with none. ofdm_4_sym through
                // ofdm_16_sym are shown as "4 sym", "8 sym" and "16 sym".
                base.Init(
                    parent,
                    new object[] { C2Config.tTiDepth.none, C2Config.tTiDepth.ofdm_4_sym, C2Config.tTiDepth.ofdm_8_sym, C2Config.tTiDepth.ofdm_16_sym },
                    new string[] { "None", "4 sym", "8 sym", "16 sym" },
                    type,
                    width,
                    toolTipTxt);

                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }
    }
    public class EvdariaSubItemDSliceType : EvdariaSubItemWithComboBox
    {
        public C2Config.tDSliceType DSliceType
        {
            get
            {
                return (C2Config.tDSliceType)this.SelectedObject;
            }

            set
            {
                this.SelectedObject = value;
            }
        }

        public EvdariaSubItemDSliceType(
               TreeListViewNode parent,
               C2Config.tDSliceType type,
               int width,
               String toolTipTxt)
        {
            bool Success = false;

            try
            {
                // Only type1 and type2 are offered, shown as "Type 1" and "Type 2".
                base.Init(
                    parent,
                    new object[] { C2Config.tDSliceType.type1, C2Config.tDSliceType.type2 },
                    new string[] { "Type 1", "Type 2" },
                    type,
                    width,
                    toolTipTxt);

                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }
    }
    public class EvdariaSubItemFecHdrType : EvdariaSubItemWithComboBox
    {
        public C2Config.tFecHdrType FecHdrType
        {
            get
            {
                return (C2Config.tFecHdrType)this.SelectedObject;
            }

            set
            {
                this.SelectedObject = value;
            }
        }

        public EvdariaSubItemFecHdrType(
               TreeListViewNode parent,
               C2Config.tFecHdrType type,
               int width,
               String toolTipTxt)
        {
            bool Success = false;

            try
            {
                // The enum value normal is labelled "Robust" in the dropdown, and hem is labelled
                // "HEM".
                base.Init(
                    parent,
                    new object[] { C2Config.tFecHdrType.normal, C2Config.tFecHdrType.hem },
                    new string[] { "Robust", "HEM" },
                    type,
                    width,
                    toolTipTxt);

                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }
    }
}
