using System;
using System.IO;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

using TsUtils;

using C2Controls;

namespace C2Controls
{
    public partial class PlpSourceDialog :
        System.Windows.Forms.Form
    {
        public struct TsSvcIdPair
        {
            public int SvcId;
            public int TsId;

            public TsSvcIdPair(int svcId, int tsId)
            {
                SvcId = svcId;
                TsId = tsId;
            }
        }

        private System.Windows.Forms.Button btBrowse;
        private System.Windows.Forms.Label lbPlpRate;
        private System.Windows.Forms.TextBox tbPlpTsRate;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.OpenFileDialog TsFileOpenFileDialog;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbFilename;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label lbBps2;
        private System.Windows.Forms.RadioButton rbPrbs;
        private System.Windows.Forms.RadioButton rbFile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbPid;
        private System.Windows.Forms.Label lbPath;
        private System.Windows.Forms.TextBox tbPid;
        private System.Windows.Forms.Label lbQ;
        private System.Windows.Forms.Label lbP;
        private System.Windows.Forms.TextBox tbQ;
        private System.Windows.Forms.TextBox tbP;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lbNewTsIdPsd;
        private System.Windows.Forms.TextBox tbNewTsIdPsd;
        private System.Windows.Forms.ComboBox cbSvcSelPsd;
        private System.Windows.Forms.Label lbSvcPsd;
        private System.Windows.Forms.ComboBox cbTsMode;
        private System.Windows.Forms.Label lblTsMode;
        private System.Windows.Forms.RadioButton rbNoData;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbBps1;
        private System.Windows.Forms.Label lbFileRate;
        private System.Windows.Forms.TextBox tbTsFileRate;
        private System.Windows.Forms.RadioButton rbGseRamp;
        private System.Windows.Forms.Label lbPduSize;
        private System.Windows.Forms.TextBox tbPduSize;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton rbGseFile;
        private System.Windows.Forms.Button btGseBrowse;
        private System.Windows.Forms.Label lbGsePath;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbGseFilename;

        private bool PreventRecursion = false;
        private bool m_PrbsRateEnabled = false;
        private System.Collections.ArrayList m_SvcIds = null;
        private int m_SvcId;
        
        const int TsMode_FullTs = 0;
        const int TsMode_DataPsTs = 1;
        const int TsMode_CommonPsTs = 2;

        public PlpSourceDialog(string formText)
        {
            InitializeComponent();
            UserInit(formText);
        }
        
        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btBrowse = new System.Windows.Forms.Button();
			this.lbPlpRate = new System.Windows.Forms.Label();
			this.tbPlpTsRate = new System.Windows.Forms.TextBox();
			this.OkButton = new System.Windows.Forms.Button();
			this.CancelButton = new System.Windows.Forms.Button();
			this.TsFileOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.label1 = new System.Windows.Forms.Label();
			this.tbFilename = new System.Windows.Forms.TextBox();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.lbBps2 = new System.Windows.Forms.Label();
			this.rbFile = new System.Windows.Forms.RadioButton();
			this.rbPrbs = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.tbPid = new System.Windows.Forms.TextBox();
			this.lbPath = new System.Windows.Forms.Label();
			this.lbPid = new System.Windows.Forms.Label();
			this.tbP = new System.Windows.Forms.TextBox();
			this.lbP = new System.Windows.Forms.Label();
			this.tbQ = new System.Windows.Forms.TextBox();
			this.lbQ = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tbNewTsIdPsd = new System.Windows.Forms.TextBox();
			this.lbNewTsIdPsd = new System.Windows.Forms.Label();
			this.cbSvcSelPsd = new System.Windows.Forms.ComboBox();
			this.lbSvcPsd = new System.Windows.Forms.Label();
			this.cbTsMode = new System.Windows.Forms.ComboBox();
			this.lblTsMode = new System.Windows.Forms.Label();
			this.rbNoData = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.lbBps1 = new System.Windows.Forms.Label();
			this.lbFileRate = new System.Windows.Forms.Label();
			this.tbTsFileRate = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbPduSize = new System.Windows.Forms.TextBox();
			this.lbPduSize = new System.Windows.Forms.Label();
			this.rbGseRamp = new System.Windows.Forms.RadioButton();
			this.rbGseFile = new System.Windows.Forms.RadioButton();
			this.btGseBrowse = new System.Windows.Forms.Button();
			this.lbGsePath = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.tbGseFilename = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// btBrowse
			// 
			this.btBrowse.Location = new System.Drawing.Point(580, 64);
			this.btBrowse.Name = "btBrowse";
			this.btBrowse.Size = new System.Drawing.Size(75, 23);
			this.btBrowse.TabIndex = 14;
			this.btBrowse.Text = "Browse...";
			this.btBrowse.UseVisualStyleBackColor = true;
			this.btBrowse.Click += new System.EventHandler(this.BrowseButton_Click);
			// 
			// lbPlpRate
			// 
			this.lbPlpRate.AutoSize = true;
			this.lbPlpRate.Location = new System.Drawing.Point(400, 214);
			this.lbPlpRate.Name = "lbPlpRate";
			this.lbPlpRate.Size = new System.Drawing.Size(62, 13);
			this.lbPlpRate.TabIndex = 19;
			this.lbPlpRate.Text = "PLP bitrate:";
			// 
			// tbPlpTsRate
			// 
			this.tbPlpTsRate.Location = new System.Drawing.Point(468, 210);
			this.tbPlpTsRate.Name = "tbPlpTsRate";
			this.tbPlpTsRate.Size = new System.Drawing.Size(100, 20);
			this.tbPlpTsRate.TabIndex = 20;
			this.tbPlpTsRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(493, 243);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(75, 23);
			this.OkButton.TabIndex = 22;
			this.OkButton.Text = "OK";
			this.OkButton.UseVisualStyleBackColor = true;
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// CancelButton
			// 
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.Location = new System.Drawing.Point(580, 243);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(75, 23);
			this.CancelButton.TabIndex = 23;
			this.CancelButton.Text = "Cancel";
			this.CancelButton.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(29, 42);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "TS-File";
			// 
			// tbFilename
			// 
			this.tbFilename.Location = new System.Drawing.Point(190, 65);
			this.tbFilename.Name = "tbFilename";
			this.tbFilename.Size = new System.Drawing.Size(378, 20);
			this.tbFilename.TabIndex = 13;
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// lbBps2
			// 
			this.lbBps2.AutoSize = true;
			this.lbBps2.Location = new System.Drawing.Point(568, 214);
			this.lbBps2.Name = "lbBps2";
			this.lbBps2.Size = new System.Drawing.Size(24, 13);
			this.lbBps2.TabIndex = 21;
			this.lbBps2.Text = "bps";
			// 
			// rbFile
			// 
			this.rbFile.AutoSize = true;
			this.rbFile.Location = new System.Drawing.Point(12, 42);
			this.rbFile.Name = "rbFile";
			this.rbFile.Size = new System.Drawing.Size(14, 13);
			this.rbFile.TabIndex = 2;
			this.rbFile.TabStop = true;
			this.rbFile.UseVisualStyleBackColor = true;
			this.rbFile.CheckedChanged += new System.EventHandler(this.onSourceChanged);
			// 
			// rbPrbs
			// 
			this.rbPrbs.AutoSize = true;
			this.rbPrbs.Location = new System.Drawing.Point(12, 12);
			this.rbPrbs.Name = "rbPrbs";
			this.rbPrbs.Size = new System.Drawing.Size(14, 13);
			this.rbPrbs.TabIndex = 0;
			this.rbPrbs.TabStop = true;
			this.rbPrbs.UseVisualStyleBackColor = true;
			this.rbPrbs.CheckedChanged += new System.EventHandler(this.onSourceChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(29, 12);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(115, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "O151 PRBS test signal";
			// 
			// tbPid
			// 
			this.tbPid.Location = new System.Drawing.Point(190, 8);
			this.tbPid.Name = "tbPid";
			this.tbPid.Size = new System.Drawing.Size(66, 20);
			this.tbPid.TabIndex = 5;
			this.tbPid.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbPath
			// 
			this.lbPath.AutoSize = true;
			this.lbPath.Location = new System.Drawing.Point(158, 69);
			this.lbPath.Name = "lbPath";
			this.lbPath.Size = new System.Drawing.Size(32, 13);
			this.lbPath.TabIndex = 12;
			this.lbPath.Text = "Path:";
			// 
			// lbPid
			// 
			this.lbPid.AutoSize = true;
			this.lbPid.Location = new System.Drawing.Point(162, 12);
			this.lbPid.Name = "lbPid";
			this.lbPid.Size = new System.Drawing.Size(28, 13);
			this.lbPid.TabIndex = 4;
			this.lbPid.Text = "PID:";
			// 
			// tbP
			// 
			this.tbP.Location = new System.Drawing.Point(412, 9);
			this.tbP.Name = "tbP";
			this.tbP.Size = new System.Drawing.Size(66, 20);
			this.tbP.TabIndex = 7;
			this.tbP.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip1.SetToolTip(this.tbP, "Number of nullpackets inserted each time");
			// 
			// lbP
			// 
			this.lbP.AutoSize = true;
			this.lbP.Location = new System.Drawing.Point(293, 13);
			this.lbP.Name = "lbP";
			this.lbP.Size = new System.Drawing.Size(119, 13);
			this.lbP.TabIndex = 6;
			this.lbP.Text = "Null packet insertion  P:";
			// 
			// tbQ
			// 
			this.tbQ.Location = new System.Drawing.Point(502, 10);
			this.tbQ.Name = "tbQ";
			this.tbQ.Size = new System.Drawing.Size(66, 20);
			this.tbQ.TabIndex = 9;
			this.tbQ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip1.SetToolTip(this.tbQ, "Frequency of nullpackets insertion in  packets");
			// 
			// lbQ
			// 
			this.lbQ.AutoSize = true;
			this.lbQ.Location = new System.Drawing.Point(484, 13);
			this.lbQ.Name = "lbQ";
			this.lbQ.Size = new System.Drawing.Size(18, 13);
			this.lbQ.TabIndex = 8;
			this.lbQ.Text = "Q:";
			// 
			// tbNewTsIdPsd
			// 
			this.tbNewTsIdPsd.Location = new System.Drawing.Point(502, 90);
			this.tbNewTsIdPsd.Name = "tbNewTsIdPsd";
			this.tbNewTsIdPsd.Size = new System.Drawing.Size(66, 20);
			this.tbNewTsIdPsd.TabIndex = 18;
			this.tbNewTsIdPsd.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbNewTsIdPsd
			// 
			this.lbNewTsIdPsd.AutoSize = true;
			this.lbNewTsIdPsd.Location = new System.Drawing.Point(439, 94);
			this.lbNewTsIdPsd.Name = "lbNewTsIdPsd";
			this.lbNewTsIdPsd.Size = new System.Drawing.Size(63, 13);
			this.lbNewTsIdPsd.TabIndex = 17;
			this.lbNewTsIdPsd.Text = "New TS ID:";
			// 
			// cbSvcSelPsd
			// 
			this.cbSvcSelPsd.FormattingEnabled = true;
			this.cbSvcSelPsd.Items.AddRange(new object[] {
            "1 Nederland 1"});
			this.cbSvcSelPsd.Location = new System.Drawing.Point(190, 90);
			this.cbSvcSelPsd.Name = "cbSvcSelPsd";
			this.cbSvcSelPsd.Size = new System.Drawing.Size(231, 21);
			this.cbSvcSelPsd.TabIndex = 16;
			this.cbSvcSelPsd.SelectedIndexChanged += new System.EventHandler(this.OnSelectedSvcChanged);
			// 
			// lbSvcPsd
			// 
			this.lbSvcPsd.AutoSize = true;
			this.lbSvcPsd.Location = new System.Drawing.Point(144, 94);
			this.lbSvcPsd.Name = "lbSvcPsd";
			this.lbSvcPsd.Size = new System.Drawing.Size(46, 13);
			this.lbSvcPsd.TabIndex = 15;
			this.lbSvcPsd.Text = "Service:";
			// 
			// cbTsMode
			// 
			this.cbTsMode.FormattingEnabled = true;
			this.cbTsMode.Items.AddRange(new object[] {
            "Complete Stream",
            "Partial Stream Data Extraction",
            "Partial Stream Common Extraction"});
			this.cbTsMode.Location = new System.Drawing.Point(190, 38);
			this.cbTsMode.Name = "cbTsMode";
			this.cbTsMode.Size = new System.Drawing.Size(231, 21);
			this.cbTsMode.TabIndex = 11;
			this.cbTsMode.SelectedIndexChanged += new System.EventHandler(this.onSourceChanged);
			// 
			// lblTsMode
			// 
			this.lblTsMode.AutoSize = true;
			this.lblTsMode.Location = new System.Drawing.Point(153, 42);
			this.lblTsMode.Name = "lblTsMode";
			this.lblTsMode.Size = new System.Drawing.Size(37, 13);
			this.lblTsMode.TabIndex = 10;
			this.lblTsMode.Text = "Mode:";
			// 
			// rbNoData
			// 
			this.rbNoData.AutoSize = true;
			this.rbNoData.Location = new System.Drawing.Point(12, 196);
			this.rbNoData.Name = "rbNoData";
			this.rbNoData.Size = new System.Drawing.Size(14, 13);
			this.rbNoData.TabIndex = 24;
			this.rbNoData.TabStop = true;
			this.rbNoData.UseVisualStyleBackColor = true;
			this.rbNoData.CheckedChanged += new System.EventHandler(this.onSourceChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(29, 196);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(45, 13);
			this.label2.TabIndex = 25;
			this.label2.Text = "No data";
			// 
			// lbBps1
			// 
			this.lbBps1.AutoSize = true;
			this.lbBps1.Location = new System.Drawing.Point(568, 120);
			this.lbBps1.Name = "lbBps1";
			this.lbBps1.Size = new System.Drawing.Size(24, 13);
			this.lbBps1.TabIndex = 28;
			this.lbBps1.Text = "bps";
			// 
			// lbFileRate
			// 
			this.lbFileRate.AutoSize = true;
			this.lbFileRate.Location = new System.Drawing.Point(406, 120);
			this.lbFileRate.Name = "lbFileRate";
			this.lbFileRate.Size = new System.Drawing.Size(58, 13);
			this.lbFileRate.TabIndex = 26;
			this.lbFileRate.Text = "File bitrate:";
			// 
			// tbTsFileRate
			// 
			this.tbTsFileRate.Location = new System.Drawing.Point(468, 116);
			this.tbTsFileRate.Name = "tbTsFileRate";
			this.tbTsFileRate.Size = new System.Drawing.Size(100, 20);
			this.tbTsFileRate.TabIndex = 27;
			this.tbTsFileRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(29, 144);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(55, 13);
			this.label4.TabIndex = 1;
			this.label4.Text = "GSE ramp";
			// 
			// tbPduSize
			// 
			this.tbPduSize.Location = new System.Drawing.Point(190, 140);
			this.tbPduSize.Name = "tbPduSize";
			this.tbPduSize.Size = new System.Drawing.Size(66, 20);
			this.tbPduSize.TabIndex = 5;
			this.tbPduSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbPduSize
			// 
			this.lbPduSize.AutoSize = true;
			this.lbPduSize.Location = new System.Drawing.Point(136, 144);
			this.lbPduSize.Name = "lbPduSize";
			this.lbPduSize.Size = new System.Drawing.Size(54, 13);
			this.lbPduSize.TabIndex = 4;
			this.lbPduSize.Text = "PDU size:";
			// 
			// rbGseRamp
			// 
			this.rbGseRamp.AutoSize = true;
			this.rbGseRamp.Location = new System.Drawing.Point(12, 144);
			this.rbGseRamp.Name = "rbGseRamp";
			this.rbGseRamp.Size = new System.Drawing.Size(14, 13);
			this.rbGseRamp.TabIndex = 0;
			this.rbGseRamp.TabStop = true;
			this.rbGseRamp.UseVisualStyleBackColor = true;
			this.rbGseRamp.CheckedChanged += new System.EventHandler(this.onSourceChanged);
			// 
			// rbGseFile
			// 
			this.rbGseFile.AutoSize = true;
			this.rbGseFile.Location = new System.Drawing.Point(12, 170);
			this.rbGseFile.Name = "rbGseFile";
			this.rbGseFile.Size = new System.Drawing.Size(14, 13);
			this.rbGseFile.TabIndex = 29;
			this.rbGseFile.TabStop = true;
			this.rbGseFile.UseVisualStyleBackColor = true;
			this.rbGseFile.CheckedChanged += new System.EventHandler(this.onSourceChanged);
			// 
			// btGseBrowse
			// 
			this.btGseBrowse.Location = new System.Drawing.Point(580, 165);
			this.btGseBrowse.Name = "btGseBrowse";
			this.btGseBrowse.Size = new System.Drawing.Size(75, 23);
			this.btGseBrowse.TabIndex = 33;
			this.btGseBrowse.Text = "Browse...";
			this.btGseBrowse.UseVisualStyleBackColor = true;
			this.btGseBrowse.Click += new System.EventHandler(this.GseBrowseButton_Click);
			// 
			// lbGsePath
			// 
			this.lbGsePath.AutoSize = true;
			this.lbGsePath.Location = new System.Drawing.Point(158, 170);
			this.lbGsePath.Name = "lbGsePath";
			this.lbGsePath.Size = new System.Drawing.Size(32, 13);
			this.lbGsePath.TabIndex = 31;
			this.lbGsePath.Text = "Path:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(29, 170);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 13);
			this.label6.TabIndex = 30;
			this.label6.Text = "GSE-File";
			// 
			// tbGseFilename
			// 
			this.tbGseFilename.Location = new System.Drawing.Point(190, 166);
			this.tbGseFilename.Name = "tbGseFilename";
			this.tbGseFilename.Size = new System.Drawing.Size(378, 20);
			this.tbGseFilename.TabIndex = 32;
			// 
			// PlpSourceDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(667, 280);
			this.Controls.Add(this.rbGseFile);
			this.Controls.Add(this.btGseBrowse);
			this.Controls.Add(this.lbGsePath);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.tbGseFilename);
			this.Controls.Add(this.lbBps1);
			this.Controls.Add(this.lbFileRate);
			this.Controls.Add(this.tbTsFileRate);
			this.Controls.Add(this.rbNoData);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbTsMode);
			this.Controls.Add(this.cbSvcSelPsd);
			this.Controls.Add(this.rbGseRamp);
			this.Controls.Add(this.rbPrbs);
			this.Controls.Add(this.rbFile);
			this.Controls.Add(this.btBrowse);
			this.Controls.Add(this.lbBps2);
			this.Controls.Add(this.lbQ);
			this.Controls.Add(this.lbP);
			this.Controls.Add(this.lbNewTsIdPsd);
			this.Controls.Add(this.lbPduSize);
			this.Controls.Add(this.lbPid);
			this.Controls.Add(this.lbSvcPsd);
			this.Controls.Add(this.lblTsMode);
			this.Controls.Add(this.lbPath);
			this.Controls.Add(this.lbPlpRate);
			this.Controls.Add(this.tbQ);
			this.Controls.Add(this.tbP);
			this.Controls.Add(this.tbNewTsIdPsd);
			this.Controls.Add(this.tbPduSize);
			this.Controls.Add(this.tbPid);
			this.Controls.Add(this.tbPlpTsRate);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbFilename);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlpSourceDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private void UserInit( string formText )
        {
            tbTsFileRate.Text = "0";
            tbPlpTsRate.Text = "0";
            tbQ.Text = "0";
            tbP.Text = "0";
            tbPduSize.Text = "0";
            m_PrbsRateEnabled = false;

            this.Text = formText;

            PreventRecursion = true;
            rbPrbs.Checked = true;
            EnableControls(true, false, false, false, false, false, false);
            cbTsMode.SelectedIndex = TsMode_FullTs;
            PreventRecursion = false;

            m_SvcIds = new System.Collections.ArrayList();
        }

        public void SetPlpSource(C2Config.TPlpSource plpSource, Boolean prbsRate)
        {
            Boolean prbs, ts, psd, psc, gse, gseFile, nodata;

            Boolean oldPreventRecursion = PreventRecursion;
            PreventRecursion = true;

            m_PrbsRateEnabled = prbsRate;

            ts = false;
            psd = false;
            psc = false;
            prbs = false;
            gse = false;
            gseFile = false;
            nodata = false;

            try
            {
                // clear svc info
                SvcId = -1;
                NewTsId = -1;

                cbSvcSelPsd.Items.Clear();
                cbSvcSelPsd.Text = "";
                tbNewTsIdPsd.Text = "";
                m_SvcIds.Clear();

                if (plpSource.GetType() == typeof(C2Config.TPlpInFile))
                {
                    FileName = ((C2Config.TPlpInFile)plpSource).TsFile;
                    FileBitrate = ((C2Config.TPlpInFile)plpSource).TsFileRate;
                    PlpBitrate = ((C2Config.TPlpInFile)plpSource).PlpTsRate;
                    ts = true;
                    cbTsMode.SelectedIndex = TsMode_FullTs;
                }
                else
                    if (plpSource.GetType() == typeof(C2Config.TPlpPsInFile))
                    {
                        FileName = ((C2Config.TPlpPsInFile)plpSource).TsFile;
                        FileBitrate = ((C2Config.TPlpPsInFile)plpSource).TsFileRate;
                        PlpBitrate = ((C2Config.TPlpPsInFile)plpSource).PlpTsRate;
                        SvcId = ((C2Config.TPlpPsInFile)plpSource).SvcId;
                        NewTsId = ((C2Config.TPlpPsInFile)plpSource).NewTsId;

                        // use same ts id and same service id
                        if ((SvcId < 0) && (NewTsId < 0))
                        {
                            psc = true;
                            cbTsMode.SelectedIndex = TsMode_CommonPsTs;    // Partial Stream Common Extraction
                        }
                        else
                        {
                            psd = true;
                            cbTsMode.SelectedIndex = TsMode_DataPsTs; // Partial Stream Data Extraction

                            System.ValueType TsInfo = null;
                            int TsInfoSize = 0;
                            if (AnalyseTsFile(FileName, ref TsInfo, ref TsInfoSize))
                            {
                                PopulateSvcSelComboBox(TsInfo, SvcId);
                            }
                            else
                            {
                                SetNoProgsInScvSelComboBox();
                            }
                        }
                    }
                    else
                        if (plpSource.GetType() == typeof(C2Config.TPlpInGseRamp))
                        {
                            gse = true;
                            PduSize = ((C2Config.TPlpInGseRamp)plpSource).PduSize;
                            PlpBitrate = ((C2Config.TPlpInGseRamp)plpSource).PlpTsRate;
                        }
                        else
                            if (plpSource.GetType() == typeof(C2Config.TPlpInGseFile))
                            {
                                gseFile = true;
                                GseFileName = ((C2Config.TPlpInGseFile)plpSource).GseFile;
                                PlpBitrate = ((C2Config.TPlpInGseFile)plpSource).PlpTsRate;
                            }
                            else
                                if (plpSource.GetType() == typeof(C2Config.TPlpInPrbs))
                                {
                                    prbs = true;
                                    Pid = ((C2Config.TPlpInPrbs)plpSource).Pid;
                                    NpdP = ((C2Config.TPlpInPrbs)plpSource).P;
                                    NpdQ = ((C2Config.TPlpInPrbs)plpSource).Q;
                                    PlpBitrate = ((C2Config.TPlpInPrbs)plpSource).PlpTsRate;
                                }
                                else
                                    if (plpSource.GetType() == typeof(C2Config.TPlpNoData))
                                    {
                                        nodata = true;
                                        PlpBitrate = ((C2Config.TPlpNoData)plpSource).PlpTsRate;
                                    }
                                    else
                                        throw new ApplicationException("Unsupported PLP source");

                rbNoData.Checked = prbs;
                rbPrbs.Checked = prbs;
                rbFile.Checked = ts || psd || psc;
                rbGseRamp.Checked = gse;
                rbGseFile.Checked = gseFile;
                rbNoData.Checked = nodata;

                EnableControls(prbs, ts, psd, psc, gse, gseFile, nodata);
            }
            finally
            {
                PreventRecursion = oldPreventRecursion;
            }
        }

        public C2Config.TPlpSource GetPlpSource()
        {
            Boolean oldPreventRecursion = PreventRecursion;
            PreventRecursion = true;

            C2Config.TPlpSource plpSource;

            try
            {
                if (rbFile.Checked)
                {
                    if (cbTsMode.SelectedIndex == TsMode_FullTs)
                        plpSource = new C2Config.TPlpInFile(FileName, FileBitrate, PlpBitrate);
                    else
                        if (cbTsMode.SelectedIndex == TsMode_DataPsTs)
                            plpSource = new C2Config.TPlpPsInFile(FileName, FileBitrate, PlpBitrate, SvcId, NewTsId);
                        else
                            if (cbTsMode.SelectedIndex == TsMode_CommonPsTs)
                                plpSource = new C2Config.TPlpPsInFile(FileName, FileBitrate, PlpBitrate, -1, -1);
                            else
                                throw new ApplicationException("Unsupported PLP source");
                }
                else
                    if (rbPrbs.Checked)
                    {
                        if (m_PrbsRateEnabled)
                            plpSource = new C2Config.TPlpInPrbs(Pid, NpdP, NpdQ, PlpBitrate);
                        else
                            plpSource = new C2Config.TPlpInPrbs(Pid, NpdP, NpdQ, 0);
                    }
                    else
                        if (rbGseRamp.Checked)
                            plpSource = new C2Config.TPlpInGseRamp(PduSize, 0);
                        else
                            if (rbGseFile.Checked)
                                plpSource = new C2Config.TPlpInGseFile(GseFileName, PlpBitrate);
                            else
                                if (rbNoData.Checked)
                                {
                                    if (m_PrbsRateEnabled)
                                        plpSource = new C2Config.TPlpNoData(PlpBitrate);
                                    else
                                        plpSource = new C2Config.TPlpNoData(0);
                                }
                                else
                                    throw new ApplicationException("Unsupported PLP source");
            }
            finally
            {
                PreventRecursion = oldPreventRecursion;
            }

            return plpSource;
        }

        public string FileName
        {
            get
            {
                return tbFilename.Text;
            }
            set
            {
                tbFilename.Text = value;
            }
        }

        public string GseFileName
        {
            get
            {
                return tbGseFilename.Text;
            }
            set
            {
                tbGseFilename.Text = value;
            }
        }

        public int PduSize
        {
            get
            {
                return Int32.Parse(tbPduSize.Text, System.Globalization.NumberStyles.Any);
            }
            set
            {
                tbPduSize.Text = String.Format("{0:###,###,###,##0}", value);
            }
        }

        public int Pid
        {
            get
            {
                return Int32.Parse(tbPid.Text, System.Globalization.NumberStyles.Any);
            }
            set
            {
                tbPid.Text = String.Format("{0:###,###,###,##0}", value);
            }
        }

        public int NpdQ
        {
            get
            {
                return Int32.Parse(tbQ.Text, System.Globalization.NumberStyles.Any);
            }
            set
            {
                tbQ.Text = String.Format("{0:###,###,###,##0}", value);
            }
        }

        public int NpdP
        {
            get
            {
                return Int32.Parse(tbP.Text, System.Globalization.NumberStyles.Any);
            }
            set
            {
                tbP.Text = String.Format("{0:###,###,###,##0}", value);
            }
        }

        public int FileBitrate
        {
            get
            {
                return Int32.Parse(tbTsFileRate.Text, System.Globalization.NumberStyles.Any);
            }
            set
            {
                tbTsFileRate.Text = String.Format("{0:###,###,###,##0}", value);
            }
        }

        public int PlpBitrate
        {
            get
            {
                return Int32.Parse(tbPlpTsRate.Text, System.Globalization.NumberStyles.Any);
            }
            set
            {
                tbPlpTsRate.Text = String.Format("{0:###,###,###,##0}", value);
            }
        }

        public int SvcId
        {
            get
            {
                return m_SvcId;
            }
            set
            {
                m_SvcId = value;
            }
        }

        public int NewTsId
        {
            get
            {
                // '' or value [0;65535]; text that is no number reads as -1, outside the range
                int id;
                if (!Int32.TryParse(tbNewTsIdPsd.Text, System.Globalization.NumberStyles.Any, null, out id))
                    return -1;
                else
                    return id;
            }
            set
            {
                // '' or value [0;65535]
                if (value >= 0)
                    tbNewTsIdPsd.Text = String.Format("{0:#####0}", value);
                else
                    tbNewTsIdPsd.Text = "";
            }
        }

        private void GseBrowseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog GseFileOpenFileDialog;

            errorProvider1.Clear();
            GseFileOpenFileDialog = new OpenFileDialog();
            try
            {
                GseFileOpenFileDialog.Multiselect = false;
                GseFileOpenFileDialog.CheckFileExists = true;
                GseFileOpenFileDialog.Filter = "Transport Stream Files (*.pcap)|*.pcap" +
                                                "|All Types (*.*)|*.*";
                if (GseFileOpenFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.tbGseFilename.Text = GseFileOpenFileDialog.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void EnableControls(Boolean prbsSel, Boolean tsSel, Boolean psdSel, Boolean pscSel, Boolean gseRampSel, Boolean gseFileSel, Boolean nodataSel)
        {
            if (!tsSel && !prbsSel && !psdSel && !pscSel && !gseRampSel && !gseFileSel && !nodataSel)
            {
                prbsSel = true;
                rbPrbs.Checked = true;
            }

            // PRBS settings
            tbPid.Enabled = prbsSel;
            lbPid.Enabled = prbsSel;
            lbP.Enabled = prbsSel;
            tbP.Enabled = prbsSel;
            lbQ.Enabled = prbsSel;
            tbQ.Enabled = prbsSel;

            // File settings
            Boolean vTs;
            vTs = tsSel || psdSel || pscSel;
            lblTsMode.Enabled = vTs;
            cbTsMode.Enabled = vTs;
            tbFilename.Enabled = vTs;
            lbPath.Enabled = vTs;
            btBrowse.Enabled = vTs;
            lbBps1.Enabled = vTs;
            tbTsFileRate.Enabled = vTs;
            lbFileRate.Enabled = vTs;

            // File params
            lbSvcPsd.Enabled = psdSel;
            cbSvcSelPsd.Enabled = psdSel;
            lbNewTsIdPsd.Enabled = psdSel;
            tbNewTsIdPsd.Enabled = psdSel;

            // GSE params
            tbPduSize.Enabled = gseRampSel;
            lbPduSize.Enabled = gseRampSel;
            tbGseFilename.Enabled = gseFileSel;
            btGseBrowse.Enabled = gseFileSel;

            // PLP/Mux rate
            Boolean vPlpRate;
            vPlpRate = !nodataSel && !gseRampSel && !gseFileSel && (tsSel || psdSel || pscSel || (prbsSel && m_PrbsRateEnabled));
            tbPlpTsRate.Enabled = vPlpRate; 
            lbPlpRate.Enabled = vPlpRate;
            lbBps2.Enabled = vPlpRate;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            int pid;
            errorProvider1.Clear();
            Boolean ok = true;

            // Get current culture
            System.Globalization.CultureInfo provider = System.Threading.Thread.CurrentThread.CurrentCulture;

            // file bitrate
            if (rbFile.Checked)
            {
                int tsFileBitrate;

                if (Int32.TryParse(tbTsFileRate.Text, System.Globalization.NumberStyles.Any, provider, out tsFileBitrate))
                {
                    if (tsFileBitrate < 0)
                    {
                        ok = false;
                        errorProvider1.SetError(tbTsFileRate, "cannot be negative");
                    }
                    else
                        if (tsFileBitrate > 214000000)
                        {
                            ok = false;
                            errorProvider1.SetError(tbTsFileRate, "must be <= 214 Mb/s");
                        }
                }
                else
                {
                    ok = false;
                    errorProvider1.SetError(tbTsFileRate, "must be > 0");
                }
            }

            // plp bitrate
            if (rbFile.Checked || (m_PrbsRateEnabled && !rbNoData.Checked))
            {
                int outPlpTsRate;

                if (Int32.TryParse(tbPlpTsRate.Text, System.Globalization.NumberStyles.Any, provider, out outPlpTsRate))
                {
                    if (outPlpTsRate < 0)
                    {
                        ok = false;
                        errorProvider1.SetError(tbPlpTsRate, "cannot be negative");
                    }
                    else
                        if (outPlpTsRate > 214000000)
                        {
                            ok = false;
                            errorProvider1.SetError(tbPlpTsRate, "must be <= 214 Mb/s");
                        }
                }
                else
                {
                    ok = false;
                    errorProvider1.SetError(tbPlpTsRate, "must be > 0");
                }
            }

            // services
            if (ok)
            {
                if (rbFile.Checked && tbFilename.Text == "")
                    errorProvider1.SetError(btBrowse, "No file selected");
                else
                    if (rbFile.Checked && (cbTsMode.SelectedIndex == TsMode_DataPsTs) && (SvcId < 0))
                        errorProvider1.SetError(cbSvcSelPsd, "No service selected");
                    else
                        if (rbFile.Checked && (cbTsMode.SelectedIndex == TsMode_DataPsTs) && ((NewTsId < 0) || (NewTsId > 65535)))
                            errorProvider1.SetError(tbNewTsIdPsd, "Valid TS ID range: 0..65535");
                        else
                        {
                            if (rbPrbs.Checked)
                            {
                                
                                // parse dialog box input with respect to the culture
                                if (Int32.TryParse(tbPid.Text, System.Globalization.NumberStyles.Any, provider, out pid))
                                {
                                    if ((pid < 0) || (pid > 8191))
                                    {
                                        ok = false;
                                        errorProvider1.SetError(tbPid, "Valid range: 0..8191");
                                    }
                                }
                                else
                                {
                                    ok = false;
                                    errorProvider1.SetError(tbPid, "Valid range: 0..8191");
                                }

                                int outP, outQ;

                                if (Int32.TryParse(tbP.Text, System.Globalization.NumberStyles.Any, provider, out outP))
                                {
                                    if (outP < 0)
                                    {
                                        ok = false;
                                        errorProvider1.SetError(tbP, "P must be >= 0");
                                    }
                                }
                                else
                                {
                                    ok = false;
                                    errorProvider1.SetError(tbP, "P must be >= 0");
                                }

                                if (Int32.TryParse(tbQ.Text, System.Globalization.NumberStyles.Any, provider, out outQ))
                                {
                                    if (outQ < 0)
                                    {
                                        ok = false;
                                        errorProvider1.SetError(tbQ, "Q must be > 0");
                                    }
                                }
                                else
                                {
                                    ok = false;
                                    errorProvider1.SetError(tbQ, "Q must be > 0");
                                }
                            }

                            if (ok)
                            {
                                if (rbGseRamp.Checked)
                                {
                                    int pduSize;
                                    if (Int32.TryParse(tbPduSize.Text, System.Globalization.NumberStyles.Any, provider, out pduSize))
                                    {
                                        if (pduSize < 0 || pduSize > 1800)
                                        {
                                            ok = false;
                                            errorProvider1.SetError(tbPduSize, "Valid range: 0..1800");
                                        }
                                    }
                                    else
                                    {
                                        ok = false;
                                        errorProvider1.SetError(tbPduSize, "Valid range: 0..1800");
                                    }
                                }

                                if (ok)
                                {
                                    this.Hide();
                                    this.DialogResult = DialogResult.OK;
                                }
                            }
                        }
            }
        } // OkButton_Click

        protected override void Dispose(System.Boolean disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeFields();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeFields()
        {
            System.ComponentModel.IContainer container;
            container = this.components;

            if (container != null)
            {
                container.Dispose();
            }
        }
    }
}
