namespace C2Config {
	using System.Runtime.InteropServices;

	public class TPlpInGseFile : TPlpSource {
		private string m_GseFile;
		private int m_PlpTsRate;

		public string GseFile {
			get { return m_GseFile; }
			set { m_GseFile = value; }
		}
		public override int PlpTsRate {
			get { return m_PlpTsRate; }
			set { m_PlpTsRate = value; }
		}

		public TPlpInGseFile(string gseFile, int rate) {
			this.m_GseFile = gseFile;
			this.PlpTsRate = rate;
		}

		public override TPlpSource MyClone() {
			string gseFile = this.m_GseFile;
			int rate = this.PlpTsRate;
			return ((TPlpSource) new TPlpInGseFile(gseFile, rate));
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Equals(TPlpSource config) {
			// Exact type match only, so a different source kind, or a subclass, is never equal.
			if (config.GetType() != typeof(TPlpInGseFile)) {
				return false;
			}
			TPlpInGseFile inGseFile = (TPlpInGseFile) config;
			string gseFile = inGseFile.m_GseFile;
			// String inequality compares contents, so two separate strings with the same path are
			// equal.
			if (m_GseFile != gseFile) {
				return false;
			}
			return (this.PlpTsRate == inGseFile.PlpTsRate);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public TPlpInGseFile op_Assign(TPlpInGseFile rsh) {
			// Guards self-assignment by reference; a null rsh is not handled here.
			if (((TPlpInGseFile) this) == rsh) {
				return this;
			}
			m_GseFile = rsh.m_GseFile;
			this.PlpTsRate = rsh.PlpTsRate;
			return this;
		}
	}
}
