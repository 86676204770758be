/*
 * Describes a PRBS PLP input with a PID, two integers P and Q, and a TS rate. MyClone passes all
 * four to the constructor, Equals requires the exact same runtime type and then compares the four
 * values, and op_Assign copies them in place.
 */
namespace C2Config {

	public class TPlpInPrbs : TPlpSource {
		private int m_Pid;
		private int m_P;
		private int m_Q;
		private int m_PlpTsRate;

		public int Pid {
			get { return m_Pid; }
			set { m_Pid = value; }
		}
		public int P {
			get { return m_P; }
			set { m_P = value; }
		}
		public int Q {
			get { return m_Q; }
			set { m_Q = value; }
		}
		public override int PlpTsRate {
			get { return m_PlpTsRate; }
			set { m_PlpTsRate = value; }
		}

		public TPlpInPrbs(int pid, int p, int q, int rate) {
			m_Pid = pid;
			this.m_P = p;
			this.m_Q = q;
			this.PlpTsRate = rate;
		}

		public override TPlpSource MyClone() {
			return new TPlpInPrbs(m_Pid, m_P, m_Q, this.PlpTsRate);
		}

		public override bool Equals(TPlpSource config) {
			if (config.GetType() != typeof(TPlpInPrbs)) {
				return false;
			}
			TPlpInPrbs inPrbs = (TPlpInPrbs) config;
			if (m_Pid != inPrbs.m_Pid) {
				return false;
			}
			if (m_P != inPrbs.m_P) {
				return false;
			}
			if (m_Q != inPrbs.m_Q) {
				return false;
			}
			return (this.PlpTsRate == inPrbs.PlpTsRate);
		}

		public TPlpInPrbs op_Assign(TPlpInPrbs prbs) {
			// Assigning an instance to itself returns at once; a null prbs throws when its fields
			// are read.
			if (this == prbs) {
				return this;
			}
			m_Pid = prbs.m_Pid;
			m_P = prbs.m_P;
			m_Q = prbs.m_Q;
			PlpTsRate = prbs.PlpTsRate;
			return this;
		}
	}
}
