/*
 * Shows a fixed-size modal dialog that hosts one AcmHeaders grid above OK and Cancel buttons.
 * Callers load rows with SetAcmHdrs before showing it and read them back with GetAcmHdrs
 * afterwards. Both calls forward straight to the grid. Enter and Escape map to OK and Cancel
 * through AcceptButton and CancelButton.
 */
using System.Collections.Generic;
using C2Config;
using System.Windows.Forms;

namespace C2Controls
{
    public class AcmHdrsDialog : System.Windows.Forms.Form
    {
        #region ControlMembers
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;
        private AcmHeaders acmHeaders1;
        // Required designer variable.
        private System.ComponentModel.Container components;
        #endregion ControlMembers

        #region Constructor
        public AcmHdrsDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #endregion Constructor

        #region Cleanup
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion Cleanup

        #region Methods
        #region Initialize
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.acmHeaders1 = new AcmHeaders();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(335, 326);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(254, 326);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 2;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            // 
            // acmHeaders1
            // 
            this.acmHeaders1.EnableControls = null;
            this.acmHeaders1.Location = new System.Drawing.Point(0, 0);
            this.acmHeaders1.Name = "acmHeaders1";
            this.acmHeaders1.Size = new System.Drawing.Size(425, 320);
            this.acmHeaders1.TabIndex = 0;
            // 
            // AcmHdrsDialog
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(422, 361);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.acmHeaders1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AcmHdrsDialog";
            this.Text = "ACM Headers";
            this.ResumeLayout(false);
        }
        #endregion Initialize

        /// <summary>
        /// Set the ACM headers
        /// </summary>
        public void SetAcmHdrs(List<TAcmHeader> acmHdrs)
        {
            // Hands the list to the grid, which throws ApplicationException for more than 256
            // entries before it changes any existing rows.
            acmHeaders1.SetAcmHeaders(acmHdrs);
        }

        /// <summary>
        /// Get the ACM headers
        /// </summary>
        public List<TAcmHeader> GetAcmHdrs()
        {
            // Builds a new list from the grid's current rows in display order. The rows include
            // edits made before Cancel was pressed, so the caller must check the dialog result
            // itself.
            return acmHeaders1.GetAcmHeaders();
        }
        #endregion Methods
    }
}
