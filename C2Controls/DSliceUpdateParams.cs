/*
 * Shows a list of data slice updates as rows of a tree list view, one row node per slice, and
 * keeps a shared start frequency, bandwidth and guard interval that are pushed into every row.
 * SetDSliceUpdates rebuilds all rows from a list, MergeDSliceUpdates updates the rows in place
 * while allowing exactly one row to be added or removed, and GetDSliceUpdates reads them back in
 * display order. Every insert and remove path calls UpdateColors from the changed index, so row
 * colors always follow index parity. Change events raised by row nodes are re-raised as
 * DSliceUpdateParamsChanged with this control as sender.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;


namespace C2Controls
{
	public class DSliceUpdateParams : EvdariaBaseTlvControl
	{
		public event EventHandler DSliceUpdateParamsChanged = null;

		
		/// <summary>
		/// Row cap. Set and Merge throw when the incoming list is longer than this, and AddDSlice
		/// throws when the row count has already reached it, so the list never holds more than 255
		/// rows.
		/// </summary>
		static int MaxNumDSlices = 255;

		/// <summary>
		/// Cached shared parameters. AddDSlice copies them into each new row, and the public
		/// setters push them into all existing rows.
		/// </summary>
		int m_StartFreq;
		C2Config.tBandwidth m_Bandwidth;
		C2Config.tGuardItv m_GuardItv;
		
		EvdariaConfigNode contextMenuDSliceNode;
		private EvdariaConfigNode ContextMenuDSliceNode 
		{
			get {return contextMenuDSliceNode;}
			set {contextMenuDSliceNode = value;}
		}


		/// <summary>
		/// Calls the base init first, then resets the cached parameters, builds the columns,
		/// applies the list background and finally recomputes column widths once all columns exist.
		/// </summary>
		protected override void UserInit()
		{
			base.UserInit();

			m_StartFreq = 0;
			m_Bandwidth = C2Config.tBandwidth.bw_8;
			m_GuardItv = C2Config.tGuardItv.gi_1_64;

			#region treeListView1.Columns

			// Seven columns get centered header and content and the common background for normal,
			// selected and hover. Columns 0 to 5 then get their own content type, header and fixed
			// width below.
			for(int i=0; i<7; i++)
			{
				LidorSystems.IntegralUI.Lists.TreeListViewColumn newCol = new LidorSystems.IntegralUI.Lists.TreeListViewColumn();
				newCol.StyleFromParent = false;

				newCol.FooterText = "";
				LidorSystems.IntegralUI.Lists.Style.ListColumnFormatStyle listColumnFormatStyle = new LidorSystems.IntegralUI.Lists.Style.ListColumnFormatStyle();
				listColumnFormatStyle.HeaderTextAlign			= ContentAlignment.MiddleCenter;
				listColumnFormatStyle.ContentAlign				= HorizontalAlignment.Center;
				newCol.FormatStyle = listColumnFormatStyle;

				LidorSystems.IntegralUI.Lists.Style.ListColumnColorStyle listColumnColorStyle = new LidorSystems.IntegralUI.Lists.Style.ListColumnColorStyle();
				listColumnColorStyle.BackColor = EvdariaBaseTlvControl.BackGroundColor;

				newCol.NormalStyle	= listColumnColorStyle;
				newCol.SelectedStyle = listColumnColorStyle;
				newCol.HoverStyle	= listColumnColorStyle;

				this.treeListView1.Columns.Add(newCol);
			}
			LidorSystems.IntegralUI.Lists.TreeListViewColumn col0 = treeListView1.Columns[0];
			{
				col0.ContentType = LidorSystems.IntegralUI.Lists.ColumnContentType.Integer;
				col0.ContentControlVisibility = LidorSystems.IntegralUI.Lists.ContentControlVisibility.Never;
				col0.FormatStyle.ContentAlign = HorizontalAlignment.Center;
				col0.HeaderText = "DSlice ID";
				col0.Width = 80;
				col0.FixedWidth = true;
			}			
			LidorSystems.IntegralUI.Lists.TreeListViewColumn col1 = treeListView1.Columns[1];
			{
				col1.ContentType = LidorSystems.IntegralUI.Lists.ColumnContentType.Boolean;
				// The Enable check box editor appears only on the focused row; the other
				// configured columns never show an editor.
				col1.ContentControlVisibility = LidorSystems.IntegralUI.Lists.ContentControlVisibility.VisibleWhenFocused;
				col1.HeaderText = "Enable";
				col1.Width = 48;
				col1.FixedWidth = true;
			}			
			LidorSystems.IntegralUI.Lists.TreeListViewColumn col2 = treeListView1.Columns[2];
			{
				col2.ContentType = LidorSystems.IntegralUI.Lists.ColumnContentType.Integer;
				col2.ContentControlVisibility = LidorSystems.IntegralUI.Lists.ContentControlVisibility.Never;
				col2.FormatStyle.ContentAlign = HorizontalAlignment.Center;
				col2.HeaderText = "Tune\nposition";
				col2.Width = 62;
				col2.FixedWidth = true;
			}			
			LidorSystems.IntegralUI.Lists.TreeListViewColumn col3 = treeListView1.Columns[3];
			{
				col3.ContentType = LidorSystems.IntegralUI.Lists.ColumnContentType.Double;
				col3.ContentControlVisibility = LidorSystems.IntegralUI.Lists.ContentControlVisibility.Never;
				col3.FormatStyle.ContentAlign = HorizontalAlignment.Center;
				col3.HeaderText = "Offset left";
				col3.Width = 75;
				col3.FixedWidth = true;
			}			
			LidorSystems.IntegralUI.Lists.TreeListViewColumn col4 = treeListView1.Columns[4];
			{
				col4.ContentType = LidorSystems.IntegralUI.Lists.ColumnContentType.Double;
				col4.ContentControlVisibility = LidorSystems.IntegralUI.Lists.ContentControlVisibility.Never;
				col4.FormatStyle.ContentAlign = HorizontalAlignment.Center;
				col4.HeaderText = "Offset right";
				col4.Width = 75;
				col4.FixedWidth = true;
			}			
			LidorSystems.IntegralUI.Lists.TreeListViewColumn col5 = treeListView1.Columns[5];
			{
				col5.ContentType = LidorSystems.IntegralUI.Lists.ColumnContentType.Integer;
				col5.ContentControlVisibility = LidorSystems.IntegralUI.Lists.ContentControlVisibility.Never;
				col5.FormatStyle.ContentAlign = HorizontalAlignment.Center;
				col5.HeaderText = "Tune (MHz)\nLeft / Right";
				col5.Width = 80;
				col5.FixedWidth = true;
			}
			#endregion
			
			InitColors();

			LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle listItemColorStyle1 = new LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle();
			listItemColorStyle1.BackColor = EvdariaBaseTlvControl.BackGroundColor;
			listItemColorStyle1.FillStyle = LidorSystems.IntegralUI.Style.FillStyle.Solid;
			this.treeListView1.ColorStyle = listItemColorStyle1;
			UpdateColumnWidth();

			EnableControls = null;
		}


		#region public
		
		/// <summary>
		/// Every top-level node is cast to the row node type, so the list must hold only such rows.
		/// Returns the slices in display order, and an empty list when there are no rows.
		/// </summary>
		public ArrayList GetDSliceUpdates()
		{
			ArrayList dslices = new ArrayList(treeListView1.Nodes.Count);
			for (int i=0; i<treeListView1.Nodes.Count; i++)
			{
				EvdariaDSliceUpdateNode dsNode = (EvdariaDSliceUpdateNode)treeListView1.Nodes[i];
				dslices.Add(dsNode.GetDSliceParams());
			}
			return dslices;
		}

		/// <summary>
		/// The cap check throws before anything is changed, so existing rows stay intact on
		/// failure. Old rows are removed from the front and disposed one at a time. New rows are
		/// appended with suspend set to false because this method already holds the update
		/// suspended. Each list element must be a TC2DSlice, otherwise the cast throws part way
		/// through. The change event fires once for the whole load, not once per row.
		/// </summary>
		public void SetDSliceUpdates(ArrayList dslices)
		{
			if(dslices.Count > MaxNumDSlices)
			{
				throw new System.ApplicationException("Config contains too many DSlices");
			}
			treeListView1.SuspendUpdate();
			
			while(treeListView1.Nodes.Count > 0)
			{
				LidorSystems.IntegralUI.Lists.TreeListViewNode dsNode = treeListView1.Nodes[0];
				treeListView1.Nodes.RemoveAt(0);
				if(dsNode != null)
				{
					dsNode.Dispose();
				}
			}
			
			for(int i=0; i<dslices.Count; i++)
			{
				EvdariaDSliceUpdateNode dsNode = AddDSlice(-1, false);
				dsNode.SetDSliceParams((C2Config.TC2DSlice)dslices[i]);
				dsNode.ExpandAll();
			}

			if(DSliceUpdateParamsChanged != null)
			{
				DSliceUpdateParamsChanged(this, EventArgs.Empty);
			}
			// Each append already colored its own row; -1 recolors only the last row, or nothing
			// when the list is empty.
			UpdateColors(-1);
			treeListView1.ResumeUpdate();
		}

		/// <summary>
		/// Rows are matched by index, and the counts may differ by at most one. With equal counts,
		/// every row is merged with its slice. Otherwise the common prefix with equal DSliceId is
		/// merged, and the first mismatch marks where a row was removed or inserted. After that the
		/// remaining rows line up by index again. Example: rows 1,2,3 and new ids 1,3: index 0
		/// merges, index 1 compares 3 with 2 and stops, row 1 is removed, then the row holding id 3
		/// merges with dslices[1]. The count check throws before the update is suspended.
		/// </summary>
		public void MergeDSliceUpdates(ArrayList dslices)
		{
			if(dslices.Count > MaxNumDSlices)
			{
				throw new System.ApplicationException("Config contains too many DSlices");
			}
			if( (treeListView1.Nodes.Count != dslices.Count) 
				&& (treeListView1.Nodes.Count != dslices.Count+1) 
				&& (treeListView1.Nodes.Count != dslices.Count-1))
			{
				throw new System.ApplicationException("Unexpected DSlice change");
			}
			treeListView1.SuspendUpdate();
			
			int i;
			if(treeListView1.Nodes.Count == dslices.Count)
			{
				for(i=0; i<dslices.Count; i++)
				{
					EvdariaDSliceUpdateNode dsNode = (EvdariaDSliceUpdateNode)treeListView1.Nodes[i];
					dsNode.MergeDSliceParams((C2Config.TC2DSlice)dslices[i]);
				}
			}
			else
			{
				i=0;
				// Skips the prefix walk for an empty new list, since indexing dslices[0] would
				// fail. For example, one row with no new slices goes straight to removing row 0.
				if(dslices.Count > 0)
				{
					while(i<treeListView1.Nodes.Count)
					{
						EvdariaDSliceUpdateNode dsNode = (EvdariaDSliceUpdateNode)treeListView1.Nodes[i];
						C2Config.TC2DSlice newDs = (C2Config.TC2DSlice)dslices[i];
						C2Config.TC2DSlice oldDs = dsNode.GetDSliceParams();
						if(newDs.DSliceId != oldDs.DSliceId)
						{
							break;
						}
						dsNode.MergeDSliceParams(newDs);
						i++;
						// Stops once the new list is used up. Example: rows 1,2 and new id 1 end
						// with i = 1, and row 1 is removed. Without this stop, dslices[1] would be
						// out of range.
						if(i>=dslices.Count)
						{
							break;
						}
					}
				}
				if(treeListView1.Nodes.Count > dslices.Count)
				{
					LidorSystems.IntegralUI.Lists.TreeListViewNode removed = treeListView1.Nodes[i];
					treeListView1.Nodes.RemoveAt(i);
					removed.Dispose();
				}
				else
				{
					// Growth case. Rows 1,3 and new ids 1,2,3 give i = 1. A fresh row is filled
					// from dslices[1], and i moves past it so that the old row 3, now at index 2,
					// merges with dslices[2].
					EvdariaDSliceUpdateNode dsNode = AddDSlice(i, false);
					dsNode.SetDSliceParams((C2Config.TC2DSlice)dslices[i]);
					dsNode.ExpandAll();
					i++;
				}
				for(;i<dslices.Count; i++)
				{
					EvdariaDSliceUpdateNode dsNode = (EvdariaDSliceUpdateNode)treeListView1.Nodes[i];
					dsNode.MergeDSliceParams((C2Config.TC2DSlice)dslices[i]);
				}
			}
			
			if(DSliceUpdateParamsChanged != null)
			{
				DSliceUpdateParamsChanged(this, EventArgs.Empty);
			}
			// A row added or removed in the middle shifts the parity of every row after it.
			UpdateColors(0);
			treeListView1.ResumeUpdate();
		}

		// Start Freq
		public int StartFreq
		{
			get {return m_StartFreq;}
			// Also pushes the value into every existing row, so all rows share one start
			// frequency. The same applies to the two setters below.
			set 
			{
				m_StartFreq = value;
				SetStartFreq(value);
			}
		}
		// Bandwidth
		public C2Config.tBandwidth Bandwidth
		{
			get {return m_Bandwidth;}
			set 
			{
				m_Bandwidth = value;
				SetBandwidth(value);
			}
		}
		// Guard interval
		public C2Config.tGuardItv GuardItv
		{
			get {return m_GuardItv;}
			set 
			{
				m_GuardItv = value;
				SetGuardItv(value);
			}
		}

		
		private void SetStartFreq(int f)
		{
			for(int i=0; i<treeListView1.Nodes.Count; i++)
			{
				EvdariaDSliceUpdateNode dsNode = (EvdariaDSliceUpdateNode)treeListView1.Nodes[i];
				dsNode.StartFreq = f;
			}
		}

		private void SetBandwidth(C2Config.tBandwidth bw)
		{
			for(int i=0; i<treeListView1.Nodes.Count; i++)
			{
				EvdariaDSliceUpdateNode dsNode = (EvdariaDSliceUpdateNode)treeListView1.Nodes[i];
				dsNode.Bandwidth = bw;
			}
		}

		private void SetGuardItv(C2Config.tGuardItv gi)
		{
			for(int i=0; i<treeListView1.Nodes.Count; i++)
			{
				EvdariaDSliceUpdateNode dsNode = (EvdariaDSliceUpdateNode)treeListView1.Nodes[i];
				dsNode.GuardItv = gi;
			}
		}


		#endregion


		#region treeListView
		
		/// <summary>
		/// Recolors rows from idx to the end using row styles by parity, and gives each row's
		/// PlpsNode one of two solid fills. A negative idx means the last row only. For example,
		/// with 4 rows, -1 becomes 3 and that row gets the odd styles. With no rows it becomes 0
		/// and nothing is painted.
		/// </summary>
		public void UpdateColors(int idx)
		{
			if(idx < 0)
			{
				idx = treeListView1.Nodes.Count-1;
				if(idx < 0)
				{
					idx = 0;
				}
			}

			LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle normalStyle1 = new LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle();
			normalStyle1.BackColor = Color.FromArgb(152, 204, 152);
			normalStyle1.FillStyle = LidorSystems.IntegralUI.Style.FillStyle.Solid;

			LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle normalStyle2 = new LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle();
			normalStyle2.BackColor = Color.FromArgb(168, 204, 204);
			normalStyle2.FillStyle = LidorSystems.IntegralUI.Style.FillStyle.Solid;

			for(;idx<treeListView1.Nodes.Count; idx++)
			{
				EvdariaDSliceUpdateNode dsNode = (EvdariaDSliceUpdateNode)treeListView1.Nodes[idx];
				if((idx%2) == 0)
				{
					dsNode.SetColorStyles(EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
					dsNode.PlpsNode.SetColorStyles(normalStyle2, normalStyle2, normalStyle2, normalStyle2);
				}
				else
				{
					dsNode.SetColorStyles(OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
					dsNode.PlpsNode.SetColorStyles(normalStyle1, normalStyle1, normalStyle1, normalStyle1);
				}
			}
		}

		/// <summary>
		/// The cap check throws before any suspend, so no suspended update is left open. The new
		/// row takes the cached shared parameters before it is placed. A negative idx appends the
		/// row; otherwise it is inserted at idx and UpdateColors recolors every row shifted down by
		/// it. Batch callers pass suspend = false so that their own single suspend covers many
		/// inserts.
		/// </summary>
		public EvdariaDSliceUpdateNode AddDSlice(int idx, bool suspend)
		{
			if (treeListView1.Nodes.Count >= MaxNumDSlices)
				throw new System.ApplicationException("Maximum number of DSlices reached");

			if (suspend)
			{
				treeListView1.SuspendUpdate();
			}
			
			EvdariaDSliceUpdateNode dsNode = new EvdariaDSliceUpdateNode();

			dsNode.StartFreq = this.StartFreq;
			dsNode.Bandwidth = this.Bandwidth;
			dsNode.GuardItv = this.GuardItv;
			if(idx < 0)
			{
				treeListView1.Nodes.Add(dsNode);
			}
			else
			{
				treeListView1.Nodes.Insert(idx, dsNode);
			}
			UpdateColors(idx);
			// Forwards each row's change notifications through OnDSliceParamChanged.
			dsNode.DSliceUpdateParamsChanged+=new EventHandler(OnDSliceParamChanged);
			if (suspend)
			{
				treeListView1.ResumeUpdate();
			}

			return dsNode;
		}

		/// <summary>
		/// Single insert that suspends and resumes the view around itself.
		/// </summary>
		public EvdariaDSliceUpdateNode AddDSlice(int idx)
		{
			return AddDSlice(idx, true);
		}

		/// <summary>
		/// The selection target, the next row or else the previous one, is taken before removal
		/// while the row's siblings are still reachable. Rows after the removed index shift up, so
		/// colors are redone from there. Selection is restored after ResumeUpdate and scrolled into
		/// view, and the removed row is disposed last.
		/// </summary>
		public void RemoveDSlice(EvdariaConfigNode dslice)
		{
			LidorSystems.IntegralUI.Lists.TreeListViewNode newNode = dslice.NextNode;
			if(newNode == null)
			{
				newNode = dslice.PrevNode;
			}
			treeListView1.SuspendUpdate();
			Int32 idx = treeListView1.Nodes.IndexOf(dslice);
			treeListView1.Nodes.RemoveAt(idx);
			UpdateColors(idx);
			treeListView1.ResumeUpdate();
			treeListView1.SelectedNode = newNode;
			if(treeListView1.SelectedNode != null)
			{
				treeListView1.SelectedNode.EnsureVisible();
			}
			if(dslice != null)
			{
				dslice.Dispose();
			}
		}

		#endregion


		#region ContextMenu

		/// <summary>
		/// Adds no menu entries for this list.
		/// </summary>
		protected override void CreateContextMenu(System.Windows.Forms.ContextMenuStrip contextMenuStrip, EvdariaConfigNode node)
		{
		}

		#endregion // ContextMenu
		
		
		#region Key handling


		/// <summary>
		/// Insert and Delete are reported as handled but change nothing, so rows cannot be added or
		/// removed from the keyboard. Keypad plus, minus and multiply expand, collapse or fully
		/// expand the given node. Each of the five keys counts as handled even when node is null,
		/// and any other key returns false.
		/// </summary>
		protected override bool HandleKeyDown(EvdariaConfigNode node, System.Windows.Forms.Keys key)
		{
			bool handled = false;

			if(key == System.Windows.Forms.Keys.Insert)
			{
				handled = true;
			}
			else if(key == System.Windows.Forms.Keys.Delete)
			{
				handled = true;
			}
			else if(key == System.Windows.Forms.Keys.Add)
			{
				if(node != null)
				{
					node.Expand();
				}
				handled = true;
			}
			else if(key == System.Windows.Forms.Keys.Subtract)
			{
				if(node != null)
				{
					node.Collapse();
				}
				handled = true;
			}
			else if(key == System.Windows.Forms.Keys.Multiply)
			{
				if(node != null)
				{
					node.ExpandAll();
				}
				handled = true;
			}
			return handled;
		}


		#endregion // Key handling


		/// <summary>
		/// Passes the original event arguments on, but with this control as sender.
		/// </summary>
		private void OnDSliceParamChanged(object sender, EventArgs e)
		{
			if(DSliceUpdateParamsChanged != null)
			{
				DSliceUpdateParamsChanged(this, e);
			}
		}
	}
}
