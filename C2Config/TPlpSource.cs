namespace C2Config {
	using System.Runtime.InteropServices;

	/// <summary>
	/// Where a PLP takes its data from. Subclasses compare equal only to the exact same type.
	/// </summary>
	public abstract class TPlpSource {
		/// <summary>
		/// PLP TS bitrate in bit/s; 0 means no rate given.
		/// </summary>
		public abstract int PlpTsRate {
			get;
			set;
		}

		public abstract TPlpSource MyClone();

		[return: MarshalAs(UnmanagedType.U1)]
		public abstract bool Equals(TPlpSource config);
	}
}
