using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using C2Config;
using C2Controls;
using C2Utils;

namespace C2Xpress
{
	public partial class MainForm
	{
		private Dtapi.DtModPort[] m_ModPorts;
		private PortId[] m_PortIds;

		/// <summary>
		/// Sets up what the designer leaves out: the file dialogs, the L1 update pages, the input
		/// controls with their ranges and handlers, the worker, the timer and the cancel semaphore.
		/// Ends with the default configuration, which also makes the reference for ConfigHasChanged.
		/// </summary>
		private void UserInit()
		{
			m_ConfigFileDialog = new DtT2MdEnc.CGenFileDialog();
			m_IqOutFileDialog = new DtT2MdEnc.CGenFileDialog();
			m_CurrentFile = "";
			m_CurBasename = "";
			m_C2miState = C2miState.Idle;
			InitDSliceUpdatesPages();

			cbBandwidth.Init(new object[] { tBandwidth.bw_5, tBandwidth.bw_6, tBandwidth.bw_7, tBandwidth.bw_8 },
				new string[] { "5 MHz", "6 MHz", "7 MHz", "8 MHz" }, tBandwidth.bw_8, "Channel bandwidth");
			cbC2Version.Init(new object[] { tC2Version.v1_2_1, tC2Version.v1_3_1 },
				new string[] { "1.2.1", "1.3.1" }, tC2Version.v1_3_1, "Version of EN 302 769");
			cbGuardItv.Init(new object[] { tGuardItv.gi_1_128, tGuardItv.gi_1_64 },
				new string[] { "1/128", "1/64" }, tGuardItv.gi_1_64, "Guard interval");
			cbL1TiMode.Init(new object[] { tL1TiMode.none, tL1TiMode.best_fit, tL1TiMode.ofdm_4_sym, tL1TiMode.ofdm_8_sym },
				new string[] { "None", "Best fit", "4 symbols", "8 symbols" }, tL1TiMode.none, "Time interleaving of L1 part 2");
			// The file formats need the IQ licence; without it only RF output is offered.
			if(Module1.IsIqLicensed())
				cbIqFormat.Init(new object[] { tIqFormat.iq_float32_bin, tIqFormat.iq_int16_bin, tIqFormat.iq_int16_hex, tIqFormat.rf },
					new string[] { "Float32", "Int16", "Int16 hex", "RF" }, tIqFormat.rf, "Output format");
			else
				cbIqFormat.Init(new object[] { tIqFormat.rf }, new string[] { "RF" }, tIqFormat.rf, "Output format");
			m_ModPorts = Dtapi.DtDevices.GetModulatorPorts();
			m_PortIds = new PortId[m_ModPorts.Length + 1];
			string[] portNames = new string[m_ModPorts.Length + 1];
			m_PortIds[0] = new PortId(-1, -1);
			portNames[0] = "None";
			for(int i = 0; i < m_ModPorts.Length; i++)
			{
				m_PortIds[i + 1] = new PortId(m_ModPorts[i].Serial, m_ModPorts[i].Port);
				portNames[i + 1] = m_ModPorts[i].Name;
			}
			object[] portValues = new object[m_PortIds.Length];
			Array.Copy(m_PortIds, portValues, m_PortIds.Length);
			cbOutpSelect.Init(portValues, portNames, m_PortIds[0], "Output adapter");

			nudC2Bandwidth.Init(1, 1, false, 0, 2272, 0, 0, null, null, "C2 bandwidth in units of Dx carriers");
			nudStartFreq.Init(24, 24, false, 0, 0xFFFFFF, 0, 0, null, null, "Start frequency in carriers, a multiple of Dx");
			nudL1P2ChangeCtr.Init(1, 1, false, 0, 9999999, 0, 0, null, null, "L1 part 2 change counter");
			nudNumL1ParUpdates.Init(1, 1, false, 0, MaxNumUpdatePages, 0, 0, null, null, "Number of L1 parameter updates");
			nudOutFilter.Init(1, 1, false, 0, 32, 0, 0, null, null, "Output filter length");
			nudOutpFreqOffset.Init(24, 24, false, 0, 0xFFFFFF, 0, 0, null, null, "Output frequency offset in carriers");
			nudOutpBandwidth.Init(24, 24, false, 0, 0xFFFFFF, 0, 0, null, null, "Output bandwidth in carriers; 0 is the C2 bandwidth");
			nudNumFrames.Init(1, 1, false, 1, 1000000, 1, 0, DecToText, null, "Number of C2 frames");
			nudRmsSamples.Init(100, 1, false, 1, 0xFFFF, 5000, 0, DecToText, null, "RMS value of the output samples");
			nudOutpRfChannel.Init(1, 0, false, 0, 0, 0, 3, DecChannelToText, null, "RF channel frequency in MHz");
			nudOutpRfLevel.Init(0.5M, 0, false, 0, 0, 0, 1, DecLevelToText, null, "Output level in dBm");
			tbNwId.ToolTipText = "Network ID (0..65535)";
			tbC2Id.ToolTipText = "C2 system ID (0..65535)";

			cbBandwidth.ValueChanged += new ValueChangedEventHandler(OnBandwidthChanged);
			cbC2Version.ValueChanged += new ValueChangedEventHandler(OnVersionChanged);
			cbGuardItv.ValueChanged += new ValueChangedEventHandler(OnGuardItvChanged);
			cbL1TiMode.ValueChanged += new ValueChangedEventHandler(OnL1TiModeChanged);
			cbIqFormat.ValueChanged += new ValueChangedEventHandler(OnIqFormatChanged);
			cbOutpSelect.ValueChanged += new ValueChangedEventHandler(OnOutpSelChanged);
			nudC2Bandwidth.ValueChanged += new ValueChangedEventHandler(OnC2BandwidthChanged);
			nudStartFreq.ValueChanged += new ValueChangedEventHandler(OnStartFreqChanged);
			nudL1P2ChangeCtr.ValueChanged += new ValueChangedEventHandler(OnL1P2ChangeCtrChanged);
			nudNumL1ParUpdates.ValueChanged += new ValueChangedEventHandler(OnCurNumUpdatePagesChanged);
			nudOutFilter.ValueChanged += new ValueChangedEventHandler(OnOutFilterChanged);
			nudOutpFreqOffset.ValueChanged += new ValueChangedEventHandler(OnOutpFreqOffsetChanged);
			nudOutpBandwidth.ValueChanged += new ValueChangedEventHandler(OnOutpBandwidthChanged);
			nudNumFrames.ValueChanged += new ValueChangedEventHandler(OnNumFramesChanged);
			nudRmsSamples.ValueChanged += new ValueChangedEventHandler(OnRmsSamplesChanged);
			nudOutpRfChannel.ValueChanged += new ValueChangedEventHandler(OnOutpRfChannelChanged);
			nudOutpRfLevel.ValueChanged += new ValueChangedEventHandler(OnOutpRfLevelChanged);
			tbNwId.ValueChanged += new ValueChangedEventHandler(OnNwIdChanged);
			tbC2Id.ValueChanged += new ValueChangedEventHandler(OnC2IdChanged);
			chbResvdTone.ValueChanged += new ValueChangedEventHandler(OnResvdToneChanged);
			chbEws.ValueChanged += new ValueChangedEventHandler(OnEwsChanged);
			chbNotchTestEnable.ValueChanged += new ValueChangedEventHandler(OnNotchTestChanged);
			chbAppendFile.ValueChanged += new ValueChangedEventHandler(OnAppendFileChanged);
			dsliceParams1.DSliceParamsChanged += new EventHandler(OnDSliceParamsChanged);
			notchParams1.NotchParamsChanged += new EventHandler(OnNotchParamsChanged);
			paprControl1.PaprParamsChanged += new EventHandler(OnPaprParamsChanged);
			for(int i = 0; i < MaxNumUpdatePages; i++)
				L1UpdateParamsControl[i].L1UpdateParamsChanged += new EventHandler(OnL1ParamUpdatesChanged);

			backgroundWorker1.WorkerReportsProgress = true;
			backgroundWorker1.WorkerSupportsCancellation = true;
			backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
			backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
			backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
			// Other programs ask for a cancel by releasing this semaphore; the timer polls it.
			m_SemC2CancelGenReq = new Semaphore(0, int.MaxValue, "C2CancelGenReq");
			timer1.Interval = 250;
			timer1.Enabled = true;

			lblGenerationErrors.Visible = false;
			tsProgressBarIq.Visible = false;
			tlProgress.Visible = false;
			lbTotTime.Visible = false;
			tbTotTime.Visible = false;
			tsButtonCancelIq.Enabled = false;
			tsMenuItemCancelIq.Enabled = false;
			UpdateTitle("");
			LoadDefaults();
		}

