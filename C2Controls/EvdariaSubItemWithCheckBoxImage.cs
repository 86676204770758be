using System;
using System.Drawing;
using System.Windows.Forms;

using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.Style;
using LidorSystems.IntegralUI.Lists.TreeListView;
using LidorSystems.IntegralUI.Style;



namespace C2Controls
{
    /// <summary>
    /// This class provides a "Treelist SubItem" which shows a check box
    /// as an image. The image depends on the Checked, Enabled and
    /// Visible state of the sub item.
    /// </summary>
    public class EvdariaSubItemWithCheckBoxImage : TreeListViewSubItem
    {
        /// <summary>
        /// The three flags are only ever changed through their properties, so every change
        /// reselects the image.
        /// </summary>
        private bool m_Checked;
        private bool m_Enabled;
        private bool m_Visible;

        protected bool Checked
        {
            get
            { return m_Checked; }

            set
            {
                this.m_Checked = value;
                SelectImage();
            }
        }

        /// <summary>
        /// Returns True if the user can change the CheckBox-State
        /// </summary>            
        public bool Enabled
        {
            get
            {
                return this.m_Enabled;
            }

            set
            {
                this.m_Enabled = value;
                SelectImage();
            }
        }

        /// <summary>
        /// Changes all colors to the ones of the 
        /// item the current SubItem is attached to
        /// </summary>
        /// <remarks>
        /// This function copies all colors of the parent 
        /// to prevent differently colored items.
        /// </remarks>        
        public void CopyStyleFromNode(TreeListViewNode node)
        {
            // Without turning this off the sub item would take its style from the parent again and
            // the copied styles would be ignored.
            this.StyleFromParent = false;

            this.NormalStyle = node.NormalStyle;
            this.HoverStyle = node.HoverStyle;

            // Exactly the same except the border is gray
            ListItemColorStyle Selected = (ListItemColorStyle)
                ((ControlColorStyle)node.SelectedStyle.Clone());

            Selected.BorderColor = Color.Gray;

            this.SelectedStyle = Selected;
        }
        
        /// <summary>
        /// If visibe the ItemGui is showed,
        /// otherwise just the background color
        /// </summary>
        public Boolean Visible
        {
            get
            {
                return m_Visible;
            }

            set
            {
                m_Visible = value;
                SelectImage();
            }
        }
                       

        /// <summary>
        /// Called if the Checked, Enabled or Visible Property is set.
        /// This changes the ImageIndex to the corresponding Image.
        /// </summary>      
        private void SelectImage()
        {
            // if not visible the use the standard select item
            if (!m_Visible)
            {
                // Minus one shows no image, so only the background of the item remains.
                this.ImageIndex = -1;
                return;
            }

            // Disabled wins over the checked state, so a disabled box always gets image 2 or 3
            // whatever its value.
            bool NotEnabled = !this.m_Enabled;

            // Select new Image for ListItem 
            if (NotEnabled && m_Checked)
            {
                // Image list order: 0 checked, 1 unchecked, 2 disabled checked, 3 disabled
                // unchecked; the image list attached to the tree must keep this order.
                this.ImageIndex = 2;
                return;
            }

            if (NotEnabled && !m_Checked)
            {
                this.ImageIndex = 3;
                return;
            }

            if (m_Checked)
            {
                this.ImageIndex = 0;
                return;
            }

            this.ImageIndex = 1;
        }

        public EvdariaSubItemWithCheckBoxImage()
        {
            // Success stays false if any setter throws, so the finally block disposes the
            // half-built sub item before the exception leaves the constructor.
            bool Success = false;
            try
            {
                this.Visible = true;
                this.Enabled = true;
                this.Checked = false;
                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }

        /// <summary>
        /// The parent argument is not used here; only the initial checked state is applied.
        /// </summary>
        public void Init(TreeListViewNode parent, bool initSel)
        {
            this.Checked = initSel;
        }
    }
}
