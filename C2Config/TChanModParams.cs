/*
 * Holds channel-modelling settings: an enable flag, an optional SNR in dB with its own flag, and a
 * list of transmit paths. Equals, op_Assign and the XML conversions each walk the path list in
 * order and hand each element to TChModPathParams for its own compare, copy or conversion.
 */
namespace C2Config {
	using System;
	using System.Collections;

	public class TChanModParams {
		private bool m_Enabled;
		private double m_SnrDb;
		private bool m_SnrDbEnabled;
		private bool m_PathsEnabled;
		/// <summary>
		/// Elements are cast to TChModPathParams wherever they are read, so anything else stored
		/// here makes those casts throw.
		/// </summary>
		private System.Collections.ArrayList m_TxmitPaths;

		public bool Enabled {
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
		public double SnrDb {
			get { return m_SnrDb; }
			set { m_SnrDb = value; }
		}
		public bool SnrDbEnabled {
			get { return m_SnrDbEnabled; }
			set { m_SnrDbEnabled = value; }
		}
		public bool PathsEnabled {
			get { return m_PathsEnabled; }
			set { m_PathsEnabled = value; }
		}
		public System.Collections.ArrayList TxmitPaths {
			get { return m_TxmitPaths; }
			set { m_TxmitPaths = value; }
		}

		public bool Equals(TChanModParams config) {
			if (m_Enabled != config.m_Enabled) {
				return false;
			}
			if (m_SnrDb != config.m_SnrDb) {
				return false;
			}
			if (m_SnrDbEnabled != config.m_SnrDbEnabled) {
				return false;
			}
			if (m_PathsEnabled != config.m_PathsEnabled) {
				return false;
			}
			// Counts are checked first so the indexed loop below never runs past the shorter list;
			// the compare is order-sensitive, so the same paths in a different order are unequal.
			if (m_TxmitPaths.Count != config.m_TxmitPaths.Count) {
				return false;
			}
			for(int j = 0; j < m_TxmitPaths.Count; j++) {
				TChModPathParams path1 = (TChModPathParams) this.m_TxmitPaths[j];
				TChModPathParams path2 = (TChModPathParams) config.m_TxmitPaths[j];
				if (!path1.Equals(path2)) {
					return false;
				}
			}
			return true;
		}

		public TChanModParams() {
			m_Enabled = false;
			m_SnrDb = 0.0;
			m_SnrDbEnabled = false;
			m_PathsEnabled = false;
			m_TxmitPaths = new System.Collections.ArrayList();
		}

		public TChanModParams op_Assign(TChanModParams chMod) {
			if (this == chMod) {
				return this;
			}
			m_Enabled = chMod.m_Enabled;
			m_SnrDb = chMod.m_SnrDb;
			m_SnrDbEnabled = chMod.m_SnrDbEnabled;
			m_PathsEnabled = chMod.m_PathsEnabled;
			// A fresh list filled with fresh path objects means later edits to either object's
			// paths do not show in the other.
			m_TxmitPaths = new System.Collections.ArrayList();
			for(int j = 0; j < chMod.m_TxmitPaths.Count; j++) {
				TChModPathParams chModPath = new TChModPathParams();
				chModPath.op_Assign((TChModPathParams) chMod.m_TxmitPaths[j]);
				m_TxmitPaths.Add(chModPath);
			}
			return this;
		}

		public void FromXmlParams(ModulationParametersChannelModelling extCm) {
			int n;

			m_Enabled = extCm.enable;
			// When the noise element is absent the flag is cleared but m_SnrDb keeps whatever it
			// held before.
			bool snrDbEnabled = extCm._Noise != null;
			m_SnrDbEnabled = snrDbEnabled;
			if (snrDbEnabled) {
				m_SnrDb = extCm.Noise.snr_db;
			}
			m_PathsEnabled = extCm.paths_enable;
			m_TxmitPaths = new System.Collections.ArrayList();
			for(n = 0; n < extCm.TxmitPath.Count; n++) {
				TChModPathParams path = new TChModPathParams();
				path.FromXmlParams(extCm.TxmitPath[n]);
				m_TxmitPaths.Add(path);
			}
		}

		public ModulationParametersChannelModelling ToXmlParams() {
			ModulationParametersChannelModelling extCm = new ModulationParametersChannelModelling();
			extCm.enable = m_Enabled;
			// With the flag off, no SNR value is written to the record.
			if (m_SnrDbEnabled) {
				extCm.Noise.snr_db = m_SnrDb;
			}
			extCm.paths_enable = m_PathsEnabled;
			for(int n = 0; n < m_TxmitPaths.Count; n++) {
				extCm.TxmitPath.Add(((TChModPathParams) m_TxmitPaths[n]).ToXmlParams());
			}
			return extCm;
		}
	}
}
