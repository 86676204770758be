/*
 * Shows and edits the PAPR TR settings: an enable check box, a clipping threshold and an iteration
 * limit, all held in one internal TPaprParams. User edits go through the change handlers. Each
 * handler range-checks the value, stores it in that object and raises PaprParamsChanged.
 * SetPaprSettings loads a whole set into the widgets with the recursion guard raised, so the
 * handlers ignore the change notifications this causes; it then stores the set and raises the
 * event once. GetPaprSettings returns a new object rather than the internal one.
 */
namespace C2Controls
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using TsUtils;
    using C2Config;

    public class PaprControl : System.Windows.Forms.UserControl
    {
        private GroupBox gbTr;
        private Label lblTrMaxIter;
        private CheckBox cbTrEnable;
        private EvdariaNumUpDown nudTrMaxIter;
        private EvdariaNumUpDown nudTrVclip;
        private Label lblTrVclip;
        private Label lblTrVclipVolt;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// While true, all three change handlers return without touching CurrentPapr or raising
        /// PaprParamsChanged; it is set only around programmatic widget updates.
        /// </summary>
        private bool mPreventRecursion = false;
        /// <summary>
        /// Readonly, so this instance lasts for the control's lifetime; SetPaprSettings fills it
        /// through op_Assign instead of replacing it.
        /// </summary>
        private readonly TPaprParams CurrentPapr = new TPaprParams();

        public PaprControl()
            : base()
        {
            this.InitializeComponent();
            this.UserInit();
        }

        /// <summary> 
        /// Освободить все используемые ресурсы.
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

        #region Component Designer generated code
        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbTr = new System.Windows.Forms.GroupBox();
            this.nudTrMaxIter = new C2Controls.EvdariaNumUpDown();
            this.nudTrVclip = new C2Controls.EvdariaNumUpDown();
            this.lblTrMaxIter = new System.Windows.Forms.Label();
            this.lblTrVclip = new System.Windows.Forms.Label();
            this.cbTrEnable = new System.Windows.Forms.CheckBox();
            this.lblTrVclipVolt = new System.Windows.Forms.Label();
            this.gbTr.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbTr
            // 
            this.gbTr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbTr.Controls.Add(this.nudTrMaxIter);
            this.gbTr.Controls.Add(this.nudTrVclip);
            this.gbTr.Controls.Add(this.lblTrMaxIter);
            this.gbTr.Controls.Add(this.lblTrVclip);
            this.gbTr.Controls.Add(this.cbTrEnable);
            this.gbTr.Controls.Add(this.lblTrVclipVolt);
            this.gbTr.Location = new System.Drawing.Point(0, 3);
            this.gbTr.Name = "gbTr";
            this.gbTr.Size = new System.Drawing.Size(829, 55);
            this.gbTr.TabIndex = 1;
            this.gbTr.TabStop = false;
            this.gbTr.Text = "PAPR TR";
            // 
            // nudTrMaxIter
            // 
            this.nudTrMaxIter.Location = new System.Drawing.Point(410, 18);
            this.nudTrMaxIter.Name = "nudTrMaxIter";
            this.nudTrMaxIter.Size = new System.Drawing.Size(70, 20);
            this.nudTrMaxIter.TabIndex = 6;
            this.nudTrMaxIter.ToolTipText = null;
            // 
            // nudTrVclip
            // 
            this.nudTrVclip.Location = new System.Drawing.Point(200, 18);
            this.nudTrVclip.Name = "nudTrVclip";
            this.nudTrVclip.Size = new System.Drawing.Size(70, 20);
            this.nudTrVclip.TabIndex = 3;
            this.nudTrVclip.ToolTipText = null;
            // 
            // lblTrMaxIter
            // 
            this.lblTrMaxIter.AutoSize = true;
            this.lblTrMaxIter.Location = new System.Drawing.Point(326, 22);
            this.lblTrMaxIter.Name = "lblTrMaxIter";
            this.lblTrMaxIter.Size = new System.Drawing.Size(85, 13);
            this.lblTrMaxIter.TabIndex = 5;
            this.lblTrMaxIter.Text = "Max. #iterations:";
            // 
            // lblTrVclip
            // 
            this.lblTrVclip.AutoSize = true;
            this.lblTrVclip.Location = new System.Drawing.Point(76, 22);
            this.lblTrVclip.Name = "lblTrVclip";
            this.lblTrVclip.Size = new System.Drawing.Size(125, 13);
            this.lblTrVclip.TabIndex = 2;
            this.lblTrVclip.Text = "Clipping threshold (Vclip):";
            // 
            // cbTrEnable
            // 
            this.cbTrEnable.AutoSize = true;
            this.cbTrEnable.Location = new System.Drawing.Point(7, 20);
            this.cbTrEnable.Name = "cbTrEnable";
            this.cbTrEnable.Size = new System.Drawing.Size(59, 17);
            this.cbTrEnable.TabIndex = 0;
            this.cbTrEnable.Text = "Enable";
            this.cbTrEnable.UseVisualStyleBackColor = true;
            this.cbTrEnable.CheckedChanged += new System.EventHandler(this.cbTrEnable_CheckedChanged);
            // 
            // lblTrVclipVolt
            // 
            this.lblTrVclipVolt.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.lblTrVclipVolt.AutoSize = true;
            this.lblTrVclipVolt.Location = new System.Drawing.Point(270, 22);
            this.lblTrVclipVolt.Name = "lblTrVclipVolt";
            this.lblTrVclipVolt.Size = new System.Drawing.Size(25, 13);
            this.lblTrVclipVolt.TabIndex = 4;
            this.lblTrVclipVolt.Text = "Volt";
            // 
            // PaprControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbTr);
            this.Name = "PaprControl";
            this.Size = new System.Drawing.Size(829, 416);
            this.gbTr.ResumeLayout(false);
            this.gbTr.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private bool PreventRecursion
        {
            get { return mPreventRecursion; }
            set
            {
                mPreventRecursion = value;
            }
        }

        public event EventHandler PaprParamsChanged;

        /// <summary>
        /// Copying the delegate to a local before the null test means an unsubscribe between the
        /// test and the call cannot cause a null invocation.
        /// </summary>
        protected void RaisePaprParamsChanged(object sender, EventArgs e)
        {
            EventHandler handler = PaprParamsChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void UserInit()
        {
            // Guard raised so that the initial Checked assignment cannot reach
            // cbTrEnable_CheckedChanged, which is already wired in InitializeComponent.
            this.PreventRecursion = true;

            cbTrEnable.Checked = false;
            this.EnableTrControls(false);

            nudTrVclip.Init((decimal)0.01, (decimal)0.01, false, 1, (decimal)(4.32), 1, 1, null, null,
                            "Clipping threshold in Volt.");
            nudTrMaxIter.Init(1, 1, false, 1, 999, 1, 1, null, null, "Maximum number of iterations");

            // Subscribed only after Init, so the widgets' own setup is never seen by these
            // handlers.
            nudTrVclip.ValueChanged += new ValueChangedEventHandler(this.OnTrVclipChanged);
            nudTrMaxIter.ValueChanged += new ValueChangedEventHandler(this.OnTrMaxIterChanged);

            this.PreventRecursion = false;
        }

        private void EnableTrControls(bool enable)
        {
            nudTrVclip.Enabled = enable;
            lblTrVclip.Enabled = enable;
            lblTrVclipVolt.Enabled = enable;
            nudTrMaxIter.Enabled = enable;
            lblTrMaxIter.Enabled = enable;
        }

        private void OnTrVclipChanged(System.Object sender, ValueChangedEventArgs e)
        {
            if (!this.PreventRecursion)
            {
                double Value = (double)(decimal)e.Value;
                // The accepted range is the widget's own, 1 to 4.32 volts.
                if ((Value >= 1) && (Value <= 4.32))
                {
                    e.Accepted = true;
                    this.CurrentPapr.TrVclip = Value;
                    RaisePaprParamsChanged(this, EventArgs.Empty);
                }
                else e.Accepted = false;
            }
        }

        private void OnTrMaxIterChanged(System.Object sender, ValueChangedEventArgs e)
        {
            if (!this.PreventRecursion)
            {
                // The decimal-to-int cast truncates, so 12.7 becomes 12 before the 1..999 check; a
                // rejected value leaves CurrentPapr unchanged and raises no event.
                int Value = (int)(decimal)e.Value;
                if ((Value >= 1) && (Value <= 999))
                {
                    e.Accepted = true;
                    this.CurrentPapr.TrMaxIter = Value;
                    RaisePaprParamsChanged(this, EventArgs.Empty);
                }
                else e.Accepted = false;
            }
        }

        public void SetPaprSettings(TPaprParams papr)
        {
            this.PreventRecursion = true;

            // Enabling follows the incoming flag directly, because the guarded CheckedChanged
            // handler will not do it here.
            this.EnableTrControls(papr.TrEnable);
            cbTrEnable.Checked = papr.TrEnable;
            nudTrVclip.SetValue((decimal)(papr.TrVclip));
            nudTrMaxIter.SetValue((decimal)(papr.TrMaxIter));

            this.PreventRecursion = false;
            
            // CurrentPapr is stored only after the guard drops, so it holds papr itself rather
            // than anything the widgets reported, and listeners get one event for the whole set.
            this.CurrentPapr.op_Assign(papr);
            RaisePaprParamsChanged(this, EventArgs.Empty);
        }

        public TPaprParams GetPaprSettings()
        {
            // A fresh instance, so the caller never receives the internal CurrentPapr object.
            TPaprParams Result = new TPaprParams();
            Result.op_Assign(this.CurrentPapr);
            return Result;
        }

        private void cbTrEnable_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            if (!this.PreventRecursion)
            {
                this.EnableTrControls(cbTrEnable.Checked);
                // The flag is stored before listeners are notified, so a PaprParamsChanged handler
                // that calls GetPaprSettings sees the new value.
                this.CurrentPapr.TrEnable = cbTrEnable.Checked;
                RaisePaprParamsChanged(this, EventArgs.Empty);
            }
        }

    }
}
