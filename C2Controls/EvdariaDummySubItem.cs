using LidorSystems.IntegralUI.Lists;

namespace C2Controls
{
	/// <summary>
	/// Header-like cell of a collection row: a label or an image of the tree's image list.
	/// </summary>
	public class EvdariaDummySubItem : TreeListViewSubItem
	{
		public EvdariaDummySubItem(string label)
		{
			Text = label;
		}

		public EvdariaDummySubItem(int imageIndex)
		{
			ImageIndex = imageIndex;
		}
	}
}