		private void UpdateTitle(string file)
		{
			string appName = null, appLongName = null;
			int major = 0, minor = 0, bugFix = 0, buildNr = 0;
			GetAppInfo(ref appName, ref appLongName, ref major, ref minor, ref bugFix, ref buildNr);
			Text = appName + " " + major + "." + minor + "." + bugFix + " - " + ((file == "") ? "new" : Path.GetFileName(file));
			tsFilename.Text = file;
		}

		/// <summary>
		/// Shows the first error, else the first warning, else "Parameter set is valid". Only the
		/// errors disable Generate; while generating its state and the busy text stay.
		/// </summary>
		private void ValidateSettings(C2Config.TDvbC2Params c2, C2Config.TIqOutput iq)
		{
			string errorStr = "";
			ClarifyError(c2, ref errorStr);
			bool valid = (errorStr == "") && CheckNotches(c2, ref errorStr) && CheckPlpRates(c2, ref errorStr)
				&& CheckBundledPlps(c2, ref errorStr) && CheckGroupedPlps(c2, ref errorStr) && CheckOutParams(iq, ref errorStr);
			// The ISSY and code rate checks only warn ("Warning: ...").
			if(valid && CheckIssy(c2, ref errorStr))
				CheckModCods(c2, ref errorStr);
			if(m_C2miState == C2miState.Idle)
			{
				toolStripStatusLabel1.Font = statusStrip1.Font;
				toolStripStatusLabel1.ForeColor = valid ? statusStrip1.ForeColor : System.Drawing.Color.Red;
				toolStripStatusLabel1.Text = (errorStr == "") ? "Parameter set is valid" : errorStr;
				tsButtonGenerate.Enabled = valid;
				tsMenuItemGenIq.Enabled = valid;
			}
			UpdateStatus();
			UpdateFrameInfo(c2, iq);
			UpdateOutputSize(iq);
		}

