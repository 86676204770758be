// Stand-in for the style and enum types of LidorSystems IntegralUI (a commercial WinForms control
// library that no registry serves). Only the members the C2Controls grids use; the values are stored,
// and the tree-list stand-in draws with BackColor and ContentAlign.
using System.Drawing;
using System.Windows.Forms;

namespace LidorSystems.IntegralUI.Style
{
	public enum FillStyle { Solid, FillViewArea }

	public class ControlColorStyle
	{
		public Color BackColor { get; set; }
		public Color BorderColor { get; set; }
		public FillStyle FillStyle { get; set; }

		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}

namespace LidorSystems.IntegralUI.Lists.Style
{
	public class ListItemColorStyle : LidorSystems.IntegralUI.Style.ControlColorStyle
	{
	}

	public class ListColumnColorStyle : LidorSystems.IntegralUI.Style.ControlColorStyle
	{
	}

	public class ListColumnFormatStyle
	{
		public ContentAlignment HeaderTextAlign { get; set; } = ContentAlignment.MiddleCenter;
		public HorizontalAlignment ContentAlign { get; set; } = HorizontalAlignment.Left;
	}
}

namespace LidorSystems.IntegralUI.Lists
{
	public enum ColumnContentType { String, CheckBox, ValueBox, Integer, Boolean, Double, Button, TextBox, PlainText }

	public enum ContentControlVisibility { Always, Never, VisibleWhenFocused, WhenItemSelectedAndFocused, WhenSelected }
}
