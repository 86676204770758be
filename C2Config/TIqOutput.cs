/*
 * Holds the IQ output settings: file basename, append and frame-count options, sample format, a
 * list of test points, gain and the output serial, port, RF channel and level. The constructor
 * sets defaults, Equals compares every field including the test points element by element in
 * order, op_Assign copies with its own test-point array, and FromXmlParams and ToXmlParams map the
 * fields onto a ModulationParametersIqOutput record.
 */
namespace C2Config {

	public class TIqOutput {
		private string m_Basename;
		private bool m_AppendFiles;
		private int m_NumFrames;
		private tIqFormat m_IqFormat;
		/// <summary>
		/// The getter hands out this array itself, so a caller changing its elements changes this
		/// object.
		/// </summary>
		private int[] m_TestPoints;
		private double m_Gain;

		private long m_OutpSerial;
		private int m_OutpPort;
		private double m_OutpRfChannel;
		private double m_OutpRfLevel;

		public string Basename {
			get { return m_Basename; }
			set { m_Basename = value; }
		}
		public bool AppendFiles {
			get { return m_AppendFiles; }
			set { m_AppendFiles = value; }
		}
		public int NumFrames {
			get { return m_NumFrames; }
			set { m_NumFrames = value; }
		}
		public tIqFormat IqFormat {
			get { return m_IqFormat; }
			set { m_IqFormat = value; }
		}
		public int[] TestPoints {
			get { return m_TestPoints; }
			set { m_TestPoints = value; }
		}
		public double Gain {
			get { return m_Gain; }
			set { m_Gain = value; }
		}
		public long OutpSerial {
			get { return m_OutpSerial; }
			set { m_OutpSerial = value; }
		}
		public int OutpPort {
			get { return m_OutpPort; }
			set { m_OutpPort = value; }
		}
		public double OutpRfChannel {
			get { return m_OutpRfChannel; }
			set { m_OutpRfChannel = value; }
		}
		public double OutpRfLevel {
			get { return m_OutpRfLevel; }
			set { m_OutpRfLevel = value; }
		}

		public bool Equals(TIqOutput config) {
			int j, numTestPoints;
			int[] testPoints, testPointsConf;
			
			if (m_Basename != config.m_Basename) {
				return false;
			}
			if (m_AppendFiles != config.m_AppendFiles) {
				return false;
			}
			if (m_NumFrames != config.m_NumFrames) {
				return false;
			}
			if (m_IqFormat != config.m_IqFormat) {
				return false;
			}
			testPointsConf = config.m_TestPoints;
			testPoints = m_TestPoints;
			// A length mismatch returns early so the loop below never reads past either array.
			numTestPoints = testPoints.Length;
			if (numTestPoints != testPointsConf.Length) {
				return false;
			}
			for(j = 0; j < numTestPoints; j++) {
				if (testPoints[j] != testPointsConf[j]) {
					return false;
				}
			}
			if (m_Gain != config.m_Gain) {
				return false;
			}
			if (m_OutpSerial != config.m_OutpSerial) {
				return false;
			}
			if (m_OutpPort != config.m_OutpPort) {
				return false;
			}
			if (m_OutpRfChannel != config.m_OutpRfChannel) {
				return false;
			}
			if (m_OutpRfLevel != config.m_OutpRfLevel) {
				return false;
			}
			return true;
		}

		public TIqOutput() {
			m_Basename = "";
			m_AppendFiles = false;
			m_NumFrames = 1;
			m_IqFormat = tIqFormat.iq_float32_bin;
			// Starts as an empty array, not null, so Equals and op_Assign can read its Length and
			// Clone it without a null check.
			m_TestPoints = new int[]{};
			m_Gain = 5000.0;

			m_OutpSerial = -1;
			m_OutpPort = -1;
			m_OutpRfChannel = 0.0;
			m_OutpRfLevel = -27.0;
		}

		public TIqOutput op_Assign(TIqOutput iqOut) {
			if (this == iqOut) {
				return this;
			}
			m_Basename = iqOut.m_Basename;
			m_AppendFiles = iqOut.m_AppendFiles;
			m_NumFrames = iqOut.m_NumFrames;
			m_IqFormat = iqOut.m_IqFormat;
			// Cloning gives this object its own array, so changing one set of test points leaves
			// the other untouched.
			this.m_TestPoints = (int[]) iqOut.m_TestPoints.Clone();
			m_Gain = iqOut.m_Gain;
			m_OutpSerial = iqOut.m_OutpSerial;
			m_OutpPort = iqOut.m_OutpPort;
			m_OutpRfChannel = iqOut.m_OutpRfChannel;
			m_OutpRfLevel = iqOut.m_OutpRfLevel;
			return this;
		}

		public void FromXmlParams(ModulationParametersIqOutput extIqOut) {
			int n;
			int[] testPoints;

			// Reset first so a record without a basename leaves an empty string rather than the
			// previous name.
			m_Basename = "";
			if (extIqOut.basename != null) {
				m_Basename = extIqOut.basename;
			}
			// When append_files or num_frames is not flagged as specified, the current value is
			// kept rather than reset to a default, so the result depends on what this object held
			// before.
			if (extIqOut.append_filesSpecified) {
				m_AppendFiles = extIqOut.append_files;
			}
			m_IqFormat = extIqOut.iq_format;			
			// The array is sized to the record's test-point count, so an empty list gives an empty
			// array.
			testPoints = new int[extIqOut.TestPoint.Count];
			for(n = 0; n < extIqOut.TestPoint.Count; n++) {
				ModulationParametersIqOutputTestPoint testPoint = extIqOut.TestPoint[n];
				testPoints[n] = testPoint.test_point;
			}
			this.m_TestPoints = testPoints;
			if (extIqOut.num_framesSpecified) {
				m_NumFrames = extIqOut.num_frames;
			}
			m_Gain = extIqOut.gain;

			m_OutpSerial = extIqOut.outp_serial;
			m_OutpPort = extIqOut.outp_port;
			m_OutpRfChannel = extIqOut.outp_rf_channel;
			m_OutpRfLevel = extIqOut.outp_rf_level;
		}

		public ModulationParametersIqOutput ToXmlParams() {
			ModulationParametersIqOutput extIqOut = new ModulationParametersIqOutput();
			// An empty basename is left unset on the record, matching FromXmlParams, which turns a
			// missing basename back into an empty string.
			if (m_Basename != "") {
				extIqOut.basename = m_Basename;
			}
			// The record's setters raise the specified flags, so both values are saved.
			extIqOut.append_files = m_AppendFiles;
			extIqOut.iq_format = m_IqFormat;
			for(int n = 0; n < m_TestPoints.Length; n++) {
				ModulationParametersIqOutputTestPoint tp = new ModulationParametersIqOutputTestPoint();
				tp.test_point = m_TestPoints[n];
				extIqOut.TestPoint.Add(tp);
			}
			extIqOut.num_frames = m_NumFrames;
			extIqOut.gain = m_Gain;

			extIqOut.outp_serial = m_OutpSerial;
			extIqOut.outp_port = m_OutpPort;
			extIqOut.outp_rf_channel = m_OutpRfChannel;
			extIqOut.outp_rf_level = m_OutpRfLevel;
			return extIqOut;
		}
	}
}
