/*
 * Tests the two input wrappers. A ValueChanged handler decides through e.Accepted whether a user's
 * value is kept, and a rejected value must be reverted in both the stored value and the visible
 * text. Find locates an inner WinForms control by searching the child controls, and SendEnter
 * delivers an Enter key through preprocessing as a real keystroke would.
 */
using System.Windows.Forms;
using C2Controls;
using Xunit;

namespace C2Xpress.Tests
{
    public class InputControlTests
    {
        /// <summary>
        /// Searches depth first, so a child's subtree is searched before its later siblings. The
        /// parent itself is never matched, and null is returned when nothing matches.
        /// </summary>
        internal static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                    return (T)c;
                T t = Find<T>(c);
                if (t != null)
                    return t;
            }
            return null;
        }

        [Fact]
        public void NumUpDownRaisesOnlyForUserValuesAndRevertsRejected()
        {
            using (EvdariaNumUpDown nud = new EvdariaNumUpDown())
            {
                int raised = 0;
                // Accepts only values up to 10. Stepping up from 10 gives a value above 10, which
                // is rejected, and stepping down to 5 is accepted.
                nud.ValueChanged += (s, e) => { raised++; e.Accepted = (decimal)e.Value <= 10; };
                nud.Init(5, 5, false, 0, 100, 5, 1, null, null, "tip");
                // SetValue is a change made by code, so it must not raise the event.
                nud.SetValue(10);
                Assert.Equal(0, raised);

                UpDownBase spinner = Find<UpDownBase>(nud);
                spinner.UpButton();
                Assert.Equal(1, raised);
                Assert.Equal(10m, nud.GetValue());
                Assert.Equal("10", Find<TextBox>(nud).Text);

                spinner.DownButton();
                Assert.Equal(5m, nud.GetValue());
            }
        }

        [Fact]
        public void TextBoxRevertsRejectedTextOnEnter()
        {
            using (Form form = new Form())
            {
                EvdariaTextBox etb = new EvdariaTextBox();
                form.Controls.Add(etb);
                form.Show();
                etb.SetText("1");
                etb.ValueChanged += (s, e) => e.Accepted = int.TryParse((string)e.Value, out _);
                TextBox tb = Find<TextBox>(etb);
                tb.Focus();
                tb.Text = "x";
                SendEnter(tb);
                Assert.Equal("1", etb.GetText());
                Assert.Equal("1", tb.Text);
                tb.Text = "7";
                SendEnter(tb);
                Assert.Equal("7", etb.GetText());
            }
        }

        // an Enter key press goes through the text box's own key preprocessing to its parents
        internal static void SendEnter(TextBox tb)
        {
            // Reading Handle requires a created window, which exists here because the form has
            // been shown.
            Message m = Message.Create(tb.Handle, 0x100 /* WM_KEYDOWN */, (System.IntPtr)(int)Keys.Enter, System.IntPtr.Zero);
            tb.PreProcessMessage(ref m);
        }
    }
}
