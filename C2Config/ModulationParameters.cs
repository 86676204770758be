/*
 * Defines the object tree that XmlSerializer maps a configuration file onto: a
 * ModulationParameters root with DVB-C2 settings, channel models and IQ output, down to PLPs, ACM
 * headers and transmit paths. Public fields and properties become child elements named after the
 * member, while the private m_ backing fields are never written. On read the serializer assigns
 * each member whose element is present and fills the lists one element at a time. On write it asks
 * each Specified member first whether to emit the matching element.
 */
namespace C2Config {
	using System.Collections.Generic;
	using System.Xml.Serialization;

	// The XML records of a configuration file, in XmlSerializer form. Lists are never null.
	// An optional value comes with an xxxSpecified flag that its setter raises, so a value set
	// before saving is written and reads back. The _X fields of optional child elements stay null
	// while the element is absent; their getters create the element on first use.

	/// <summary>
	/// Root element of a configuration file.
	/// </summary>
	public class ModulationParameters {
		/// <summary>
		/// Ignored by the serializer, so the element is written once, through DvbC2. Code can test
		/// this field for null to see whether the file had a DvbC2 element without creating one.
		/// </summary>
		[XmlIgnore]
		public ModulationParametersDvbC2 _DvbC2;
		private ModulationParametersIqOutput _IqOutput;

		/// <summary>
		/// Any read of this getter creates the element, even a read that only inspects it. From
		/// then on DvbC2Specified is true and the next write emits a DvbC2 element.
		/// </summary>
		public ModulationParametersDvbC2 DvbC2 {
			get {
				if (_DvbC2 == null) {
					_DvbC2 = new ModulationParametersDvbC2();
				}
				return _DvbC2;
			}
			set { _DvbC2 = value; }
		}
		/// <summary>
		/// Derived from the field, not stored: the empty setter discards whatever the serializer
		/// assigns on read, and the getter stays true once the element exists.
		/// </summary>
		[XmlIgnore]
		public bool DvbC2Specified {
			get { return _DvbC2 != null; }
			set { }
		}

		/// <summary>
		/// Each entry is written as its own ChannelModelling element directly under the root, with
		/// no wrapping list element, so an empty list writes none.
		/// </summary>
		[XmlElement("ChannelModelling")]
		public List<ModulationParametersChannelModelling> ChannelModelling = new List<ModulationParametersChannelModelling>();

		/// <summary>
		/// IqOutput has no Specified partner, so on write the serializer calls this getter, which
		/// creates an empty element: every written file carries an IqOutput element.
		/// </summary>
		public ModulationParametersIqOutput IqOutput {
			get {
				if (_IqOutput == null) {
					_IqOutput = new ModulationParametersIqOutput();
				}
				return _IqOutput;
			}
			set { _IqOutput = value; }
		}
	}

	public class ModulationParametersDvbC2 {
		[XmlIgnore]
		public ModulationParametersDvbC2Papr _Papr;

		/// <summary>
		/// General has no Specified partner and is created with the object, so every written DvbC2
		/// contains a General element; a file without one leaves these defaults.
		/// </summary>
		public ModulationParametersDvbC2General General = new ModulationParametersDvbC2General();
		[XmlElement("Notch")]
		public List<ModulationParametersDvbC2Notch> Notch = new List<ModulationParametersDvbC2Notch>();
		[XmlElement("DSlice")]
		public List<ModulationParametersDvbC2DSlice> DSlice = new List<ModulationParametersDvbC2DSlice>();
		[XmlElement("L1ParUpdates")]
		public List<ModulationParametersDvbC2L1ParUpdates> L1ParUpdates = new List<ModulationParametersDvbC2L1ParUpdates>();

		/// <summary>
		/// Same lazy pattern as DvbC2: _Papr stays null while the file has no Papr element, so code
		/// can read the field to tell an absent element from a present one.
		/// </summary>
		public ModulationParametersDvbC2Papr Papr {
			get {
				if (_Papr == null) {
					_Papr = new ModulationParametersDvbC2Papr();
				}
				return _Papr;
			}
			set { _Papr = value; }
		}
		[XmlIgnore]
		public bool PaprSpecified {
			get { return _Papr != null; }
			set { }
		}
	}

	public class ModulationParametersDvbC2General {
		/// <summary>
		/// bw_8 survives reading a file that has no bandwidth element, because the serializer
		/// assigns only members whose element is present.
		/// </summary>
		public tBandwidth bandwidth = tBandwidth.bw_8;
		/// <summary>
		/// These plain members have no Specified flag. They are always written, even when 0 or
		/// false, and a missing element leaves 0, false or the enum's zero value.
		/// </summary>
		public int nw_id;
		public int c2_system_id;
		public int start_frequency;
		public int c2_bandwidth;
		public tGuardItv guard_interval;
		public bool reserved_tone;
		public tL1TiMode l1_ti_mode;

