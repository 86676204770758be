namespace C2Utils {
	/// <summary>
	/// An integer fraction Num/Den.
	/// </summary>
	public struct Frac {
		public int Num;
		public int Den;
	}
}
