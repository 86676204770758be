/*
 * Checks the channel-model editor in two ways. The first test puts a two-path configuration in
 * with SetChanModSettings, reads it back with GetChanModSettings and compares the result with
 * Equals against a fresh copy. The second test hosts the control in a shown form and types into
 * its private SNR spinner through the spinner's inner text box. The value is committed only when
 * the focus moves to another control. An out-of-range entry must leave the whole configuration
 * unchanged, and an in-range entry must be stored.
 */
using System.Reflection;
using System.Windows.Forms;
using C2Config;
using C2Controls;
using Xunit;

namespace C2Xpress.Tests
{
    public class ChModControlTests
    {
        /// <summary>
        /// Builds a new instance on each call, so a read-back is always compared with an unshared
        /// copy. The two paths use different types, and only the second carries a Doppler value, so
        /// both path kinds must round-trip.
        /// </summary>
        static TChanModParams TwoPaths()
        {
            TChanModParams cm = new TChanModParams();
            cm.Enabled = true;
            cm.SnrDbEnabled = true;
            cm.SnrDb = 25.5;
            cm.PathsEnabled = true;
            cm.TxmitPaths.Add(new TChModPathParams { Type = tCmType.constant_delay, Delay = 1.5, Attenuation = 3 });
            cm.TxmitPaths.Add(new TChModPathParams { Type = tCmType.rayleigh_jakes, Delay = 2.25, Attenuation = 6, Doppler = 50 });
            return cm;
        }

        // types a number into the control's SNR spinner and moves the focus on, as a user does
        static void TypeSnr(Form form, ChModControl ctl, Button other, string text)
        {
            // The spinner is a private field reached by reflection, so the field name must match
            // the control; a wrong name makes GetValue throw a null reference.
            EvdariaNumUpDown nud = (EvdariaNumUpDown)typeof(ChModControl).GetField("nudSnrDb", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
            TextBox tb = InputControlTests.Find<TextBox>(nud);
            tb.Focus();
            Application.DoEvents();
            tb.Text = text;
            other.Focus();
            Application.DoEvents();
        }

        [Fact]
        public void SetThenGetGivesTheSameSettings()
        {
            using (ChModControl ctl = new ChModControl())
            {
                ctl.SetChanModSettings(TwoPaths());
                TChanModParams back = ctl.GetChanModSettings();
                Assert.True(back.Equals(TwoPaths()));
                Assert.Equal(tCmType.rayleigh_jakes, ((TChModPathParams)back.TxmitPaths[1]).Type);
            }
        }

        [Fact]
        public void SnrOutsideTheSpinnerRangeIsRejected()
        {
            using (Form form = new Form())
            {
                ChModControl ctl = new ChModControl();
                Button other = new Button { Top = 420 };
                form.Controls.Add(ctl);
                form.Controls.Add(other);
                form.Size = new System.Drawing.Size(900, 500);
                form.Show();
                ctl.SetChanModSettings(TwoPaths());

                // 99 is outside the spinner's range, so every setting must still equal the one
                // loaded. The in-range 30 is then accepted and read back as the SNR.
                TypeSnr(form, ctl, other, "99");
                Assert.True(ctl.GetChanModSettings().Equals(TwoPaths()));

                TypeSnr(form, ctl, other, "30");
                Assert.Equal(30.0, ctl.GetChanModSettings().SnrDb);
            }
        }
    }
}
