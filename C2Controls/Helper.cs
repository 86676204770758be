using System;

namespace C2Controls
{
	public static class Helper
	{
		/// <summary>
		/// Plain decimal integer parse. On bad text it returns false and leaves value unchanged.
		/// </summary>
		public static bool TextToInt(string txt, ref int value)
		{
			int result;
			if (!Int32.TryParse(txt, out result))
				return false;
			value = result;
			return true;
		}
	}
}