		/// <summary>
		/// The output settings from the output controls.
		/// </summary>
		private C2Config.TIqOutput GetIqOutputSettings()
		{
			C2Config.TIqOutput iq = new C2Config.TIqOutput();
			object sel = null;
			iq.Basename = m_CurBasename;
			iq.AppendFiles = chbAppendFile.Checked;
			iq.NumFrames = decimal.ToInt32(nudNumFrames.GetValue());
			cbIqFormat.GetSelection(ref sel);
			iq.IqFormat = (C2Config.tIqFormat)sel;
			iq.TestPoints = TestPoints;
			iq.Gain = (double)nudRmsSamples.GetValue();
			cbOutpSelect.GetSelection(ref sel);
			iq.OutpSerial = ((PortId)sel).Serial;
			iq.OutpPort = ((PortId)sel).Port;
			iq.OutpRfChannel = (double)nudOutpRfChannel.GetValue();
			iq.OutpRfLevel = (double)nudOutpRfLevel.GetValue();
			return iq;
		}

		/// <summary>
		/// Puts output settings into the output controls. An adapter that is not present selects
		/// "None", in iq too, so the caller validates and keeps as reference what the box shows.
		/// </summary>
		private void SetIqOutputSettings(C2Config.TIqOutput iq)
		{
			m_CurBasename = iq.Basename;
			m_PreventRecursion = true;
			tbBasename.Text = m_CurBasename;
			m_PreventRecursion = false;
			tbBasename.BackColor = ControlBackGroundColor;
			TestPoints = iq.TestPoints;
			chbAppendFile.Checked = iq.AppendFiles;
			nudNumFrames.SetValue(iq.NumFrames);
			cbIqFormat.SetSelection(iq.IqFormat);
			nudRmsSamples.SetValue((decimal)iq.Gain);
			PortId pId = new PortId(iq.OutpSerial, iq.OutpPort);
			if(Array.IndexOf(m_PortIds, pId) < 0)
			{
				pId = m_PortIds[0];
				iq.OutpSerial = pId.Serial;
				iq.OutpPort = pId.Port;
			}
			cbOutpSelect.SetSelection(pId);
			nudOutpRfChannel.SetValue((decimal)iq.OutpRfChannel);
			nudOutpRfLevel.SetValue((decimal)iq.OutpRfLevel);
			UpdateOutputControls(iq);
		}

