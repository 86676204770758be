/*
 * Shows one data slice as a row in a tree-list view: a TC2DSlice parameter set, editing cells at
 * fixed sub-item indices, and one child node that holds its PLP collection. A static 256-entry
 * table, shared by all instances, tracks which data slice IDs are taken. Construction claims the
 * lowest free ID and disposal hands it back. Cell edit handlers check the value, write it into the
 * parameters and raise DSliceParamsChanged, which also passes on PLP changes. Start frequency,
 * bandwidth and guard interval are kept apart from the parameters and feed only the tune info
 * cell.
 */
using System;
using System.Runtime.ExceptionServices;
using LidorSystems.IntegralUI.Collections;
using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.TreeListView;
using System.Windows.Forms;
using C2Config;
using C2Utils;
using TsUtils;


namespace C2Controls
{
	public class EvdariaDSliceNode : EvdariaConfigNode, IDisposable
	{
		/// <summary>
		/// Raised after every accepted edit, checkbox toggle or PLP change, with this node as
		/// sender.
		/// </summary>
		public event EventHandler DSliceParamsChanged;
		/// <summary>
		/// Indexed by ID 0..255, where true means taken. It is static, so IDs are unique across all
		/// DSlice nodes in the process. It is created by InitDSliceIdAdmin or ClearDSliceAdmin.
		/// </summary>
		static bool[] DSliceIds;
		/// <summary>
		/// Working parameters; edit handlers write straight into this object, and GetDSliceParams
		/// returns a copy of it.
		/// </summary>
		TC2DSlice DSliceParams;
		/// <summary>
		/// Passed to C2Calcs.NumCarriers2FreqMHz in UpdateSubItems and added to the tune position
		/// frequency.
		/// </summary>
		int m_StartFreq;
		tBandwidth m_Bandwidth;
		tGuardItv m_GuardItv;

