namespace C2Config {

	/// <summary>
	/// PAPR reduction settings: tone reservation on/off, its iteration limit and clipping threshold.
	/// </summary>
	public class TPaprParams {
		private bool m_TrEnable;
		private int m_TrMaxIter;
		private double m_TrVclip;

		public bool TrEnable {
			get { return m_TrEnable; }
			set { m_TrEnable = value; }
		}
		public int TrMaxIter {
			get { return m_TrMaxIter; }
			set { m_TrMaxIter = value; }
		}
		/// <summary>
		/// Clipping threshold in volts.
		/// </summary>
		public double TrVclip {
			get { return m_TrVclip; }
			set { m_TrVclip = value; }
		}

		/// <summary>
		/// Defaults lie inside the PaprControl ranges (1..999 iterations, 1..4.32 V).
		/// </summary>
		public TPaprParams() {
			m_TrEnable = false;
			m_TrMaxIter = 1;
			m_TrVclip = 1.0;
		}

		public TPaprParams op_Assign(TPaprParams papr) {
			if (this == papr) {
				return this;
			}
			m_TrEnable = papr.m_TrEnable;
			m_TrMaxIter = papr.m_TrMaxIter;
			m_TrVclip = papr.m_TrVclip;
			return this;
		}

		public bool Equals(TPaprParams config) {
			return (m_TrEnable == config.m_TrEnable && m_TrMaxIter == config.m_TrMaxIter
					&& m_TrVclip == config.m_TrVclip);
		}

		/// <summary>
		/// extPapr is null when the file has no PAPR element; the current values are then kept.
		/// </summary>
		public void FromXmlParams(ModulationParametersDvbC2Papr extPapr) {
			if (extPapr == null) {
				return;
			}
			m_TrEnable = extPapr.tr_enable;
			m_TrMaxIter = extPapr.tr_max_iter;
			m_TrVclip = extPapr.tr_vclip;
		}

		public ModulationParametersDvbC2Papr ToXmlParams() {
			ModulationParametersDvbC2Papr extPapr = new ModulationParametersDvbC2Papr();
			extPapr.tr_enable = m_TrEnable;
			extPapr.tr_max_iter = m_TrMaxIter;
			extPapr.tr_vclip = m_TrVclip;
			return extPapr;
		}
	}
}