		/// <summary>
		/// Fills the frame box and the frequency labels from the configuration (EN 302 769) and
		/// sets the frame figures that UpdateOutputSize reads.
		/// </summary>
		private void UpdateFrameInfo(C2Config.TDvbC2Params c2, C2Config.TIqOutput iq)
		{
			Frac T = new Frac();
			C2Calcs.GetT(c2.Bandwidth, ref T);
			int dx = C2Calcs.GetDx(c2.GuardItv);
			int l1P2Bits = GetL1Part2Bits(c2);
			int numSyms = GetNumPreambleSyms(l1P2Bits, c2.L1TiMode) + C2Calcs.GetLdata();
			long samplesPerSym = C2Calcs.GetTu() + C2Calcs.GetDelta(c2.GuardItv);
			double usPerFrame = (double)(numSyms * samplesPerSym * T.Num) / T.Den;
			double centerMHz = C2Calcs.NumCarriers2FreqMHz(c2.Bandwidth, c2.StartFreq + c2.C2Bandwidth * dx / 2);

			tbFftSize.Text = C2Calcs.GetTu().ToString();
			tbNumDataSyms.Text = C2Calcs.GetLdata().ToString();
			tbNumPreambleSyms.Text = (numSyms - C2Calcs.GetLdata()).ToString();
			tbL1P2bits.Text = l1P2Bits.ToString();
			tbC2Duration.Text = (usPerFrame / 1000).ToString("0.000");
			tbC2Bitrate.Text = (GetPayloadBitsPerFrame(c2) * 1E+06 / usPerFrame).ToString("###,###,##0");
			tbCenterFreq.Text = centerMHz.ToString("0.000");
			lbC2Bandwidth.Text = C2Calcs.C2Bandwidth2FreqMHz(c2.Bandwidth, c2.GuardItv, c2.C2Bandwidth).ToString("0.00") + " MHz";
			lbStartFreq.Text = C2Calcs.NumCarriers2FreqMHz(c2.Bandwidth, c2.StartFreq).ToString("0.00") + " MHz";
			lbFreqOffset.Text = C2Calcs.NumCarriers2FreqMHz(c2.Bandwidth, c2.OutpFreqOffset).ToString("0.00") + " MHz";

			// The output holds the bundled channels side by side, each at the rate 1/T.
			UsPerFrame = (long)Math.Round(usPerFrame);
			SamplesPerFrame = numSyms * samplesPerSym * C2Calcs.C2Bandwidth2NumBundled(c2.GuardItv, c2.C2Bandwidth);
			Frac sr = new Frac();
			C2Calcs.C2GetSampRate(c2.Bandwidth, c2.GuardItv, c2.C2Bandwidth, ref sr);
			chModControl1.Bandwidth = ConvertBandwidth(c2.Bandwidth);
			chModControl1.SampRate = (double)sr.Num / sr.Den;
			chModControl1.RfFreq = (long)Math.Round(centerMHz * 1E+06);
		}

