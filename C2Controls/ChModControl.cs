/*
 * Edits a TChanModParams in a Windows Forms user control. SetChanModSettings pushes the enable
 * flags and SNR into fixed controls and rebuilds one PathRow of inputs per transmit path inside a
 * scrolled panel. GetChanModSettings builds a new TChanModParams from whatever the controls hold.
 * The three enable checkboxes share one handler that grays out the inputs they govern, and each
 * row disables its own Doppler input for constant_delay paths. Rows are only added and removed at
 * the end, so each row's index matches its position in the list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using C2Config;

namespace C2Controls
{
	/// <summary>
	/// Editor of the channel model ("Tx1 Fading" tab): the enable flags, the SNR and the list of
	/// transmit paths, one row of input controls per path.
	/// </summary>
	public class ChModControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Limits handed to the SNR input's Init in UserInit.
		/// </summary>
		private const decimal MinSnrDb = -10, MaxSnrDb = 60;
		/// <summary>
		/// Delay and attenuation range from 0 to their maximum, while Doppler runs from -MaxDoppler
		/// to +MaxDoppler.
		/// </summary>
		private const decimal MaxDelay = 10000, MaxAttenuation = 100, MaxDoppler = 10000;

		/// <summary>
		/// Handed to the combo box together with TypeTexts, so the two arrays must keep the same
		/// length and order.
		/// </summary>
		private static readonly object[] TypeValues = new object[] {
			tCmType.constant_delay, tCmType.constant_doppler, tCmType.rayleigh_jakes, tCmType.rayleigh_gaussian };
		private static readonly string[] TypeTexts = new string[] {
			"Constant delay", "Constant Doppler", "Rayleigh (Jakes)", "Rayleigh (Gaussian)" };

		private EvdariaCheckBox chbEnable;
		private EvdariaCheckBox chbSnrEnable;
		private EvdariaNumUpDown nudSnrDb;
		private Label lbSnrDb;
		private EvdariaCheckBox chbPathsEnable;
		private Label lbType;
		private Label lbDelay;
		private Label lbAttenuation;
		private Label lbDoppler;
		private Panel pnPaths;
		private Button btAddPath;
		private Button btRemovePath;

		private ArrayList m_PathRows = new ArrayList();
		private int m_Bandwidth;
		private long m_RfFreq;
		private double m_SampRate;

		/// <summary>
		/// The input controls of one transmit path.
		/// </summary>
		private class PathRow
		{
			internal Label lbPath = new Label();
			internal EvdariaComboBox cbType = new EvdariaComboBox();
			internal EvdariaNumUpDown nudDelay = new EvdariaNumUpDown();
			internal EvdariaNumUpDown nudAttenuation = new EvdariaNumUpDown();
			internal EvdariaNumUpDown nudDoppler = new EvdariaNumUpDown();

			internal PathRow(int index, TChModPathParams path)
			{
				// Rows are 26 pixels apart: index 2 gives y = 3 + 52 = 55, with the label 4 pixels
				// lower to line up with the inputs.
				int y = 3 + index * 26;
				lbPath.Text = "Path " + (index + 1).ToString() + ":";
				lbPath.AutoSize = true;
				lbPath.Location = new Point(3, y + 4);
				cbType.Location = new Point(60, y);
				cbType.Size = new Size(140, 21);
				cbType.Init(TypeValues, TypeTexts, path.Type, "Fading type of the path");
				cbType.ValueChanged += new ValueChangedEventHandler(OnTypeChanged);
				nudDelay.Location = new Point(210, y);
				nudDelay.Size = new Size(80, 20);
				nudDelay.Init(0.1m, 0.01m, false, 0, MaxDelay, (decimal)path.Delay, 1, null, null, "Delay of the path in us");
				nudAttenuation.Location = new Point(300, y);
				nudAttenuation.Size = new Size(80, 20);
				nudAttenuation.Init(0.1m, 0.1m, false, 0, MaxAttenuation, (decimal)path.Attenuation, 1, null, null, "Attenuation of the path in dB");
				nudDoppler.Location = new Point(390, y);
				nudDoppler.Size = new Size(80, 20);
				nudDoppler.Init(0.1m, 0.1m, false, -MaxDoppler, MaxDoppler, (decimal)path.Doppler, 1, null, null, "Doppler frequency of the path in Hz");
				// Same rule as OnTypeChanged, applied once for the starting type.
				nudDoppler.Enabled = (path.Type != tCmType.constant_delay);
			}

			internal Control[] Controls
			{
				// Builds a new array on each call, but it always holds the same five control
				// instances, so adding and removing rows act on identical objects.
				get { return new Control[] { lbPath, cbType, nudDelay, nudAttenuation, nudDoppler }; }
			}

			internal TChModPathParams GetPath()
			{
				TChModPathParams path = new TChModPathParams();
				// Starts from the constructor default, constant_delay, and passes it by ref for
				// GetSelection to overwrite.
				object type = path.Type;
				cbType.GetSelection(ref type);
				path.Type = (tCmType)type;
				path.Delay = (double)nudDelay.GetValue();
				path.Attenuation = (double)nudAttenuation.GetValue();
				path.Doppler = (double)nudDoppler.GetValue();
				return path;
			}

			private void OnTypeChanged(object sender, ValueChangedEventArgs e)
			{
				// The Doppler frequency is not used by a constant delay.
				nudDoppler.Enabled = ((tCmType)e.Value != tCmType.constant_delay);
				e.Accepted = true;
			}
		}

		public ChModControl()
		{
			// InitializeComponent must run first: UserInit calls Init and SetChanModSettings on
			// the controls it creates.
			InitializeComponent();
			UserInit();
		}

		private void InitializeComponent()
		{
			this.chbEnable = new C2Controls.EvdariaCheckBox();
			this.chbSnrEnable = new C2Controls.EvdariaCheckBox();
			this.nudSnrDb = new C2Controls.EvdariaNumUpDown();
			this.lbSnrDb = new System.Windows.Forms.Label();
			this.chbPathsEnable = new C2Controls.EvdariaCheckBox();
			this.lbType = new System.Windows.Forms.Label();
			this.lbDelay = new System.Windows.Forms.Label();
			this.lbAttenuation = new System.Windows.Forms.Label();
			this.lbDoppler = new System.Windows.Forms.Label();
			this.pnPaths = new System.Windows.Forms.Panel();
			this.btAddPath = new System.Windows.Forms.Button();
			this.btRemovePath = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// chbEnable
			// 
			this.chbEnable.LabelText = "Channel model enabled";
			this.chbEnable.Location = new System.Drawing.Point(6, 6);
			this.chbEnable.Name = "chbEnable";
			this.chbEnable.Size = new System.Drawing.Size(200, 17);
			this.chbEnable.TabIndex = 0;
			// 
			// chbSnrEnable
			// 
			this.chbSnrEnable.LabelText = "Noise (AWGN)";
			this.chbSnrEnable.Location = new System.Drawing.Point(6, 34);
			this.chbSnrEnable.Name = "chbSnrEnable";
			this.chbSnrEnable.Size = new System.Drawing.Size(133, 17);
			this.chbSnrEnable.TabIndex = 1;
			// 
			// lbSnrDb
			// 
			this.lbSnrDb.AutoSize = true;
			this.lbSnrDb.Location = new System.Drawing.Point(150, 36);
			this.lbSnrDb.Name = "lbSnrDb";
			this.lbSnrDb.Size = new System.Drawing.Size(55, 13);
			this.lbSnrDb.TabIndex = 2;
			this.lbSnrDb.Text = "SNR (dB):";
			// 
			// nudSnrDb
			// 
			this.nudSnrDb.Location = new System.Drawing.Point(210, 32);
			this.nudSnrDb.Name = "nudSnrDb";
			this.nudSnrDb.Size = new System.Drawing.Size(80, 20);
			this.nudSnrDb.TabIndex = 3;
			// 
			// chbPathsEnable
			// 
			this.chbPathsEnable.LabelText = "Transmit paths";
			this.chbPathsEnable.Location = new System.Drawing.Point(6, 62);
			this.chbPathsEnable.Name = "chbPathsEnable";
			this.chbPathsEnable.Size = new System.Drawing.Size(133, 17);
			this.chbPathsEnable.TabIndex = 4;
			// 
			// lbType, lbDelay, lbAttenuation, lbDoppler
			// 
			this.lbType.AutoSize = true;
			this.lbType.Location = new System.Drawing.Point(66, 88);
			this.lbType.Text = "Type";
			this.lbDelay.AutoSize = true;
			this.lbDelay.Location = new System.Drawing.Point(216, 88);
			this.lbDelay.Text = "Delay (us)";
			this.lbAttenuation.AutoSize = true;
			this.lbAttenuation.Location = new System.Drawing.Point(306, 88);
			this.lbAttenuation.Text = "Attenuation (dB)";
			this.lbDoppler.AutoSize = true;
			this.lbDoppler.Location = new System.Drawing.Point(396, 88);
			this.lbDoppler.Text = "Doppler (Hz)";
			// 
			// pnPaths
			// 
			this.pnPaths.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)));
			this.pnPaths.AutoScroll = true;
			this.pnPaths.Location = new System.Drawing.Point(6, 104);
			this.pnPaths.Name = "pnPaths";
			this.pnPaths.Size = new System.Drawing.Size(490, 270);
			this.pnPaths.TabIndex = 5;
			// 
			// btAddPath
			// 
			this.btAddPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btAddPath.Location = new System.Drawing.Point(6, 380);
			this.btAddPath.Name = "btAddPath";
			this.btAddPath.Size = new System.Drawing.Size(100, 23);
			this.btAddPath.TabIndex = 6;
			this.btAddPath.Text = "Add path";
			this.btAddPath.Click += new System.EventHandler(this.OnAddPathClick);
			// 
			// btRemovePath
			// 
			this.btRemovePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btRemovePath.Location = new System.Drawing.Point(112, 380);
			this.btRemovePath.Name = "btRemovePath";
			this.btRemovePath.Size = new System.Drawing.Size(120, 23);
			this.btRemovePath.TabIndex = 7;
			this.btRemovePath.Text = "Remove last path";
			this.btRemovePath.Click += new System.EventHandler(this.OnRemovePathClick);
			// 
			// ChModControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chbEnable);
			this.Controls.Add(this.chbSnrEnable);
			this.Controls.Add(this.lbSnrDb);
			this.Controls.Add(this.nudSnrDb);
			this.Controls.Add(this.chbPathsEnable);
			this.Controls.Add(this.lbType);
			this.Controls.Add(this.lbDelay);
			this.Controls.Add(this.lbAttenuation);
			this.Controls.Add(this.lbDoppler);
			this.Controls.Add(this.pnPaths);
			this.Controls.Add(this.btAddPath);
			this.Controls.Add(this.btRemovePath);
			this.Name = "ChModControl";
			this.Size = new System.Drawing.Size(829, 416);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void UserInit()
		{
			nudSnrDb.Init(0.1m, 0.1m, false, MinSnrDb, MaxSnrDb, 0, 1, null, null, "Signal to noise ratio in dB");
			// All three checkboxes share OnEnableChanged, which tells them apart by sender.
			chbEnable.ValueChanged += new ValueChangedEventHandler(OnEnableChanged);
			chbSnrEnable.ValueChanged += new ValueChangedEventHandler(OnEnableChanged);
			chbPathsEnable.ValueChanged += new ValueChangedEventHandler(OnEnableChanged);
			SetChanModSettings(new TChanModParams());
		}

		#region Properties

		public int Bandwidth
		{
			get { return m_Bandwidth; }
			set { m_Bandwidth = value; }
		}

		public long RfFreq
		{
			get { return m_RfFreq; }
			set { m_RfFreq = value; }
		}

		public double SampRate
		{
			get { return m_SampRate; }
			set { m_SampRate = value; }
		}

		#endregion

		public TChanModParams GetChanModSettings()
		{
			TChanModParams chMod = new TChanModParams();
			chMod.Enabled = chbEnable.Checked;
			chMod.SnrDbEnabled = chbSnrEnable.Checked;
			// The SNR and the paths are read even while their checkbox is off, so disabled values
			// survive a get/set round trip.
			chMod.SnrDb = (double)nudSnrDb.GetValue();
			chMod.PathsEnabled = chbPathsEnable.Checked;
			foreach (PathRow row in m_PathRows)
				chMod.TxmitPaths.Add(row.GetPath());
			return chMod;
		}

		public void SetChanModSettings(TChanModParams chMod)
		{
			chbEnable.Checked = chMod.Enabled;
			chbSnrEnable.Checked = chMod.SnrDbEnabled;
			nudSnrDb.SetValue((decimal)chMod.SnrDb);
			chbPathsEnable.Checked = chMod.PathsEnabled;
			// Layout is suspended while the whole row set is replaced, then resumed once.
			pnPaths.SuspendLayout();
			while (m_PathRows.Count > 0)
				RemoveLastPathRow();
			foreach (TChModPathParams path in chMod.TxmitPaths)
				AddPathRow(path);
			pnPaths.ResumeLayout();
			// Applied from chMod directly, so the grayed-out state matches the new values rather
			// than any earlier checkbox state.
			EnableControls(chMod.Enabled, chMod.SnrDbEnabled, chMod.PathsEnabled);
		}

		private void AddPathRow(TChModPathParams path)
		{
			// The current count becomes the new row's index, so the row goes below the last one
			// and is labelled one higher.
			PathRow row = new PathRow(m_PathRows.Count, path);
			m_PathRows.Add(row);
			// Rows are placed in the scrolled panel, whose origin moves when it is scrolled.
			foreach (Control c in row.Controls)
				c.Top += pnPaths.AutoScrollPosition.Y;
			pnPaths.Controls.AddRange(row.Controls);
		}

		private void RemoveLastPathRow()
		{
			// The caller must make sure a row exists; with an empty list the index is -1 and
			// ArrayList throws.
			PathRow row = (PathRow)m_PathRows[m_PathRows.Count - 1];
			m_PathRows.RemoveAt(m_PathRows.Count - 1);
			foreach (Control c in row.Controls)
			{
				pnPaths.Controls.Remove(c);
				// Removed controls are never reused, so they are disposed to release their window
				// handles.
				c.Dispose();
			}
		}

		private void EnableControls(bool enabled, bool snrEnabled, bool pathsEnabled)
		{
			// The master flag gates everything else. For example, enabled with noise off leaves
			// the noise checkbox usable but grays out the SNR label and input.
			chbSnrEnable.Enabled = enabled;
			lbSnrDb.Enabled = enabled && snrEnabled;
			nudSnrDb.Enabled = enabled && snrEnabled;
			chbPathsEnable.Enabled = enabled;
			pnPaths.Enabled = enabled && pathsEnabled;
			btAddPath.Enabled = enabled && pathsEnabled;
			btRemovePath.Enabled = enabled && pathsEnabled;
		}

		/// <summary>
		/// The event carries the proposed state, which the checkbox takes only after this returns.
		/// </summary>
		private void OnEnableChanged(object sender, ValueChangedEventArgs e)
		{
			// The sender's Checked still holds the old state, so its value comes from e.Value,
			// while the other two are read from their checkboxes.
			bool enabled = (sender == chbEnable) ? (bool)e.Value : chbEnable.Checked;
			bool snrEnabled = (sender == chbSnrEnable) ? (bool)e.Value : chbSnrEnable.Checked;
			bool pathsEnabled = (sender == chbPathsEnable) ? (bool)e.Value : chbPathsEnable.Checked;
			EnableControls(enabled, snrEnabled, pathsEnabled);
			e.Accepted = true;
		}

		private void OnAddPathClick(object sender, EventArgs e)
		{
			AddPathRow(new TChModPathParams());
		}

		private void OnRemovePathClick(object sender, EventArgs e)
		{
			if (m_PathRows.Count > 0)
				RemoveLastPathRow();
		}
	}
}
