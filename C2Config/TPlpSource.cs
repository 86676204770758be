namespace C2Config {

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

		public abstract bool Equals(TPlpSource config);
	}
}
