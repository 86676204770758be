namespace C2Config {

	/// <summary>
	/// A PLP fed with a partial stream extracted from a TS file. SvcId and NewTsId both -1 mean
	/// the common-PLP extraction; both >= 0 mean the data-PLP extraction of service SvcId.
	/// </summary>
	public class TPlpPsInFile : TPlpInFile {
		private int m_SvcId;
		private int m_NewTsId;

		public int SvcId {
			get { return m_SvcId; }
			set { m_SvcId = value; }
		}
		public int NewTsId {
			get { return m_NewTsId; }
			set { m_NewTsId = value; }
		}

		public TPlpPsInFile(string tsFile, int tsFileRate, int plpTsRate, int svcId, int newTsId)
			: base(tsFile, tsFileRate, plpTsRate) {
			m_SvcId = svcId;
			m_NewTsId = newTsId;
		}

		public override TPlpSource MyClone() {
			return new TPlpPsInFile(TsFile, TsFileRate, PlpTsRate, m_SvcId, m_NewTsId);
		}

		public override bool Equals(TPlpSource config) {
			if (!base.Equals(config)) {
				return false;
			}
			TPlpPsInFile psInFile = (TPlpPsInFile) config;
			return (m_SvcId == psInFile.m_SvcId && m_NewTsId == psInFile.m_NewTsId);
		}
	}
}
