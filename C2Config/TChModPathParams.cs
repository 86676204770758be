namespace C2Config {

	/// <summary>
	/// One transmit path of the channel model: its fading type, delay, attenuation and Doppler
	/// frequency.
	/// </summary>
	public class TChModPathParams {
		private tCmType m_Type;
		private double m_Delay;
		private double m_Attenuation;
		private double m_Doppler;

		public tCmType Type {
			get { return m_Type; }
			set { m_Type = value; }
		}
		/// <summary>
		/// Path delay in microseconds.
		/// </summary>
		public double Delay {
			get { return m_Delay; }
			set { m_Delay = value; }
		}
		/// <summary>
		/// Path attenuation in dB.
		/// </summary>
		public double Attenuation {
			get { return m_Attenuation; }
			set { m_Attenuation = value; }
		}
		/// <summary>
		/// Doppler frequency in Hz; not used by constant_delay.
		/// </summary>
		public double Doppler {
			get { return m_Doppler; }
			set { m_Doppler = value; }
		}

		public TChModPathParams() {
			m_Type = tCmType.constant_delay;
			m_Delay = 0.0;
			m_Attenuation = 0.0;
			m_Doppler = 0.0;
		}

		public TChModPathParams op_Assign(TChModPathParams path) {
			if (this == path) {
				return this;
			}
			m_Type = path.m_Type;
			m_Delay = path.m_Delay;
			m_Attenuation = path.m_Attenuation;
			m_Doppler = path.m_Doppler;
			return this;
		}

		public bool Equals(TChModPathParams config) {
			return (m_Type == config.m_Type && m_Delay == config.m_Delay
					&& m_Attenuation == config.m_Attenuation && m_Doppler == config.m_Doppler);
		}

		public void FromXmlParams(ModulationParametersChannelModellingTxmitPath extPath) {
			m_Type = extPath.type;
			m_Delay = extPath.delay;
			m_Attenuation = extPath.attenuation;
			m_Doppler = extPath.doppler;
		}

		public ModulationParametersChannelModellingTxmitPath ToXmlParams() {
			ModulationParametersChannelModellingTxmitPath extPath = new ModulationParametersChannelModellingTxmitPath();
			extPath.type = m_Type;
			extPath.delay = m_Delay;
			extPath.attenuation = m_Attenuation;
			extPath.doppler = m_Doppler;
			return extPath;
		}
	}
}