		private int m_L1Part2ChangeCounter;
		private bool m_NotchTestEnable;
		private int m_TimeWindowLength;
		private int m_OutpFreqOffset;
		private int m_OutpBandwidth;
		private tC2Version m_C2Version;
		private bool m_EarlyWarningSystem;

		/// <summary>
		/// Assigning through the setter raises the flag even for 0, so the value is written.
		/// Reading a file raises it too when the element is present. A flag still false after
		/// reading means the element was absent and the getter returns 0.
		/// </summary>
		public int l1_part2_change_counter {
			get { return m_L1Part2ChangeCounter; }
			set { m_L1Part2ChangeCounter = value; l1_part2_change_counterSpecified = true; }
		}
		[XmlIgnore]
		public bool l1_part2_change_counterSpecified;

		public bool notch_test_enable {
			get { return m_NotchTestEnable; }
			set { m_NotchTestEnable = value; notch_test_enableSpecified = true; }
		}
		[XmlIgnore]
		public bool notch_test_enableSpecified;

		public int time_window_length {
			get { return m_TimeWindowLength; }
			set { m_TimeWindowLength = value; time_window_lengthSpecified = true; }
		}
		[XmlIgnore]
		public bool time_window_lengthSpecified;

		public int outp_freq_offset {
			get { return m_OutpFreqOffset; }
			set { m_OutpFreqOffset = value; outp_freq_offsetSpecified = true; }
		}
		[XmlIgnore]
		public bool outp_freq_offsetSpecified;

		public int outp_bandwidth {
			get { return m_OutpBandwidth; }
			set { m_OutpBandwidth = value; outp_bandwidthSpecified = true; }
		}
		[XmlIgnore]
		public bool outp_bandwidthSpecified;

		public tC2Version c2_version {
			get { return m_C2Version; }
			set { m_C2Version = value; c2_versionSpecified = true; }
		}
		[XmlIgnore]
		public bool c2_versionSpecified;

		public bool early_warning_system {
			get { return m_EarlyWarningSystem; }
			set { m_EarlyWarningSystem = value; early_warning_systemSpecified = true; }
		}
		[XmlIgnore]
		public bool early_warning_systemSpecified;
	}

	public class ModulationParametersDvbC2Papr {
		public bool tr_enable;
		public int tr_max_iter;
		public double tr_vclip;
	}

	public class ModulationParametersDvbC2Notch {
		public int start;
		public int width;
	}

	public class ModulationParametersDvbC2DSlice {
		public int dslice_id;
		public int tune_pos;
		public int offset_left;
		public int offset_right;
		public tTiDepth ti_depth;
		public tDSliceType type;
		public tFecHdrType fec_header_type;
		public bool const_conf;
		public bool left_notch;
		/// <summary>
		/// Each PLP is written as a Plp element directly inside its DSlice, in list order.
		/// </summary>
		[XmlElement("Plp")]
		public List<ModulationParametersDvbC2DSlicePlp> Plp = new List<ModulationParametersDvbC2DSlicePlp>();
	}

	/// <summary>
	/// A full PLP: its settings, its source (one of six kinds) and its ACM headers.
	/// </summary>
	public class ModulationParametersDvbC2DSlicePlp {
		public bool enabled;
		public bool hem;
		public tIssy issy;
		public int issy_bufs;
		public int issy_output_delay;
		public bool npd;
		public int plp_id;
		public bool bundled;
		public tPlpType type;
		public int group_id;
		public tFecType fec_type;
		public tPlpModulation modulation;
		public tPlpCodeRate code_rate;
		public bool psi_reproc;
		public int hdr_cntr;
		public int ts_id;
		public int onw_id;
		public bool ccm;

		/// <summary>
		/// The element name picks the class on read, and the runtime class picks the name on write.
		/// A Source of any other class cannot be serialized, and a null Source writes nothing and
		/// reads back as null.
		/// </summary>
		[XmlElement("Prbs", typeof(ModulationParametersDvbC2DSlicePlpPrbs))]
		[XmlElement("TsFile", typeof(ModulationParametersDvbC2DSlicePlpTsFile))]
		[XmlElement("PartialTs", typeof(ModulationParametersDvbC2DSlicePlpPartialTs))]
		[XmlElement("GseRamp", typeof(ModulationParametersDvbC2DSlicePlpGseRamp))]
		[XmlElement("GseFile", typeof(ModulationParametersDvbC2DSlicePlpGseFile))]
		[XmlElement("NoData", typeof(ModulationParametersDvbC2DSlicePlpNoData))]
		public object Source;

		/// <summary>
		/// Headers keep document order on read, which is also the order they are written back.
		/// </summary>
		[XmlElement("AcmHeader")]
		public List<ModulationParametersDvbC2DSlicePlpAcmHeader> AcmHeader = new List<ModulationParametersDvbC2DSlicePlpAcmHeader>();
	}

