/*
 * A tree-list text-box sub item that edits a whole number from 0 to a per-item maximum, with "-"
 * standing for an undefined value stored as -1. The text itself is the only state. Number parses
 * it through ConvertToMyType, and the display overrides turn it back into digits or a dash.
 */
using System.Windows.Forms;

using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.TreeListView;

using C2Config;

namespace C2Controls
{
    public class EvdariaSubItemTextNum : EvdariaSubItemWithTextBox
    {
        public int Number
        {
            get
            {
                object obj = null;
                this.ConvertToMyType(this.TextValue, ref obj);
                // If TextValue is not "-" or an in-range number, obj stays null and this unboxing
                // throws NullReferenceException.
                return (int)obj;
            }

            set
            {
               // A negative value is stored as "-", so setting -5 reads back as -1.
               this.TextValue = IntValueToString(value);
            }
        }

        public EvdariaSubItemTextNum(
            TreeListViewNode parent,
            int initVal, int maxValue,
            int width, string toolTipTxt)
            :
            base(parent,
                 IntValueToString(-1), width,
                 8, HorizontalAlignment.Right, toolTipTxt)
        {
            bool Success = false;
            try
            {
                // m_MaxValue is assigned before Number so that later conversions check the range
                // against the real limit.
                this.m_MaxValue = maxValue;
                this.Number = initVal;
                Success = true;
            }
            finally
            {
                if (!Success)
                    this.Dispose();
            }
        }

        protected override string GetTextForSubItem()
        {
            // A non-empty ErrorInfo takes precedence over the value text.
            if (ErrorInfo != null && ErrorInfo != "")
            {
                return ErrorInfo;
            }

            // A disabled item or a value of -1 shows "-" instead of digits.
            if (this.Enabled && this.Number >= 0)
            {
                return this.Number.ToString();
            }
            else
            {
                // just this sub-item is disabled or undefined,
                // display a dash.
                return "-";
            }
        }

        protected override string GetTextForTextBox()
        {
            if (this.Number < 0)
            {
                return "-";
            }

            return this.Number.ToString();
        }

        protected override bool ConvertToMyType(string txt, ref object obj)
        {
            if (txt == "-")
            {
                obj = -1;
                return true;
            }

            int retVal = 0;
            // For example, with maxValue 255, "200" gives 200, while "300" and "-3" return false.
            if (!Helper.TextToInt(txt, ref retVal))
            {
                return false;
            }
            if (retVal >= 0 && retVal <= this.m_MaxValue)
            {
                obj = retVal;
                return true;
            }
            else
            {
                return false;
            }
        }

        private static string IntValueToString(int value)
        {
            if (value < 0)
            {
                return "-";
            }
            else
            {
                return value.ToString();
            }
        }

        int m_MaxValue;

    }
}
