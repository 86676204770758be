/*
 * Keeps an ordered list of notch rows in treeListView1, with at most fifteen rows. SetNotchParams
 * loads the rows from a list of C2Config.TC2Notch, and GetNotchParams reads them back in display
 * order. The host sets the shared start frequency, bandwidth and guard interval, which are pushed
 * into every row and copied into each new one. Rows are added, removed, moved and sorted from the
 * context menu, the Insert and Delete keys or the public item methods. Each structural change is
 * wrapped in SuspendUpdate/ResumeUpdate, then renumbers the rows and reapplies even/odd colours,
 * and row edits and list changes both surface as NotchParamsChanged.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.Style;
using LidorSystems.IntegralUI.Style;

using C2Serializer;

namespace C2Controls
{
	/// <summary>
	/// Grid editor for up to fifteen notches; each row is a EvdariaNotchNode that inherits this
	/// control's start frequency, bandwidth and guard interval, and any edit raises
	/// NotchParamsChanged.
	/// </summary>
	public class NotchParams : EvdariaBaseTlvControl
	{
		#region constants

		/// <summary>
		/// Row cap checked by AddNotch, CreateContextMenu, HandleKeyDown and InsertItem;
		/// SetNotchParams checks MAX_NUM_NOTCHS below, which holds the same value, 15.
		/// </summary>
		static int MaxNumNotches = 15;

		#endregion

		#region event signaling

		public event EventHandler NotchParamsChanged;

		protected void RaiseNotchParamsChanged(object sender, EventArgs e)
		{
			// The delegate is copied to a local so that an unsubscribe between the null test and
			// the call cannot leave a null to invoke.
			EventHandler handler = NotchParamsChanged;
			if (handler != null)
				handler(sender, e);
		}

		#endregion

		#region private variables

		/// <summary>
		/// Row the context menu was last opened on; "Remove notch" removes this row, and every menu
		/// rebuild clears it.
		/// </summary>
		private EvdariaConfigNode m_ContextMenuNotchNode = null;

		#endregion

		#region public properties

		public int StartFreq
		{
			get { return m_StartFreq; }
			// Stores the value and pushes it into every existing row; rows added later take it
			// from the field in AddNotch.
			set
			{
				m_StartFreq = value;
				SetStartFreq(value);
			}
		}

		public C2Config.tBandwidth  Bandwidth
		{
			get { return m_Bandwidth; }
			set
			{
				m_Bandwidth = value;
				SetBandwidth( value );
			}
		}

		public C2Config.tGuardItv GuardItv
		{
			get { return m_GuardItv; }
			set
			{
				m_GuardItv = value;
				SetGuardItv( value );
			}
		}

		#endregion

		#region private properties

		private EvdariaConfigNode ContextMenuNotchNode
		{
			get { return m_ContextMenuNotchNode; }
			set { m_ContextMenuNotchNode = value; }
		}
		#endregion

		#region private member variables

		private int m_StartFreq;
		private C2Config.tBandwidth m_Bandwidth;
		private C2Config.tGuardItv m_GuardItv;

		#endregion

		#region private methods

		/// <summary>
		/// Updates rows only; the field is set by the StartFreq setter, which is the only caller.
		/// </summary>
		private void SetStartFreq (int f)
		{
			for (int i = 0; i < treeListView1.Nodes.Count; i++)
			{
				EvdariaNotchNode node = (EvdariaNotchNode)treeListView1.Nodes[i];
				node.StartFreq = f;
			}
		}

		private void SetBandwidth (C2Config.tBandwidth bw)
		{
			for (int i = 0; i < treeListView1.Nodes.Count; i++)
			{
				EvdariaNotchNode node = (EvdariaNotchNode)treeListView1.Nodes[i];
				node.Bandwidth = bw;
			}
		}

		private void SetGuardItv (C2Config.tGuardItv gi)
		{
			for (int i = 0; i < treeListView1.Nodes.Count; i++)
			{
				EvdariaNotchNode node = (EvdariaNotchNode)treeListView1.Nodes[i];
				node.GuardItv = gi;
			}
		}

		/// <summary>
		/// Asks each row to refresh its own number; it is called after every insert, removal,
		/// reload or reorder so the numbers follow the rows' new positions.
		/// </summary>
		private void UpdateNotchNums ()
		{
			for (int i = 0; i < treeListView1.Nodes.Count; i++)
			{
				EvdariaNotchNode node = (EvdariaNotchNode)treeListView1.Nodes[i];
				node.UpdateNotchNum();

			}
		}

		/// <summary>
		/// Applies the even/odd colour styles from idx to the end. A negative idx means the last
		/// row only, or 0 on an empty list, where the loop runs zero times. Example with 4 rows:
		/// UpdateColors(-1) recolours row 3 (odd style), while UpdateColors(1) recolours rows 1 to
		/// 3.
		/// </summary>
		public void UpdateColors (int idx)
		{
			if (idx < 0)
			{
				idx = treeListView1.Nodes.Count - 1;
				idx = idx >= 0 ? idx : 0;
			}
			
			for (; idx < treeListView1.Nodes.Count; idx++)
			{
				EvdariaNotchNode node = (EvdariaNotchNode)treeListView1.Nodes[idx];
				if ((idx % 2) == 0)
					node.SetColorStyles( EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle );
				else
					node.SetColorStyles( OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle );
			}
		}

		#endregion

		#region overriden functions

		protected override void UserInit()
		{
			// Defaults go straight into the fields, skipping the setters, because no rows exist
			// yet to push them into.
			m_StartFreq = 0;
			m_Bandwidth = C2Config.tBandwidth.bw_8;
			m_GuardItv = C2Config.tGuardItv.gi_1_64;

			base.UserInit ();
		
			int i;
			// Adds five columns; the counter serves only as a loop count. Columns 0 to 3 are
			// configured below, and column 4 keeps these shared settings with no header.
			for( i = 5; i > 0; i--)
			{
				TreeListViewColumn newCol = new TreeListViewColumn();
				newCol.StyleFromParent = false;
				newCol.FooterText = "";

				ListColumnFormatStyle fmtStyle = new ListColumnFormatStyle();
				fmtStyle.HeaderTextAlign = ContentAlignment.MiddleCenter;
				fmtStyle.ContentAlign = HorizontalAlignment.Center;
				newCol.FormatStyle = fmtStyle;

				ListColumnColorStyle colStyle = new ListColumnColorStyle();
				colStyle.BackColor = EvdariaBaseTlvControl.BackGroundColor;
				newCol.NormalStyle = colStyle;
				newCol.SelectedStyle = colStyle;
				newCol.HoverStyle = colStyle;

				treeListView1.Columns.Add( newCol );
			}

			// setup column 0 - notch number
			TreeListViewColumn TreeCol0 = treeListView1.Columns[0];
			TreeCol0.ContentType = ColumnContentType.Button;
			TreeCol0.ContentControlVisibility = ContentControlVisibility.WhenSelected;
			TreeCol0.FormatStyle.ContentAlign = HorizontalAlignment.Center;
			TreeCol0.HeaderText = "#";
			TreeCol0.Width = 35;
			TreeCol0.FixedWidth = true;

			// setup column 1 - notch start 
			TreeListViewColumn TreeCol1 = treeListView1.Columns[1];
			TreeCol1.ContentType = ColumnContentType.TextBox;
			TreeCol1.ContentControlVisibility = ContentControlVisibility.WhenSelected;
			TreeCol1.FormatStyle.ContentAlign = HorizontalAlignment.Center;
			TreeCol1.HeaderText = "Start";
			TreeCol1.Width = 100;
			TreeCol1.FixedWidth = true;

			// setup column 2 - notch width
			TreeListViewColumn TreeCol2 = treeListView1.Columns[2];
			TreeCol2.ContentType = ColumnContentType.TextBox;
			TreeCol2.ContentControlVisibility = ContentControlVisibility.WhenSelected;
			TreeCol2.FormatStyle.ContentAlign = HorizontalAlignment.Center;
			TreeCol2.HeaderText = "Width";
			TreeCol2.Width = 100;
			TreeCol2.FixedWidth = true;

			// setup column 3 - start / width mhz
			TreeListViewColumn TreeCol3 = treeListView1.Columns[3];
			TreeCol3.ContentType = ColumnContentType.Button;
			TreeCol3.ContentControlVisibility = ContentControlVisibility.WhenSelected;
			TreeCol3.FormatStyle.ContentAlign = HorizontalAlignment.Center;
			TreeCol3.HeaderText = "Start / Width (MHz)";
			TreeCol3.Width = 110;
			TreeCol3.FixedWidth = true;

			// init the list view item colors
			InitColors();

			ListItemColorStyle treeItemStyle = new ListItemColorStyle();
			treeItemStyle.BackColor = EvdariaBaseTlvControl.BackGroundColor;
			treeItemStyle.FillStyle = FillStyle.Solid;
			treeListView1.ColorStyle = treeItemStyle;

			UpdateColumnWidth();

			// Nothing is told about enable states until a handler is assigned later, since
			// DetermineControlsToEnable skips the call while this is null.
			EnableControls = null;
		}

		public int GetNumNotches()
		{
			return treeListView1.Nodes.Count;
		}

		public EvdariaNotchNode GetNotch( int idx )
		{
			return (EvdariaNotchNode)treeListView1.Nodes[idx];
		}

		const int MAX_NUM_NOTCHS = 15;

		/// <summary>
		/// One entry per row in display order, each taken from the row's own GetNotchParams; an
		/// empty grid gives an empty list.
		/// </summary>
		public ArrayList GetNotchParams()
		{
			ArrayList retVal = new ArrayList( treeListView1.Nodes.Count );

			for (int i = 0; i < treeListView1.Nodes.Count; i++)
			{
				EvdariaNotchNode node = (EvdariaNotchNode)treeListView1.Nodes[i];
				retVal.Add( node.GetNotchParams() );
			}

			return retVal;
		}

		public void SetNotchParams( ArrayList notches )
		{
			// Checked before anything is cleared, so an oversized list leaves the current rows
			// untouched.
			if (notches.Count > MAX_NUM_NOTCHS)
			{
				throw new ApplicationException( "Config contains too many notches" );
			}

			treeListView1.SuspendUpdate();

			// Rows are removed from the front and disposed one at a time until the list is empty.
			while( treeListView1.Nodes.Count > 0 )
			{
				ListBaseItem item = treeListView1.Nodes[0];
				treeListView1.Nodes.RemoveAt(0);
				if (item != null)
					item.Dispose();
			}
			
			// Passes false because the update is already suspended above. Each AddNotch(-1)
			// recolours the new last row as it is appended, so all rows end up coloured. Each
			// element must be a C2Config.TC2Notch or the cast throws, with some rows already
			// added.
			for (int i = 0; i < notches.Count; i++)
				AddNotch( -1, false ).SetNotchParams( (C2Config.TC2Notch)notches[i] );

			// Raised directly rather than via RaiseNotchParamsChanged, with the same effect.
			if (NotchParamsChanged != null)
				NotchParamsChanged(this, EventArgs.Empty);

			// An empty list still raises the event. The event fires while updates are still
			// suspended, before this final recolour and renumber.
			UpdateColors( -1 );
			UpdateNotchNums();
			treeListView1.ResumeUpdate();
		}

		/// <summary>
		/// Throws at the cap instead of returning, so menu, key and InsertItem callers check the
		/// count first. It does not raise NotchParamsChanged; callers raise it themselves after
		/// adding.
		/// </summary>
		public EvdariaNotchNode AddNotch( int idx, bool suspend )
		{
			// refuse to exceed the maximum number of notches
			if (treeListView1.Nodes.Count >= MaxNumNotches)
			{
				throw new ApplicationException( "Maximum number of notches reached" );
			}

			if (suspend)
				treeListView1.SuspendUpdate();

			EvdariaNotchNode notchNode = new EvdariaNotchNode();
			notchNode.StartFreq = StartFreq;
			notchNode.Bandwidth = Bandwidth;
			notchNode.GuardItv = GuardItv;
			
			// A negative idx appends; otherwise the row is inserted at idx and the rows after it
			// shift down by one.
			if (idx < 0)
				treeListView1.Nodes.Add( notchNode );
			else
				treeListView1.Nodes.Insert( idx, notchNode );

			// Recolours from the insert position onward because every shifted row changes parity;
			// for an append, -1 recolours only the new last row.
			UpdateColors( idx );
			UpdateNotchNums();
			
			// Subscribed only after the row is fully configured, so the row's own change event is
			// not forwarded for the settings copied in above.
			notchNode.NotchParamsChanged += new EventHandler(OnNotchParamChanged);

			if (suspend)
				treeListView1.ResumeUpdate();

			return notchNode;
		}

		public EvdariaNotchNode AddNotch( int idx )
		{
			return AddNotch(idx, true);
		}

		/// <summary>
		/// The row to select afterwards is chosen before removal: the next row, else the previous
		/// one, else none when this was the only row.
		/// </summary>
		public void RemoveNotch( EvdariaConfigNode notch )
		{
			// save location to select
			ListBaseItem selectItem = notch.NextNode;
			if (null == selectItem) selectItem = notch.PrevNode;
			
			treeListView1.SuspendUpdate();

			int idx = treeListView1.Nodes.IndexOf( notch );
			treeListView1.Nodes.RemoveAt( idx );
			// Rows after idx moved up one place and changed parity, so colours are reapplied from
			// idx to the end.
			UpdateColors( idx );
			UpdateNotchNums();
			treeListView1.ResumeUpdate();

			// select notch at removed location
			treeListView1.SelectedNode = (TreeListViewNode)selectItem;
			if (treeListView1.SelectedNode != null)
			{
				treeListView1.SelectedNode.EnsureVisible();
			}

			// Disposed only after the selection has moved off it.
			if (notch != null)
				notch.Dispose();
		}

		/// <summary>
		/// The menu is rebuilt on every open. "Insert notch" appears only below the cap, and
		/// "Remove notch" appears only when the clicked node's exact type is EvdariaNotchNode,
		/// since GetType equality excludes subclasses.
		/// </summary>
		protected override void CreateContextMenu( ContextMenuStrip contextMenuStrip, EvdariaConfigNode node )
		{
			ContextMenuNotchNode = null;
			contextMenuStrip.Items.Clear();

			if (treeListView1.Nodes.Count < MaxNumNotches)
			{
				ToolStripMenuItem Insert = new ToolStripMenuItem();
				Insert.Text = "Insert notch";
				Insert.Click += new EventHandler(OnInsertNotchClick);
				contextMenuStrip.Items.Add( Insert );
			}

			ToolStripMenuItem Clear = new ToolStripMenuItem();
			Clear.Text = "Remove all notches";
			Clear.Click += new EventHandler(OnClearNotchsClick);
			contextMenuStrip.Items.Add( Clear );

			if (node != null && node.GetType() == typeof(EvdariaNotchNode))
			{
				ContextMenuNotchNode = node;

				ToolStripMenuItem deleteNotch = new ToolStripMenuItem();
				deleteNotch.Text = "Remove notch";
				deleteNotch.Click += new EventHandler(OnRemoveNotchClick);
				contextMenuStrip.Items.Add( deleteNotch );
			}
		}

		/// <summary>
		/// Returns true for Insert and Delete whether or not anything changed, and false for every
		/// other key. Insert always appends at the end, never next to the focused row.
		/// </summary>
		protected override bool HandleKeyDown( EvdariaConfigNode node, Keys key )
		{
			if (key == Keys.Insert)
			{
				// Both branches add only below the cap of fifteen rows.
				if (node == null && treeListView1.Nodes.Count < MaxNumNotches)
				{
					EvdariaConfigNode newNotch = AddNotch(-1);
					treeListView1.OpenSubItem( newNotch.SubItems[0], false );

					RaiseNotchParamsChanged( this, EventArgs.Empty );
				}
				else if (node != null && node.GetType() == typeof(EvdariaNotchNode) && treeListView1.Nodes.Count < MaxNumNotches)
				{
					EvdariaConfigNode newNotch = AddNotch(-1);
					treeListView1.OpenSubItem( newNotch.SubItems[0], false );

					RaiseNotchParamsChanged( this, EventArgs.Empty );
				}
				return true;
			}
			else if (key == Keys.Delete)
			{
				if (node != null && node.GetType() == typeof(EvdariaNotchNode))
				{
					RemoveNotch( node as EvdariaNotchNode );

					RaiseNotchParamsChanged( this, EventArgs.Empty );
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Forwards a row-level change as this control's event, with the control as sender.
		/// </summary>
		private void OnNotchParamChanged(object sender, EventArgs e)
		{
			RaiseNotchParamsChanged(this, e);
		}

		private void OnInsertNotchClick(object sender, EventArgs e)
		{
			EvdariaConfigNode newNotch = AddNotch(-1);
			treeListView1.OpenSubItem( newNotch.SubItems[0], false );

			RaiseNotchParamsChanged( this, EventArgs.Empty );
		}

		private void OnRemoveNotchClick(object sender, EventArgs e)
		{
			RemoveNotch(ContextMenuNotchNode);

			RaiseNotchParamsChanged( this, EventArgs.Empty );
		}


		private void OnClearNotchsClick(object sender, EventArgs e)
		{
			// The second button, No, is the default, so pressing Enter does not clear the list.
			DialogResult dlgResult = MessageBox.Show("Are you sure you want to remove all items?",
				"Confirm Remove",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2);

			if (dlgResult == DialogResult.Yes)
			{
				treeListView1.SuspendUpdate();
			
				while( treeListView1.Nodes.Count > 0 )
				{
					ListBaseItem item = treeListView1.Nodes[0];
					treeListView1.Nodes.RemoveAt(0);
					if (item != null)
						item.Dispose();
				}

				// No recolour or renumber is needed because no rows remain.
				RaiseNotchParamsChanged(this, EventArgs.Empty);
				treeListView1.ResumeUpdate();
			}
		}


		public void AddItem()
		{
			// A selected row that is not a notch node arrives here as null through the as-cast and
			// takes InsertItem's else branch.
			InsertItem( treeListView1.SelectedNode as EvdariaConfigNode);
		}

		private void RemoveItem( EvdariaConfigNode node )
		{
			if (node != null && node.GetType() == typeof(EvdariaNotchNode))
			{
				RemoveNotch( node as EvdariaNotchNode );

				RaiseNotchParamsChanged( this, EventArgs.Empty );
			}

			// Runs even when nothing was removed, refreshing the button states for the current
			// selection.
			DetermineControlsToEnable();
		}
		
		public void RemoveItem()
		{
			this.RemoveItem(treeListView1.SelectedNode as EvdariaConfigNode);
		}

		private void MoveUpItem( EvdariaConfigNode node )
		{
			// A node not in the list gives -1 and the first row gives 0; both fail the test and
			// nothing moves.
			int idx = treeListView1.Nodes.IndexOf(node);
			if (idx >= 1)
			{
				treeListView1.SuspendUpdate();
				EvdariaConfigNode lowerNode = (EvdariaConfigNode)treeListView1.Nodes[idx];
				EvdariaConfigNode higherNode = (EvdariaConfigNode)treeListView1.Nodes[idx-1];

				// Checked states are captured before the pair is removed and reassigned after
				// re-insertion, so the swap keeps them.
				bool lcheck = lowerNode.Checked;
				bool hcheck = higherNode.Checked;

				// Only these two rows change parity, so they are recoloured directly. Example:
				// moving from idx 2 to 1, the row that lands at 2 takes the even style and the
				// moved row at 1 takes the odd style.
				if (idx %2 == 0)
				{
					higherNode.SetColorStyles( EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
					lowerNode.SetColorStyles( OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
				}
				else 
				{
					lowerNode.SetColorStyles( EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
					higherNode.SetColorStyles( OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
				}
				
				// The higher index is removed first so that idx-1 still points at the other row.
				treeListView1.Nodes.RemoveAt(idx);
				treeListView1.Nodes.RemoveAt(idx-1);
				treeListView1.Nodes.Insert(idx-1, lowerNode);
				treeListView1.Nodes.Insert(idx, higherNode);

				lowerNode.Checked = lcheck;
				higherNode.Checked = hcheck;
				UpdateNotchNums();

				treeListView1.Focus();
				treeListView1.ResumeUpdate();
				treeListView1.SelectedNode = (TreeListViewNode)node;
				if (treeListView1.SelectedNode != null)
				{
					treeListView1.SelectedNode.EnsureVisible();
				}
			}
		}
		
		public void MoveUpItem()
		{
			this.MoveUpItem(treeListView1.SelectedNode as EvdariaConfigNode);
		}

		private void MoveDownItem( EvdariaConfigNode node )
		{
			int idx = treeListView1.Nodes.IndexOf(node);
			// Valid only from the first row to the second-to-last; the last row or a missing node
			// leaves the list unchanged.
			if (idx >= 0 && idx < treeListView1.Nodes.Count - 1)
			{
				treeListView1.SuspendUpdate();
				EvdariaConfigNode lowerNode = (EvdariaConfigNode)treeListView1.Nodes[idx+1];
				EvdariaConfigNode higherNode = (EvdariaConfigNode)treeListView1.Nodes[idx];

				bool lcheck = lowerNode.Checked;
				bool hcheck = higherNode.Checked;

				// Example: moving down from idx 0, the row that lands at 0 takes the even style
				// and the moved row at 1 takes the odd style.
				if (idx %2 == 0)
				{
					lowerNode.SetColorStyles( EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
					higherNode.SetColorStyles( OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
				}
				else 
				{
					higherNode.SetColorStyles( EvenNormalStyle, EvenHoverStyle, EvenSelectedStyle, EvenFocusedStyle);
					lowerNode.SetColorStyles( OddNormalStyle, OddHoverStyle, OddSelectedStyle, OddFocusedStyle);
				}

				treeListView1.Nodes.RemoveAt(idx+1);
				treeListView1.Nodes.RemoveAt(idx);
				treeListView1.Nodes.Insert(idx, lowerNode);
				treeListView1.Nodes.Insert(idx+1, higherNode);
				
				lowerNode.Checked = lcheck;
				higherNode.Checked = hcheck;
				UpdateNotchNums();

				treeListView1.Focus();
				treeListView1.ResumeUpdate();
				treeListView1.SelectedNode = (TreeListViewNode)node;
				if (treeListView1.SelectedNode != null)
				{
					treeListView1.SelectedNode.EnsureVisible();
				}
			}
		}
		
		public void MoveDownItem()
		{
			this.MoveDownItem(treeListView1.SelectedNode as EvdariaConfigNode);
		}
	
		public void SortItems()
		{
			SortNotchs(treeListView1.SelectedNode as EvdariaConfigNode);
		}

		/// <summary>
		/// Remove, up and down need a selected notch row; up needs a previous row and down a next
		/// one. The first and last flags passed are always true.
		/// </summary>
		protected override void DetermineControlsToEnable()
		{
			bool remEnabled = false;
			bool downEnabled = false;
			bool upEnabled = false;

			EvdariaConfigNode notchNode = treeListView1.SelectedNode as EvdariaConfigNode;

			if( notchNode != null && notchNode.GetType() == typeof(EvdariaNotchNode))
			{
				remEnabled = true;

				downEnabled = false;
				// Down depends on NextNode and up on PrevNode, and the two flags are passed to
				// EnableControls in up, down order.
				if (notchNode.NextNode != null)
					downEnabled = true;

				upEnabled = false;
				if (notchNode.PrevNode != null)
					upEnabled = true;
			}

			if (EnableControls != null)
				EnableControls(true, remEnabled, upEnabled, downEnabled, true);
		}


		/// <summary>
		/// Both branches append at the end, whatever row is selected; they differ only in whether
		/// the edit box opens before or after the event. At the cap nothing is added.
		/// </summary>
		private void InsertItem( EvdariaConfigNode node )
		{
			if (treeListView1.Nodes.Count >= MaxNumNotches)
				return;
			if (node != null && node.GetType() == typeof(EvdariaNotchNode))
			{
				EvdariaConfigNode newNotch = AddNotch(-1);
				treeListView1.OpenSubItem( newNotch.SubItems[0], false );

				RaiseNotchParamsChanged( this, EventArgs.Empty );
			}
			else
			{
				EvdariaConfigNode newNotch = AddNotch(-1);

				RaiseNotchParamsChanged( this, EventArgs.Empty );

				treeListView1.OpenSubItem( newNotch.SubItems[0], false );
			}
			DetermineControlsToEnable();
		}


		/// <summary>
		/// Bubble sort done in place with CompareTo, swapping rows by removing and re-inserting
		/// them and keeping their Checked state. Colours and row numbers are reapplied afterwards.
		/// </summary>
		private void SortNotchs( EvdariaConfigNode node )
		{
			treeListView1.SuspendUpdate();

			for (int i = treeListView1.Nodes.Count - 1; i >= 0; i--)
			{
				for (int j = 1; j <= i; j++)
				{
					EvdariaConfigNode lowerNode = (EvdariaConfigNode)treeListView1.Nodes[j];
					EvdariaConfigNode higherNode = (EvdariaConfigNode)treeListView1.Nodes[j-1];

					bool lcheck = lowerNode.Checked;
					bool hcheck = higherNode.Checked;

					// Swaps only when CompareTo is positive, so rows that compare equal keep their
					// order. Example with keys 3,1,2: the i=2 pass gives 1,3,2 and then 1,2,3, and
					// the i=1 pass makes no swap.
					if (higherNode.CompareTo(lowerNode) > 0)
					{
						treeListView1.Nodes.RemoveAt(j);
						treeListView1.Nodes.RemoveAt(j-1);
						treeListView1.Nodes.Insert(j-1, lowerNode);
						treeListView1.Nodes.Insert(j, higherNode);

						lowerNode.Checked = lcheck;
						higherNode.Checked = hcheck;
					}
				}
			}

			// Recolours from row 0 because the swaps above never touch colours.
			UpdateColors(0);
			UpdateNotchNums();
			treeListView1.Focus();
			treeListView1.ResumeUpdate();
			// The node argument is used only to restore the selection after sorting.
			treeListView1.SelectedNode = (TreeListViewNode)node;

			if (treeListView1.SelectedNode != null)
			{
				treeListView1.SelectedNode.EnsureVisible();
			}
		}

		#endregion
	}
}
