using System;
using System.Collections;
using System.Windows.Forms;

using C2Serializer;
using LidorSystems.IntegralUI.Lists;
using C2Config;

namespace C2Controls
{
	/// <summary>
	/// Group row whose children are all EvdariaPlpUpdateNode rows; the casts below throw on any other
	/// child type.
	/// </summary>
	public class EvdariaPlpUpdateCollectionNode : EvdariaConfigNode,
                                  IDisposable
	{
		public event System.EventHandler PlpUpdateParamsChanged;

		
        /********************************************************************/
        public override void SetColorStyles(LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle normalStyle, 
																			LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle hoverStyle,
																			LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle selectedStyle,
																			LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle focusedStyle)
        {
            base.SetColorStyles(normalStyle, hoverStyle, selectedStyle, focusedStyle);
            // Child rows do not take style from their parent, so each one is restyled from this
            // group.
            for( int i = 0; i < Nodes.Count; i++) ((EvdariaPlpUpdateNode)Nodes[i]).CopyColorStyles(this);
        }


        /********************************************************************/
        public override void CopyColorStyles(LidorSystems.IntegralUI.Lists.TreeListViewNode node)
        {
			base.CopyColorStyles(node);
            for (int i = 0; i < Nodes.Count; i++) ((EvdariaPlpUpdateNode)Nodes[i]).CopyColorStyles(this);
        }


		/********************************************************************/
		public EvdariaPlpUpdateCollectionNode(LidorSystems.IntegralUI.Lists.TreeListViewNode parent)
		{
            StyleFromParent = false;

            // Add Dummy SubItems first
			EvdariaDummySubItem[] dummySubItems = new EvdariaDummySubItem[2];
			dummySubItems[0] = new EvdariaDummySubItem("PLP ID");
			dummySubItems[1] = new EvdariaDummySubItem(10);
			this.SubItems.AddRange(dummySubItems);
            CheckBoxVisible = false;
		}

		
        /**********************************************************************/
        protected virtual void Dispose(bool disposing)
        {
            if ( disposing )
            {
	            try
				{
	                // Release all resources being held by objects in this
	                // class' SubItem ObjectCollection.
	                if ( this.SubItems.Count > 0 )
	                {
	                    do
	                    {
	                        TreeListViewSubItem subItem = this.SubItems[0] ;

	                        // Releases the current subItem in the ObjectCollection.
	                        this.SubItems.RemoveAt( 0 ) ;
	                        
	                        // Checks to determine if the subItem contains
	                        // a non-null reference.
	                        if ( subItem != null )
	                        {
	                            // Disposes the current subItem and releases all
	                            // the resources held by it.
	                            ((IDisposable)subItem).Dispose() ;
	                        }

	                    }while( this.SubItems.Count > 0 ) ;
                    }// end checkifNull

                	// Release all resources being held by objects in this
                	// class' Node ObjectCollection.
                	if ( this.Nodes.Count > 0 )
                	{
				   		do
						{
				     		// Retrieves the current node in the ObjectCollection.
				     		TreeListViewNode currentNode = this.Nodes[ 0 ] ;

				     		// Releases the current node in the ObjectCollection.
				     		this.Nodes.RemoveAt( 0 ) ;

				     		// Checks to determine if the currentNode contains
				     		// a non-null reference.
				     		if ( currentNode != null )
				     		{
				         		// Disposes the current node and releases all
				         		// resources held by TreeListViewNode.
				         		((IDisposable)currentNode).Dispose() ;
				     		}

				 		} while( this.Nodes.Count > 0 ) ;
                 
                	} //end checkifNull

	            }
	            finally 
				{
		        	// Invoke Dispose() in the parent
		       		base.Dispose() ;
	            }
        	}//end disposing
        	
    	}//end Dispose


		/**********************************************************************/
		public sealed override void Dispose()
		{
	        // Invoke the Dispose method defined in this class
	        Dispose(true);
	
	        // Don't call the finalizer because we don't
	        // hold on native resources in this class
	        System.GC.SuppressFinalize(this) ;
		}//end Dispose


		/*==================================================================*/
		public override bool NodeEnabled
		{
            set
            {
                m_NodeEnabled = value;
                // Every child row follows the group's enabled state.
                for (int i = 0; i < Nodes.Count; i++) ((EvdariaPlpUpdateNode)Nodes[i]).NodeEnabled = value;
            }
		}


		/**********************************************************************/
		public ArrayList GetPlpConfigs()
		{
			// The list is in node order, one entry per pipe row.
			ArrayList plps = new ArrayList(Nodes.Count);

			for (int i= 0; i< Nodes.Count; i++) 
			{
				EvdariaPlpUpdateNode node = (EvdariaPlpUpdateNode)Nodes[i]; 
				plps.Add(node.GetPlpParams());
			}

			return plps;
		}


		/**********************************************************************/
		public void SetPlpConfigs(ArrayList plps)
		{
			// At most 255 pipes are accepted. Larger input throws before the tree is touched.
			if (plps.Count > 255)
			{
				throw new System.ApplicationException("Config contains too many PLPs");
			}

			if (TreeListView!=null) TreeListView.SuspendUpdate();

			// Remove all nodes first
            while( this.Nodes.Count > 0 ) 
			{
				TreeListViewNode node = this.Nodes[0]; 
				this.Nodes.RemoveAt(0);
				if (node!=null)
				{
					((IDisposable)node).Dispose();
				}
			}


			// Re-add nodes
			for (int i= 0; i< plps.Count; i++) 
			{
				// Drawing is already suspended here, so AddPlp must not suspend again. Index -1
				// appends, which keeps list order.
				AddPlp(-1, false).SetPlpParams((TC2PlpParams)plps[i]);
			}
			
			// A single event covers the whole replacement, because SetPlpParams on the children
			// raises none.
			if (PlpUpdateParamsChanged != null) PlpUpdateParamsChanged(this, EventArgs.Empty);

			if (TreeListView!=null) TreeListView.ResumeUpdate();
		}

		
		/**********************************************************************/
		public void MergePlpConfigs(ArrayList plps)
		{
			if (plps.Count > 255)
			{
				throw new System.ApplicationException("Config contains too many PLPs");
			}

			// The row count may differ from the config count by at most one. With 4 rows, 3, 4 or
			// 5 configs are accepted and 6 throws.
			if (this.Nodes.Count != plps.Count && 
				this.Nodes.Count != plps.Count + 1 && 
				this.Nodes.Count != plps.Count - 1)
			{
				throw new System.ApplicationException("Unexpected PLP change");
			}

			if (TreeListView!=null) TreeListView.SuspendUpdate();

			// With equal counts, rows and configs pair by index and only each PlpId is taken over.
			if (this.Nodes.Count == plps.Count)
			{
				// Merge into existing nodes
				for (int i= 0; i< plps.Count; i++) 
				{
					EvdariaPlpUpdateNode node = (EvdariaPlpUpdateNode)Nodes[i]; 
					node.MergePlpParams((TC2PlpParams)plps[i]);
				}
			}
			else
			{
				/* Check for added / removed nodes in configs */
				int	i = 0;
				// Walks the leading run of rows whose PlpId matches the config at the same index.
				// i stops at the first mismatch, which is where one pipe was added or removed. For
				// rows with ids 1,2,3 and configs with ids 1,3, i ends at 1.
				if (i < plps.Count)
				{
					while (i < this.Nodes.Count)
					{
						TC2PlpParams plp = (TC2PlpParams)plps[i];
						EvdariaPlpUpdateNode node = (EvdariaPlpUpdateNode)Nodes[i]; 
						TC2PlpParams nodeParams = node.GetPlpParams();
						if (plp.PlpId != nodeParams.PlpId)
							break;

						node.MergePlpParams(plp);
						i++;
						if (i >= plps.Count) break;
					}
				}
					
				// In the example, the row at index 1 (id 2) goes, and the row with id 3 moves down
				// to index 1.
				if (plps.Count < this.Nodes.Count)
				{
					/* Plp nodes were removed */
					TreeListViewNode removed = this.Nodes[i];
					this.Nodes.RemoveAt(i);
					removed.Dispose();
				}
				else
				{
					/* Plp nodes were added */
					EvdariaPlpUpdateNode node = AddPlp(i, false);
					node.SetPlpParams((TC2PlpParams)plps[i]);
					node.ExpandAll();
					i += 1;
				}

				// After the single insert or removal, the remaining rows line up with the configs
				// by index again.
				while (i < plps.Count)
				{
					((EvdariaPlpUpdateNode)Nodes[i]).MergePlpParams((TC2PlpParams)plps[i]);
					i++;
				}
			}

			if (PlpUpdateParamsChanged != null) PlpUpdateParamsChanged(this, EventArgs.Empty);

			if (TreeListView!=null) TreeListView.ResumeUpdate();

		}


		/********************************************************************/
		public void SetDSliceType(C2Config.tDSliceType dsliceType)
		{
			for (int i= 0; i< this.Nodes.Count; i++) 
			{
				EvdariaPlpUpdateNode node = (EvdariaPlpUpdateNode)Nodes[i]; 
				node.SetDSliceType(dsliceType);
			}
		}


		/********************************************************************/
		public EvdariaPlpUpdateNode AddPlp(int idx, bool suspend)
		{
	        // With suspend true this row must already sit in a view, because TreeListView is used
	        // without a null check.
	        if (suspend) TreeListView.SuspendUpdate();

			EvdariaPlpUpdateNode node = new EvdariaPlpUpdateNode(this);
            if (idx == -1)
                this.Nodes.Add(node);
            else
                this.Nodes.Insert(idx, node);

			// A new row starts with the group's enabled state.
			node.NodeEnabled = NodeEnabled;

            // Child checkbox changes are forwarded through this group.
            node.PlpUpdateParamsChanged += new System.EventHandler(this.OnPlpUpdateParamsChanged);

	        if (suspend) TreeListView.ResumeUpdate();
            return node;
		}
				

		/********************************************************************/
		public EvdariaPlpUpdateNode AddPlp(int idx)
		{
			return AddPlp(idx, true);
		}


		/**********************************************************************/
		public void RemovePlp(EvdariaPlpUpdateNode plp)
		{
			// Select the sibling. Use next or prev sibling, or otherwise parent
			TreeListViewNode sel = plp.NextNode;
			if (sel==null)
			{
				sel = plp.PrevNode;
				if (sel==null)
				{
					sel=plp.Parent;
				}
			}

			this.Nodes.Remove(plp);

			// The chosen row must belong to a view, because its TreeListView is used without a
			// null check.
			sel.TreeListView.SelectedNode = sel;

			// The row is disposed last, after it has left the collection and the selection has
			// moved.
			plp.Dispose();
		}




        /**********************************************************************/
		void OnPlpUpdateParamsChanged(object sender, EventArgs e)
		{
			// The event is re-raised with the group as sender, so listeners see the group and not
			// the single row.
			if (PlpUpdateParamsChanged != null) PlpUpdateParamsChanged(this, e);
		}
	}
}
