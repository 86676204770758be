namespace C2Config {

	/// <summary>
	/// A PLP fed with a whole TS file played at TsFileRate.
	/// </summary>
	public class TPlpInFile : TPlpSource {
		private string m_TsFile;
		private int m_TsFileRate;
		private int m_PlpTsRate;

		public string TsFile {
			get { return m_TsFile; }
			set { m_TsFile = value; }
		}
		public int TsFileRate {
			get { return m_TsFileRate; }
			set { m_TsFileRate = value; }
		}
		public override int PlpTsRate {
			get { return m_PlpTsRate; }
			set { m_PlpTsRate = value; }
		}

		public TPlpInFile(string tsFile, int tsFileRate, int plpTsRate) {
			m_TsFile = tsFile;
			m_TsFileRate = tsFileRate;
			m_PlpTsRate = plpTsRate;
		}

		public override TPlpSource MyClone() {
			return new TPlpInFile(m_TsFile, m_TsFileRate, m_PlpTsRate);
		}

		public override bool Equals(TPlpSource config) {
			// Exact type only, so a full file and a partial stream of the same file are unequal;
			// TPlpPsInFile compares its own fields after this.
			if (config.GetType() != GetType()) {
				return false;
			}
			TPlpInFile inFile = (TPlpInFile) config;
			return (m_TsFile == inFile.m_TsFile && m_TsFileRate == inFile.m_TsFileRate
					&& m_PlpTsRate == inFile.m_PlpTsRate);
		}
	}
}
