/*
 * Describes a PLP input read from a GSE file, holding the file name and a TS rate, with cloning,
 * equality against any TPlpSource and copying from another instance of the same type.
 */
namespace C2Config {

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
			return new TPlpInGseFile(this.m_GseFile, this.PlpTsRate);
		}

		public override bool Equals(TPlpSource config) {
			// Only an exact runtime type match counts, so a source of another kind is unequal; a
			// null config throws at GetType.
			if (config.GetType() != typeof(TPlpInGseFile)) {
				return false;
			}
			TPlpInGseFile inGseFile = (TPlpInGseFile) config;
			if (m_GseFile != inGseFile.m_GseFile) {
				return false;
			}
			return (this.PlpTsRate == inGseFile.PlpTsRate);
		}

		public TPlpInGseFile op_Assign(TPlpInGseFile gseFile) {
			// Guards self-assignment by reference; a null gseFile is not handled here.
			if (this == gseFile) {
				return this;
			}
			m_GseFile = gseFile.m_GseFile;
			this.PlpTsRate = gseFile.PlpTsRate;
			return this;
		}
	}
}
