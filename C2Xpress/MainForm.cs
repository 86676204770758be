/*
 * Main window for editing, checking, saving and generating output from C2 modulation parameters.
 * Getters such as GetDvbC2Settings, GetCurrentC2Settings and GetIqOutputSettings read the controls
 * into TDvbC2Params and TIqOutput snapshots. Most change handlers put the candidate value into a
 * snapshot, pass it to ValidateSettings and then set e.Accepted. m_RefConfig holds the snapshot
 * from the last load, save or reset, and ConfigHasChanged compares a fresh snapshot with it before
 * New, Open, Close, Clear or exit. Generation runs on backgroundWorker1 with settings read on the
 * UI thread, while timer1 shows elapsed time and polls a named semaphore for cancel requests.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using C2Config;
using C2Controls;
using C2Utils;

namespace C2Xpress
{
	public partial class MainForm : Form
	{
		#region Windows Form Designer generated code

		private System.Windows.Forms.GroupBox gbGeneral;

		private System.Windows.Forms.Label label5;

		private System.Windows.Forms.Label label3;

		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.Label label10;

		private System.Windows.Forms.Label label9;

		private System.Windows.Forms.GroupBox gbFrameInfo;

		private System.Windows.Forms.Label label13;

		private System.Windows.Forms.TextBox tbC2Duration;

		private System.Windows.Forms.TextBox tbC2Bitrate;

		private System.Windows.Forms.Label label16;

		private System.Windows.Forms.Label label14;

		private System.Windows.Forms.Label label24;

		private StatusStrip statusStrip1;

		private ToolStripStatusLabel toolStripStatusLabel1;

		private EvdariaComboBox cbL1TiMode;

		private EvdariaComboBox cbGuardItv;

		private EvdariaComboBox cbBandwidth;

		private EvdariaTextBox tbC2Id;

		private EvdariaTextBox tbNwId;

		private EvdariaCheckBox chbResvdTone;

		private MenuStrip menuStrip1;

		private ToolStrip toolStrip1;

		private ToolStripButton tsButtonNew;

		private ToolStripButton tsButtonOpen;

		private ToolStripButton tsButtonSave;

		private ToolStripMenuItem toolStripMenuItem1;

		private ToolStripMenuItem miNew;

		private ToolStripMenuItem miOpen;

		private ToolStripMenuItem tsMenuItemSave;

		private ToolStripMenuItem tsMenuItemSaveAs;

		private ToolStripSeparator toolStripSeparator2;

		private ToolStripMenuItem tsMenuItemGenIq;

		private ToolStripMenuItem helpToolStripMenuItem;

		private ToolStripSeparator toolStripSeparator1;

		private ToolStripMenuItem tsMenuItemAbout;

		private ToolStripButton tsButtonGenerate;

		/// <summary>
		/// Edits the base DSlice list. Its Bandwidth, GuardItv and StartFreq are pushed from the
		/// General group by the change handlers and by LoadFile and LoadDefaults.
		/// </summary>
		private DSliceParams dsliceParams1;

		/// <summary>
		/// Edits the notch list. Like dsliceParams1, it gets Bandwidth, GuardItv and StartFreq from
		/// the General group; CheckNotches limits each notch width.
		/// </summary>
		private NotchParams notchParams1;

		/// <summary>
		/// Its argument is an object array holding the C2 params, the IQ output settings and the
		/// channel model settings, in that order, which backgroundWorker1_DoWork unpacks by index.
		/// </summary>
		private System.ComponentModel.BackgroundWorker backgroundWorker1;

		private ToolStripProgressBar tsProgressBarIq;

		private ToolStripButton tsButtonCancelIq;

		private ToolStripMenuItem tsMenuItemCancelIq;

		private System.Windows.Forms.TextBox tbL1P2bits;

		private System.Windows.Forms.Label label17;

		private FolderBrowserDialog folderBrowserDialog1;

		private System.Windows.Forms.TabControl tabControl1;

		private System.Windows.Forms.TabPage tabPageDSliceConfig;

		private System.Windows.Forms.TabPage tabPageNotchConfig;

		private System.Windows.Forms.TabPage tabPagePapr;

		/// <summary>
		/// Supplies PaprConfig through GetPaprSettings for every snapshot; SetDvbC2Settings writes
		/// it back.
		/// </summary>
		private PaprControl paprControl1;

		private System.Windows.Forms.TabPage tabPageChan1Fading;

		/// <summary>
		/// Sits on the fading tab, which ShowCmTabs removes when passed false. GetChanModSettings
		/// is still read from it for change detection, saving and generation.
		/// </summary>
		private ChModControl chModControl1;

		private System.Windows.Forms.Label label19;

		private ToolStripLabel tlProgress;

		private EvdariaNumUpDown nudStartFreq;

		private System.Windows.Forms.Label lbStartFreq;

		private System.Windows.Forms.Label label23;

		private ToolStripButton tsButtonClear;

		private ToolStripButton tsButtonClose;

		private ToolStripMenuItem tsMenuItemClose;

		private ToolStripMenuItem tsMenuItemClear;

		private System.Windows.Forms.GroupBox gbIqOutput;

		private System.Windows.Forms.Label lblBasename;

		private System.Windows.Forms.Button btBrowse;

		/// <summary>
		/// Holds the IQ output base path. OnBasenameChanged turns it red when GetBasename yields an
		/// empty string, and OnBasenameValidating strips channel suffixes when focus leaves it.
		/// </summary>
		private System.Windows.Forms.TextBox tbBasename;

		private System.Windows.Forms.Label lblNumFr;

		/// <summary>
		/// UpdateOutputSize writes the duration and the expected file size here on two lines, or
		/// clears it when the frame timing is unknown.
		/// </summary>
		private System.Windows.Forms.Label lbOutSize;

		private System.Windows.Forms.Label label32;

		private System.Windows.Forms.Label label34;

		private EvdariaComboBox cbIqFormat;

		private System.Windows.Forms.Label lblIqFormat;

		/// <summary>
		/// OnNumFramesChanged accepts 1 to 1,000,000 and refreshes lbOutSize with the new count.
		/// </summary>
		private EvdariaNumUpDown nudNumFrames;

		private ToolStripLabel tsLabelFile;

		private ToolStripTextBox tsFilename;

		/// <summary>
		/// OnRmsSamplesChanged accepts 1 to 65535.
		/// </summary>
		private EvdariaNumUpDown nudRmsSamples;

		private System.Windows.Forms.Label lblRmsSamples;

		/// <summary>
		/// Its values are PortId objects; OnOutpSelChanged copies their Serial and Port into the
		/// output settings used for validation.
		/// </summary>
		private EvdariaComboBox cbOutpSelect;

		private System.Windows.Forms.Label lblOutpSelect;

		/// <summary>
		/// OnOutpRfLevelChanged accepts only values inside the minimum and maximum it reads back
		/// from this control.
		/// </summary>
		private EvdariaNumUpDown nudOutpRfLevel;

		/// <summary>
		/// Receives the frequency in MHz computed by btParams2Freq_Click, and only when it lies
		/// within this control's range.
		/// </summary>
		private EvdariaNumUpDown nudOutpRfChannel;

		private System.Windows.Forms.Label lbldBm;

		private System.Windows.Forms.Label lblMHz;

		private System.Windows.Forms.Label lblLevel;

		private System.Windows.Forms.Label lblChannel;

		/// <summary>
		/// OnC2BandwidthChanged accepts 0 to 2272; btParams2Freq_Click multiplies the value by dx
		/// to get a carrier offset.
		/// </summary>
		private EvdariaNumUpDown nudC2Bandwidth;

		private System.Windows.Forms.Label label27;

		private System.Windows.Forms.Label lbC2Bandwidth;

		private System.Windows.Forms.TextBox tbNumDataSyms;

		private System.Windows.Forms.TextBox tbNumPreambleSyms;

		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.Label label4;

		private System.Windows.Forms.TextBox tbFftSize;

		private System.Windows.Forms.Label label6;

		private System.Windows.Forms.Button btParams2Freq;

		/// <summary>
		/// Owns timer1 and toolTip1, so ReleaseResources disposes both through it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Each tick calls CheckIqCancelRequest and refreshes tbTotTime once per new second.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Enabled only while there are no L1 update pages; SetDvbC2Settings and
		/// OnCurNumUpdatePagesChanged both apply this rule.
		/// </summary>
		private EvdariaNumUpDown nudL1P2ChangeCtr;
		private System.Windows.Forms.Label lblL1P2ChangeCtr;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tbCenterFreq;
		private EvdariaCheckBox chbAppendFile;
		private EvdariaCheckBox chbNotchTestEnable;
		private System.Windows.Forms.GroupBox gbNotches;
		private System.Windows.Forms.GroupBox gbNotchTest;
		/// <summary>
		/// ProgressChanged makes this label visible when the worker reports errors in its
		/// UserState.
		/// </summary>
		private System.Windows.Forms.Label lblGenerationErrors;
		private System.Windows.Forms.Label lbTestPoints;
		/// <summary>
		/// Comma-separated list read through the TestPoints property, which uses ParseSequence.
		/// </summary>
		private System.Windows.Forms.TextBox tbTestPoints;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// The range is 0 to 64 for guard interval 1/64 and 0 to 32 otherwise; SetDvbC2Settings and
		/// OnGuardItvChanged rebuild it when the guard interval changes.
		/// </summary>
		private EvdariaNumUpDown nudOutFilter;
		private System.Windows.Forms.Label lbOutFilter;
		/// <summary>
		/// Number of L1 update pages, 0 to MaxNumUpdatePages, handled by
		/// OnCurNumUpdatePagesChanged.
		/// </summary>
		private EvdariaNumUpDown nudNumL1ParUpdates;
		private System.Windows.Forms.Label label12;
		/// <summary>
		/// Must be a multiple of dx for the current guard interval; 0 makes btParams2Freq_Click use
		/// C2Bandwidth times dx instead.
		/// </summary>
		private EvdariaNumUpDown nudOutpBandwidth;
		/// <summary>
		/// Must be a multiple of dx for the current guard interval, checked in
		/// OnOutpFreqOffsetChanged.
		/// </summary>
		private EvdariaNumUpDown nudOutpFreqOffset;
		private System.Windows.Forms.Label lblOutpBandwidth;
		private System.Windows.Forms.Label lblOutpFreqOffset;
		private System.Windows.Forms.Label lbFreqOffset;
		/// <summary>
		/// Shows elapsed generation time as hh:mm:ss; visible only for rf generation.
		/// </summary>
		private System.Windows.Forms.TextBox tbTotTime;
		private System.Windows.Forms.Label lbTotTime;
		private EvdariaCheckBox chbEws;
		private EvdariaComboBox cbC2Version;
		private System.Windows.Forms.Label label7;
		private ToolStripStatusLabel toolStripStatusLabel2;

		/// <summary>
		/// Builds the control tree, layout and resource images. Menu items and toolbar buttons
		/// share handlers, for example miNew and tsButtonNew both call OnNewFileClick. The
		/// value-change handlers of the custom controls, such as OnBandwidthChanged, and the
		/// worker's DoWork handler are not attached here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.gbGeneral = new System.Windows.Forms.GroupBox();
			this.chbEws = new C2Controls.EvdariaCheckBox();
			this.nudC2Bandwidth = new C2Controls.EvdariaNumUpDown();
			this.tbCenterFreq = new System.Windows.Forms.TextBox();
			this.tbFftSize = new System.Windows.Forms.TextBox();
			this.chbResvdTone = new C2Controls.EvdariaCheckBox();
			this.tbC2Id = new C2Controls.EvdariaTextBox();
			this.tbNwId = new C2Controls.EvdariaTextBox();
			this.nudNumL1ParUpdates = new C2Controls.EvdariaNumUpDown();
			this.nudL1P2ChangeCtr = new C2Controls.EvdariaNumUpDown();
			this.nudStartFreq = new C2Controls.EvdariaNumUpDown();
			this.cbL1TiMode = new C2Controls.EvdariaComboBox();
			this.cbC2Version = new C2Controls.EvdariaComboBox();
			this.cbGuardItv = new C2Controls.EvdariaComboBox();
			this.cbBandwidth = new C2Controls.EvdariaComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.lbC2Bandwidth = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.lbStartFreq = new System.Windows.Forms.Label();
			this.lblL1P2ChangeCtr = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.gbFrameInfo = new System.Windows.Forms.GroupBox();
			this.tbL1P2bits = new System.Windows.Forms.TextBox();
			this.tbNumPreambleSyms = new System.Windows.Forms.TextBox();
			this.tbNumDataSyms = new System.Windows.Forms.TextBox();
			this.tbC2Duration = new System.Windows.Forms.TextBox();
			this.label24 = new System.Windows.Forms.Label();
			this.tbC2Bitrate = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.miNew = new System.Windows.Forms.ToolStripMenuItem();
			this.miOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.tsMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
			this.tsMenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.tsMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
			this.tsMenuItemClear = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsMenuItemGenIq = new System.Windows.Forms.ToolStripMenuItem();
			this.tsMenuItemCancelIq = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tsMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tsButtonNew = new System.Windows.Forms.ToolStripButton();
			this.tsButtonOpen = new System.Windows.Forms.ToolStripButton();
			this.tsButtonSave = new System.Windows.Forms.ToolStripButton();
			this.tsButtonClose = new System.Windows.Forms.ToolStripButton();
			this.tsButtonClear = new System.Windows.Forms.ToolStripButton();
			this.tsLabelFile = new System.Windows.Forms.ToolStripLabel();
			this.tsFilename = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsButtonGenerate = new System.Windows.Forms.ToolStripButton();
			this.tsButtonCancelIq = new System.Windows.Forms.ToolStripButton();
			this.tsProgressBarIq = new System.Windows.Forms.ToolStripProgressBar();
			this.tlProgress = new System.Windows.Forms.ToolStripLabel();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageDSliceConfig = new System.Windows.Forms.TabPage();
			this.dsliceParams1 = new C2Controls.DSliceParams();
			this.tabPageNotchConfig = new System.Windows.Forms.TabPage();
			this.gbNotchTest = new System.Windows.Forms.GroupBox();
			this.chbNotchTestEnable = new C2Controls.EvdariaCheckBox();
			this.gbNotches = new System.Windows.Forms.GroupBox();
			this.notchParams1 = new C2Controls.NotchParams();
			this.tabPagePapr = new System.Windows.Forms.TabPage();
			this.paprControl1 = new C2Controls.PaprControl();
			this.tabPageChan1Fading = new System.Windows.Forms.TabPage();
			this.chModControl1 = new C2Controls.ChModControl();
			this.gbIqOutput = new System.Windows.Forms.GroupBox();
			this.lbFreqOffset = new System.Windows.Forms.Label();
			this.tbTestPoints = new System.Windows.Forms.TextBox();
			this.chbAppendFile = new C2Controls.EvdariaCheckBox();
			this.btParams2Freq = new System.Windows.Forms.Button();
			this.lbldBm = new System.Windows.Forms.Label();
			this.nudOutFilter = new C2Controls.EvdariaNumUpDown();
			this.nudOutpBandwidth = new C2Controls.EvdariaNumUpDown();
			this.nudOutpFreqOffset = new C2Controls.EvdariaNumUpDown();
			this.nudRmsSamples = new C2Controls.EvdariaNumUpDown();
			this.lblMHz = new System.Windows.Forms.Label();
			this.nudNumFrames = new C2Controls.EvdariaNumUpDown();
			this.lblLevel = new System.Windows.Forms.Label();
			this.lblOutpBandwidth = new System.Windows.Forms.Label();
			this.lbOutFilter = new System.Windows.Forms.Label();
			this.lblOutpFreqOffset = new System.Windows.Forms.Label();
			this.cbOutpSelect = new C2Controls.EvdariaComboBox();
			this.lblChannel = new System.Windows.Forms.Label();
			this.cbIqFormat = new C2Controls.EvdariaComboBox();
			this.lblRmsSamples = new System.Windows.Forms.Label();
			this.lblIqFormat = new System.Windows.Forms.Label();
			this.lblNumFr = new System.Windows.Forms.Label();
			this.lbOutSize = new System.Windows.Forms.Label();
			this.btBrowse = new System.Windows.Forms.Button();
			this.tbBasename = new System.Windows.Forms.TextBox();
			this.lblOutpSelect = new System.Windows.Forms.Label();
			this.lblBasename = new System.Windows.Forms.Label();
			this.nudOutpRfChannel = new C2Controls.EvdariaNumUpDown();
			this.nudOutpRfLevel = new C2Controls.EvdariaNumUpDown();
			this.lbTestPoints = new System.Windows.Forms.Label();
			this.label32 = new System.Windows.Forms.Label();
			this.label34 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.lblGenerationErrors = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tbTotTime = new System.Windows.Forms.TextBox();
			this.lbTotTime = new System.Windows.Forms.Label();
			this.gbGeneral.SuspendLayout();
			this.gbFrameInfo.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPageDSliceConfig.SuspendLayout();
			this.tabPageNotchConfig.SuspendLayout();
			this.gbNotchTest.SuspendLayout();
			this.gbNotches.SuspendLayout();
			this.tabPagePapr.SuspendLayout();
			this.tabPageChan1Fading.SuspendLayout();
			this.gbIqOutput.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbGeneral
			// 
			this.gbGeneral.Controls.Add(this.chbEws);
			this.gbGeneral.Controls.Add(this.nudC2Bandwidth);
			this.gbGeneral.Controls.Add(this.tbCenterFreq);
			this.gbGeneral.Controls.Add(this.tbFftSize);
			this.gbGeneral.Controls.Add(this.chbResvdTone);
			this.gbGeneral.Controls.Add(this.tbC2Id);
			this.gbGeneral.Controls.Add(this.tbNwId);
			this.gbGeneral.Controls.Add(this.nudNumL1ParUpdates);
			this.gbGeneral.Controls.Add(this.nudL1P2ChangeCtr);
			this.gbGeneral.Controls.Add(this.nudStartFreq);
			this.gbGeneral.Controls.Add(this.cbL1TiMode);
			this.gbGeneral.Controls.Add(this.cbC2Version);
			this.gbGeneral.Controls.Add(this.cbGuardItv);
			this.gbGeneral.Controls.Add(this.cbBandwidth);
			this.gbGeneral.Controls.Add(this.label5);
			this.gbGeneral.Controls.Add(this.label6);
			this.gbGeneral.Controls.Add(this.label10);
			this.gbGeneral.Controls.Add(this.label9);
			this.gbGeneral.Controls.Add(this.label7);
			this.gbGeneral.Controls.Add(this.label27);
			this.gbGeneral.Controls.Add(this.label3);
			this.gbGeneral.Controls.Add(this.label11);
			this.gbGeneral.Controls.Add(this.lbC2Bandwidth);
			this.gbGeneral.Controls.Add(this.label12);
			this.gbGeneral.Controls.Add(this.lbStartFreq);
			this.gbGeneral.Controls.Add(this.lblL1P2ChangeCtr);
			this.gbGeneral.Controls.Add(this.label8);
			this.gbGeneral.Controls.Add(this.label1);
			this.gbGeneral.Controls.Add(this.label23);
			this.gbGeneral.Location = new System.Drawing.Point(12, 52);
			this.gbGeneral.Name = "gbGeneral";
			this.gbGeneral.Size = new System.Drawing.Size(508, 148);
			this.gbGeneral.TabIndex = 2;
			this.gbGeneral.TabStop = false;
			this.gbGeneral.Text = "General";
			// 
			// chbEws
			// 
			this.chbEws.Checked = true;
			this.chbEws.LabelText = "Early Warning System";
			this.chbEws.Location = new System.Drawing.Point(230, 99);
			this.chbEws.Name = "chbEws";
			this.chbEws.Size = new System.Drawing.Size(133, 17);
			this.chbEws.TabIndex = 26;
			this.chbEws.ToolTipText = null;
			// 
			// nudC2Bandwidth
			// 
			this.nudC2Bandwidth.Location = new System.Drawing.Point(72, 71);
			this.nudC2Bandwidth.Name = "nudC2Bandwidth";
			this.nudC2Bandwidth.Size = new System.Drawing.Size(72, 20);
			this.nudC2Bandwidth.TabIndex = 3;
			this.nudC2Bandwidth.ToolTipText = null;
			// 
			// tbCenterFreq
			// 
			this.tbCenterFreq.Location = new System.Drawing.Point(72, 123);
			this.tbCenterFreq.Name = "tbCenterFreq";
			this.tbCenterFreq.ReadOnly = true;
			this.tbCenterFreq.Size = new System.Drawing.Size(72, 20);
			this.tbCenterFreq.TabIndex = 9;
			this.tbCenterFreq.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// tbFftSize
			// 
			this.tbFftSize.Location = new System.Drawing.Point(430, 71);
			this.tbFftSize.Name = "tbFftSize";
			this.tbFftSize.ReadOnly = true;
			this.tbFftSize.Size = new System.Drawing.Size(72, 20);
			this.tbFftSize.TabIndex = 23;
			this.tbFftSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// chbResvdTone
			// 
			this.chbResvdTone.Checked = true;
			this.chbResvdTone.LabelText = "Reserved tone";
			this.chbResvdTone.Location = new System.Drawing.Point(230, 73);
			this.chbResvdTone.Name = "chbResvdTone";
			this.chbResvdTone.Size = new System.Drawing.Size(92, 17);
			this.chbResvdTone.TabIndex = 15;
			this.chbResvdTone.ToolTipText = null;
			// 
			// tbC2Id
			// 
			this.tbC2Id.Location = new System.Drawing.Point(430, 45);
			this.tbC2Id.Name = "tbC2Id";
			this.tbC2Id.Size = new System.Drawing.Size(72, 20);
			this.tbC2Id.TabIndex = 21;
			this.tbC2Id.ToolTipText = null;
			// 
			// tbNwId
			// 
			this.tbNwId.Location = new System.Drawing.Point(430, 18);
			this.tbNwId.Name = "tbNwId";
			this.tbNwId.Size = new System.Drawing.Size(72, 20);
			this.tbNwId.TabIndex = 19;
			this.tbNwId.ToolTipText = null;
			// 
			// nudNumL1ParUpdates
			// 
			this.nudNumL1ParUpdates.Location = new System.Drawing.Point(456, 96);
			this.nudNumL1ParUpdates.Name = "nudNumL1ParUpdates";
			this.nudNumL1ParUpdates.Size = new System.Drawing.Size(46, 20);
			this.nudNumL1ParUpdates.TabIndex = 25;
			this.nudNumL1ParUpdates.ToolTipText = null;
			// 
			// nudL1P2ChangeCtr
			// 
			this.nudL1P2ChangeCtr.Location = new System.Drawing.Point(291, 124);
			this.nudL1P2ChangeCtr.Name = "nudL1P2ChangeCtr";
			this.nudL1P2ChangeCtr.Size = new System.Drawing.Size(72, 20);
			this.nudL1P2ChangeCtr.TabIndex = 17;
			this.nudL1P2ChangeCtr.ToolTipText = null;
			// 
			// nudStartFreq
			// 
			this.nudStartFreq.Location = new System.Drawing.Point(72, 97);
			this.nudStartFreq.Name = "nudStartFreq";
			this.nudStartFreq.Size = new System.Drawing.Size(72, 20);
			this.nudStartFreq.TabIndex = 6;
			this.nudStartFreq.ToolTipText = null;
			// 
			// cbL1TiMode
			// 
			this.cbL1TiMode.Location = new System.Drawing.Point(291, 45);
			this.cbL1TiMode.Name = "cbL1TiMode";
			this.cbL1TiMode.Size = new System.Drawing.Size(72, 21);
			this.cbL1TiMode.TabIndex = 14;
			this.cbL1TiMode.ToolTipText = null;
			// 
			// cbC2Version
			// 
			this.cbC2Version.Location = new System.Drawing.Point(72, 45);
			this.cbC2Version.Name = "cbC2Version";
			this.cbC2Version.Size = new System.Drawing.Size(72, 21);
			this.cbC2Version.TabIndex = 12;
			this.cbC2Version.ToolTipText = null;
			// 
			// cbGuardItv
			// 
			this.cbGuardItv.Location = new System.Drawing.Point(291, 18);
			this.cbGuardItv.Name = "cbGuardItv";
			this.cbGuardItv.Size = new System.Drawing.Size(72, 21);
			this.cbGuardItv.TabIndex = 12;
			this.cbGuardItv.ToolTipText = null;
			// 
			// cbBandwidth
			// 
			this.cbBandwidth.Location = new System.Drawing.Point(72, 18);
			this.cbBandwidth.Name = "cbBandwidth";
			this.cbBandwidth.Size = new System.Drawing.Size(72, 21);
			this.cbBandwidth.TabIndex = 1;
			this.cbBandwidth.ToolTipText = null;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(227, 49);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(64, 13);
			this.label5.TabIndex = 13;
			this.label5.Text = "L1 TI mode:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(380, 75);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(50, 13);
			this.label6.TabIndex = 22;
			this.label6.Text = "FFT size:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(393, 49);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(37, 13);
			this.label10.TabIndex = 20;
			this.label10.Text = "C2 ID:";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(387, 22);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(43, 13);
			this.label9.TabIndex = 18;
			this.label9.Text = "NW ID:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(27, 49);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(45, 13);
			this.label7.TabIndex = 11;
			this.label7.Text = "Version:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label27
			// 
			this.label27.AutoSize = true;
			this.label27.Location = new System.Drawing.Point(10, 75);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(62, 13);
			this.label27.TabIndex = 2;
			this.label27.Text = "C2_Bandw:";
			this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(238, 22);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(53, 13);
			this.label3.TabIndex = 11;
			this.label3.Text = "Guard itv:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(143, 125);
			this.label11.Name = "label11";
			this.label11.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.label11.Size = new System.Drawing.Size(34, 17);
			this.label11.TabIndex = 10;
			this.label11.Text = "MHz";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbC2Bandwidth
			// 
			this.lbC2Bandwidth.Location = new System.Drawing.Point(143, 75);
			this.lbC2Bandwidth.Name = "lbC2Bandwidth";
			this.lbC2Bandwidth.Size = new System.Drawing.Size(70, 13);
			this.lbC2Bandwidth.TabIndex = 4;
			this.lbC2Bandwidth.Text = "888.88 MHz";
			this.lbC2Bandwidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(387, 100);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(70, 13);
			this.label12.TabIndex = 24;
			this.label12.Text = "#L1 updates:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lbStartFreq
			// 
			this.lbStartFreq.Location = new System.Drawing.Point(143, 99);
			this.lbStartFreq.Name = "lbStartFreq";
			this.lbStartFreq.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbStartFreq.Size = new System.Drawing.Size(70, 17);
			this.lbStartFreq.TabIndex = 7;
			this.lbStartFreq.Text = "888.88 MHz";
			this.lbStartFreq.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblL1P2ChangeCtr
			// 
			this.lblL1P2ChangeCtr.AutoSize = true;
			this.lblL1P2ChangeCtr.Location = new System.Drawing.Point(202, 128);
			this.lblL1P2ChangeCtr.Name = "lblL1P2ChangeCtr";
			this.lblL1P2ChangeCtr.Size = new System.Drawing.Size(89, 13);
			this.lblL1P2ChangeCtr.TabIndex = 16;
			this.lblL1P2ChangeCtr.Text = "L1P2 change ctr:";
			this.lblL1P2ChangeCtr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(10, 127);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(62, 13);
			this.label8.TabIndex = 8;
			this.label8.Text = "Center freq:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Bandwidth:";
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(19, 101);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(53, 13);
			this.label23.TabIndex = 5;
			this.label23.Text = "Start freq:";
			this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// gbFrameInfo
			// 
			this.gbFrameInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.gbFrameInfo.Controls.Add(this.tbL1P2bits);
			this.gbFrameInfo.Controls.Add(this.tbNumPreambleSyms);
			this.gbFrameInfo.Controls.Add(this.tbNumDataSyms);
			this.gbFrameInfo.Controls.Add(this.tbC2Duration);
			this.gbFrameInfo.Controls.Add(this.label24);
			this.gbFrameInfo.Controls.Add(this.tbC2Bitrate);
			this.gbFrameInfo.Controls.Add(this.label2);
			this.gbFrameInfo.Controls.Add(this.label13);
			this.gbFrameInfo.Controls.Add(this.label17);
			this.gbFrameInfo.Controls.Add(this.label4);
			this.gbFrameInfo.Controls.Add(this.label19);
			this.gbFrameInfo.Controls.Add(this.label16);
			this.gbFrameInfo.Controls.Add(this.label14);
			this.gbFrameInfo.Location = new System.Drawing.Point(526, 52);
			this.gbFrameInfo.Name = "gbFrameInfo";
			this.gbFrameInfo.Size = new System.Drawing.Size(321, 148);
			this.gbFrameInfo.TabIndex = 3;
			this.gbFrameInfo.TabStop = false;
			this.gbFrameInfo.Text = "Frame";
			// 
			// tbL1P2bits
			// 
			this.tbL1P2bits.Location = new System.Drawing.Point(93, 71);
			this.tbL1P2bits.Name = "tbL1P2bits";
			this.tbL1P2bits.ReadOnly = true;
			this.tbL1P2bits.Size = new System.Drawing.Size(64, 20);
			this.tbL1P2bits.TabIndex = 5;
			this.tbL1P2bits.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// tbNumPreambleSyms
			// 
			this.tbNumPreambleSyms.Location = new System.Drawing.Point(93, 45);
			this.tbNumPreambleSyms.Name = "tbNumPreambleSyms";
			this.tbNumPreambleSyms.ReadOnly = true;
			this.tbNumPreambleSyms.Size = new System.Drawing.Size(64, 20);
			this.tbNumPreambleSyms.TabIndex = 3;
			this.tbNumPreambleSyms.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// tbNumDataSyms
			// 
			this.tbNumDataSyms.Location = new System.Drawing.Point(93, 18);
			this.tbNumDataSyms.Name = "tbNumDataSyms";
			this.tbNumDataSyms.ReadOnly = true;
			this.tbNumDataSyms.Size = new System.Drawing.Size(64, 20);
			this.tbNumDataSyms.TabIndex = 1;
			this.tbNumDataSyms.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// tbC2Duration
			// 
			this.tbC2Duration.Location = new System.Drawing.Point(225, 18);
			this.tbC2Duration.Name = "tbC2Duration";
			this.tbC2Duration.ReadOnly = true;
			this.tbC2Duration.Size = new System.Drawing.Size(67, 20);
			this.tbC2Duration.TabIndex = 7;
			this.tbC2Duration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(417, 288);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(66, 26);
			this.label24.TabIndex = 3;
			this.label24.Text = "#Frames per\r\nsuperframe";
			this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbC2Bitrate
			// 
			this.tbC2Bitrate.Location = new System.Drawing.Point(225, 45);
			this.tbC2Bitrate.Name = "tbC2Bitrate";
			this.tbC2Bitrate.ReadOnly = true;
			this.tbC2Bitrate.Size = new System.Drawing.Size(67, 20);
			this.tbC2Bitrate.TabIndex = 10;
			this.tbC2Bitrate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(87, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "#Preamble syms:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(27, 22);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(66, 13);
			this.label13.TabIndex = 0;
			this.label13.Text = "#Data syms:";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(18, 75);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(75, 13);
			this.label17.TabIndex = 4;
			this.label17.Text = "#L1 part2 bits:";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(295, 49);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(24, 13);
			this.label4.TabIndex = 11;
			this.label4.Text = "bps";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(295, 22);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(20, 13);
			this.label19.TabIndex = 8;
			this.label19.Text = "ms";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(175, 22);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(50, 13);
			this.label16.TabIndex = 6;
			this.label16.Text = "Duration:";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(185, 49);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(40, 13);
			this.label14.TabIndex = 9;
			this.label14.Text = "Bitrate:";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabel2,
			this.toolStripStatusLabel1});
			this.statusStrip1.Location = new System.Drawing.Point(0, 692);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(1272, 22);
			this.statusStrip1.TabIndex = 6;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel2
			// 
			this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
			this.toolStripStatusLabel2.Size = new System.Drawing.Size(42, 17);
			this.toolStripStatusLabel2.Text = "Status:";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
			this.toolStripStatusLabel1.Text = "Parameter set is valid";
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItem1,
			this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(1272, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miNew,
			this.miOpen,
			this.tsMenuItemSave,
			this.tsMenuItemSaveAs,
			this.tsMenuItemClose,
			this.tsMenuItemClear,
			this.toolStripSeparator2,
			this.tsMenuItemGenIq,
			this.tsMenuItemCancelIq});
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(37, 20);
			this.toolStripMenuItem1.Text = "File";
			// 
			// miNew
			// 
			this.miNew.Image = ((System.Drawing.Image)(resources.GetObject("miNew.Image")));
			this.miNew.Name = "miNew";
			this.miNew.Size = new System.Drawing.Size(170, 22);
			this.miNew.Text = "New";
			this.miNew.Click += new System.EventHandler(this.OnNewFileClick);
			// 
			// miOpen
			// 
			this.miOpen.Image = ((System.Drawing.Image)(resources.GetObject("miOpen.Image")));
			this.miOpen.Name = "miOpen";
			this.miOpen.Size = new System.Drawing.Size(170, 22);
			this.miOpen.Text = "Open ...";
			this.miOpen.Click += new System.EventHandler(this.OnOpenFileClick);
			// 
			// tsMenuItemSave
			// 
			this.tsMenuItemSave.Image = ((System.Drawing.Image)(resources.GetObject("tsMenuItemSave.Image")));
			this.tsMenuItemSave.Name = "tsMenuItemSave";
			this.tsMenuItemSave.Size = new System.Drawing.Size(170, 22);
			this.tsMenuItemSave.Text = "Save";
			this.tsMenuItemSave.Click += new System.EventHandler(this.OnSaveFileClick);
			// 
			// tsMenuItemSaveAs
			// 
			this.tsMenuItemSaveAs.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.tsMenuItemSaveAs.Name = "tsMenuItemSaveAs";
			this.tsMenuItemSaveAs.Size = new System.Drawing.Size(170, 22);
			this.tsMenuItemSaveAs.Text = "Save As ...";
			this.tsMenuItemSaveAs.Click += new System.EventHandler(this.OnSaveFileAsClick);
			// 
			// tsMenuItemClose
			// 
			this.tsMenuItemClose.Image = ((System.Drawing.Image)(resources.GetObject("tsMenuItemClose.Image")));
			this.tsMenuItemClose.Name = "tsMenuItemClose";
			this.tsMenuItemClose.Size = new System.Drawing.Size(170, 22);
			this.tsMenuItemClose.Text = "Close";
			this.tsMenuItemClose.Click += new System.EventHandler(this.OnCloseFileClick);
			// 
			// tsMenuItemClear
			// 
			this.tsMenuItemClear.Image = ((System.Drawing.Image)(resources.GetObject("tsMenuItemClear.Image")));
			this.tsMenuItemClear.Name = "tsMenuItemClear";
			this.tsMenuItemClear.Size = new System.Drawing.Size(170, 22);
			this.tsMenuItemClear.Text = "Clear";
			this.tsMenuItemClear.Click += new System.EventHandler(this.OnClearFileClick);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(167, 6);
			// 
			// tsMenuItemGenIq
			// 
			this.tsMenuItemGenIq.Image = ((System.Drawing.Image)(resources.GetObject("tsMenuItemGenIq.Image")));
			this.tsMenuItemGenIq.Name = "tsMenuItemGenIq";
			this.tsMenuItemGenIq.Size = new System.Drawing.Size(170, 22);
			this.tsMenuItemGenIq.Text = "Generate output";
			this.tsMenuItemGenIq.Click += new System.EventHandler(this.OnIqGenerateClick);
			// 
			// tsMenuItemCancelIq
			// 
			this.tsMenuItemCancelIq.Image = ((System.Drawing.Image)(resources.GetObject("tsMenuItemCancelIq.Image")));
			this.tsMenuItemCancelIq.Name = "tsMenuItemCancelIq";
			this.tsMenuItemCancelIq.Size = new System.Drawing.Size(170, 22);
			this.tsMenuItemCancelIq.Text = "Cancel generation";
			this.tsMenuItemCancelIq.Click += new System.EventHandler(this.OnIqCancelClick);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsMenuItemAbout});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "Help";
			// 
			// tsMenuItemAbout
			// 
			this.tsMenuItemAbout.Name = "tsMenuItemAbout";
			this.tsMenuItemAbout.Size = new System.Drawing.Size(107, 22);
			this.tsMenuItemAbout.Text = "About";
			this.tsMenuItemAbout.Click += new System.EventHandler(this.OnShowAboutInfo);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsButtonNew,
			this.tsButtonOpen,
			this.tsButtonSave,
			this.tsButtonClose,
			this.tsButtonClear,
			this.tsLabelFile,
			this.tsFilename,
			this.toolStripSeparator1,
			this.tsButtonGenerate,
			this.tsButtonCancelIq,
			this.tsProgressBarIq,
			this.tlProgress});
			this.toolStrip1.Location = new System.Drawing.Point(0, 24);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(1272, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tsButtonNew
			// 
			this.tsButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonNew.Image")));
			this.tsButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsButtonNew.Name = "tsButtonNew";
			this.tsButtonNew.Size = new System.Drawing.Size(23, 22);
			this.tsButtonNew.Text = "New";
			this.tsButtonNew.Click += new System.EventHandler(this.OnNewFileClick);
			// 
			// tsButtonOpen
			// 
			this.tsButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsButtonOpen.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonOpen.Image")));
			this.tsButtonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsButtonOpen.Name = "tsButtonOpen";
			this.tsButtonOpen.Size = new System.Drawing.Size(23, 22);
			this.tsButtonOpen.Text = "Open";
			this.tsButtonOpen.Click += new System.EventHandler(this.OnOpenFileClick);
			// 
			// tsButtonSave
			// 
			this.tsButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonSave.Image")));
			this.tsButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsButtonSave.Name = "tsButtonSave";
			this.tsButtonSave.Size = new System.Drawing.Size(23, 22);
			this.tsButtonSave.Text = "Save";
			this.tsButtonSave.Click += new System.EventHandler(this.OnSaveFileClick);
			// 
			// tsButtonClose
			// 
			this.tsButtonClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsButtonClose.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonClose.Image")));
			this.tsButtonClose.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsButtonClose.Name = "tsButtonClose";
			this.tsButtonClose.Size = new System.Drawing.Size(23, 22);
			this.tsButtonClose.Text = "Close";
			this.tsButtonClose.Click += new System.EventHandler(this.OnCloseFileClick);
			// 
			// tsButtonClear
			// 
			this.tsButtonClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsButtonClear.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonClear.Image")));
			this.tsButtonClear.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsButtonClear.Name = "tsButtonClear";
			this.tsButtonClear.Size = new System.Drawing.Size(23, 22);
			this.tsButtonClear.Text = "Clear";
			this.tsButtonClear.Click += new System.EventHandler(this.OnClearFileClick);
			// 
			// tsLabelFile
			// 
			this.tsLabelFile.Name = "tsLabelFile";
			this.tsLabelFile.Size = new System.Drawing.Size(28, 22);
			this.tsLabelFile.Text = "File:";
			// 
			// tsFilename
			// 
			this.tsFilename.Name = "tsFilename";
			this.tsFilename.ReadOnly = true;
			this.tsFilename.Size = new System.Drawing.Size(250, 25);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tsButtonGenerate
			// 
			this.tsButtonGenerate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsButtonGenerate.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonGenerate.Image")));
			this.tsButtonGenerate.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsButtonGenerate.Name = "tsButtonGenerate";
			this.tsButtonGenerate.Size = new System.Drawing.Size(23, 22);
			this.tsButtonGenerate.Text = "toolStripButton4";
			this.tsButtonGenerate.ToolTipText = "Generate output";
			this.tsButtonGenerate.Click += new System.EventHandler(this.OnIqGenerateClick);
			// 
			// tsButtonCancelIq
			// 
			this.tsButtonCancelIq.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsButtonCancelIq.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonCancelIq.Image")));
			this.tsButtonCancelIq.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsButtonCancelIq.Name = "tsButtonCancelIq";
			this.tsButtonCancelIq.Size = new System.Drawing.Size(23, 22);
			this.tsButtonCancelIq.Text = "toolStripButton2";
			this.tsButtonCancelIq.ToolTipText = "Cancel generation";
			this.tsButtonCancelIq.Click += new System.EventHandler(this.OnIqCancelClick);
			// 
			// tsProgressBarIq
			// 
			this.tsProgressBarIq.AutoSize = false;
			this.tsProgressBarIq.Name = "tsProgressBarIq";
			this.tsProgressBarIq.Size = new System.Drawing.Size(200, 16);
			this.tsProgressBarIq.Step = 1;
			this.tsProgressBarIq.Value = 50;
			// 
			// tlProgress
			// 
			this.tlProgress.Name = "tlProgress";
			this.tlProgress.Size = new System.Drawing.Size(0, 22);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPageDSliceConfig);
			this.tabControl1.Controls.Add(this.tabPageNotchConfig);
			this.tabControl1.Controls.Add(this.tabPagePapr);
			this.tabControl1.Controls.Add(this.tabPageChan1Fading);
			this.tabControl1.Location = new System.Drawing.Point(0, 206);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(1268, 483);
			this.tabControl1.TabIndex = 7;
			// 
			// tabPageDSliceConfig
			// 
			this.tabPageDSliceConfig.Controls.Add(this.dsliceParams1);
			this.tabPageDSliceConfig.Location = new System.Drawing.Point(4, 22);
			this.tabPageDSliceConfig.Name = "tabPageDSliceConfig";
			this.tabPageDSliceConfig.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageDSliceConfig.Size = new System.Drawing.Size(1260, 457);
			this.tabPageDSliceConfig.TabIndex = 0;
			this.tabPageDSliceConfig.Text = "DSlice Params";
			this.tabPageDSliceConfig.UseVisualStyleBackColor = true;
			// 
			// dsliceParams1
			// 
			this.dsliceParams1.Bandwidth = C2Config.tBandwidth.bw_8;
			this.dsliceParams1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dsliceParams1.EnableControls = null;
			this.dsliceParams1.GuardItv = C2Config.tGuardItv.gi_1_128;
			this.dsliceParams1.Location = new System.Drawing.Point(3, 3);
			this.dsliceParams1.Name = "dsliceParams1";
			this.dsliceParams1.Size = new System.Drawing.Size(1254, 451);
			this.dsliceParams1.StartFreq = 0;
			this.dsliceParams1.TabIndex = 0;
			// 
			// tabPageNotchConfig
			// 
			this.tabPageNotchConfig.Controls.Add(this.gbNotchTest);
			this.tabPageNotchConfig.Controls.Add(this.gbNotches);
			this.tabPageNotchConfig.Location = new System.Drawing.Point(4, 22);
			this.tabPageNotchConfig.Name = "tabPageNotchConfig";
			this.tabPageNotchConfig.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageNotchConfig.Size = new System.Drawing.Size(1260, 457);
			this.tabPageNotchConfig.TabIndex = 0;
			this.tabPageNotchConfig.Text = "Notch Params";
			this.tabPageNotchConfig.UseVisualStyleBackColor = true;
			// 
			// gbNotchTest
			// 
			this.gbNotchTest.Controls.Add(this.chbNotchTestEnable);
			this.gbNotchTest.Location = new System.Drawing.Point(3, 6);
			this.gbNotchTest.Name = "gbNotchTest";
			this.gbNotchTest.Size = new System.Drawing.Size(1255, 42);
			this.gbNotchTest.TabIndex = 18;
			this.gbNotchTest.TabStop = false;
			this.gbNotchTest.Text = "Notch Test";
			// 
			// chbNotchTestEnable
			// 
			this.chbNotchTestEnable.Checked = true;
			this.chbNotchTestEnable.LabelText = "Notch test";
			this.chbNotchTestEnable.Location = new System.Drawing.Point(3, 19);
			this.chbNotchTestEnable.Name = "chbNotchTestEnable";
			this.chbNotchTestEnable.Size = new System.Drawing.Size(70, 17);
			this.chbNotchTestEnable.TabIndex = 16;
			this.chbNotchTestEnable.ToolTipText = null;
			// 
			// gbNotches
			// 
			this.gbNotches.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.gbNotches.Controls.Add(this.notchParams1);
			this.gbNotches.Location = new System.Drawing.Point(3, 48);
			this.gbNotches.Name = "gbNotches";
			this.gbNotches.Size = new System.Drawing.Size(1255, 431);
			this.gbNotches.TabIndex = 17;
			this.gbNotches.TabStop = false;
			this.gbNotches.Text = "Notches";
			// 
			// notchParams1
			// 
			this.notchParams1.Bandwidth = C2Config.tBandwidth.bw_8;
			this.notchParams1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.notchParams1.EnableControls = null;
			this.notchParams1.GuardItv = C2Config.tGuardItv.gi_1_128;
			this.notchParams1.Location = new System.Drawing.Point(3, 16);
			this.notchParams1.Name = "notchParams1";
			this.notchParams1.Size = new System.Drawing.Size(1249, 412);
			this.notchParams1.StartFreq = 0;
			this.notchParams1.TabIndex = 0;
			// 
			// tabPagePapr
			// 
			this.tabPagePapr.Controls.Add(this.paprControl1);
			this.tabPagePapr.Location = new System.Drawing.Point(4, 22);
			this.tabPagePapr.Name = "tabPagePapr";
			this.tabPagePapr.Size = new System.Drawing.Size(1260, 457);
			this.tabPagePapr.TabIndex = 3;
			this.tabPagePapr.Text = "PAPR Params";
			this.tabPagePapr.UseVisualStyleBackColor = true;
			// 
			// paprControl1
			// 
			this.paprControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.paprControl1.Location = new System.Drawing.Point(3, 3);
			this.paprControl1.Name = "paprControl1";
			this.paprControl1.Size = new System.Drawing.Size(1258, 370);
			this.paprControl1.TabIndex = 0;
			// 
			// tabPageChan1Fading
			// 
			this.tabPageChan1Fading.Controls.Add(this.chModControl1);
			this.tabPageChan1Fading.Location = new System.Drawing.Point(4, 22);
			this.tabPageChan1Fading.Name = "tabPageChan1Fading";
			this.tabPageChan1Fading.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageChan1Fading.Size = new System.Drawing.Size(1260, 457);
			this.tabPageChan1Fading.TabIndex = 1;
			this.tabPageChan1Fading.Text = "Tx1 Fading";
			this.tabPageChan1Fading.UseVisualStyleBackColor = true;
			// 
			// chModControl1
			// 
			this.chModControl1.Bandwidth = 0;
			this.chModControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chModControl1.Location = new System.Drawing.Point(3, 3);
			this.chModControl1.Name = "chModControl1";
			this.chModControl1.RfFreq = ((long)(0));
			this.chModControl1.SampRate = 0;
			this.chModControl1.Size = new System.Drawing.Size(1254, 451);
			this.chModControl1.TabIndex = 0;
			// 
			// gbIqOutput
			// 
			this.gbIqOutput.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.gbIqOutput.Controls.Add(this.lbFreqOffset);
			this.gbIqOutput.Controls.Add(this.tbTestPoints);
			this.gbIqOutput.Controls.Add(this.chbAppendFile);
			this.gbIqOutput.Controls.Add(this.btParams2Freq);
			this.gbIqOutput.Controls.Add(this.lbldBm);
			this.gbIqOutput.Controls.Add(this.nudOutFilter);
			this.gbIqOutput.Controls.Add(this.nudOutpBandwidth);
			this.gbIqOutput.Controls.Add(this.nudOutpFreqOffset);
			this.gbIqOutput.Controls.Add(this.nudRmsSamples);
			this.gbIqOutput.Controls.Add(this.lblMHz);
			this.gbIqOutput.Controls.Add(this.nudNumFrames);
			this.gbIqOutput.Controls.Add(this.lblLevel);
			this.gbIqOutput.Controls.Add(this.lblOutpBandwidth);
			this.gbIqOutput.Controls.Add(this.lbOutFilter);
			this.gbIqOutput.Controls.Add(this.lblOutpFreqOffset);
			this.gbIqOutput.Controls.Add(this.cbOutpSelect);
			this.gbIqOutput.Controls.Add(this.lblChannel);
			this.gbIqOutput.Controls.Add(this.cbIqFormat);
			this.gbIqOutput.Controls.Add(this.lblRmsSamples);
			this.gbIqOutput.Controls.Add(this.lblIqFormat);
			this.gbIqOutput.Controls.Add(this.lblNumFr);
			this.gbIqOutput.Controls.Add(this.lbOutSize);
			this.gbIqOutput.Controls.Add(this.btBrowse);
			this.gbIqOutput.Controls.Add(this.tbBasename);
			this.gbIqOutput.Controls.Add(this.lblOutpSelect);
			this.gbIqOutput.Controls.Add(this.lblBasename);
			this.gbIqOutput.Controls.Add(this.nudOutpRfChannel);
			this.gbIqOutput.Controls.Add(this.nudOutpRfLevel);
			this.gbIqOutput.Controls.Add(this.lbTestPoints);
			this.gbIqOutput.Location = new System.Drawing.Point(853, 52);
			this.gbIqOutput.Name = "gbIqOutput";
			this.gbIqOutput.Size = new System.Drawing.Size(415, 148);
			this.gbIqOutput.TabIndex = 6;
			this.gbIqOutput.TabStop = false;
			this.gbIqOutput.Text = "Output";
			// 
			// lbFreqOffset
			// 
			this.lbFreqOffset.Location = new System.Drawing.Point(161, 74);
			this.lbFreqOffset.Name = "lbFreqOffset";
			this.lbFreqOffset.Size = new System.Drawing.Size(70, 13);
			this.lbFreqOffset.TabIndex = 14;
			this.lbFreqOffset.Text = "888.88 MHz";
			this.lbFreqOffset.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbTestPoints
			// 
			this.tbTestPoints.Location = new System.Drawing.Point(214, 96);
			this.tbTestPoints.Name = "tbTestPoints";
			this.tbTestPoints.Size = new System.Drawing.Size(193, 20);
			this.tbTestPoints.TabIndex = 22;
			this.tbTestPoints.TextChanged += new System.EventHandler(this.OnTestPointsChanged);
			// 
			// chbAppendFile
			// 
			this.chbAppendFile.Checked = true;
			this.chbAppendFile.LabelText = "Append";
			this.chbAppendFile.Location = new System.Drawing.Point(349, 49);
			this.chbAppendFile.Name = "chbAppendFile";
			this.chbAppendFile.Size = new System.Drawing.Size(63, 17);
			this.chbAppendFile.TabIndex = 10;
			this.chbAppendFile.ToolTipText = null;
			// 
			// btParams2Freq
			// 
			this.btParams2Freq.Location = new System.Drawing.Point(193, 96);
			this.btParams2Freq.Name = "btParams2Freq";
			this.btParams2Freq.Size = new System.Drawing.Size(75, 21);
			this.btParams2Freq.TabIndex = 21;
			this.btParams2Freq.Text = "From params";
			this.btParams2Freq.UseVisualStyleBackColor = true;
			this.btParams2Freq.Click += new System.EventHandler(this.btParams2Freq_Click);
			// 
			// lbldBm
			// 
			this.lbldBm.AutoSize = true;
			this.lbldBm.Location = new System.Drawing.Point(383, 100);
			this.lbldBm.Name = "lbldBm";
			this.lbldBm.Size = new System.Drawing.Size(28, 13);
			this.lbldBm.TabIndex = 25;
			this.lbldBm.Text = "dBm";
			// 
			// nudOutFilter
			// 
			this.nudOutFilter.Location = new System.Drawing.Point(66, 122);
			this.nudOutFilter.Name = "nudOutFilter";
			this.nudOutFilter.Size = new System.Drawing.Size(95, 20);
			this.nudOutFilter.TabIndex = 27;
			this.nudOutFilter.ToolTipText = null;
			// 
			// nudOutpBandwidth
			// 
			this.nudOutpBandwidth.Location = new System.Drawing.Point(320, 71);
			this.nudOutpBandwidth.Name = "nudOutpBandwidth";
			this.nudOutpBandwidth.Size = new System.Drawing.Size(63, 20);
			this.nudOutpBandwidth.TabIndex = 16;
			this.nudOutpBandwidth.ToolTipText = null;
			// 
			// nudOutpFreqOffset
			// 
			this.nudOutpFreqOffset.Location = new System.Drawing.Point(66, 71);
			this.nudOutpFreqOffset.Name = "nudOutpFreqOffset";
			this.nudOutpFreqOffset.Size = new System.Drawing.Size(95, 20);
			this.nudOutpFreqOffset.TabIndex = 13;
			this.nudOutpFreqOffset.ToolTipText = null;
			// 
			// nudRmsSamples
			// 
			this.nudRmsSamples.Location = new System.Drawing.Point(66, 96);
			this.nudRmsSamples.Name = "nudRmsSamples";
			this.nudRmsSamples.Size = new System.Drawing.Size(95, 20);
			this.nudRmsSamples.TabIndex = 18;
			this.nudRmsSamples.ToolTipText = null;
			// 
			// lblMHz
			// 
			this.lblMHz.AutoSize = true;
			this.lblMHz.Location = new System.Drawing.Point(161, 100);
			this.lblMHz.Name = "lblMHz";
			this.lblMHz.Size = new System.Drawing.Size(29, 13);
			this.lblMHz.TabIndex = 19;
			this.lblMHz.Text = "MHz";
			// 
			// nudNumFrames
			// 
			this.nudNumFrames.Location = new System.Drawing.Point(216, 45);
			this.nudNumFrames.Name = "nudNumFrames";
			this.nudNumFrames.Size = new System.Drawing.Size(63, 20);
			this.nudNumFrames.TabIndex = 8;
			this.nudNumFrames.ToolTipText = null;
			// 
			// lblLevel
			// 
			this.lblLevel.AutoSize = true;
			this.lblLevel.Location = new System.Drawing.Point(284, 100);
			this.lblLevel.Name = "lblLevel";
			this.lblLevel.Size = new System.Drawing.Size(36, 13);
			this.lblLevel.TabIndex = 23;
			this.lblLevel.Text = "Level:";
			// 
			// lblOutpBandwidth
			// 
			this.lblOutpBandwidth.AutoSize = true;
			this.lblOutpBandwidth.Location = new System.Drawing.Point(252, 75);
			this.lblOutpBandwidth.Name = "lblOutpBandwidth";
			this.lblOutpBandwidth.Size = new System.Drawing.Size(68, 13);
			this.lblOutpBandwidth.TabIndex = 15;
			this.lblOutpBandwidth.Text = "Outp bandw:";
			// 
			// lbOutFilter
			// 
			this.lbOutFilter.AutoSize = true;
			this.lbOutFilter.Location = new System.Drawing.Point(16, 126);
			this.lbOutFilter.Name = "lbOutFilter";
			this.lbOutFilter.Size = new System.Drawing.Size(49, 13);
			this.lbOutFilter.TabIndex = 26;
			this.lbOutFilter.Text = "Filter len:";
			// 
			// lblOutpFreqOffset
			// 
			this.lblOutpFreqOffset.AutoSize = true;
			this.lblOutpFreqOffset.Location = new System.Drawing.Point(3, 75);
			this.lblOutpFreqOffset.Name = "lblOutpFreqOffset";
			this.lblOutpFreqOffset.Size = new System.Drawing.Size(63, 13);
			this.lblOutpFreqOffset.TabIndex = 11;
			this.lblOutpFreqOffset.Text = "Freq. offset:";
			// 
			// cbOutpSelect
			// 
			this.cbOutpSelect.Location = new System.Drawing.Point(66, 18);
			this.cbOutpSelect.Name = "cbOutpSelect";
			this.cbOutpSelect.Size = new System.Drawing.Size(215, 21);
			this.cbOutpSelect.TabIndex = 3;
			this.cbOutpSelect.ToolTipText = null;
			// 
			// lblChannel
			// 
			this.lblChannel.AutoSize = true;
			this.lblChannel.Location = new System.Drawing.Point(16, 100);
			this.lblChannel.Name = "lblChannel";
			this.lblChannel.Size = new System.Drawing.Size(49, 13);
			this.lblChannel.TabIndex = 17;
			this.lblChannel.Text = "Channel:";
			// 
			// cbIqFormat
			// 
			this.cbIqFormat.Location = new System.Drawing.Point(66, 45);
			this.cbIqFormat.Name = "cbIqFormat";
			this.cbIqFormat.Size = new System.Drawing.Size(95, 21);
			this.cbIqFormat.TabIndex = 6;
			this.cbIqFormat.ToolTipText = null;
			// 
			// lblRmsSamples
			// 
			this.lblRmsSamples.AutoSize = true;
			this.lblRmsSamples.Location = new System.Drawing.Point(17, 100);
			this.lblRmsSamples.Name = "lblRmsSamples";
			this.lblRmsSamples.Size = new System.Drawing.Size(34, 13);
			this.lblRmsSamples.TabIndex = 12;
			this.lblRmsSamples.Text = "RMS:";
			// 
			// lblIqFormat
			// 
			this.lblIqFormat.AutoSize = true;
			this.lblIqFormat.Location = new System.Drawing.Point(24, 49);
			this.lblIqFormat.Name = "lblIqFormat";
			this.lblIqFormat.Size = new System.Drawing.Size(42, 13);
			this.lblIqFormat.TabIndex = 5;
			this.lblIqFormat.Text = "Format:";
			// 
			// lblNumFr
			// 
			this.lblNumFr.AutoSize = true;
			this.lblNumFr.Location = new System.Drawing.Point(165, 49);
			this.lblNumFr.Name = "lblNumFr";
			this.lblNumFr.Size = new System.Drawing.Size(51, 13);
			this.lblNumFr.TabIndex = 7;
			this.lblNumFr.Text = "#Frames:";
			// 
			// lbOutSize
			// 
			this.lbOutSize.AutoSize = true;
			this.lbOutSize.Location = new System.Drawing.Point(279, 42);
			this.lbOutSize.Name = "lbOutSize";
			this.lbOutSize.Size = new System.Drawing.Size(52, 26);
			this.lbOutSize.TabIndex = 9;
			this.lbOutSize.Text = "2.45 s; \r\n34 MByte";
			this.lbOutSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btBrowse
			// 
			this.btBrowse.Location = new System.Drawing.Point(383, 17);
			this.btBrowse.Name = "btBrowse";
			this.btBrowse.Size = new System.Drawing.Size(24, 23);
			this.btBrowse.TabIndex = 4;
			this.btBrowse.Text = "...";
			this.toolTip1.SetToolTip(this.btBrowse, "Browse");
			this.btBrowse.UseVisualStyleBackColor = true;
			this.btBrowse.Click += new System.EventHandler(this.OnBrowseIqBaseClick);
			// 
			// tbBasename
			// 
			this.tbBasename.Location = new System.Drawing.Point(66, 18);
			this.tbBasename.Name = "tbBasename";
			this.tbBasename.Size = new System.Drawing.Size(311, 20);
			this.tbBasename.TabIndex = 2;
			this.tbBasename.TextChanged += new System.EventHandler(this.OnBasenameChanged);
			this.tbBasename.Validating += new System.ComponentModel.CancelEventHandler(this.OnBasenameValidating);
			// 
			// lblOutpSelect
			// 
			this.lblOutpSelect.AutoSize = true;
			this.lblOutpSelect.Location = new System.Drawing.Point(19, 22);
			this.lblOutpSelect.Name = "lblOutpSelect";
			this.lblOutpSelect.Size = new System.Drawing.Size(47, 13);
			this.lblOutpSelect.TabIndex = 1;
			this.lblOutpSelect.Text = "Adapter:";
			// 
			// lblBasename
			// 
			this.lblBasename.AutoSize = true;
			this.lblBasename.Location = new System.Drawing.Point(17, 22);
			this.lblBasename.Name = "lblBasename";
			this.lblBasename.Size = new System.Drawing.Size(34, 13);
			this.lblBasename.TabIndex = 0;
			this.lblBasename.Text = "Base:";
			// 
			// nudOutpRfChannel
			// 
			this.nudOutpRfChannel.Location = new System.Drawing.Point(66, 96);
			this.nudOutpRfChannel.Name = "nudOutpRfChannel";
			this.nudOutpRfChannel.Size = new System.Drawing.Size(95, 20);
			this.nudOutpRfChannel.TabIndex = 27;
			this.nudOutpRfChannel.ToolTipText = null;
			// 
			// nudOutpRfLevel
			// 
			this.nudOutpRfLevel.Location = new System.Drawing.Point(320, 96);
			this.nudOutpRfLevel.Name = "nudOutpRfLevel";
			this.nudOutpRfLevel.Size = new System.Drawing.Size(63, 20);
			this.nudOutpRfLevel.TabIndex = 24;
			this.nudOutpRfLevel.ToolTipText = null;
			// 
			// lbTestPoints
			// 
			this.lbTestPoints.AutoSize = true;
			this.lbTestPoints.Location = new System.Drawing.Point(166, 100);
			this.lbTestPoints.Name = "lbTestPoints";
			this.lbTestPoints.Size = new System.Drawing.Size(48, 13);
			this.lbTestPoints.TabIndex = 20;
			this.lbTestPoints.Text = "Test pts:";
			// 
			// label32
			// 
			this.label32.AutoSize = true;
			this.label32.Location = new System.Drawing.Point(75, 81);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(80, 13);
			this.label32.TabIndex = 40;
			this.label32.Text = "Output_Tx4.bin";
			// 
			// label34
			// 
			this.label34.AutoSize = true;
			this.label34.Location = new System.Drawing.Point(75, 107);
			this.label34.Name = "label34";
			this.label34.Size = new System.Drawing.Size(80, 13);
			this.label34.TabIndex = 42;
			this.label34.Text = "Output_Tx6.bin";
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// lblGenerationErrors
			// 
			this.lblGenerationErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblGenerationErrors.AutoSize = true;
			this.lblGenerationErrors.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblGenerationErrors.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGenerationErrors.ForeColor = System.Drawing.Color.Red;
			this.lblGenerationErrors.Location = new System.Drawing.Point(995, 28);
			this.lblGenerationErrors.Name = "lblGenerationErrors";
			this.lblGenerationErrors.Size = new System.Drawing.Size(138, 17);
			this.lblGenerationErrors.TabIndex = 10;
			this.lblGenerationErrors.Text = "Generation errors";
			// 
			// tbTotTime
			// 
			this.tbTotTime.Location = new System.Drawing.Point(493, 26);
			this.tbTotTime.Name = "tbTotTime";
			this.tbTotTime.Size = new System.Drawing.Size(60, 20);
			this.tbTotTime.TabIndex = 11;
			// 
			// lbTotTime
			// 
			this.lbTotTime.AutoSize = true;
			this.lbTotTime.Location = new System.Drawing.Point(458, 30);
			this.lbTotTime.Name = "lbTotTime";
			this.lbTotTime.Size = new System.Drawing.Size(33, 13);
			this.lbTotTime.TabIndex = 12;
			this.lbTotTime.Text = "Time:";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(1272, 714);
			this.Controls.Add(this.lbTotTime);
			this.Controls.Add(this.tbTotTime);
			this.Controls.Add(this.lblGenerationErrors);
			this.Controls.Add(this.gbIqOutput);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.gbFrameInfo);
			this.Controls.Add(this.gbGeneral);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new System.Drawing.Size(950, 560);
			this.Name = "MainForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
			this.gbGeneral.ResumeLayout(false);
			this.gbGeneral.PerformLayout();
			this.gbFrameInfo.ResumeLayout(false);
			this.gbFrameInfo.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.tabPageDSliceConfig.ResumeLayout(false);
			this.tabPageNotchConfig.ResumeLayout(false);
			this.gbNotchTest.ResumeLayout(false);
			this.gbNotches.ResumeLayout(false);
			this.tabPagePapr.ResumeLayout(false);
			this.tabPageChan1Fading.ResumeLayout(false);
			this.gbIqOutput.ResumeLayout(false);
			this.gbIqOutput.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Path of the loaded or saved configuration. Empty means none, and CloseFile then names it
		/// "new" in its prompt.
		/// </summary>
		private string m_CurrentFile;
		private DtT2MdEnc.CGenFileDialog m_ConfigFileDialog;
		private DtT2MdEnc.CGenFileDialog m_IqOutFileDialog;
		private bool m_Licensed;
		/// <summary>
		/// Snapshot of all settings taken on the last load, save or reset. ConfigHasChanged
		/// compares against it with Equals, so it must hold the same parts that ConfigHasChanged
		/// collects.
		/// </summary>
		private C2Config.TModParams m_RefConfig;
		/// <summary>
		/// Set by ExecuteConfigFile when it starts generation from a startup file; OnFormClosing
		/// then closes without asking to save.
		/// </summary>
		private bool m_CmdLineMode;
		private TsUtils.CTsAnalysis m_TsAnalyser;
		/// <summary>
		/// Becomes IqGen or RfGen when generation starts. UpdateStatus and CheckIqCancelRequest act
		/// only when it is not Idle.
		/// </summary>
		private C2miState m_C2miState;
		/// <summary>
		/// Written on the worker thread by backgroundWorker1_DoWork and polled on the UI thread by
		/// OnFormClosing.
		/// </summary>
		private bool m_BackgroundThreadRunning;
		private System.Threading.Semaphore m_SemC2CancelGenReq;
		private System.Threading.Semaphore m_SemC2CancelGenConf;
		/// <summary>
		/// Set when generation starts; timer1_Tick measures elapsed time from it.
		/// </summary>
		private DateTime m_StartTime;
		/// <summary>
		/// Last elapsed time shown, so timer1_Tick rewrites tbTotTime only when the seconds field
		/// changes.
		/// </summary>
		private TimeSpan m_LastTime;
		/// <summary>
		/// Raised around programmatic control updates so that handlers such as
		/// OnDSliceParamsChanged, OnBasenameChanged and OnTestPointsChanged skip validation and do
		/// not re-enter.
		/// </summary>
		private bool m_PreventRecursion;
		/// <summary>
		/// Upper bound on L1 update pages; the page and control arrays are allocated with this
		/// length once.
		/// </summary>
		private const int MaxNumUpdatePages = 16;
		/// <summary>
		/// Number of update pages currently in tabControl1. Pages with index below it are shown,
		/// and the rest stay allocated but detached.
		/// </summary>
		private int CurNumUpdatePages;
		private System.Windows.Forms.TabPage[] TabPageL1ParamsUpdates;
		private C2Controls.L1UpdateParamsControl[] L1UpdateParamsControl;
		/// <summary>
		/// Last accepted basename text; OnBasenameValidating reduces it with GetBasename when the
		/// box loses focus.
		/// </summary>
		private string m_CurBasename;
		/// <summary>
		/// Frame duration in microseconds, read through UsPerFrame; when it is zero
		/// UpdateOutputSize leaves lbOutSize empty.
		/// </summary>
		private long m_UsPerFrame;
		private long m_iqSamplesPerFrame;

		/// <summary>
		/// IqGen is chosen for the three IQ file formats and RfGen for rf, both in
		/// OnIqGenerateClick and in ExecuteConfigFile.
		/// </summary>
		private enum C2miState
		{
			Idle = 0,
			Starting = 1,
			IqGen = 2,
			RfGen = 3,
		}

		/// <summary>
		/// InitializeComponent must run first, because UserInit and ExecuteConfigFile use the
		/// controls it creates. A non-empty StartupParams.ConfigFile is loaded and, if it loads,
		/// generation starts at once.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			UserInit();
			if(StartupParams.ConfigFile != "")
			{
				ExecuteConfigFile(StartupParams.ConfigFile);
			}
		}

		/// <summary>
		/// Resources are released only on the disposing path. The finally block makes
		/// base.Dispose(true) run even when ReleaseResources throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				try
				{
					ReleaseResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		/// <summary>
		/// Gets a C2Encode pointer from CheckC2XpressLicense; when it is not null, the pointer goes
		/// to Module1.uz and then to Module1.delete with a fixed size argument. Disposing
		/// components also disposes timer1 and toolTip1. GC.KeepAlive keeps the form reachable
		/// until the end of the method.
		/// </summary>
		unsafe private void ReleaseResources()
		{
			C2Encode* pencoder = (C2Encode*)Module1.CheckC2XpressLicense();
			if(pencoder != null)
			{
				Module1.uz(pencoder);
				Module1.delete((void*)pencoder, 335944u);
			}
			if(components != null)
			{
				components.Dispose();
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Pale yellow, with red 255, green 255 and blue 230.
		/// </summary>
		protected static System.Drawing.Color ReadOnlyBackGroundColor
		{
			get
			{
				return System.Drawing.Color.FromArgb(255, 255, 230);
			}
		}

		/// <summary>
		/// Light blue, with red 230, green 245 and blue 255; OnBasenameChanged and related handlers
		/// restore tbBasename to it after a red error highlight.
		/// </summary>
		protected static System.Drawing.Color ControlBackGroundColor
		{
			get
			{
				return System.Drawing.Color.FromArgb(230, 245, 255);
			}
		}

		/// <summary>
		/// Formats with group separators and no decimals; for example 1234567 gives "1,234,567" and
		/// 0 gives "0". The separator follows the current culture.
		/// </summary>
		private bool DecToText(decimal dec, ref string txt)
		{
			txt = dec.ToString("###,###,##0");
			return true;
		}

		/// <summary>
		/// Three decimals; for example 474 gives "474.000".
		/// </summary>
		private bool DecChannelToText(decimal dec, ref string txt)
		{
			txt = dec.ToString("#,##0.000");
			return true;
		}

		/// <summary>
		/// One decimal; for example -10 gives "-10.0".
		/// </summary>
		private bool DecLevelToText(decimal dec, ref string txt)
		{
			txt = dec.ToString("#,##0.0");
			return true;
		}

		/// <summary>
		/// Reads the comma-separated test-point list from the text box. A blank box gives an empty
		/// array. If ParseSequence rejects the text, the items before the rejected one are
		/// returned.
		/// </summary>
		public int[] TestPoints
		{
			get
			{
				int[] seq = null;
				ParseSequence(tbTestPoints.Text, ref seq);
				return seq;
			}
			set
			{
				// The guard stops OnTestPointsChanged from validating while the text is rewritten.
				m_PreventRecursion = true;
				tbTestPoints.Text = SequenceToString(value);
				m_PreventRecursion = false;
			}
		}

		/// <summary>
		/// Reads only the General, output and PAPR controls; DSlices, Notches and L1ParUpdates are
		/// left as the constructor sets them, and GetCurrentC2Settings fills them in afterwards.
		/// </summary>
		public C2Config.TDvbC2Params GetDvbC2Settings()
		{
			C2Config.TDvbC2Params dvbC2Params = new C2Config.TDvbC2Params();
			// One object is reused for every combo box, so each cast below must match the item
			// type of the combo it was just read from.
			object sel = null;
			cbBandwidth.GetSelection(ref sel);
			dvbC2Params.Bandwidth = (C2Config.tBandwidth)sel;
			cbC2Version.GetSelection(ref sel);
			dvbC2Params.C2Version = (C2Config.tC2Version)sel;
			dvbC2Params.C2Bandwidth = decimal.ToInt32(nudC2Bandwidth.GetValue());
			cbGuardItv.GetSelection(ref sel);
			dvbC2Params.GuardItv = (C2Config.tGuardItv)sel;
			dvbC2Params.StartFreq = decimal.ToInt32(nudStartFreq.GetValue());
			dvbC2Params.L1P2ChangeCtr = decimal.ToInt32(nudL1P2ChangeCtr.GetValue());
			cbL1TiMode.GetSelection(ref sel);
			dvbC2Params.L1TiMode = (C2Config.tL1TiMode)sel;
			int parseInt = 0;
			dvbC2Params.OutpFreqOffset = decimal.ToInt32(nudOutpFreqOffset.GetValue());
			dvbC2Params.OutpBandwidth = decimal.ToInt32(nudOutpBandwidth.GetValue());
			// The same parseInt variable receives both IDs, one after the other.
			C2Controls.Helper.TextToInt(tbNwId.GetText(), ref parseInt);
			dvbC2Params.NwId = parseInt;
			C2Controls.Helper.TextToInt(tbC2Id.GetText(), ref parseInt);
			dvbC2Params.C2SystemId = parseInt;
			dvbC2Params.ResvdTone = chbResvdTone.Checked;
			dvbC2Params.Ews = chbEws.Checked;
			dvbC2Params.NotchTestEnable = chbNotchTestEnable.Checked;
			// The filter length from nudOutFilter is stored as TimeWindowLength.
			dvbC2Params.TimeWindowLength = decimal.ToInt32(nudOutFilter.GetValue());
			dvbC2Params.PaprConfig = paprControl1.GetPaprSettings();
			return dvbC2Params;
		}

		/// <summary>
		/// Writes a parameter set into the controls and then refreshes the derived frame info,
		/// output size and output controls from it. It does not touch the DSlice, notch or update
		/// pages; LoadFile and LoadDefaults set those afterwards.
		/// </summary>
		public void SetDvbC2Settings(C2Config.TDvbC2Params c2Params)
		{
			// 0xFFFFFF is 16,777,215, the upper bound for the three frequency spinners.
			int MAXFREQ = 0xFFFFFF;
			int MINFREQ = 0;
			int IQRATE = 1;

			cbBandwidth.SetSelection(c2Params.Bandwidth);
			cbC2Version.SetSelection(c2Params.C2Version);
			nudC2Bandwidth.SetValue(c2Params.C2Bandwidth);
			cbGuardItv.SetSelection(c2Params.GuardItv);
			// Frequencies are snapped down to a multiple of dx with integer division. For example,
			// with dx 24 a stored StartFreq of 100 becomes 100 / 24 * 24 = 96.
			int dx = C2Utils.C2Calcs.GetDx(c2Params.GuardItv);
			nudStartFreq.SetParams(dx, dx, false, MINFREQ, MAXFREQ, c2Params.StartFreq / dx * dx, 1);
			nudL1P2ChangeCtr.SetValue(c2Params.L1P2ChangeCtr);
			// The change counter can be edited only when the set has no L1 updates.
			lblL1P2ChangeCtr.Enabled = (c2Params.L1ParUpdates.Count == 0);
			nudL1P2ChangeCtr.Enabled = (c2Params.L1ParUpdates.Count == 0);
			nudNumL1ParUpdates.SetValue(c2Params.L1ParUpdates.Count);
			cbL1TiMode.SetSelection(c2Params.L1TiMode);
			nudOutpFreqOffset.SetParams(dx, dx, false, MINFREQ, MAXFREQ, c2Params.OutpFreqOffset / dx * dx, 1);
			nudOutpBandwidth.SetParams(dx, dx, false, MINFREQ, MAXFREQ, c2Params.OutpBandwidth / dx * dx, 1);
			tbNwId.SetText(c2Params.NwId.ToString());
			tbC2Id.SetText(c2Params.C2SystemId.ToString());
			chbResvdTone.Checked = c2Params.ResvdTone;
			chbEws.Checked = c2Params.Ews;
			// EWS can only be edited when there are no L1 updates and the version is 1.3.1. The
			// same rule is used in OnVersionChanged and OnCurNumUpdatePagesChanged, and all three
			// must agree.
			chbEws.Enabled = c2Params.L1ParUpdates.Count == 0 && c2Params.C2Version == tC2Version.v1_3_1;
			chbNotchTestEnable.Checked = c2Params.NotchTestEnable;
			int guardMax;
			// The filter length may go up to 64 for guard interval 1/64 and up to 32 otherwise. A
			// stored value above the limit is clamped with Math.Min instead of being rejected.
			if (c2Params.GuardItv == tGuardItv.gi_1_64)
				guardMax = 64;
			else
				guardMax = 32;
			nudOutFilter.SetParams(IQRATE, IQRATE, false, MINFREQ, guardMax, Math.Min(guardMax, c2Params.TimeWindowLength), 1);
			paprControl1.SetPaprSettings(c2Params.PaprConfig);

			// The output settings are read back from the controls, so SetIqOutputSettings must
			// already have run for these refreshes to match a newly loaded file.
			C2Config.TIqOutput iqOutputSettings = GetIqOutputSettings();
			UpdateFrameInfo(c2Params, iqOutputSettings);
			UpdateOutputSize(iqOutputSettings);
			UpdateOutputControls(iqOutputSettings);
			// The fading tab is shown or removed depending on what IsCmLicensed returns.
			this.ShowCmTabs(Module1.IsCmLicensed());
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Returns false only when the user picks Cancel. Otherwise it forgets the current file and
		/// clears the title, but leaves the control values as they are. Callers pass
		/// ConfigHasChanged(), so an unchanged set closes without a prompt.
		/// </summary>
		private bool CloseFile(bool confirmation)
		{
			if(confirmation)
			{
				// The question repeats while the set still differs from m_RefConfig. If a save
				// fails or its file dialog is cancelled, the user is asked again.
				while(this.ConfigHasChanged())
				{
					string curCfgFile;
					curCfgFile = "new";
					if(m_CurrentFile != "")
					{
						curCfgFile = Path.GetFileName(m_CurrentFile);
					}
					DialogResult res = MessageBox.Show("Save file " + (curCfgFile + "?"), "Save", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if(res == DialogResult.Yes)
					{
						SaveFile(false);
					}
					else if(res == DialogResult.No)
					{
						break;
					}
					else if(res == DialogResult.Cancel)
					{
						return false;
					}
				}
			}
			m_CurrentFile = "";
			UpdateTitle("");
			return true;
		}

		/// <summary>
		/// Builds the same full snapshot that SaveFile writes and compares it with m_RefConfig.
		/// Leaving out a part here would hide edits to that part from every prompt.
		/// </summary>
		private bool ConfigHasChanged()
		{
			C2Config.TModParams Settings0 = new C2Config.TModParams();
			Settings0.DvbC2Params = GetDvbC2Settings();
			Settings0.DvbC2Params.DSlices = dsliceParams1.GetDSliceConfig();
			Settings0.DvbC2Params.Notches = notchParams1.GetNotchParams();
			Settings0.DvbC2Params.L1ParUpdates = GetL1ParUpdates();
			Settings0.ChanModParams0 = chModControl1.GetChanModSettings();
			Settings0.IqOutput = GetIqOutputSettings();
			return !m_RefConfig.Equals(Settings0);
		}

		/// <summary>
		/// Puts page at position index and keeps the order of the rest. For example, with controls
		/// [A, B, C] and index 1, B and C are removed, then P, B and C are appended, giving [A, P,
		/// B, C]. The index must not exceed container.Count, or the array length below is negative.
		/// </summary>
		private void InsertPage(System.Windows.Forms.Control.ControlCollection container, System.Windows.Forms.Control page, int index)
		{
			System.Windows.Forms.Control[] pages;
			int i;
			pages = new System.Windows.Forms.Control[container.Count - index];
			i = index;
			if(index < container.Count)
			{
				int j = 0;
				for(i = index; i < container.Count; i++)
				{
					pages[j] = container[i];
					j = j + 1;
				}
			}
			for(i = 0; i < pages.Length; i++)
			{
				container.Remove(pages[i]);
			}
			container.Add(page);
			container.AddRange(pages);
		}

		/// <summary>
		/// When enabling, the tab is renamed and appended at the end if it is missing; when
		/// disabling, it is removed only if it is present.
		/// </summary>
		private void ShowCmTabs(bool enable)
		{
			if(!enable)
			{
				if(tabControl1.Controls.Contains(tabPageChan1Fading))
				{
					tabControl1.Controls.Remove(tabPageChan1Fading);
				}
			}
			else
			{
				tabPageChan1Fading.Text = "Channel Fading";
				if(!tabControl1.Controls.Contains(tabPageChan1Fading))
				{
					tabControl1.Controls.Add(tabPageChan1Fading);
				}
			}
		}

		/// <summary>
		/// Save reuses m_CurrentFile when there is one, while Save As or a new set asks for a path.
		/// An empty path from the dialog means nothing is written.
		/// </summary>
		private void SaveFile(bool saveAs)
		{
			string newFile;
			if(!saveAs && (m_CurrentFile != ""))
				newFile = m_CurrentFile;
			else
				newFile = m_ConfigFileDialog.Browse("C2 Configuration Files (*.xc2;*.xml) |*.xc2;*.xml" + "|All Types (*.*)|*.*", false);
			if(newFile != "")
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;

					Update();

					//Save settings
					C2Config.TModParams Settings0 = new C2Config.TModParams();
					Settings0.DvbC2Params = GetDvbC2Settings();
					Settings0.DvbC2Params.DSlices = dsliceParams1.GetDSliceConfig();
					Settings0.DvbC2Params.Notches = notchParams1.GetNotchParams();
					Settings0.DvbC2Params.L1ParUpdates = GetL1ParUpdates();
					Settings0.ChanModParams0 = chModControl1.GetChanModSettings();
					Settings0.IqOutput = GetIqOutputSettings();
					// The snapshot is converted to the XML parameter type before serializing;
					// LoadFile reverses this with FromXmlParams.
					C2Config.ModulationParameters modParams = Settings0.ToXmlParams();
					C2Config.C2XpressSerializer serial = new C2Config.C2XpressSerializer();
					serial.WriteConfig(newFile, modParams, typeof(C2Config.ModulationParameters));
					m_CurrentFile = newFile;
					UpdateTitle(newFile);
					// Only after a successful write does the saved snapshot become the reference,
					// so ConfigHasChanged then reports no changes.
					m_RefConfig = Settings0;

					Cursor.Current = Cursors.Default;
				}
				catch(System.Exception exc)
				{
					// On failure m_CurrentFile, the title and m_RefConfig stay as they were, so
					// the set still counts as changed.
					Cursor.Current = Cursors.Default;
					MessageBox.Show(exc.Message.ToString(), "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// If CloseFile succeeds but the browse is then cancelled, the form keeps its values but no
		/// longer has a current file.
		/// </summary>
		private void OpenFile()
		{
			if(CloseFile(ConfigHasChanged()))
			{
				string filename = m_ConfigFileDialog.Browse("C2Xpress Configuration Files (*.xc2;*.xml) |*.xc2;*.xml" + "|All Types (*.*)|*.*", true);
				if(filename != "")
				{
					LoadFile(filename);
				}
			}
		}

		/// <summary>
		/// Applies the file to the controls in dependency order: General settings first, then
		/// DSlices, notches and update pages, which need StartFreq, Bandwidth and GuardItv, then
		/// channel model and output. Validation runs last, and only then do the current file and
		/// the reference snapshot change.
		/// </summary>
		private void LoadFile(string filename)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				Update();
				//Load
				C2Config.TModParams Settings = new C2Config.TModParams();
				C2Config.C2XpressSerializer serial = new C2Config.C2XpressSerializer();
				C2Config.ModulationParameters modParams = (C2Config.ModulationParameters)serial.ReadConfig(filename, typeof(C2Config.ModulationParameters));
				Settings.FromXmlParams(modParams);
				// Without an IQ license, any file format other than rf is turned into rf before
				// the controls are set, and the reference snapshot keeps that change.
				if((Module1.IsIqLicensed() == false) && (Settings.IqOutput.IqFormat != C2Config.tIqFormat.rf))
					Settings.IqOutput.IqFormat = C2Config.tIqFormat.rf;

				SetDvbC2Settings(Settings.DvbC2Params);
				// The guard stops OnDSliceParamsChanged from merging and validating against a
				// half-loaded state while the DSlice control is refilled.
				m_PreventRecursion = true;
				dsliceParams1.SetDSliceConfig(Settings.DvbC2Params.DSlices);
				dsliceParams1.StartFreq = Settings.DvbC2Params.StartFreq;
				dsliceParams1.Bandwidth = Settings.DvbC2Params.Bandwidth;
				dsliceParams1.GuardItv = Settings.DvbC2Params.GuardItv;

				m_PreventRecursion = false;

				notchParams1.SetNotchParams(Settings.DvbC2Params.Notches);
				notchParams1.StartFreq = Settings.DvbC2Params.StartFreq;
				notchParams1.Bandwidth = Settings.DvbC2Params.Bandwidth;
				notchParams1.GuardItv = Settings.DvbC2Params.GuardItv;

				// The page count is matched first, then every page receives the base frequency,
				// bandwidth, guard interval and version.
				SetL1ParUpdates(Settings.DvbC2Params.L1ParUpdates);
				UpdateL1ParUpdates(Settings.DvbC2Params);
				// The file's updates hold no slice or PLP IDs; they come from the loaded slices,
				// and the snapshot keeps what the pages then hold.
				for(int i = 0; i < CurNumUpdatePages; i++)
					L1UpdateParamsControl[i].MergeDSliceUpdates(Settings.DvbC2Params.DSlices);
				Settings.DvbC2Params.L1ParUpdates = GetL1ParUpdates();

				chModControl1.SetChanModSettings(Settings.ChanModParams0);

				this.SetIqOutputSettings(Settings.IqOutput);
				this.ValidateSettings(Settings.DvbC2Params, Settings.IqOutput);
				m_CurrentFile = filename;
				UpdateTitle(filename);
				// The reference snapshot holds the rebuilt update list, so a freshly loaded file
				// does not show as changed.
				m_RefConfig = Settings;
				Cursor.Current = Cursors.Default;
			}
			catch(System.Exception exc)
			{
				// If an error occurs after some controls were set, those controls keep their new
				// values. m_CurrentFile stays unchanged, and ExecuteConfigFile checks that to see
				// whether the load succeeded.
				Cursor.Current = Cursors.Default;
				MessageBox.Show(exc.Message.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Follows the same control order as LoadFile, but with SetDefault values and without
		/// touching m_CurrentFile. Callers such as OnNewFileClick clear the file afterwards.
		/// </summary>
		private void LoadDefaults()
		{
			C2Config.TModParams Settings = new C2Config.TModParams();
			Settings.DvbC2Params = new C2Config.TDvbC2Params();
			Settings.ChanModParams0 = new C2Config.TChanModParams();
			Settings.DvbC2Params.SetDefault();
			if((Module1.IsIqLicensed() == false) && (Settings.IqOutput.IqFormat != C2Config.tIqFormat.rf))
				Settings.IqOutput.IqFormat = C2Config.tIqFormat.rf;
			SetDvbC2Settings(Settings.DvbC2Params);

			m_PreventRecursion = true;
			dsliceParams1.SetDSliceConfig(Settings.DvbC2Params.DSlices);
			dsliceParams1.StartFreq = Settings.DvbC2Params.StartFreq;
			dsliceParams1.Bandwidth = Settings.DvbC2Params.Bandwidth;
			dsliceParams1.GuardItv = Settings.DvbC2Params.GuardItv;

			m_PreventRecursion = false;

			notchParams1.SetNotchParams(Settings.DvbC2Params.Notches);
			notchParams1.StartFreq = Settings.DvbC2Params.StartFreq;
			notchParams1.Bandwidth = Settings.DvbC2Params.Bandwidth;
			notchParams1.GuardItv = Settings.DvbC2Params.GuardItv;

			SetL1ParUpdates(Settings.DvbC2Params.L1ParUpdates);
			UpdateL1ParUpdates(Settings.DvbC2Params);


			chModControl1.SetChanModSettings(Settings.ChanModParams0);

			this.SetIqOutputSettings(Settings.IqOutput);
			this.ValidateSettings(Settings.DvbC2Params, Settings.IqOutput);
			m_RefConfig = Settings;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Creates all MaxNumUpdatePages pages and their controls up front but adds none to
		/// tabControl1. AddDSliceUpdatesPage and RemoveDSliceUpdatesPage later attach and detach
		/// them by index, so a removed page keeps its control object.
		/// </summary>
		private void InitDSliceUpdatesPages()
		{
			CurNumUpdatePages = 0;
			TabPageL1ParamsUpdates = new System.Windows.Forms.TabPage[MaxNumUpdatePages];
			L1UpdateParamsControl = new C2Controls.L1UpdateParamsControl[MaxNumUpdatePages];
			for(int i = 0; i < MaxNumUpdatePages; i++)
			{
				TabPageL1ParamsUpdates[i] = new System.Windows.Forms.TabPage();
				L1UpdateParamsControl[i] = new C2Controls.L1UpdateParamsControl();
				TabPageL1ParamsUpdates[i].SuspendLayout();
				TabPageL1ParamsUpdates[i].Controls.Add(this.L1UpdateParamsControl[i]);
				TabPageL1ParamsUpdates[i].Location = new System.Drawing.Point(4, 22);
				TabPageL1ParamsUpdates[i].Name = "tabPageDSliceDeltas" + i.ToString();
				TabPageL1ParamsUpdates[i].Padding = new System.Windows.Forms.Padding(3);
				TabPageL1ParamsUpdates[i].Size = new System.Drawing.Size(1264, 482);
				TabPageL1ParamsUpdates[i].TabIndex = 4;
				TabPageL1ParamsUpdates[i].Text = "Params Update[" + i.ToString() + "]";
				TabPageL1ParamsUpdates[i].UseVisualStyleBackColor = true;
				// 
				// dsliceParamsDeltas
				// 
				L1UpdateParamsControl[i].Bandwidth = C2Config.tBandwidth.bw_8;
				L1UpdateParamsControl[i].Dock = System.Windows.Forms.DockStyle.Fill;
				L1UpdateParamsControl[i].GuardItv = C2Config.tGuardItv.gi_1_128;
				L1UpdateParamsControl[i].C2Version = C2Config.tC2Version.v1_2_1;
				L1UpdateParamsControl[i].Location = new System.Drawing.Point(3, 3);
				L1UpdateParamsControl[i].Name = "dsliceParamsDeltas" + i.ToString();
				L1UpdateParamsControl[i].Size = new System.Drawing.Size(1258, 476);
				L1UpdateParamsControl[i].StartFreq = 0;
				L1UpdateParamsControl[i].TabIndex = 0;
				TabPageL1ParamsUpdates[i].ResumeLayout(false);
			}
		}

		/// <summary>
		/// Removes pages from the end until RemoveDSliceUpdatesPage reports that none are left.
		/// </summary>
		private void ClearDSliceUpdatesPages()
		{
			while(this.RemoveDSliceUpdatesPage()) {}
		}

		/// <summary>
		/// Appends the next unused page at the end of tabControl1 and returns false once all
		/// MaxNumUpdatePages are shown.
		/// </summary>
		private bool AddDSliceUpdatesPage()
		{
			System.Windows.Forms.TabPage pageToAdd;
			if(CurNumUpdatePages >= MaxNumUpdatePages)
				return false;
			pageToAdd = TabPageL1ParamsUpdates[CurNumUpdatePages];
			tabControl1.Controls.Add(pageToAdd);
			CurNumUpdatePages = CurNumUpdatePages + 1;
			return true;
		}

		/// <summary>
		/// Detaches the highest-numbered page and returns false when none are shown.
		/// </summary>
		private bool RemoveDSliceUpdatesPage()
		{
			System.Windows.Forms.TabPage pageToRemove;
			if(CurNumUpdatePages <= 0)
				return false;
			pageToRemove = TabPageL1ParamsUpdates[CurNumUpdatePages - 1];
			tabControl1.Controls.Remove(pageToRemove);
			CurNumUpdatePages = CurNumUpdatePages - 1;
			return true;
		}

		/// <summary>
		/// Returns one TC2L1Update per shown page, in page order.
		/// </summary>
		private System.Collections.ArrayList GetL1ParUpdates()
		{
			int i;
			System.Collections.ArrayList l1Updates = new System.Collections.ArrayList(CurNumUpdatePages);
			for(i=0;i<CurNumUpdatePages;i++)
			{
				C2Config.TC2L1Update l1Update = L1UpdateParamsControl[i].GetL1Updates();
				l1Updates.Add(l1Update);
			}
			return l1Updates;
		}

		/// <summary>
		/// Grows or shrinks the shown pages to updates.Count and fills each from the list. If the
		/// list holds more than MaxNumUpdatePages entries, only the first 16 are used, because the
		/// page count stops there.
		/// </summary>
		private void SetL1ParUpdates(System.Collections.ArrayList updates)
		{
			int i;
			C2Config.TC2L1Update l1Update;
			if(updates.Count > CurNumUpdatePages)
			{
				do
				{
					AddDSliceUpdatesPage();
					if(updates.Count <= CurNumUpdatePages)
						break;
				}
				while(CurNumUpdatePages < MaxNumUpdatePages);
			}
			if(updates.Count < CurNumUpdatePages)
			{
				do
				{
					RemoveDSliceUpdatesPage();
				}
				while(updates.Count < CurNumUpdatePages);
			}
			// Each page is set under the guard so its change event does not trigger validation
			// part way through.
			for(i=0;i<CurNumUpdatePages;i++)
			{
				l1Update = (C2Config.TC2L1Update)updates[i];
				m_PreventRecursion = true;
				L1UpdateParamsControl[i].SetL1Updates(l1Update);
				m_PreventRecursion = false;
			}
		}

		/// <summary>
		/// Copies the base StartFreq, Bandwidth, GuardItv and C2Version into every shown update
		/// page, under the guard.
		/// </summary>
		private void UpdateL1ParUpdates(C2Config.TDvbC2Params c2)
		{
			int i;
			for(i=0;i<CurNumUpdatePages;i++)
			{
				m_PreventRecursion = true;
				L1UpdateParamsControl[i].StartFreq = c2.StartFreq;
				L1UpdateParamsControl[i].Bandwidth = c2.Bandwidth;
				L1UpdateParamsControl[i].GuardItv = c2.GuardItv;
				L1UpdateParamsControl[i].C2Version = c2.C2Version;
				m_PreventRecursion = false;
			}
		}

		/// <summary>
		/// Full C2 snapshot: General controls plus DSlices, notches and update pages. Most handlers
		/// start from it and then replace one field with the candidate value.
		/// </summary>
		private C2Config.TDvbC2Params GetCurrentC2Settings()
		{
			C2Config.TDvbC2Params currentC2Settings = GetDvbC2Settings();
			currentC2Settings.DSlices = dsliceParams1.GetDSliceConfig();
			currentC2Settings.Notches = notchParams1.GetNotchParams();
			currentC2Settings.L1ParUpdates = GetL1ParUpdates();
			return currentC2Settings;
		}

		/// <summary>
		/// The candidate bandwidth is put into the snapshot for validation and then pushed to the
		/// DSlice, notch and update editors. It is always accepted.
		/// </summary>
		private void OnBandwidthChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
			c2.Bandwidth = (C2Config.tBandwidth)e.Value;
			this.ValidateSettings(c2, this.GetIqOutputSettings());
			dsliceParams1.Bandwidth = c2.Bandwidth;
			notchParams1.Bandwidth = c2.Bandwidth;
			UpdateL1ParUpdates(c2);
			e.Accepted = true;
		}

		/// <summary>
		/// Besides validating, this recomputes whether EWS can be edited, using the same rule as
		/// SetDvbC2Settings and OnCurNumUpdatePagesChanged.
		/// </summary>
		private void OnVersionChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
			c2.C2Version = (C2Config.tC2Version)e.Value;
			this.ValidateSettings(c2, this.GetIqOutputSettings());
			chbEws.Enabled = c2.L1ParUpdates.Count == 0 && c2.C2Version == C2Config.tC2Version.v1_3_1;
			UpdateL1ParUpdates(c2);
			e.Accepted = true;
		}

		/// <summary>
		/// Accepts 0 to 2272 inclusive; a value outside that range is rejected without validation.
		/// </summary>
		private void OnC2BandwidthChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			const int minC2Bandwidth = 0;
			const int maxC2Bandwidth = 2272;
			decimal val;
			C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
			val = (decimal)e.Value;
			if((val >= (decimal)minC2Bandwidth) && (val <= (decimal)maxC2Bandwidth))
			{
				c2.C2Bandwidth = decimal.ToInt32(val);
				this.ValidateSettings(c2, this.GetIqOutputSettings());
				e.Accepted = true;
			}
			else
			{
				e.Accepted = false;
			}
		}

		/// <summary>
		/// Changing the guard interval changes dx, so StartFreq, OutpFreqOffset and OutpBandwidth
		/// are snapped down to the new multiple and their spinners rebuilt. The editors then
		/// receive the new guard interval and snapped start frequency.
		/// </summary>
		private void OnGuardItvChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			const int MAXFREQ = 0xFFFFFF;
			const int MINFREQ = 0;
			const int IQRATE = 1;
			C2Config.TDvbC2Params c2 = this.GetCurrentC2Settings();
			C2Config.TIqOutput iqOutput = this.GetIqOutputSettings();
			c2.GuardItv = (C2Config.tGuardItv)e.Value;
			int dx = C2Utils.C2Calcs.GetDx(c2.GuardItv);
			// For example, with a new dx of 12, a start value of 100 becomes 96.
			c2.StartFreq = c2.StartFreq / dx * dx;
			nudStartFreq.SetParams(dx, dx, false, MINFREQ, MAXFREQ, c2.StartFreq, 1);
			c2.OutpFreqOffset = c2.OutpFreqOffset / dx * dx;
			nudOutpFreqOffset.SetParams(dx, dx, false, MINFREQ, MAXFREQ, c2.OutpFreqOffset, 1);
			c2.OutpBandwidth = c2.OutpBandwidth / dx * dx;
			nudOutpBandwidth.SetParams(dx, dx, false, MINFREQ, MAXFREQ, c2.OutpBandwidth, 1);
			int guardMax;
			if(c2.GuardItv == C2Config.tGuardItv.gi_1_64)
				guardMax = 64;
			else
				guardMax = 32;
			// The filter-length limit depends on the guard interval (64 for 1/64, else 32), so its
			// range is rebuilt here and the current value clamped.
			nudOutFilter.SetParams(IQRATE, IQRATE, false, MINFREQ, guardMax, Math.Min(guardMax, c2.TimeWindowLength), 1);
			this.ValidateSettings(c2, iqOutput);
			this.dsliceParams1.GuardItv = c2.GuardItv;
			this.notchParams1.GuardItv = c2.GuardItv;
			this.dsliceParams1.StartFreq = c2.StartFreq;
			this.notchParams1.StartFreq = c2.StartFreq;
			this.UpdateL1ParUpdates(c2);
			e.Accepted = true;
		}

		/// <summary>
		/// Accepts values from 0 to 0xFFFFFF that are a multiple of dx. For example, with dx 24,
		/// 480 is accepted and 490 is rejected. An accepted value is passed on to the DSlice, notch
		/// and update editors.
		/// </summary>
		private void OnStartFreqChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			const int minFreq = 0;
			const int maxFreq = 0xffffff;
			C2Config.TDvbC2Params c2 = this.GetCurrentC2Settings();
			decimal val = (decimal)e.Value;
			int dx = C2Utils.C2Calcs.GetDx(c2.GuardItv);
			if((val >= minFreq) && (val <= maxFreq) && (decimal.ToInt32(val) % dx == 0))
			{
				c2.StartFreq = decimal.ToInt32(val);
				this.ValidateSettings(c2, this.GetIqOutputSettings());
				dsliceParams1.StartFreq = c2.StartFreq;
				notchParams1.StartFreq = c2.StartFreq;
				UpdateL1ParUpdates(c2);
				e.Accepted = true;
			}
			else
			{
				e.Accepted = false;
			}
		}

		/// <summary>
		/// Accepts 0 to 9,999,999; the upper bound is exclusive. There is no full validation here.
		/// </summary>
		private void OnL1P2ChangeCtrChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			const int minL1P2ChangeCtr = 0;
			const int maxL1P2ChangeCtr = 10000000;
			decimal val;
			val = (decimal)e.Value;
			if((val >= (decimal)minL1P2ChangeCtr) && (val < (decimal)maxL1P2ChangeCtr))
			{
				e.Accepted = true;
			}
			else
			{
				e.Accepted = false;
			}
		}

		/// <summary>
		/// Adds or removes update pages until the count matches the candidate. New pages start from
		/// the current base DSlices and base frequency settings. Removed pages are only detached.
		/// </summary>
		private void OnCurNumUpdatePagesChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			int i;
			int targetCount;
			targetCount = decimal.ToInt32((decimal)e.Value);
			// The cast to uint turns a negative count into a large number, so one comparison
			// rejects both negative values and values above 16.
			if(((uint)targetCount) <= MaxNumUpdatePages)
			{
				C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
				if(CurNumUpdatePages < targetCount)
				{
					for(i=CurNumUpdatePages;i<targetCount;i++)
					{
						AddDSliceUpdatesPage();
						//Initialize contents
						m_PreventRecursion = true;
						// Pages are filled under the guard so their change events do not validate
						// a half-built list.
						L1UpdateParamsControl[i].SetL1Updates(new C2Config.TC2L1Update(c2.DSlices, 1, false));
						L1UpdateParamsControl[i].StartFreq = c2.StartFreq;
						L1UpdateParamsControl[i].Bandwidth = c2.Bandwidth;
						L1UpdateParamsControl[i].GuardItv = c2.GuardItv;
						L1UpdateParamsControl[i].C2Version = c2.C2Version;
						m_PreventRecursion = false;
					}
				}
				else if(CurNumUpdatePages > targetCount)
				{
					do
					{
						RemoveDSliceUpdatesPage();
					}
					while(CurNumUpdatePages > targetCount);
				}
				// Any update page locks the change counter and EWS; EWS also needs version 1.3.1.
				lblL1P2ChangeCtr.Enabled = (CurNumUpdatePages == 0);
				nudL1P2ChangeCtr.Enabled = (CurNumUpdatePages == 0);
				chbEws.Enabled = (CurNumUpdatePages == 0) && (c2.C2Version == C2Config.tC2Version.v1_3_1);
				c2.L1ParUpdates = GetL1ParUpdates();
				this.ValidateSettings(c2, this.GetIqOutputSettings());
				e.Accepted = true;
			}
			else
			{
				e.Accepted = false;
			}
		}

		/// <summary>
		/// Always accepted after validation, since the combo offers only enum values.
		/// </summary>
		private void OnL1TiModeChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
			c2.L1TiMode = (C2Config.tL1TiMode)e.Value;
			this.ValidateSettings(c2, this.GetIqOutputSettings());
			e.Accepted = true;
		}

		/// <summary>
		/// Rejected unless the text parses as an integer from 0 to 65535; the uint cast turns
		/// negatives into values above the limit. For example, "70000" and "-1" are both rejected.
		/// </summary>
		private void OnNwIdChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			const int maxNwId = 0xffff;
			int nwId;
			e.Accepted = false;
			if(int.TryParse((string)e.Value, out nwId) && ((uint)nwId) <= maxNwId)
			{
				C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
				c2.NwId = nwId;
				this.ValidateSettings(c2, this.GetIqOutputSettings());
				e.Accepted = true;
			}
		}

		/// <summary>
		/// Same parsing and 0 to 65535 range as OnNwIdChanged.
		/// </summary>
		private void OnC2IdChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			const int maxC2Id = 0xffff;
			int c2Id;
			e.Accepted = false;
			if(int.TryParse((string)e.Value, out c2Id) && ((uint)c2Id) <= maxC2Id)
			{
				C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
				c2.C2SystemId = c2Id;
				this.ValidateSettings(c2, this.GetIqOutputSettings());
				e.Accepted = true;
			}
		}

		/// <summary>
		/// Validated with the candidate flag and always accepted.
		/// </summary>
		private void OnResvdToneChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
			c2.ResvdTone = (bool)e.Value;
			this.ValidateSettings(c2, this.GetIqOutputSettings());
			e.Accepted = true;
		}

		/// <summary>
		/// Validated with the candidate flag and always accepted; whether the box can be edited is
		/// decided elsewhere.
		/// </summary>
		private void OnEwsChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			C2Config.TDvbC2Params c2 = this.GetCurrentC2Settings();
			c2.Ews = (bool)e.Value;
			this.ValidateSettings(c2, this.GetIqOutputSettings());
			e.Accepted = true;
		}

		/// <summary>
		/// Validated with the candidate flag and always accepted.
		/// </summary>
		private void OnNotchTestChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			C2Config.TDvbC2Params c2 = this.GetCurrentC2Settings();
			c2.NotchTestEnable = (bool)e.Value;
			this.ValidateSettings(c2, this.GetIqOutputSettings());
			e.Accepted = true;
		}

		/// <summary>
		/// Accepts 0..64 for guard interval 1/64 and 0..32 otherwise. It does not validate the
		/// whole parameter set.
		/// </summary>
		private void OnOutFilterChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			// The upper bound is chosen the same way as in OnGuardItvChanged, from the guard
			// interval in the current snapshot.
			int minOutTimeWindow = 0;
			decimal val = (decimal)e.Value;
			int guardMax;
			C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
			if(c2.GuardItv == C2Config.tGuardItv.gi_1_64)
				guardMax = 64;
			else
				guardMax = 32;
			if((val >= (decimal)minOutTimeWindow) && (val <= (decimal)guardMax))
			{
				e.Accepted = true;
			}
			else
			{
				e.Accepted = false;
			}
		}

		/// <summary>
		/// Keeps every update page consistent with the base DSlice list after an edit, then
		/// validates the set with the merged updates. ClarifyError rejects updates whose DSlice or
		/// PLP counts differ from the base.
		/// </summary>
		private void OnDSliceParamsChanged(object sender, System.EventArgs e)
		{
			int i;
			if(!this.m_PreventRecursion)
			{
				C2Config.TDvbC2Params c2 = this.GetCurrentC2Settings();
				C2Config.TIqOutput outputParams = this.GetIqOutputSettings();
				for(i = 0; i < CurNumUpdatePages; i++)
				{
					L1UpdateParamsControl[i].MergeDSliceUpdates(c2.DSlices);
				}
				c2.L1ParUpdates = this.GetL1ParUpdates();
				this.ValidateSettings(c2, outputParams);
			}
		}

		/// <summary>
		/// Unlike the DSlice and update handlers, this one has no guard check.
		/// </summary>
		private void OnNotchParamsChanged(object sender, System.EventArgs e)
		{
			C2Config.TDvbC2Params c2 = this.GetCurrentC2Settings();
			C2Config.TIqOutput outputParams = this.GetIqOutputSettings();
			this.ValidateSettings(c2, outputParams);
		}

		private void OnPaprParamsChanged(object sender, System.EventArgs e)
		{
			C2Config.TDvbC2Params c2 = this.GetCurrentC2Settings();
			C2Config.TIqOutput outputParams = this.GetIqOutputSettings();
			this.ValidateSettings(c2, outputParams);
		}

		/// <summary>
		/// Skipped while pages are being filled programmatically.
		/// </summary>
		private void OnL1ParamUpdatesChanged(object sender, System.EventArgs e)
		{
			if(!this.m_PreventRecursion)
			{
				C2Config.TDvbC2Params c2 = this.GetCurrentC2Settings();
				C2Config.TIqOutput outputParams = this.GetIqOutputSettings();
				this.ValidateSettings(c2, outputParams);
			}
		}

		/// <summary>
		/// Defaults are loaded only if the user did not cancel the save prompt.
		/// </summary>
		private void OnNewFileClick(object sender, System.EventArgs e)
		{
			if(CloseFile(ConfigHasChanged()))
			{
				this.LoadDefaults();
				m_CurrentFile = "";
				UpdateTitle("");
			}
		}

		/// <summary>
		/// Asks only when there are unsaved changes, with No as the default button. The current
		/// file name is kept, so a later Save overwrites that file with the defaults.
		/// </summary>
		private void OnClearFileClick(object sender, System.EventArgs e)
		{
			if(ConfigHasChanged())
			{
				DialogResult res;
				res = MessageBox.Show("Are you sure you want to clear current configuration?", "Confirm Clear", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if(res == System.Windows.Forms.DialogResult.Yes)
				{
					this.LoadDefaults();
				}
			}
			else
			{
				this.LoadDefaults();
			}
		}

		private void OnOpenFileClick(object sender, System.EventArgs e)
		{
			OpenFile();
		}

		/// <summary>
		/// Always asks for a path, even when a current file exists.
		/// </summary>
		private void OnSaveFileAsClick(object sender, System.EventArgs e)
		{
			SaveFile(true);
		}

		private void OnSaveFileClick(object sender, System.EventArgs e)
		{
			SaveFile(false);
		}

		/// <summary>
		/// Same flow as New: after a confirmed close the form shows defaults and has no file.
		/// </summary>
		private void OnCloseFileClick(object sender, System.EventArgs e)
		{
			if(CloseFile(ConfigHasChanged()))
			{
				this.LoadDefaults();
				m_CurrentFile = "";
				UpdateTitle("");
			}
		}

		//parameter generation and output
		private void OnIqGenerateClick(object sender, System.EventArgs e)
		{
			// Formats other than the three IQ formats and rf leave the state and progress controls
			// as they were. The generate controls are disabled below so the worker cannot be
			// started twice from them.
			switch(GetIqOutputSettings().IqFormat)
			{
				case C2Config.tIqFormat.iq_float32_bin:
				case C2Config.tIqFormat.iq_int16_bin:
				case C2Config.tIqFormat.iq_int16_hex:
					m_C2miState = C2miState.IqGen;
					tsProgressBarIq.Value = 0;
					tlProgress.Visible = true;
					tlProgress.Text = "0%";
					tsProgressBarIq.Visible = true;
					m_StartTime = DateTime.Now;
					tbTotTime.Text = "00:00:00";
					lbTotTime.Visible = false;
					tbTotTime.Visible = false;
					break;
				case C2Config.tIqFormat.rf:
					m_C2miState = C2miState.RfGen;
					tlProgress.Visible = false;
					tlProgress.Text = "0%";
					tsProgressBarIq.Visible = false;
					m_StartTime = DateTime.Now;
					tbTotTime.Text = "00:00:00";
					lbTotTime.Visible = true;
					tbTotTime.Visible = true;
					break;
			}
			tsButtonGenerate.Enabled = false;
			tsMenuItemGenIq.Enabled = false;
			tsButtonCancelIq.Enabled = true;
			tsMenuItemCancelIq.Enabled = true;
			//Start backgroud worker thread to build output, with the settings read here on the UI thread
			this.backgroundWorker1.RunWorkerAsync(new object[] { GetCurrentC2Settings(), GetIqOutputSettings(), chModControl1.GetChanModSettings() });
			//Clear pending cancel request for generation
			try
			{
				// The named semaphore is opened only to drain releases that are already pending,
				// so an old cancel request does not stop the new run. If the semaphore does not
				// exist, OpenExisting throws and the catch ignores it.
				Semaphore semCancelReq = Semaphore.OpenExisting("C2CancelGenReq");

				while(semCancelReq.WaitOne(1, false)) {};
				semCancelReq.Close();
			}
			catch(System.Exception)
			{
			}
		}

		/// <summary>
		/// CancelAsync only sets CancellationPending; the work running in DoWork has to notice it.
		/// </summary>
		private void OnIqCancelClick(object sender, System.EventArgs e)
		{
			//Stop background worker process
			this.backgroundWorker1.CancelAsync();
		}

		/// <summary>
		/// Called from timer1_Tick. A single pending release of the named semaphore cancels the
		/// running generation. A missing semaphore throws, and the catch ignores it.
		/// </summary>
		private void CheckIqCancelRequest()
		{
			if(m_C2miState != C2miState.Idle)
			{
				//Check pending generation cancel request
				try
				{
					Semaphore semCancelReq = Semaphore.OpenExisting("C2CancelGenReq");

					if(semCancelReq.WaitOne(1, false))
					{
						this.backgroundWorker1.CancelAsync();
					}
					semCancelReq.Close();
				}
				catch(System.Exception)
				{
				}
			}
		}

		/// <summary>
		/// The chosen file is reduced with GetBasename before it is shown, and the text is set
		/// under the guard so OnBasenameChanged does not run for it.
		/// </summary>
		private void OnBrowseIqBaseClick(object sender, System.EventArgs e)
		{
			string newFile = this.m_IqOutFileDialog.Browse("Output file (*.iq) |*.iq" + "|All Types (*.*)|*.*", false);
			if(newFile != "")
			{
				tbBasename.BackColor = ControlBackGroundColor;
				m_CurBasename = GetBasename(newFile);
				m_PreventRecursion = true;
				tbBasename.Text = m_CurBasename;
				m_PreventRecursion = false;
				C2Config.TDvbC2Params Settings0 = GetCurrentC2Settings();
				C2Config.TIqOutput iqSettings = GetIqOutputSettings();
				ValidateSettings(Settings0, iqSettings);
			}
			UpdateStatus();
		}

		/// <summary>
		/// Text is accepted if GetBasename can derive a non-empty base from it. The raw text is
		/// stored, while validation uses the reduced base; for example, "C:\out\sig_Ch0.iq" is
		/// validated as "C:\out\sig". If nothing can be derived, only the background turns red.
		/// </summary>
		private void OnBasenameChanged(object sender, System.EventArgs e)
		{
			if(!m_PreventRecursion)
			{
				m_PreventRecursion = true;
				string newText = tbBasename.Text;
                if (this.GetBasename(newText) != "")
                {
					tbBasename.BackColor = ControlBackGroundColor;
					m_CurBasename = newText;
					tbBasename.Text = m_CurBasename;
                    C2Config.TIqOutput iqSettings = this.GetIqOutputSettings();
                    iqSettings.Basename = GetBasename(newText);
                    this.ValidateSettings(this.GetCurrentC2Settings(), iqSettings);

                }
                else
                {
                    tbBasename.BackColor = System.Drawing.Color.Red;
                }
				m_PreventRecursion = false;
				UpdateStatus();
			}
		}

		/// <summary>
		/// Reduces the stored text to its base when focus leaves the box, rewrites the box under
		/// the guard and clears any red highlight.
		/// </summary>
		private void OnBasenameValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			m_CurBasename = GetBasename(m_CurBasename);
			m_PreventRecursion = true;
			tbBasename.Text = m_CurBasename;
			m_PreventRecursion = false;
			tbBasename.BackColor = ControlBackGroundColor;
			this.ValidateSettings(this.GetCurrentC2Settings(), this.GetIqOutputSettings());
			UpdateStatus();
		}

		/// <summary>
		/// The guard is raised during validation so text changes made meanwhile do not re-enter.
		/// </summary>
		private void OnTestPointsChanged(object sender, System.EventArgs e)
		{
			if(!m_PreventRecursion)
			{
				C2Config.TIqOutput outputParams;
				m_PreventRecursion = true;
				C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
				outputParams = GetIqOutputSettings();
				ValidateSettings(c2, outputParams);
				m_PreventRecursion = false;
			}
		}

		/// <summary>
		/// Always accepted; the value is read later through GetIqOutputSettings.
		/// </summary>
		private void OnAppendFileChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			e.Accepted = true;
		}

		/// <summary>
		/// Only the output size readout is refreshed; the parameter set is not validated.
		/// </summary>
		private void OnNumFramesChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			const int minNumFrames = 1;
			const int maxNumFrames = 1000000;
			decimal val;
			val = (decimal)e.Value;
			if((val >= (decimal)minNumFrames) && (val <= (decimal)maxNumFrames))
			{
				C2Config.TIqOutput outputParams;
				outputParams = GetIqOutputSettings();
				outputParams.NumFrames = decimal.ToInt32(val);
				this.UpdateOutputSize(outputParams);
				e.Accepted = true;
				UpdateStatus();
			}
			else
			{
				e.Accepted = false;
			}
		}

		/// <summary>
		/// The status line is refreshed even when the value is rejected.
		/// </summary>
		private void OnRmsSamplesChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			const int minRmsSamples = 1;
			const int maxRmsSamples = 0xffff;
			decimal val;
			val = (decimal)e.Value;
			if((val >= (decimal)minRmsSamples) && (val <= (decimal)maxRmsSamples))
			{
				e.Accepted = true;
			}
			else
			{
				e.Accepted = false;
			}
			UpdateStatus();
		}

		/// <summary>
		/// Visibility of the sender decides how the device controls are arranged. The selected
		/// port's Serial and Port are copied into the output snapshot before validation.
		/// </summary>
		private void OnOutpSelChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			PortId pId = (PortId)e.Value;
			Control control = (Control)sender;
			UpdateOutpDvcControls(control.Visible, pId);
			e.Accepted = true;
			C2Config.TDvbC2Params c2 = this.GetCurrentC2Settings();
			C2Config.TIqOutput outputParams = this.GetIqOutputSettings();
			outputParams.OutpSerial = pId.Serial;
			outputParams.OutpPort = pId.Port;
			ValidateSettings(c2, outputParams);
			UpdateStatus();
		}

		/// <summary>
		/// The limits come from the spinner itself, so this check follows whatever range was set on
		/// it.
		/// </summary>
		private void OnOutpRfChannelChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			decimal val;
			decimal incrVal = 0, stepVal = 0, minVal = 0, maxVal = 0, curVal = 0;
			int decPlaces = 0;
			bool hexValue = false;
			nudOutpRfChannel.GetParams(ref incrVal, ref stepVal, ref hexValue, ref minVal, ref maxVal, ref curVal, ref decPlaces);
			val = (decimal)e.Value;
			if((val >= minVal) && (val <= maxVal))
			{
				e.Accepted = true;
				UpdateStatus();
			}
			else
			{
				e.Accepted = false;
			}
		}

		/// <summary>
		/// Same range and multiple-of-dx rule as OnStartFreqChanged.
		/// </summary>
		private void OnOutpFreqOffsetChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			const int minFreq = 0;
			const int maxFreq = 0xffffff;
			decimal val;
			C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
			C2Config.TIqOutput outputParams = GetIqOutputSettings();
			val = (decimal)e.Value;
			int dx = C2Utils.C2Calcs.GetDx(c2.GuardItv);
			if((val >= minFreq) && (val <= maxFreq) && (decimal.ToInt32(val) % dx == 0))
			{
				c2.OutpFreqOffset = decimal.ToInt32(val);
				ValidateSettings(c2, outputParams);
				e.Accepted = true;
			}
			else
			{
				e.Accepted = false;
			}
		}

		/// <summary>
		/// Same range and multiple-of-dx rule as OnStartFreqChanged; 0 is allowed.
		/// </summary>
		private void OnOutpBandwidthChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			const int minFreq = 0;
			const int maxFreq = 0xffffff;
			decimal val;
			C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
			C2Config.TIqOutput outputParams = GetIqOutputSettings();
			val = (decimal)e.Value;
			int dx = C2Utils.C2Calcs.GetDx(c2.GuardItv);
			if((val >= minFreq) && (val <= maxFreq) && (decimal.ToInt32(val) % dx == 0))
			{
				c2.OutpBandwidth = decimal.ToInt32(val);
				ValidateSettings(c2, outputParams);
				e.Accepted = true;
			}
			else
			{
				e.Accepted = false;
			}
		}

		/// <summary>
		/// Puts the middle of the signal, counted in carriers from StartFreq plus the output
		/// offset, into the RF channel spinner. When OutpBandwidth is 0, the width is C2Bandwidth
		/// times dx. For example, with dx 24, StartFreq 0, offset 0 and C2Bandwidth 100, the middle
		/// is 100 * 24 / 2 = 1200 carriers.
		/// </summary>
		private void btParams2Freq_Click(object sender, System.EventArgs e)
		{
			int freqOffset;
			decimal val;
			decimal incrVal = 0, stepVal = 0, minVal = 0, maxVal = 0, curVal = 0;
			int decPlaces = 0;
			bool hexValue = false;

			C2Config.TDvbC2Params c2 = GetCurrentC2Settings();
			C2Config.TIqOutput outputParams = GetIqOutputSettings();
			int dx = C2Utils.C2Calcs.GetDx(c2.GuardItv);
			freqOffset = c2.StartFreq + c2.OutpFreqOffset;
			if(c2.OutpBandwidth == 0)
			{
				freqOffset = (c2.C2Bandwidth * dx) / 2 + freqOffset;
			}
			else
			{
				freqOffset = c2.OutpBandwidth / 2 + freqOffset;
			}
			// The carrier count is converted to MHz for the selected channel bandwidth. A result
			// outside the spinner's range is reported and not applied.
			double freqMHz = C2Utils.C2Calcs.NumCarriers2FreqMHz(c2.Bandwidth, freqOffset);
			nudOutpRfChannel.GetParams(ref incrVal, ref stepVal, ref hexValue, ref minVal, ref maxVal, ref curVal, ref decPlaces);
			val = (decimal)freqMHz;
			if((val >= minVal) && (val <= maxVal))
			{
				nudOutpRfChannel.SetValue(val);
				UpdateStatus();
			}
			else
			{
				MessageBox.Show("Output frequency out of range." + "\n" + "Valid range: " + minVal.ToString("##0.0") + " ... " + maxVal.ToString("##0.0") + " MHz", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void OnOutpRfLevelChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			decimal val;
			decimal incrVal = 0, stepVal = 0, minVal = 0, maxVal = 0, curVal = 0;
			int decPlaces = 0;
			bool hexValue = false;
			val = (decimal)e.Value;
			nudOutpRfLevel.GetParams(ref incrVal, ref stepVal, ref hexValue, ref minVal, ref maxVal, ref curVal, ref decPlaces);
			if((val >= minVal) && (val <= maxVal))
			{
				e.Accepted = true;
				UpdateStatus();
			}
			else
			{
				e.Accepted = false;
			}
		}

		/// <summary>
		/// Returns the directory plus the file name without extension, cut at the first channel or
		/// output suffix from the list below. An unparsable path or a bare name with no directory
		/// part makes the indexing throw, and the result is then empty. For example,
		/// "C:\out\sig_Tx1.iq" gives "C:\out\sig".
		/// </summary>
		private string GetBasename(string file)
		{
			string path;
			try
			{
				path = Path.GetDirectoryName(file);
				if (path[path.Length - 1] != '\\')
				{
					path += '\\';
				}
			}
			catch (System.Exception)
			{
				return "";
			}
			string filenameWithoutExtension = Path.GetFileNameWithoutExtension(file);
			if (filenameWithoutExtension == "")
			{
				return "";
			}

			// The suffixes are tried in the order listed, and IndexOf searches the whole string,
			// directory included, so the cut happens at the first occurrence of the first suffix
			// that matches.
			string s = path + filenameWithoutExtension;
			if (s.Contains("_Ch0"))
			{
				return s.Substring(0, s.IndexOf("_Ch0"));
			}
			if (s.Contains("_Ch1"))
			{
				return s.Substring(0, s.IndexOf("_Ch1"));
			}
			if (s.Contains("_Ch2"))
			{
				return s.Substring(0, s.IndexOf("_Ch2"));
			}
			if (s.Contains("_Ch3"))
			{
				return s.Substring(0, s.IndexOf("_Ch3"));
			}
			if (s.Contains("_Ch4"))
			{
				return s.Substring(0, s.IndexOf("_Ch4"));
			}
			if (s.Contains("_Ch5"))
			{
				return s.Substring(0, s.IndexOf("_Ch5"));
			}
			if (s.Contains("_Ch6"))
			{
				return s.Substring(0, s.IndexOf("_Ch6"));
			}
			if (s.Contains("_Tx0"))
			{
				return s.Substring(0, s.IndexOf("_Tx0"));
			}
			if (s.Contains("_Tx1"))
			{
				return s.Substring(0, s.IndexOf("_Tx1"));
			}
			if (s.Contains("_Sum"))
			{
				return s.Substring(0, s.IndexOf("_Sum"));
			}
			if (s.Contains("_Both"))
			{
				return s.Substring(0, s.IndexOf("_Both"));
			}
			return s;
		}

		/// <summary>
		/// Bytes per sample for the IQ file formats. Any other format returns -1, which makes
		/// UpdateOutputSize compute a negative size and print "Unknown size".
		/// </summary>
		private int GetBytesPerSample(C2Config.tIqFormat iqOutFormat)
		{
			switch(iqOutFormat)
			{
				case C2Config.tIqFormat.iq_float32_bin:
					return 8;
				case C2Config.tIqFormat.iq_int16_bin:
					return 4;
				case C2Config.tIqFormat.iq_int16_hex:
					return 14;
				default:
					return -1;
			}
		}

		/// <summary>
		/// Joins the values with ", "; for example {1, 2, 3} gives "1, 2, 3". A null or empty array
		/// gives an empty string.
		/// </summary>
		private string SequenceToString(int[] seq)
		{
			int i;
			string sStr = "";
			if(seq != null)
			{
				if(seq.Length > 0)
				{
					sStr = sStr + seq[0].ToString();
				}
				for(i=1;i<seq.Length;i++)
				{
					sStr = sStr + ", " + seq[i].ToString();
				}
			}
			return sStr;
		}

		/// <summary>
		/// Parses comma-separated integers. Empty items are skipped, so "1,,2" gives {1, 2}. An
		/// item with two numbers (a range) or non-numeric text makes the whole parse fail; seq then
		/// holds the items before it.
		/// </summary>
		private bool ParseSequence(string text, ref int[] seq)
		{
			int i;
			int min = 0, max = 0;
			if((text == null) || (text == ""))
			{
				seq = new int[0];
				return true;
			}
			string[] tokens = text.Split(new char[] {','});
			seq = new int[tokens.Length];
			int iLast = 0;
			for(i=0;i<tokens.Length;i++)
			{
				tokens[i] = tokens[i].Trim();
				if((tokens[i] != "") && (tokens[i] != ","))
				{
					if(!ParseRange(tokens[i], ref min, ref max))
					{
						System.Array.Resize(ref seq, iLast);
						return false;
					}
					if(min != max)
					{
						System.Array.Resize(ref seq, iLast);
						return false;
					}
					seq[iLast++] = min;
				}
			}
			System.Array.Resize(ref seq, iLast);
			return true;
		}

		/// <summary>
		/// Splits the item on spaces and takes up to two numbers. "5" gives min = max = 5, "3 7"
		/// gives 3 and 7, and "1 2 3" or non-numeric text gives false.
		/// </summary>
		private bool ParseRange(string range, ref int min, ref int max)
		{
			if(range == null)
				return false;
			string[] tokens = range.Split(new char[] {' '});
			string minStr, maxStr;
			minStr = null;
			maxStr = null;
			for(int i = 0; i < tokens.Length; i++)
			{
				if((tokens[i] != null) && (tokens[i] != ""))
				{
					if(minStr == null)
					{
						minStr = tokens[i].Trim();
					}
					else if(maxStr == null)
					{
						maxStr = tokens[i].Trim();
					}
					else
					{
						return false;
					}
				}
			}
			if(maxStr == null)
				maxStr = minStr;
			return int.TryParse(minStr, out min) && int.TryParse(maxStr, out max);
		}

		/// <summary>
		/// Converts NumFrames with the per-frame figures into a duration and a file size. For
		/// example, 2450 microseconds per frame times 1000 frames is 2,450,000 microseconds, shown
		/// as "2.45 s". With 10000 samples per frame, 10 frames and 4 bytes per sample, 400000 /
		/// 1024 + 0.5 gives "391 KByte".
		/// </summary>
		private void UpdateOutputSize(C2Config.TIqOutput iqOut)
		{
			string s;
			int bytesPerSample;
			if((UsPerFrame != 0) && (SamplesPerFrame != 0))
			{
				double dOutTime;
				double dOutSize = 0;
				double dPow;
				bool sizeKnown = false;
				// Duration in microseconds; the thresholds below choose the unit and the number of
				// decimals.
				dOutTime = UsPerFrame * (double)iqOut.NumFrames;

				if(dOutTime < 995)
					s = dOutTime.ToString("##0") + " us; ";
				else if(dOutTime < 9995)
					s = (dOutTime / 1000).ToString("##0.0#") + " ms; ";
				else if(dOutTime < 99995)
					s = (dOutTime / 1000).ToString("##0.0") + " ms; ";
				else if(dOutTime < 999995)
					s = (dOutTime / 1000).ToString("##0") + " ms; ";
				else if(dOutTime < 9999995)
					s = (dOutTime / 1E+06).ToString("##0.0#") + " s; ";
				else if(dOutTime < 99999995)
					s = (dOutTime / 1E+06).ToString("##0.0") + " s; ";
				else
					s = (dOutTime / 1E+06).ToString("###,##0") + " s; ";
				s = s + "\n";
				if(iqOut.IqFormat != C2Config.tIqFormat.rf)
				{
					bytesPerSample = GetBytesPerSample(iqOut.IqFormat);
					// Size in KByte, with 0.5 added before formatting; for rf, sizeKnown stays
					// false and "Unknown size" is shown.
					dOutSize = ((double)SamplesPerFrame) * iqOut.NumFrames * bytesPerSample / 1024 + 0.5;
					sizeKnown = !(dOutSize < 0);
				}
				if(!sizeKnown)
				{
					s = s + "Unknown size";
				}
				else if(dOutSize < 995)
				{
					s = s + dOutSize.ToString("##0") + " KByte ";
				}
				else
				{
					dPow = dOutSize / 1024;
					if(dPow < 9.995)
						s = s + dPow.ToString("0.00") + " MByte ";
					else if(dPow < 99.95)
						s = s + dPow.ToString("#0.0") + " MByte; ";
					else if(dPow < 999.5)
						s = s + dPow.ToString("##0") + " MByte ";
					else
					{
						dPow = dOutSize / 1024 / 1024;
						if(dPow < 9.995)
							s = s + dPow.ToString("0.00") + " GByte ";
						else if(dPow < 99.95)
							s = s + dPow.ToString("#0.0") + " GByte";
						else if(dPow < 999.5)
							s = s + dPow.ToString("##0.0") + " GByte";
						else
							s = s + dPow.ToString("###,##0") + " GByte";
					}
				}
				lbOutSize.Text = s;
			}
			else
			{
				lbOutSize.Text = "";
			}
		}

		/// <summary>
		/// A running worker is detached from its completion and progress handlers, asked to cancel
		/// and given up to 200 waits of 10 ms, about 2 seconds. In command-line mode no save prompt
		/// appears. Choosing Cancel in the prompt keeps the form open.
		/// </summary>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			if(m_BackgroundThreadRunning)
			{
				backgroundWorker1.WorkerReportsProgress = false;
				backgroundWorker1.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
				backgroundWorker1.ProgressChanged -= new ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
				backgroundWorker1.CancelAsync();
				int cnt = 0;
				while(m_BackgroundThreadRunning)
				{
					System.Threading.Thread.Sleep(10);
					cnt = cnt + 1;
					if(cnt >= 200)  //Give thread 2 seconds to exit
						break;
				}
				System.Threading.Thread.Sleep(10);
			}
			if(CloseFile(ConfigHasChanged() && !m_CmdLineMode))
			{
				m_CurrentFile = "";
				UpdateTitle("");
				timer1.Enabled = false;
			}
			else
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Warns only while generation is not Idle; otherwise the label is left as it is. A new
		/// Font is created on each call.
		/// </summary>
		private void UpdateStatus()
		{
			if(m_C2miState != C2miState.Idle)
			{
				toolStripStatusLabel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				toolStripStatusLabel1.ForeColor = System.Drawing.Color.Red;
				toolStripStatusLabel1.Text = "Generation busy." + " Current parameter changes don't have any effect!";
			}
		}

		/// <summary>
		/// Puts into errorStr the first mismatch between the base DSlices and an L1 update, and
		/// leaves errorStr unchanged when all updates match. An update must have the same number of
		/// DSlices and PLPs as the base. A PLP may be disabled only if its source is TPlpNoData.
		/// </summary>
		private void ClarifyError(C2Config.TDvbC2Params c2, ref string errorStr)
		{
			C2Config.TC2DSlice dsliceUpd;
			C2Config.TC2DSlice dsliceCfg;
			C2Config.TC2PlpParams plp;
			C2Config.TC2PlpParams plpCfg;
			bool allNoData;
			for(int i = 0; i < c2.L1ParUpdates.Count; i++)
			{
				C2Config.TC2L1Update l1Update = (C2Config.TC2L1Update)c2.L1ParUpdates[i];
				if(l1Update.DSliceUpdates.Count != c2.DSlices.Count)
				{
					errorStr = "Invalid #DSlices in L1 Params Update[" + i + "]";
					return;
				}
				for(int j = 0; j < c2.DSlices.Count; j++)
				{
					dsliceCfg = (C2Config.TC2DSlice)c2.DSlices[j];
					dsliceUpd = (C2Config.TC2DSlice)l1Update.DSliceUpdates[j];
					if(dsliceCfg.Plps.Count != dsliceUpd.Plps.Count)
					{
						errorStr = "Invalid #PLPs in L1 Params Update[" + i + "]";
						return;
					}
					for(int k = 0; k < dsliceCfg.Plps.Count; k++)
					{
						plpCfg = (C2Config.TC2PlpParams)dsliceCfg.Plps[k];
						plp = (C2Config.TC2PlpParams)dsliceUpd.Plps[k];
						if(!plp.Enabled && plpCfg.PlpSource.GetType() != (typeof(C2Config.TPlpNoData)))
						{
							errorStr = "Cannot disable PLP ID: " + plpCfg.PlpId + " in L1 Params Update[" + i +"]";
							return;
						}
					}
					if(!dsliceUpd.Enabled)
					{
						// A disabled DSlice is allowed when its left and right offsets are equal
						// or when every PLP in it uses TPlpNoData.
						if(dsliceCfg.OffsetLeft != dsliceCfg.OffsetRight)
						{
							allNoData = true;
							for(int k = 0; k < dsliceCfg.Plps.Count; k++)
							{
								allNoData = ((((C2Config.TC2PlpParams)dsliceCfg.Plps[k]).PlpSource).GetType()
									== (typeof(C2Config.TPlpNoData)))
									&& allNoData;
							}
							if(!allNoData)
							{
								errorStr = "Cannot disable DSlice ID: " + dsliceCfg.DSliceId + " in L1 Params Update[" + i + "]";
								return;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Maximum notch width is 255 for guard interval 1/128 and 511 otherwise. The first notch
		/// over the limit is reported with a 1-based number.
		/// </summary>
		private bool CheckNotches(C2Config.TDvbC2Params c2, ref string errStr)
		{
			int maxw;
			if(c2.GuardItv == C2Config.tGuardItv.gi_1_128)
				maxw = 255;
			else
				maxw = 511;
			for(int i = 0; i < c2.Notches.Count; i++)
			{
				if(((C2Config.TC2Notch)c2.Notches[i]).Width > maxw)
				{
					errStr = "Notch #" + (i + 1).ToString() + " has invalid notch width";
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A PLP with a zero rate is rejected when ISSY is on, unless its source is TPlpNoData. A
		/// non-zero rate is rejected when ISSY is off, unless the source is a GSE file or GSE ramp.
		/// The first failing PLP is reported.
		/// </summary>
		private bool CheckPlpRates(C2Config.TDvbC2Params c2, ref string errorStr)
		{
			int i;
			C2Config.TC2PlpParams plp;
			C2Config.TC2PlpParams[] plps;
			plps = c2.GetPlps();
			for(i = 0; i < plps.Length; i++)
			{
				plp = plps[i];
				if((plp.PlpSource.PlpTsRate == 0 && plp.Issy != C2Config.tIssy.none) && plp.PlpSource.GetType() != typeof(C2Config.TPlpNoData))
				{
					errorStr = "PLP bitrate is missing in PLP ID: " + plp.PlpId;
					return false;
				}
				if(plp.PlpSource.PlpTsRate != 0 && plp.Issy == C2Config.tIssy.none && (plp.PlpSource.GetType() != typeof(C2Config.TPlpInGseFile) && plp.PlpSource.GetType() != typeof(C2Config.TPlpInGseRamp)))
				{
					errorStr = " No ISSY is used. PLP bitrate must be 0 in PLP ID: " + plp.PlpId;
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Every bundled PLP needs at least one other entry with the same PlpId. Each such entry
		/// must also be bundled, have an equal source and the same type, and share the group unless
		/// its type is normal. All pairs are checked, so errorStr holds the last error found.
		/// </summary>
		private bool CheckBundledPlps(C2Config.TDvbC2Params c2, ref string errorStr)
		{
			int i, j;
			bool proofOk;
			C2Config.TC2PlpParams plp, plp2;
			C2Config.TC2PlpParams[] plps;
			proofOk = true;
			plps = c2.GetPlps();
			for(i = 0; i < plps.Length; i++)
			{
				plp = plps[i];
				if(plp.Bundled)
				{
					bool found = false;
					for(j = 0; j < plps.Length; j++)
					{
						if(i == j)
							continue;
						plp2 = plps[j];
						if(plp2.PlpId == plp.PlpId)
						{
							found = true;
							// Bundled correctly set?
							if(!plp2.Bundled)
							{
								proofOk = false;
								errorStr = "Bundled flag error in bundled PLPs ID: " + plp.PlpId;
							}
							else if(!plp2.PlpSource.Equals(plp.PlpSource))
							{
								proofOk = false;
								errorStr = "Source inconsist in bundled PLPs ID: " + plp.PlpId;
							}
							else if(plp2.Type != plp.Type)
							{
								proofOk = false;
								errorStr = "Type inconsist in bundled PLPs ID: " + plp.PlpId;
							}
							else if((plp2.GroupId != plp.GroupId)
							&& (plp2.Type != C2Config.tPlpType.normal))
							{
								proofOk = false;
								errorStr = "Groups inconsist in bundled PLPs ID: " + plp.PlpId;
							}
						}
					}
					if(!found)
					{
						proofOk = false;
						errorStr = "No other bunlded PLP found. PLP ID: " + plp.PlpId;
					}
				}
			}
			return proofOk;
		}

		/// <summary>
		/// Checks each unique common or grouped PLP against the other non-normal ones. A group may
		/// have one common PLP, and new TS-IDs must be unique within a group. A TS-ID and service
		/// pair must be unique across groups, and PLPs in a group must share the same TS file and
		/// rates.
		/// </summary>
		private bool CheckGroupedPlps(C2Config.TDvbC2Params c2, ref string errorStr)
		{
			int i, j;
			bool proofOk;
			C2Config.TC2PlpParams plp, plp2;
			C2Config.TC2PlpParams[] plps;
			int ctr;
			proofOk = true;
			plps = c2.GetUniquePlps();
			for(i = 0; i < plps.Length; ++i)
			{
				plp = plps[i];
				ctr = 0;
				// A common PLP counts itself, so one more common PLP in its group pushes the
				// counter to 2 and fails. A grouped PLP starts at 0 and may see one common PLP.
				if(plp.Type == C2Config.tPlpType.common)
				{
					ctr = 1;
				}
				else if(plp.Type != C2Config.tPlpType.grouped)
				{
					continue;
				}
				// Same TS-ID (or none) for a group
				int newTsId = -1, commonId = -1;
				// A TPlpPsInFile source with both NewTsId and SvcId at 0 or more counts as a data
				// source and must belong to a grouped PLP; any other TPlpPsInFile source must
				// belong to a common PLP.
				if(plp.PlpSource.GetType() == typeof(C2Config.TPlpPsInFile))
				{
					newTsId = ((C2Config.TPlpPsInFile)plp.PlpSource).NewTsId;
					commonId = ((C2Config.TPlpPsInFile)plp.PlpSource).SvcId;
					if(newTsId >= 0 && commonId >= 0)
					{
						if(plp.Type != C2Config.tPlpType.grouped)
						{
							proofOk = false;
							errorStr = "Common PLP uses data PLP source in PLP ID: " + plp.PlpId;
						}
					}
					else
					{
						if(plp.Type != C2Config.tPlpType.common)
						{
							proofOk = false;
							errorStr = "Data PLP uses common PLP source in PLP ID: " + plp.PlpId;
						}
					}
				}
				for(j = 0; j < plps.Length; j++)
				{
					if(i == j)
						continue;
					plp2 = plps[j];
					if(plp2.Type == C2Config.tPlpType.normal)
						continue;
					if(!proofOk)
						break;
					if(plp2.Type == C2Config.tPlpType.common)
					{
						if(plp2.PlpSource.GetType() == typeof(C2Config.TPlpPsInFile))
						{
							if(plp2.GroupId == plp.GroupId)
							{
								ctr++;
								if(ctr > 1)
								{
									proofOk = false;
									errorStr = "More than one common PLP in  Group ID: " + plp2.GroupId;
									break;
								}
							}
						}
					}
					if(plp2.PlpSource.GetType() == typeof(C2Config.TPlpPsInFile))
					{
						int newTsId2 = ((C2Config.TPlpPsInFile)plp2.PlpSource).NewTsId;
						if(plp2.GroupId == plp.GroupId)
						{
							if(newTsId2 >= 0)
							{
								if(newTsId2 == newTsId)
								{
									proofOk = false;
									errorStr = "New TS-ID is not unique in Group ID: " + plp2.GroupId;
									break;
								}
							}
						}
						int plpCommonId = ((C2Config.TPlpPsInFile)plp2.PlpSource).SvcId;
						// This check ignores the group, so two PLPs in different groups with the
						// same new TS-ID and service ID also fail.
						if(newTsId2 >= 0 && newTsId2 == newTsId && plpCommonId == commonId)
						{
							proofOk = false;
							errorStr = "Service ID is not unique in PLP ID: " + plp2.PlpId;
							break;
						}
						// When the types differ, the short-circuit stops before the casts, so the
						// casts below run only when both sources are TPlpPsInFile.
						if(plp2.GroupId == plp.GroupId)
						{
							if(plp.PlpSource.GetType() != plp2.PlpSource.GetType()
								|| ((C2Config.TPlpPsInFile)plp.PlpSource).TsFile != ((C2Config.TPlpPsInFile)plp2.PlpSource).TsFile
								|| ((C2Config.TPlpPsInFile)plp.PlpSource).TsFileRate != ((C2Config.TPlpPsInFile)plp2.PlpSource).TsFileRate
								|| ((C2Config.TPlpPsInFile)plp.PlpSource).PlpTsRate != ((C2Config.TPlpPsInFile)plp2.PlpSource).PlpTsRate)
							{
								proofOk = false;
								errorStr = "Different sources in Group ID: " + plp2.GroupId;
							}
						}
					}
				}
			}
			return proofOk;
		}

		/// <summary>
		/// IQ formats need a basename; rf needs an adapter, where -1 in either Port or Serial means
		/// none is selected.
		/// </summary>
		private bool CheckOutParams(C2Config.TIqOutput iqOut, ref string errorStr)
		{
			bool proofOk = true;
			if(iqOut.IqFormat != C2Config.tIqFormat.rf)
			{
				if(iqOut.Basename == "")
				{
					proofOk = false;
					errorStr = "Output basename is missing";
				}
			}
			else
			{
				if(iqOut.OutpPort == -1 || iqOut.OutpSerial == -1)
				{
					proofOk = false;
					errorStr = "No output adapter selected";
				}
			}
			return proofOk;
		}

		/// <summary>
		/// A PLP without ISSY is allowed only as the single PLP of a type1 DSlice with CCM set and
		/// NPD off. The first PLP that breaks this is reported as a warning.
		/// </summary>
		private bool CheckIssy(C2Config.TDvbC2Params c2, ref string errStr)
		{
			for(int i = 0; i < c2.DSlices.Count; i++)
			{
				C2Config.TC2DSlice dsl = (C2Config.TC2DSlice)c2.DSlices[i];
				for(int j = 0; j < dsl.Plps.Count; j++)
				{
					C2Config.TC2PlpParams plp = (C2Config.TC2PlpParams)dsl.Plps[j];
					if(plp.Issy == C2Config.tIssy.none && ((dsl.Type != C2Config.tDSliceType.type1) || (dsl.Plps.Count != 1) || !plp.Ccm || plp.Npd))
					{
						errStr = string.Format("Warning: Spec violation PLP ID: {0} - use ISSY", plp.PlpId);
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Rejects the listed code rate and modulation pairs for every PLP. 3/4 with QAM1024 is
		/// rejected only for version 1.3.1. The first offending PLP is reported.
		/// </summary>
		private bool CheckModCods(C2Config.TDvbC2Params c2, ref string errStr)
		{
			for(int i = 0; i < c2.DSlices.Count; i++)
			{
				C2Config.TC2DSlice dsl = (C2Config.TC2DSlice)c2.DSlices[i];
				for(int j = 0; j < dsl.Plps.Count; j++)
				{
					C2Config.TC2PlpParams plp = (C2Config.TC2PlpParams)dsl.Plps[j];
					if((plp.CodeRate == C2Config.tPlpCodeRate.cr_1_2 && plp.Modulation == C2Config.tPlpModulation.qam16) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_2_3 && plp.Modulation == C2Config.tPlpModulation.qam64) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_2_3 && plp.Modulation == C2Config.tPlpModulation.qam256) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_3_4 && plp.Modulation == C2Config.tPlpModulation.qpsk) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_3_4 && plp.Modulation == C2Config.tPlpModulation.qam16) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_3_4 && plp.Modulation == C2Config.tPlpModulation.qam1024 && c2.C2Version == C2Config.tC2Version.v1_3_1) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_4_5 && plp.Modulation == C2Config.tPlpModulation.qam64) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_4_5 && plp.Modulation == C2Config.tPlpModulation.qam256) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_4_5 && plp.Modulation == C2Config.tPlpModulation.qam1024) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_5_6 && plp.Modulation == C2Config.tPlpModulation.qpsk) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_5_6 && plp.Modulation == C2Config.tPlpModulation.qam16) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_5_6 && plp.Modulation == C2Config.tPlpModulation.qam64) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_5_6 && plp.Modulation == C2Config.tPlpModulation.qam256) || (plp.CodeRate == C2Config.tPlpCodeRate.cr_5_6 && plp.Modulation == C2Config.tPlpModulation.qam1024))
					{
						errStr = string.Format("Warning: Spec violation PLP ID: {0} - Code Rate Modulation format combination", plp.PlpId);
						return false;
					}
				}
			}
			return true;
		}

		private long UsPerFrame
		{
			get { return this.m_UsPerFrame; }
			set { this.m_UsPerFrame = value; }
		}

		private long SamplesPerFrame
		{
			get { return this.m_iqSamplesPerFrame; }
			set { this.m_iqSamplesPerFrame = value; }
		}

		/// <summary>
		/// Converts the bandwidth enum to hertz, for example bw_8 to 8,000,000, and returns -1 for
		/// any other value.
		/// </summary>
		private int ConvertBandwidth(C2Config.tBandwidth bw)
		{
			switch(bw)
			{
				case C2Config.tBandwidth.bw_5:
					return 5000000;
				case C2Config.tBandwidth.bw_6:
					return 6000000;
				case C2Config.tBandwidth.bw_7:
					return 7000000;
				case C2Config.tBandwidth.bw_8:
					return 8000000;
			}
			return -1;
		}

		//Runs in background thread
		unsafe private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// The running flag lets OnFormClosing wait for this thread.
			this.m_BackgroundThreadRunning = true;
			C2Config.TDvbC2Params c2;
			BackgroundWorker worker = sender as BackgroundWorker;
			// The settings come from RunWorkerAsync; no control is read on this thread.
			object[] settings = (object[])e.Argument;
			c2 = (C2Config.TDvbC2Params)settings[0];
			C2Config.TIqOutput outputParams = (C2Config.TIqOutput)settings[1];
			C2Config.TChanModParams chanModParams = (C2Config.TChanModParams)settings[2];
			C2Encode* pencoder = (C2Encode*)Module1.CheckC2XpressLicense();
			Module1.vo(pencoder, outputParams, c2, chanModParams);
			// The returned value becomes e.Result, which the completion handler receives.
			e.Result = Module1.vs(pencoder, worker, e);
			this.m_BackgroundThreadRunning = false;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// UserState must be a bool here, or the cast throws. The error label is only ever made
		/// visible in this handler.
		/// </summary>
		private void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			tsProgressBarIq.Value = e.ProgressPercentage;
			tlProgress.Text = e.ProgressPercentage.ToString() + '%';
			bool hasErrors = (bool)e.UserState;
			if(hasErrors)
			{
				lblGenerationErrors.Visible = true;
			}
		}

		/// <summary>
		/// Shows the assembly title, description and version in the About box, and marks the name
		/// with " (Demo)" when CheckC2XpressLicense returns null.
		/// </summary>
		unsafe private void OnShowAboutInfo(object sender, System.EventArgs e)
		{
			int major = 0;
			int minor = 0;
			int buildNr = 0;
			int bugFix = 0;
			string appName;
			string appLongName;
			string appLicensee;
			appName = null;  //The Assembly 'Title'
			appLongName = null;     //The Assembly 'Description' (longer name)
			appLicensee = "";
			GetAppInfo(ref appName, ref appLongName, ref major, ref minor, ref bugFix, ref buildNr);
			if(((C2Encode*)Module1.CheckC2XpressLicense()) == null)
			{
				appLongName = appLongName + " (Demo)";
				appLicensee = "Use DtInfo to install appropriate licenses";
			}
			AboutDialog about = new AboutDialog();
			about.SetAboutInfo(appName, appLongName, appLicensee, "Version: " + major.ToString() + "." + minor.ToString() + "." + bugFix.ToString() + " Build: " + buildNr.ToString(), "2009-2023");
			about.ShowDialog();
			if(about != null)
				about.Dispose();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Reads the version and attributes of the assembly holding this code. Build goes to bugFix
		/// and Revision to buildNr. The long name falls back to the title, and the title to an
		/// empty string.
		/// </summary>
		public void GetAppInfo(ref string appName, ref string longAppName, ref int major, ref int minor, ref int bugFix, ref int buildNr)
		{
			System.Reflection.Assembly entryAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			Version ver = entryAssembly.GetName().Version;
			major = ver.Major;
			minor = ver.Minor;
			bugFix = ver.Build;
			buildNr = ver.Revision;
			appName = "";
			System.Reflection.AssemblyTitleAttribute[] attributes = (System.Reflection.AssemblyTitleAttribute[])entryAssembly.GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
			if(attributes.Length > 0)
			{
				appName = attributes[0].Title;
			}
			longAppName = appName;
			System.Reflection.AssemblyDescriptionAttribute[] attributesLong = (System.Reflection.AssemblyDescriptionAttribute[])entryAssembly.GetCustomAttributes(typeof(System.Reflection.AssemblyDescriptionAttribute), false);
			if(attributesLong.Length > 0)
			{
				longAppName = attributesLong[0].Description;
			}
		}

		/// <summary>
		/// Loads a startup configuration and, if the load succeeded and generation is enabled,
		/// starts it like OnIqGenerateClick. It also sets m_CmdLineMode, so closing the form later
		/// skips the save prompt. Any change to the start sequence in OnIqGenerateClick needs the
		/// same change here.
		/// </summary>
		private void ExecuteConfigFile(string filename)
		{
			try
			{
				LoadFile(filename);
				// LoadFile takes the file as the current one only when it loaded.
				if((m_CurrentFile == filename) && tsButtonGenerate.Enabled)
				{
					C2Config.TIqOutput iqOutputSettings = GetIqOutputSettings();
					switch(iqOutputSettings.IqFormat)
					{
						case C2Config.tIqFormat.iq_float32_bin:
						case C2Config.tIqFormat.iq_int16_bin:
						case C2Config.tIqFormat.iq_int16_hex:
							m_C2miState = C2miState.IqGen;
							tsProgressBarIq.Value = 0;
							tlProgress.Visible = true;
							tlProgress.Text = "0%";
							tsProgressBarIq.Visible = true;
							m_StartTime = DateTime.Now;
							tbTotTime.Text = "00:00:00";
							lbTotTime.Visible = false;
							tbTotTime.Visible = false;
							break;
						case C2Config.tIqFormat.rf:
							m_C2miState = C2miState.RfGen;
							tlProgress.Visible = false;
							tlProgress.Text = "0%";
							tsProgressBarIq.Visible = false;
							m_StartTime = DateTime.Now;
							tbTotTime.Text = "00:00:00";
							lbTotTime.Visible = true;
							tbTotTime.Visible = true;
							break;
					}
					m_CmdLineMode = true;
					tsButtonGenerate.Enabled = false;
					tsMenuItemGenIq.Enabled = false;
					tsButtonCancelIq.Enabled = true;
					tsMenuItemCancelIq.Enabled = true;
					//Start backgroud worker thread to build output
					this.backgroundWorker1.RunWorkerAsync(new object[] { GetCurrentC2Settings(), iqOutputSettings, chModControl1.GetChanModSettings() });
					//Clear pending cancel request for generation
					try
					{
						Semaphore semCancelReq = Semaphore.OpenExisting("C2CancelGenReq");

						while(semCancelReq.WaitOne(1, false)) {};
						semCancelReq.Close();
					}
					catch(System.Exception)
					{
					}
				}
			}
			catch(System.Exception exc)
			{
				MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// The cancel check runs on every tick; the time text changes only when the seconds field
		/// moves on.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			CheckIqCancelRequest();
			DateTime now = DateTime.Now;
			TimeSpan ts;
			ts = now.Subtract(m_StartTime);
			if(ts.Seconds != m_LastTime.Seconds)
			{
				double hrs;
				int minutes, seconds;
				seconds = ts.Seconds;
				minutes = ts.Minutes;
				// Hours come from TotalHours, so they keep counting past 24; for example 1 hour, 2
				// minutes and 3 seconds shows "01:02:03", and 25 hours shows "25:00:00".
				hrs = Math.Floor(ts.TotalHours);
				tbTotTime.Text = ((int)hrs).ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
				m_LastTime = ts;
			}
		}

		/// <summary>
		/// Hides the frame info group when it would overlap the General group on its left or the
		/// output group on its right, and shows it again once there is room.
		/// </summary>
		private void MainForm_SizeChanged(object sender, System.EventArgs e)
		{
			if(gbGeneral.Location.X + gbGeneral.Size.Width >= gbFrameInfo.Location.X)
			{
				gbFrameInfo.Visible = false;
			}
			else
			{
				System.Drawing.Point gbFrameInfoLocation = gbFrameInfo.Location;
				System.Drawing.Size gbFrameInfoSize = gbFrameInfo.Size;
				System.Drawing.Point gbIqOutputLocation = gbIqOutput.Location;
				if(gbFrameInfoLocation.X + gbFrameInfoSize.Width >= gbIqOutputLocation.X)
				{
					gbFrameInfo.Visible = false;
				}
				else
				{
					gbFrameInfo.Visible = true;
				}
			}
		}
	}
}
