using System;
using System.Windows.Forms;

using C2Serializer;
using LidorSystems.IntegralUI.Lists;
using C2Config;

namespace C2Controls
{
	/// <summary>
	/// One row per data pipe. Column 0 shows the pipe id and column 1 holds the enable checkbox.
	/// Nothing here reads or writes the other five sub-items.
	/// </summary>
	public class EvdariaPlpUpdateNode : EvdariaConfigNode,
                                  IDisposable
	{
		public event System.EventHandler PlpUpdateParamsChanged;
		
		private TC2PlpParams PlpParams;
		private tDSliceType CurDSliceType;

		private bool PreventRecursion;
 
		private EvdariaSubItemItemInfo SubItemPlpId
		{
			get { return (EvdariaSubItemItemInfo)SubItems[0];}
			set { ((LidorSystems.IntegralUI.Collections.ObjectCollection)SubItems)[0] = value;}
		}

		private EvdariaSubItemCheckBox SubItemEnabled
		{
			get { return (EvdariaSubItemCheckBox)SubItems[1];}
			set { ((LidorSystems.IntegralUI.Collections.ObjectCollection)SubItems)[1] = value;}
		}

        /// <summary>
        /// Returns 0 when the other node is also a pipe row (~-1 == 0), and -1 for any other node
        /// type.
        /// </summary>
        public override int CompareTo(EvdariaConfigNode otherNode)
        {
            int result = -1;

            if (otherNode as EvdariaPlpUpdateNode != null)
            {
                result = ~result;
            }
            return result;
        }


		/********************************************************************/
		public EvdariaPlpUpdateNode(LidorSystems.IntegralUI.Lists.TreeListViewNode parent)
		{
			PlpParams = new TC2PlpParams(0);
			CurDSliceType = tDSliceType.type2;

            StyleFromParent = false;

            // Seven placeholder sub-items are created first so that indexes 0 and 1 exist for the
            // two property setters below.
            for (int i= 0; i<7 ; i++) SubItems.Add	(new LidorSystems.IntegralUI.Lists.TreeListViewSubItem());

            SubItemPlpId = new EvdariaSubItemItemInfo(this, PlpParams.PlpId.ToString(), 36);
			SubItemEnabled = new EvdariaSubItemCheckBox(this, PlpParams.Enabled, 48, "PLP enabled");

            // StyleFromParent is false, so the parent's colours are copied explicitly here.
            CopyColorStyles(parent);
		}

		/// <summary>
		/// Hands out a fresh TC2PlpParams filled by op_Assign, not the node's own field.
		/// </summary>
		public C2Config.TC2PlpParams GetPlpParams()
		{
			C2Config.TC2PlpParams plp = new C2Config.TC2PlpParams(0);
			plp.op_Assign(PlpParams);
			return plp;
		}
		
		/********************************************************************/
		public void SetPlpParams(C2Config.TC2PlpParams plp)
		{
			PreventRecursion = true;
			SubItemPlpId.ItemInfo = plp.PlpId.ToString();
			SubItemEnabled.CheckState = plp.Enabled;
			PlpParams.op_Assign(plp);
			PreventRecursion = false;
			// Re-applies NodeEnabled to the checkbox after the sub-items were written.
			UpdateSubItems();
		}
		
		/// <summary>
		/// Takes only PlpId from the incoming settings. Enabled and every other stored field keep
		/// this node's values, and no event is raised.
		/// </summary>
		public void MergePlpParams(C2Config.TC2PlpParams plp)
		{
			PreventRecursion = true;
			SubItemPlpId.ItemInfo = plp.PlpId.ToString();
			PlpParams.PlpId = plp.PlpId;
			PreventRecursion = false;
			UpdateSubItems();
		}
		
		/********************************************************************/
		public void SetDSliceType(C2Config.tDSliceType dsliceType)
		{
			CurDSliceType = dsliceType;
		}
        
		/********************************************************************/
        public void UpdateSubItems()
		{
            // The checkbox follows the row's enabled state, so a disabled row shows a greyed
            // checkbox.
            SubItemEnabled.Enabled = NodeEnabled;
		}

		public override bool NodeEnabled
		{
            set
            {
                // The value is stored before UpdateSubItems, which reads NodeEnabled back.
                m_NodeEnabled = value;
                UpdateSubItems();
            }
		}


		/**********************************************************************/
		private bool DecToText(decimal dec, ref string txt)
		{
            txt = dec.ToString("###,###,##0");
			return true;
		}

		/**********************************************************************/
		private bool DecTDesignToText(decimal dec, ref string txt)
		{
			if (dec == 0)
			{
				txt = "Auto";
			}
			else
			{
                txt = dec.ToString("###,###,##0");
			}
			return true;
		}

		public override void LeftMouseClicked(int column)
		{
			Toggle(column);
		}

		public override bool Toggle(int column)
		{
            // A disabled row ignores clicks and reports that nothing was toggled.
            if (!NodeEnabled) return false;
            // Only the checkbox column toggles; clicks on any other column return false.
            if (column == 1)
            {
				SubItemEnabled.CheckState = !SubItemEnabled.CheckState;
                // The stored settings are updated before the event, so a handler calling
                // GetPlpParams sees the new state.
                PlpParams.Enabled = SubItemEnabled.CheckState;
                if (PlpUpdateParamsChanged != null) PlpUpdateParamsChanged(this, EventArgs.Empty);
                return true;
            }
            return false;
		}

		public override void DoubleClicked(int column)
		{
		}
 
		/**********************************************************************/
		public override void CreateContextMenu(ContextMenuStrip contextMenuStrip, int column, EvdariaConfigNode node)
		{
		}


		/**********************************************************************/
        protected virtual void Dispose(bool disposing)
        {
            // Sub-items and child nodes are taken out of their collections before each is
            // disposed. base.Dispose runs in finally, so it still runs if a child's Dispose
            // throws.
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

	}
}