		/// <summary>
		/// Length of the L1 part 2 signalling (EN 302 769): the fixed fields, then per data slice,
		/// PLP and notch. Positions and widths take one bit more at Dx 12 than at Dx 24.
		/// </summary>
		private static int GetL1Part2Bits(C2Config.TDvbC2Params c2)
		{
			int dx12 = (C2Calcs.GetDx(c2.GuardItv) == 12) ? 1 : 0;
			// NETWORK_ID, C2_SYSTEM_ID, START_FREQUENCY, C2_BANDWIDTH, GUARD_INTERVAL, C2_FRAME_LENGTH,
			// L1_PART2_CHANGE_COUNTER, NUM_DSLICE, NUM_NOTCH
			int bits = 16 + 16 + 24 + 16 + 2 + 10 + 8 + 8 + 4;
			foreach(C2Config.TC2DSlice ds in c2.DSlices)
			{
				bool type1 = (ds.Type == C2Config.tDSliceType.type1);
				// DSLICE_ID, TUNE_POS, OFFSET_LEFT, OFFSET_RIGHT, TI_DEPTH, TYPE, [FEC_HEADER_TYPE],
				// CONST_CONF, LEFT_NOTCH, NUM_PLP, RESERVED_2
				bits += 8 + (13 + dx12) + 2 * (8 + dx12) + 2 + 1 + (type1 ? 0 : 1) + 1 + 1 + 8 + 8;
				foreach(C2Config.TC2PlpParams plp in ds.Plps)
				{
					// PLP_ID, BUNDLED, TYPE, PAYLOAD_TYPE, [GROUP_ID], [START, FEC_TYPE, MOD, COD],
					// PSI/SI_REPROCESSING, [transport_stream_id, original_network_id], RESERVED_1
					bits += 8 + 1 + 2 + 5 + ((plp.Type != C2Config.tPlpType.normal) ? 8 : 0) + (type1 ? 14 + 1 + 3 + 3 : 0)
						+ 1 + (plp.PsiReproc ? 0 : 16 + 16) + 8;
				}
			}
			// NOTCH_START, NOTCH_WIDTH, RESERVED_3
			bits += c2.Notches.Count * ((13 + dx12) + (8 + dx12) + 8);
			// RESERVED_TONE, RESERVED_4
			return bits + 1 + 23;
		}

		/// <summary>
		/// Preamble symbols L_P for L1 part 2 (EN 302 769): with its CRC-32 it is split into BCH
		/// blocks of 7032 bits (16K LDPC, shortened and punctured), mapped on 16-QAM cells, 2808
		/// per preamble symbol (the 2840 cells of the L1 block less the 32 of the L1 header).
		/// Time interleaving over 4 or 8 symbols takes a multiple of that depth.
		/// </summary>
		private static int GetNumPreambleSyms(int l1P2Bits, C2Config.tL1TiMode tiMode)
		{
			const int kBch = 7032;
			int kExPad = l1P2Bits + 32;
			int numBlocks = (kExPad + kBch - 1) / kBch;
			int kSig = (kExPad + numBlocks - 1) / numBlocks;
			int numPunc = 6 * (kBch - kSig) / 5;
			// Information bits, BCH parity (168) and LDPC parity (16200 - 7200), less the punctured
			int bitsPerBlock = kSig + 168 + (16200 - 7200) - numPunc;
			int numCells = numBlocks * ((bitsPerBlock + 3) / 4);
			int lp = (numCells + 2807) / 2808;
			int depth = (tiMode == C2Config.tL1TiMode.ofdm_4_sym) ? 4 : ((tiMode == C2Config.tL1TiMode.ofdm_8_sym) ? 8 : 1);
			return (lp + depth - 1) / depth * depth;
		}

		/// <summary>
		/// Payload bits a frame carries: the data cells of each slice (less a scattered pilot every
		/// 4 Dx carriers) filled with FEC frames of the slice's first PLP, less their BB headers.
		/// </summary>
		private static long GetPayloadBitsPerFrame(C2Config.TDvbC2Params c2)
		{
			// BCH payload of the 16K and 64K codes for rates 1/2 (4/9 at 16K), 2/3, 3/4, 4/5, 5/6, 8/9 or 9/10
			int[] kBch16k = { 7032, 10632, 11712, 12432, 13152, 14232 };
			int[] kBch64k = { 32208, 43040, 48408, 51648, 53840, 58192 };
			int dx = C2Calcs.GetDx(c2.GuardItv);
			long bits = 0;
			foreach(C2Config.TC2DSlice ds in c2.DSlices)
			{
				if(!ds.Enabled || ds.Plps.Count == 0)
					continue;
				C2Config.TC2PlpParams plp = (C2Config.TC2PlpParams)ds.Plps[0];
				int carriers = (ds.OffsetRight - ds.OffsetLeft) * dx;
				long cells = (long)(carriers - carriers / (4 * dx)) * C2Calcs.GetLdata();
				bool long64k = (plp.FecType == C2Config.tFecType.ldpc_64k);
				int bitsPerCell = 2 * ((int)plp.Modulation + 1);
				// Type 2 slices put a FEC frame header before each FEC frame: 32 cells, 16 with HEM.
				int hdrCells = (ds.Type == C2Config.tDSliceType.type1) ? 0 : ((ds.FecHdrType == C2Config.tFecHdrType.hem) ? 16 : 32);
				int fecCells = (long64k ? 64800 : 16200) / bitsPerCell + hdrCells;
				bits += cells / fecCells * ((long64k ? kBch64k : kBch16k)[(int)plp.CodeRate] - 80);
			}
			return bits;
		}