	public class ModulationParametersDvbC2DSlicePlpPrbs {
		public int pid;
		public int p;
		public int q;
		public int rate;
	}

	public class ModulationParametersDvbC2DSlicePlpTsFile {
		/// <summary>
		/// A null string writes no element, and reading a file without one leaves it null.
		/// </summary>
		public string file;
		public int file_rate;
		public int rate;
	}

	public class ModulationParametersDvbC2DSlicePlpPartialTs {
		public string file;
		public int file_rate;
		public int rate;
		public int svc_id;
		public int new_ts_id;
	}

	public class ModulationParametersDvbC2DSlicePlpGseRamp {
		public int pdu_size;
		public int rate;
	}

	public class ModulationParametersDvbC2DSlicePlpGseFile {
		public string file;
		public int rate;
	}

	public class ModulationParametersDvbC2DSlicePlpNoData {
		public int rate;
	}

	public class ModulationParametersDvbC2DSlicePlpAcmHeader {
		public tFecType fec_type;
		public tPlpModulation modulation;
		public tPlpCodeRate code_rate;
		public int hdr_cntr;
		public int xfec_count;
	}

	public class ModulationParametersDvbC2L1ParUpdates {
		public int num_frames;
		private bool m_EarlyWarningSystem;

		/// <summary>
		/// num_frames is always written; this flag is written only after it was set or read from a
		/// file.
		/// </summary>
		public bool early_warning_system {
			get { return m_EarlyWarningSystem; }
			set { m_EarlyWarningSystem = value; early_warning_systemSpecified = true; }
		}
		[XmlIgnore]
		public bool early_warning_systemSpecified;

		/// <summary>
		/// Nesting follows the lists: L1ParUpdates, then DSliceParUpdates, then PlpParUpdates, each
		/// repeated without wrapper elements.
		/// </summary>
		[XmlElement("DSliceParUpdates")]
		public List<ModulationParametersDvbC2L1ParUpdatesDSliceParUpdates> DSliceParUpdates = new List<ModulationParametersDvbC2L1ParUpdatesDSliceParUpdates>();
	}

	public class ModulationParametersDvbC2L1ParUpdatesDSliceParUpdates {
		public bool enable;
		public int offset_left;
		public int offset_right;
		[XmlElement("PlpParUpdates")]
		public List<ModulationParametersDvbC2L1ParUpdatesDSliceParUpdatesPlpParUpdates> PlpParUpdates = new List<ModulationParametersDvbC2L1ParUpdatesDSliceParUpdatesPlpParUpdates>();
	}

	public class ModulationParametersDvbC2L1ParUpdatesDSliceParUpdatesPlpParUpdates {
		public bool enable;
	}

	public class ModulationParametersChannelModelling {
		[XmlIgnore]
		public ModulationParametersChannelModellingNoise _Noise;

		public bool enable;
		public bool paths_enable;

		/// <summary>
		/// Same lazy pattern as DvbC2: reading Noise creates the element and makes NoiseSpecified
		/// true.
		/// </summary>
		public ModulationParametersChannelModellingNoise Noise {
			get {
				if (_Noise == null) {
					_Noise = new ModulationParametersChannelModellingNoise();
				}
				return _Noise;
			}
			set { _Noise = value; }
		}
		[XmlIgnore]
		public bool NoiseSpecified {
			get { return _Noise != null; }
			set { }
		}

		[XmlElement("TxmitPath")]
		public List<ModulationParametersChannelModellingTxmitPath> TxmitPath = new List<ModulationParametersChannelModellingTxmitPath>();
	}

	public class ModulationParametersChannelModellingNoise {
		public double snr_db;
	}

	public class ModulationParametersChannelModellingTxmitPath {
		public tCmType type;
		public double delay;
		public double attenuation;
		public double doppler;
	}

	public class ModulationParametersIqOutput {
		public string basename;
		public tIqFormat iq_format;
		public double gain;
		public long outp_serial;
		public int outp_port;
		public double outp_rf_channel;
		public double outp_rf_level;

		private bool m_AppendFiles;
		private int m_NumFrames;

		/// <summary>
		/// append_files and num_frames are optional like the General values, so a file can omit
		/// them and read back with false and 0.
		/// </summary>
		public bool append_files {
			get { return m_AppendFiles; }
			set { m_AppendFiles = value; append_filesSpecified = true; }
		}
		[XmlIgnore]
		public bool append_filesSpecified;

		public int num_frames {
			get { return m_NumFrames; }
			set { m_NumFrames = value; num_framesSpecified = true; }
		}
		[XmlIgnore]
		public bool num_framesSpecified;

		/// <summary>
		/// Each entry becomes one TestPoint element holding a single test_point number.
		/// </summary>
		[XmlElement("TestPoint")]
		public List<ModulationParametersIqOutputTestPoint> TestPoint = new List<ModulationParametersIqOutputTestPoint>();
	}

	public class ModulationParametersIqOutputTestPoint {
		public int test_point;
	}
}