		/// <summary>
		/// Copies the delegate to a local first, so a subscriber leaving between the null check and
		/// the call cannot cause a null call.
		/// </summary>
		protected void RaiseDSliceParamsChanged(object sender, EventArgs e)
		{
			EventHandler handler = DSliceParamsChanged;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// Each cell property reads or replaces a fixed column slot: 0 ID, 1 const conf, 2 type, 3
		/// tune pos, 4 offset left, 5 offset right, 6 tune info, 7 FEC header, 8 left notch, 9 TI
		/// depth. The setters need the placeholder slots the constructor adds first. Columns 1 and
		/// 8 must match LeftMouseClicked and Toggle.
		/// </summary>
		private EvdariaSubItemTextNum SubItemDSliceId
		{
			get { return (EvdariaSubItemTextNum)SubItems[0]; }
			set { ((ObjectCollection)SubItems)[0] = value; }
		}

		private EvdariaSubItemUpDownNum SubItemTunePos
		{
			get { return (EvdariaSubItemUpDownNum)SubItems[3]; }
			set { ((ObjectCollection)SubItems)[3] = value; }
		}

		private EvdariaSubItemUpDownNum SubItemOffsetLeft
		{
			get { return (EvdariaSubItemUpDownNum)SubItems[4]; }
			set { ((ObjectCollection)SubItems)[4] = value; }
		}

		private EvdariaSubItemUpDownNum SubItemOffsetRight
		{
			get { return (EvdariaSubItemUpDownNum)SubItems[5]; }
			set { ((ObjectCollection)SubItems)[5] = value; }
		}

		private EvdariaSubItemItemInfo SubItemTuneInfo
		{
			get { return (EvdariaSubItemItemInfo)SubItems[6]; }
			set { ((ObjectCollection)SubItems)[6] = value; }
		}

		private EvdariaSubItemTiDepth SubItemTiDepth
		{
			get { return (EvdariaSubItemTiDepth)SubItems[9]; }
			set { ((ObjectCollection)SubItems)[9] = value; }
		}

		private EvdariaSubItemDSliceType SubItemDSliceType
		{
			get { return (EvdariaSubItemDSliceType)SubItems[2]; }
			set { ((ObjectCollection)SubItems)[2] = value; }
		}

		private EvdariaSubItemFecHdrType SubItemFecHdrType
		{
			get { return (EvdariaSubItemFecHdrType)SubItems[7]; }
			set { ((ObjectCollection)SubItems)[7] = value; }
		}

		private EvdariaSubItemCheckBox SubItemConstConf
		{
			get { return (EvdariaSubItemCheckBox)SubItems[1]; }
			set { ((ObjectCollection)SubItems)[1] = value; }
		}

		private EvdariaSubItemCheckBox SubItemLeftNotch
		{
			get { return (EvdariaSubItemCheckBox)SubItems[8]; }
			set { ((ObjectCollection)SubItems)[8] = value; }
		}

		/// <summary>
		/// The only child node, added by the constructor.
		/// </summary>
		public EvdariaPlpCollectionNode PlpsNode
		{
			get { return (EvdariaPlpCollectionNode)Nodes[0]; }
		}

		/// <summary>
		/// Gives 0 for any other DSlice node and -1 for every other node type, so DSlice nodes rank
		/// equal whatever their IDs.
		/// </summary>
		public override int CompareTo(EvdariaConfigNode otherNode)
		{
			int result = -1;

			if (otherNode as EvdariaDSliceNode != null)
			{
				result = 0;
			}
			return result;
		}

		public EvdariaDSliceNode()
		{
			// Stays false if any step throws, so the finally block disposes the half-built node
			// and gives back its ID, if one was claimed. The exception still propagates.
			bool ok = false;

			try
			{
				InitDSliceIdAdmin();

				// Lowest free ID; for example, with 0 and 1 taken and 2 free it returns 2. It
				// throws once all 256 are taken.
				int dsliceId = GetFreeDSliceId();

				DSliceParams = new TC2DSlice(dsliceId);
				DSliceParams.SetDefault(dsliceId, -1);

				m_StartFreq = 0;
				m_Bandwidth = tBandwidth.bw_8;
				m_GuardItv = tGuardItv.gi_1_64;

				StyleFromParent = false;			//important when inheriting from another node

				// Twenty blank cells, so the setters for slots 0..9 have something to replace; the
				// other slots stay empty.
				for (uint i = 0; i < 20; i++)
				{
					SubItems.Add(new TreeListViewSubItem());
				}

				//EvdariaSubItemTextNum Id --> fixed value
				SubItemDSliceId = new EvdariaSubItemTextNum(this, DSliceParams.DSliceId, 255,
					65, "Unique identification of a Data Slice in a C2 system, range 0..255");
				SubItemDSliceId.ShowControl = false;

				//EvdariaSubItemUpDownNum TunePos;
				SubItemTunePos = new EvdariaSubItemUpDownNum(this, DSliceParams.TunePosition, 0, 16383,
					62,
					"DSlice tune position relative to the start frequency in multiples of the pilot carrier spacing",
					DecToText);
				SubItemTunePos.ShowControl = false;

				//EvdariaSubItemUpDownNum OffsetLeft;
				SubItemOffsetLeft = new EvdariaSubItemUpDownNum(this, DSliceParams.OffsetLeft, -255, 255,
					75,
					"DSlice start position by means of the distance to the left from " +
					"the tuning position specified in multiples of the pilot carrier spacing",
					DecToText);
				SubItemOffsetLeft.ShowControl = false;

				//EvdariaSubItemUpDownNum OffsetRight;
				SubItemOffsetRight = new EvdariaSubItemUpDownNum(this, DSliceParams.OffsetRight, -255, 255,
					75,
					"DSlice end position by means of the distance to the right from " +
					"the tuning position specified in multiples of the pilot carrier spacing",
					DecToText);
				SubItemOffsetRight.ShowControl = false;

				//EvdariaSubItemTextNum TuneInfo		--> fixed
				SubItemTuneInfo = new EvdariaSubItemItemInfo(this, "888.88 / -8.88 / 8.88", 80);

				//EvdariaSubItemUpDownEnum TiDepth;
				SubItemTiDepth = new EvdariaSubItemTiDepth(this, DSliceParams.TiDepth,
					64, "DSlice interleaving depth");
				SubItemTiDepth.ShowControl = false;

				//EvdariaSubItemUpDownEnum DSliceType;
				SubItemDSliceType = new EvdariaSubItemDSliceType(this, DSliceParams.Type,
					72, "DSlice type");
				SubItemDSliceType.ShowControl = false;

				//EvdariaSubItemUpDownEnum FecHdrType
				SubItemFecHdrType = new EvdariaSubItemFecHdrType(this, DSliceParams.FecHdrType,
					67, "FEC header type");
				SubItemFecHdrType.ShowControl = false;

				//EvdariaSubItemCheckBox ConstConf		--> fixed
				SubItemConstConf = new EvdariaSubItemCheckBox(this, DSliceParams.ConstConf,
					42, "Constant configuration");

				//EvdariaSubItemCheckBox LeftNotch;
				SubItemLeftNotch = new EvdariaSubItemCheckBox(this, DSliceParams.LeftNotch,
					40, "Left neighboured Notch is present");

				// Only these seven cells send edits to handlers. ConstConf and LeftNotch change
				// through LeftMouseClicked and Toggle.
				SubItemDSliceId.ValueChanged += new ValueChangedEventHandler(OnDSliceIdChanged);
				SubItemTunePos.ValueChanged += new ValueChangedEventHandler(OnTunePosChanged);
				SubItemOffsetLeft.ValueChanged += new ValueChangedEventHandler(OnOffsetLeftChanged);
				SubItemOffsetRight.ValueChanged += new ValueChangedEventHandler(OnOffsetRightChanged);
				SubItemTiDepth.ValueChanged += new ValueChangedEventHandler(OnTiDepthChanged);
				SubItemDSliceType.ValueChanged += new ValueChangedEventHandler(OnDSliceTypeChanged);
				SubItemFecHdrType.ValueChanged += new ValueChangedEventHandler(OnFecHdrTypeChanged);

				//Nodes, 1x
				Nodes.AddRange(new TreeListViewNode[] { new EvdariaPlpCollectionNode(this) });
				PlpsNode.SetPlpConfigs(DSliceParams.Plps);
				PlpsNode.PlpParamsChanged += new EventHandler(OnPlpParamsChanged);
				PlpsNode.SetDSliceType(DSliceParams.Type);

				//overwrite default behavior
				SubItemConstConf.Enabled = DSliceParams.Type == tDSliceType.type2;
				// The const conf and FEC header cells are editable only for type2 slices.
				// SetDSliceParams and OnDSliceTypeChanged apply the same rule again.
				SubItemFecHdrType.Enabled = DSliceParams.Type == tDSliceType.type2;

				// Tune info starts from the defaults above: 8 MHz, GI 1/64, start frequency 0.
				UpdateSubItems();

				ok = true;
			}
			finally
			{
				if (!ok)
				{
					Dispose();
				}
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			// Only the disposing path does any work; no finalizer is shown, so false does nothing.
			if (disposing)
			{
				try
				{
					DisposeObject();
				}
				finally
				{
					// Runs even when DisposeObject throws, for example when ReturnDSliceId finds
					// the ID already freed.
					base.Dispose();
				}
			}
		}

		private void DisposeObject()
		{
			// Takes items from the front and disposes each one, the placeholder cells included.
			// Null entries are removed without being disposed.
			while (SubItems.Count > 0)
			{
				TreeListViewSubItem subItem;

				subItem = SubItems[0];
				SubItems.RemoveAt(0);
				if (subItem != null)
				{
					subItem.Dispose();
				}
			}

			while (Nodes.Count > 0)
			{
				TreeListViewNode node;

				node = Nodes[0];
				Nodes.RemoveAt(0);
				if (node != null)
				{
					node.Dispose();
				}
			}

			// Returned last, so a refused ID (one freed by ClearDSliceAdmin) still leaves the
			// sub-items and child nodes released.
			if (DSliceParams != null)
			{
				ReturnDSliceId(DSliceParams.DSliceId);
			}
		}

		/// <summary>
		/// Sealed, so derived types extend cleanup through Dispose(bool).
		/// </summary>
		public sealed override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/********************************
		 * DSlice Administration
		 ********************************/

		private void InitDSliceIdAdmin()
		{
			// The table is built once; later nodes reuse the same array.
			if (DSliceIds == null)
			{
				DSliceIds = new bool[256];
				ClearDSliceAdmin();
			}
		}

		/// <summary>
		/// Marks every ID free. It also creates the table when no node has been built yet, so it
		/// can be called first.
		/// </summary>
		public static void ClearDSliceAdmin()
		{
			if (DSliceIds == null)
			{
				DSliceIds = new bool[256];
			}

			for (int i = 0; i < 256; i++)
			{
				DSliceIds[i] = false;
			}
		}

		/// <summary>
		/// Linear scan from 0; it marks the found ID taken before returning it.
		/// </summary>
		private int GetFreeDSliceId()
		{
			int index = 0;

			while ((index < 256) && (DSliceIds[index]))
			{
				index++;
			}

			if (index >= 256)
			{
				throw (new ApplicationException("Too many DSlices"));
			}

			DSliceIds[index] = true;

			return index;
		}

		/// <summary>
		/// Marks the ID taken either way and reports whether it was free before. The id must be in
		/// 0..255, otherwise the array access throws IndexOutOfRangeException.
		/// </summary>
		private bool AllocDSliceId(int id)
		{
			bool wasFree = !DSliceIds[id];
			DSliceIds[id] = true;

			return wasFree;
		}

		/// <summary>
		/// Throws when the ID is out of range or already free. The id is appended with no
		/// separator, for example "DSlice was not in use7".
		/// </summary>
		private void ReturnDSliceId(int id)
		{
			if ((id >= 0) && (id < 256) && (DSliceIds[id]))
			{
				DSliceIds[id] = false;
			}
			else
			{
				throw new ApplicationException("DSlice was not in use" + id);
			}
		}


		/********************************
		 * DSlice Parameters
		 ********************************/
		public TC2DSlice GetDSliceParams()
		{
			// Starts from the ID shown in the cell, copies every field from DSliceParams, then
			// replaces Plps with the live configs from the child node.
			TC2DSlice dslice = new TC2DSlice(SubItemDSliceId.Number);

			dslice.op_Assign(DSliceParams);
			dslice.Plps = PlpsNode.GetPlpConfigs();

			return dslice;
		}

		public void SetDSliceParams(TC2DSlice dslice)
		{
			// The node's own ID is released before the check, so re-applying the ID it already
			// holds passes. A refused ID leaves the node with its own ID, cells and parameters.
			ReturnDSliceId(DSliceParams.DSliceId);
			//throws exception if DSliceId is already in use
			if (!AllocDSliceId(dslice.DSliceId))
			{
				// Takes back the node's own ID, which was just freed, so the table is as it was
				// before the call.
				AllocDSliceId(DSliceParams.DSliceId);
				throw (new ApplicationException("DSLICE in use" + dslice.DSliceId));
			}

			// Cells and the PLP node are filled from the input first; DSliceParams takes the new
			// values last, through op_Assign.
			SubItemDSliceId.Number = dslice.DSliceId;
			SubItemTunePos.Number = dslice.TunePosition;
			SubItemOffsetLeft.Number = dslice.OffsetLeft;
			SubItemOffsetRight.Number = dslice.OffsetRight;
			SubItemTiDepth.TiDepth = dslice.TiDepth;
			SubItemDSliceType.DSliceType = dslice.Type;
			SubItemFecHdrType.FecHdrType = dslice.FecHdrType;
			SubItemConstConf.CheckState = dslice.ConstConf;
			SubItemLeftNotch.CheckState = dslice.LeftNotch;

			PlpsNode.SetDSliceType(dslice.Type);
			
			//Type restricted parameters in default list view
			SubItemConstConf.Enabled = dslice.Type == tDSliceType.type2;
			SubItemFecHdrType.Enabled = dslice.Type == tDSliceType.type2;

			PlpsNode.SetPlpConfigs(dslice.Plps);

			// The tune info cell is not recomputed here; it changes the next time UpdateSubItems
			// runs.
			DSliceParams.op_Assign(dslice);
		}


		/********************************
		 * Transmitter parameters
		 ********************************/
		public int StartFreq
		{
			// Setting any of these three values only stores it and redraws tune info; DSliceParams
			// is left alone.
			get { return m_StartFreq; }
			set
			{
				m_StartFreq = value;
				UpdateSubItems();
			}
		}

		public tBandwidth Bandwidth
		{
			get { return m_Bandwidth; }
			set
			{
				m_Bandwidth = value;
				UpdateSubItems();
			}
		}

		public tGuardItv GuardItv
		{
			get { return m_GuardItv; }
			set
			{
				m_GuardItv = value;
				UpdateSubItems();
			}
		}

		/// <summary>
		/// Centre is the tune position converted through the pilot spacing plus the start frequency
		/// converted as carriers; the offsets use the pilot conversion. For example, 474.5, -3.2
		/// and 3.2 give "474.50\n-3.20 / 3.20".
		/// </summary>
		public void UpdateSubItems()
		{
			double centerFreq = C2Calcs.NumDx2FreqMHz(Bandwidth, GuardItv, DSliceParams.TunePosition);
			centerFreq += C2Calcs.NumCarriers2FreqMHz(Bandwidth, StartFreq);

			double offsetLeft = C2Calcs.NumDx2FreqMHz(Bandwidth, GuardItv, DSliceParams.OffsetLeft);
			double offsetRight = C2Calcs.NumDx2FreqMHz(Bandwidth, GuardItv, DSliceParams.OffsetRight);

			SubItemTuneInfo.ItemInfo = centerFreq.ToString("##0.00") + "\n" +
									   offsetLeft.ToString("##0.00") + " / " + offsetRight.ToString("##0.00");
		}


		/********************************
		 * Event Handlers
		 ********************************/
		private void OnDSliceIdChanged(Object sender, ValueChangedEventArgs e)
		{
			//Not Accepted
			int newId = (int)e.Value;
			// Rejected by default. The ID moves only if the new one is free; the old ID is freed
			// and the new one taken. Choosing the ID the node already holds is rejected, because
			// it is marked taken.
			e.Accepted = false;

			if (!DSliceIds[newId])
			{
				//Id is free, admin update
				DSliceIds[DSliceParams.DSliceId] = false;
				DSliceIds[newId] = true;
				DSliceParams.DSliceId = newId;

				//Accepted
				e.Accepted = true;
				RaiseDSliceParamsChanged(this, e);
			}
		}

		private void OnTunePosChanged(Object sender, ValueChangedEventArgs e)
		{
			// The up-down cell sends a decimal; the accepted range 0..16383 matches the cell's
			// limits.
			decimal input = (decimal)e.Value;

			if ((input >= 0) && (input <= 16383))
			{
				DSliceParams.TunePosition = decimal.ToInt32(input);

				//Accepted
				e.Accepted = true;
				RaiseDSliceParamsChanged(this, e);

				// Runs after listeners are told, so tune info shows the new TunePosition.
				UpdateSubItems();
			}
			else
			{
				e.Accepted = true;
			}
		}

		private void OnOffsetLeftChanged(Object sender, ValueChangedEventArgs e)
		{
			decimal input = (decimal)e.Value;

			// The range -255..255 matches the cell limits set in the constructor.
			if ((input >= -255) && (input <= 255))
			{
				DSliceParams.OffsetLeft = decimal.ToInt32(input);

				//Accepted
				e.Accepted = true;
				RaiseDSliceParamsChanged(this, e);
				UpdateSubItems();
			}
			else
			{
				e.Accepted = true;
			}
		}

		private void OnOffsetRightChanged(Object sender, ValueChangedEventArgs e)
		{
			decimal input = (decimal)e.Value;

			if ((input >= -255) && (input <= 255))
			{
				DSliceParams.OffsetRight = decimal.ToInt32(input);

				//Accepted
				e.Accepted = true;
				RaiseDSliceParamsChanged(this, e);
				UpdateSubItems();
			}
			else
			{
				e.Accepted = true;
			}
		}

		private void OnTiDepthChanged(object sender, ValueChangedEventArgs e)
		{
			// Stored as cast, with no range check.
			DSliceParams.TiDepth = (tTiDepth)e.Value;

			//Accepted
			e.Accepted = true;
			RaiseDSliceParamsChanged(this, e);
		}

		private void OnDSliceTypeChanged(object sender, ValueChangedEventArgs e)
		{
			// The PLP child gets the new type first and the type2-only cells are switched next, so
			// listeners see a consistent node when the event fires.
			DSliceParams.Type = (tDSliceType)e.Value;

			//Accepted
			e.Accepted = true;

			//update PLPs
			PlpsNode.SetDSliceType(DSliceParams.Type);

			//overwrite default behavior
			SubItemConstConf.Enabled = DSliceParams.Type == tDSliceType.type2;
			SubItemFecHdrType.Enabled = DSliceParams.Type == tDSliceType.type2;

			RaiseDSliceParamsChanged(this, e);
		}

		private void OnFecHdrTypeChanged(object sender, ValueChangedEventArgs e)
		{
			DSliceParams.FecHdrType = (tFecHdrType)e.Value;

			//Accepted
			e.Accepted = true;
			RaiseDSliceParamsChanged(this, e);
		}

		/// <summary>
		/// Passed on with this node as sender, so listeners see the DSlice rather than the PLP
		/// collection.
		/// </summary>
		private void OnPlpParamsChanged(object sender, EventArgs e)
		{
			RaiseDSliceParamsChanged(this, e);
		}

		/// <summary>
		/// Always succeeds. With comma grouping, for example, 16383 becomes "16,383" and -255
		/// becomes "-255".
		/// </summary>
		private bool DecToText(decimal dec, ref string txt)
		{
			txt = dec.ToString("###,###,##0");
			return true;
		}

		/// <summary>
		/// Columns 1 and 8 flip their checkbox and copy the new state into DSliceParams. Other
		/// columns return before the event is raised.
		/// </summary>
		public override void LeftMouseClicked(int column)
		{
			if (column == 1)
			{
				SubItemConstConf.CheckState = !SubItemConstConf.CheckState;
				DSliceParams.ConstConf = SubItemConstConf.CheckState;
			}
			else if (column == 8)
			{
				SubItemLeftNotch.CheckState = !SubItemLeftNotch.CheckState;
				DSliceParams.LeftNotch = SubItemLeftNotch.CheckState;
			}
			else
			{
				return;
			}

			RaiseDSliceParamsChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Same flip as LeftMouseClicked, but it reports whether the column could be toggled.
		/// </summary>
		public override bool Toggle(int column)
		{
			if (column == 1)
			{
				SubItemConstConf.CheckState = !SubItemConstConf.CheckState;
				DSliceParams.ConstConf = SubItemConstConf.CheckState;
			}
			else if (column == 8)
			{
				SubItemLeftNotch.CheckState = !SubItemLeftNotch.CheckState;
				DSliceParams.LeftNotch = SubItemLeftNotch.CheckState;
			}
			else
			{
				return false;
			}

			RaiseDSliceParamsChanged(this, EventArgs.Empty);
			return true;
		}

		public override void DoubleClicked(int column)
		{
		}

		/// <summary>
		/// Records the target node and column, then passes itself to the parent config node to
		/// build the menu. With no such parent, nothing is added.
		/// </summary>
		public override void CreateContextMenu(ContextMenuStrip contextMenuStrip,
			int column, EvdariaConfigNode node)
		{
			ContextMenuNode = node;
			ContextMenuColumn = column;

			EvdariaConfigNode configNode = Parent as EvdariaConfigNode;
			if (configNode != null)
			{
				configNode.CreateContextMenu(contextMenuStrip, column, this);
			}
		}
	}
}