		/// <summary>
		/// Shows the file controls (base name, RMS, test points) for a file format and the adapter
		/// controls (adapter, channel, level) for RF output.
		/// </summary>
		private void UpdateOutputControls(C2Config.TIqOutput iq)
		{
			bool rf = (iq.IqFormat == C2Config.tIqFormat.rf);
			lblBasename.Visible = !rf;
			tbBasename.Visible = !rf;
			btBrowse.Visible = !rf;
			lblRmsSamples.Visible = !rf;
			nudRmsSamples.Visible = !rf;
			lbTestPoints.Visible = !rf;
			tbTestPoints.Visible = !rf;
			chbAppendFile.Visible = !rf;
			lblOutpSelect.Visible = rf;
			cbOutpSelect.Visible = rf;
			lblChannel.Visible = rf;
			nudOutpRfChannel.Visible = rf;
			lblMHz.Visible = rf;
			btParams2Freq.Visible = rf;
			lblLevel.Visible = rf;
			nudOutpRfLevel.Visible = rf;
			lbldBm.Visible = rf;
			UpdateOutpDvcControls(rf, new PortId(iq.OutpSerial, iq.OutpPort));
		}

		/// <summary>
		/// Gives the channel and level spinners the range of the chosen port; they are enabled
		/// only for a present port while the adapter controls show.
		/// </summary>
		private void UpdateOutpDvcControls(bool visible, PortId pId)
		{
			Dtapi.DtModPort port = null;
			foreach(Dtapi.DtModPort p in m_ModPorts)
			{
				if(p.Serial == pId.Serial && p.Port == pId.Port)
					port = p;
			}
			if(port != null)
			{
				nudOutpRfChannel.SetParams(1, 0, false, (decimal)port.FreqMinMHz, (decimal)port.FreqMaxMHz, nudOutpRfChannel.GetValue(), 3);
				nudOutpRfLevel.SetParams(0.5M, 0, false, (decimal)port.LevelMinDbm, (decimal)port.LevelMaxDbm, nudOutpRfLevel.GetValue(), 1);
			}
			bool enable = visible && (port != null);
			lblChannel.Enabled = enable;
			nudOutpRfChannel.Enabled = enable;
			btParams2Freq.Enabled = enable;
			lblLevel.Enabled = enable;
			nudOutpRfLevel.Enabled = enable;
		}

		/// <summary>
		/// A new output format switches the output controls and is validated with the settings.
		/// </summary>
		private void OnIqFormatChanged(object sender, C2Controls.ValueChangedEventArgs e)
		{
			C2Config.TIqOutput outputParams = GetIqOutputSettings();
			outputParams.IqFormat = (C2Config.tIqFormat)e.Value;
			UpdateOutputControls(outputParams);
			ValidateSettings(GetCurrentC2Settings(), outputParams);
			e.Accepted = true;
		}

		/// <summary>
		/// Shows the outcome (the text Module1.vs returns, the error or the cancel) and returns
		/// to idle. A run started from the command line closes the program.
		/// </summary>
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			string outcome;
			if(e.Error != null)
				outcome = "Generation failed: " + e.Error.Message;
			else if(e.Cancelled)
				outcome = "Generation cancelled";
			else
				outcome = e.Result as string;
			m_BackgroundThreadRunning = false;
			m_C2miState = C2miState.Idle;
			tsButtonCancelIq.Enabled = false;
			tsMenuItemCancelIq.Enabled = false;
			tsProgressBarIq.Visible = false;
			tlProgress.Visible = false;
			lbTotTime.Visible = false;
			tbTotTime.Visible = false;
			ValidateSettings(GetCurrentC2Settings(), GetIqOutputSettings());
			toolStripStatusLabel1.Text = outcome;
			if(m_CmdLineMode)
				Close();
		}
	}
}
