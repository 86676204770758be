namespace C2Controls
{
	/// <summary>
	/// Column indices of the L1-update data slice grid.
	/// </summary>
	public enum ColTDSliceUpdate
	{
		DSliceId = 0,
		Enabled = 1,
		TunePos = 2,
		OffsetLeft = 3,
		OffsetRight = 4,
		TuneInfo = 5
	}
}
