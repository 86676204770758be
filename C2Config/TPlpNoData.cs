/*
 * Describes a PLP source with no payload: it holds only the PLP TS rate, which MyClone copies and
 * Equals compares.
 */
namespace C2Config {

	/// <summary>
	/// A PLP that carries no data.
	/// </summary>
	public class TPlpNoData : TPlpSource {
		private int m_PlpTsRate;

		public override int PlpTsRate {
			get { return m_PlpTsRate; }
			set { m_PlpTsRate = value; }
		}

		public TPlpNoData(int plpTsRate) {
			m_PlpTsRate = plpTsRate;
		}

		public override TPlpSource MyClone() {
			return new TPlpNoData(m_PlpTsRate);
		}

		public override bool Equals(TPlpSource config) {
			// Exact type check, so any subclass never equals a TPlpNoData; config must not be
			// null, as GetType is called on it.
			if (config.GetType() != typeof(TPlpNoData)) {
				return false;
			}
			return (m_PlpTsRate == config.PlpTsRate);
		}
	}
}
