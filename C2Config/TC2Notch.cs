/*
 * Holds a notch as a start and width pair of integers, compares two notches field by field, copies
 * one into another, and converts to and from the ModulationParametersDvbC2Notch record.
 */
namespace C2Config {

	public class TC2Notch {
		private int m_Start;
		private int m_Width;

		public int Start {
			get { return m_Start; }
			set { m_Start = value; }
		}
		public int Width {
			get { return m_Width; }
			set { m_Width = value; }
		}

		public bool Equals(TC2Notch config) {
			if (m_Start != config.m_Start) {
				return false;
			}
			return (m_Width == config.m_Width);
		}

		public TC2Notch() {
			m_Start = 0;
			m_Width = 0;
		}

		/// <summary>
		/// Returns this so copies can be chained; the values are copied, so the two objects stay
		/// independent afterwards.
		/// </summary>
		public TC2Notch op_Assign(TC2Notch notch) {
			if (this == notch) {
				return this;
			}
			m_Start = notch.m_Start;
			m_Width = notch.m_Width;
			return this;
		}

		public void FromXmlParams(ModulationParametersDvbC2Notch extNotch) {
			m_Start = extNotch.start;
			m_Width = extNotch.width;
		}

		public ModulationParametersDvbC2Notch ToXmlParams() {
			ModulationParametersDvbC2Notch extNotch = new ModulationParametersDvbC2Notch();
			extNotch.start = this.m_Start;
			extNotch.width = this.m_Width;
			return extNotch;
		}
	}
}
