/*
 * Describes a PLP input given as a GSE ramp with a PDU size and a TS rate; MyClone builds a new
 * instance from both values, and Equals and op_Assign compare or copy the same two fields.
 */
namespace C2Config {

	public class TPlpInGseRamp : TPlpSource {
		private int m_PduSize;
		private int m_PlpTsRate;

		public int PduSize {
			get { return m_PduSize; }
			set { m_PduSize = value; }
		}

		public override int PlpTsRate {
			get { return m_PlpTsRate; }
			set { m_PlpTsRate = value; }
		}

		public TPlpInGseRamp(int pduSize, int rate) {
			this.m_PduSize = pduSize;
			// The rate goes through the overridden PlpTsRate property, which stores it in
			// m_PlpTsRate.
			this.PlpTsRate = rate;
		}

		public override TPlpSource MyClone() {
			return new TPlpInGseRamp(this.m_PduSize, this.PlpTsRate);
		}

		public override bool Equals(TPlpSource config) {
			if (config.GetType() != typeof(TPlpInGseRamp)) {
				return false;
			}
			TPlpInGseRamp inGseRamp = (TPlpInGseRamp) config;
			if (m_PduSize != inGseRamp.m_PduSize) {
				return false;
			}
			return (this.PlpTsRate == inGseRamp.PlpTsRate);
		}

		public TPlpInGseRamp op_Assign(TPlpInGseRamp gseRamp) {
			if (this == gseRamp) {
				return this;
			}
			m_PduSize = gseRamp.m_PduSize;
			PlpTsRate = gseRamp.PlpTsRate;
			return this;
		}
	}
}
