namespace C2Config {

	/// <summary>
	/// One ACM header of a PLP: the FEC settings used for XFecCount successive XFEC frames.
	/// </summary>
	public class TAcmHeader {
		private tFecType m_FecType;
		private tPlpModulation m_Modulation;
		private tPlpCodeRate m_CodeRate;
		private int m_HdrCntr;
		private int m_XFecCount;

		public tFecType FecType {
			get { return m_FecType; }
			set { m_FecType = value; }
		}
		public tPlpModulation Modulation {
			get { return m_Modulation; }
			set { m_Modulation = value; }
		}
		public tPlpCodeRate CodeRate {
			get { return m_CodeRate; }
			set { m_CodeRate = value; }
		}
		/// <summary>
		/// 0 = one FEC frame, 1 = two FEC frames follow the header.
		/// </summary>
		public int HdrCntr {
			get { return m_HdrCntr; }
			set { m_HdrCntr = value; }
		}
		public int XFecCount {
			get { return m_XFecCount; }
			set { m_XFecCount = value; }
		}

		/// <summary>
		/// Defaults match the PLP defaults and lie in the ranges the editing cells offer.
		/// </summary>
		public TAcmHeader() {
			m_FecType = tFecType.ldpc_64k;
			m_Modulation = tPlpModulation.qam256;
			m_CodeRate = tPlpCodeRate.cr_3_4;
			m_HdrCntr = 0;
			m_XFecCount = 1;
		}

		public TAcmHeader op_Assign(TAcmHeader hdr) {
			if (this == hdr) {
				return this;
			}
			m_FecType = hdr.m_FecType;
			m_Modulation = hdr.m_Modulation;
			m_CodeRate = hdr.m_CodeRate;
			m_HdrCntr = hdr.m_HdrCntr;
			m_XFecCount = hdr.m_XFecCount;
			return this;
		}

		public bool Equals(TAcmHeader config) {
			return (m_FecType == config.m_FecType && m_Modulation == config.m_Modulation
					&& m_CodeRate == config.m_CodeRate && m_HdrCntr == config.m_HdrCntr
					&& m_XFecCount == config.m_XFecCount);
		}

		public void FromXmlParams(ModulationParametersDvbC2DSlicePlpAcmHeader extHdr) {
			m_FecType = extHdr.fec_type;
			m_Modulation = extHdr.modulation;
			m_CodeRate = extHdr.code_rate;
			m_HdrCntr = extHdr.hdr_cntr;
			m_XFecCount = extHdr.xfec_count;
		}

		public ModulationParametersDvbC2DSlicePlpAcmHeader ToXmlParams() {
			ModulationParametersDvbC2DSlicePlpAcmHeader extHdr = new ModulationParametersDvbC2DSlicePlpAcmHeader();
			extHdr.fec_type = m_FecType;
			extHdr.modulation = m_Modulation;
			extHdr.code_rate = m_CodeRate;
			extHdr.hdr_cntr = m_HdrCntr;
			extHdr.xfec_count = m_XFecCount;
			return extHdr;
		}
	}
}
