using LidorSystems.IntegralUI.Lists;

namespace C2Controls
{
	/// <summary>
	/// Read-only cell showing a text (it may hold two lines).
	/// </summary>
	public class EvdariaSubItemItemInfo : TreeListViewSubItem
	{
		public EvdariaSubItemItemInfo(TreeListViewNode parent, string info, int width)
		{
			Text = info;
		}

		/// <summary>
		/// The cell's Text.
		/// </summary>
		public string ItemInfo
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>
		/// A disabled cell is greyed.
		/// </summary>
		public bool Enabled
		{
			get { return !Grayed; }
			set { Grayed = !value; }
		}
	}
}
