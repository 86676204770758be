/*
 * Drives the main window end to end. Arguments go through StartupParams before the form is built.
 * Configurations are written to temporary files with the application's serializer and opened with
 * -f or LoadFile. Private fields and methods are reached by reflection to read controls, save, and
 * ask whether the configuration changed. The tests check computed frame figures, file round-trips,
 * removal of update tab pages, slice IDs on update pages, status messages for invalid setups, and
 * a generate run that must end with a licence outcome. That last test installs PumpContext and
 * runs its posted callbacks itself.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C2Config;
using C2Controls;
using Xunit;

// The editors keep static ID tables and WinForms state that the test classes share.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace C2Xpress.Tests
{
    public class MainFormTests
    {
        // As Program.Main builds the form: the arguments are parsed first.
        static MainForm Start(params string[] args)
        {
            // A false result fails the test before any form is built.
            Assert.True(StartupParams.ParseStartUpParams(args));
            return new MainForm();
        }

        // Holds what the worker posts (progress, completion) until the test pumps it on its own
        // thread; Mono's WindowsFormsSynchronizationContext posts to the thread that used it first.
        class PumpContext : SynchronizationContext
        {
            /// <summary>
            /// Only Post is overridden; Send keeps the base behaviour of running the callback at
            /// once.
            /// </summary>
            public readonly ConcurrentQueue<Action> Posted = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                Posted.Enqueue(() => d(state));
            }
        }

        /// <summary>
        /// The name must match a private MainForm field; a wrong name makes GetValue throw a null
        /// reference.
        /// </summary>
        static T Get<T>(MainForm f, string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        static string Text(MainForm f, string name)
        {
            return Get<Control>(f, name).Text;
        }

        static string Status(MainForm f)
        {
            return Get<ToolStripStatusLabel>(f, "toolStripStatusLabel1").Text;
        }

        // The configuration as LoadDefaults makes it, with RF output (the only one without the IQ licence).
        static TModParams Config(bool withAdapter)
        {
            TModParams s = new TModParams();
            s.DvbC2Params = new TDvbC2Params();
            s.DvbC2Params.SetDefault();
            s.ChanModParams0 = new TChanModParams();
            s.IqOutput.IqFormat = tIqFormat.rf;
            if (withAdapter)
            {
                // Takes the first modulator port, so passing true needs at least one adapter
                // present.
                Dtapi.DtModPort port = Dtapi.DtDevices.GetModulatorPorts()[0];
                s.IqOutput.OutpSerial = port.Serial;
                s.IqOutput.OutpPort = port.Port;
            }
            return s;
        }

        static string Write(TModParams s)
        {
            // A new GUID in each name keeps files from different tests apart in the shared temp
            // directory.
            string file = Path.Combine(Path.GetTempPath(), "c2x_" + Guid.NewGuid().ToString("N") + ".xc2");
            new C2XpressSerializer().WriteConfig(file, s.ToXmlParams(), typeof(ModulationParameters));
            return file;
        }

        [Fact]
        public void DefaultsShowComputedFrameInfo()
        {
            using (MainForm f = Start())
            {
                // Start 217824 + 284 * 12 / 2 = carrier 219528, at 1 / 448 us = 2232.142857 Hz per carrier
                Assert.Equal("490.018", Text(f, "tbCenterFreq"));
                Assert.Equal("7.61 MHz", Text(f, "lbC2Bandwidth"));
                Assert.Equal("4096", Text(f, "tbFftSize"));
                Assert.Equal("448", Text(f, "tbNumDataSyms"));
                // 104 fixed bits + 62 for the type 2 slice + 25 for its PLP + 24 closing bits
                Assert.Equal("215", Text(f, "tbL1P2bits"));
                Assert.Equal("1", Text(f, "tbNumPreambleSyms"));
                // (1 + 448) symbols of (4096 + 64) samples of 7/64 us
                Assert.Equal("204.295", Text(f, "tbC2Duration"));
                Assert.True(double.Parse(Text(f, "tbC2Bitrate")) > 0);
                // RF output without an adapter is not valid yet
                Assert.Equal("No output adapter selected", Status(f));
            }
        }

        [Fact]
        public void CommandLineFileReachesControlsAndSavesEqual()
        {
            // Each value changed from the defaults is read back later: network ID, start
            // frequency, L1 TI mode through the preamble count, and frame count.
            TModParams s = Config(false);
            s.DvbC2Params.NwId = 4660;
            s.DvbC2Params.StartFreq = 300000;
            s.DvbC2Params.C2Bandwidth = 200;
            s.DvbC2Params.L1TiMode = tL1TiMode.ofdm_4_sym;
            s.IqOutput.NumFrames = 7;
            string file = Write(s);
            string saved = file + ".saved.xc2";
            using (MainForm f = Start("-f", file))
            {
                Assert.Equal("4660", Get<EvdariaTextBox>(f, "tbNwId").GetText());
                Assert.Equal(300000M, Get<EvdariaNumUpDown>(f, "nudStartFreq").GetValue());
                Assert.Equal(7M, Get<EvdariaNumUpDown>(f, "nudNumFrames").GetValue());
                // Start 300000 + 200 * 12 / 2 = carrier 301200, and 301200 * 2232.142857 Hz gives
                // 672.321 MHz.
                Assert.Equal("672.321", Text(f, "tbCenterFreq"));
                Assert.Equal("4", Text(f, "tbNumPreambleSyms"));
                Assert.Contains(Path.GetFileName(file), f.Text);
                // No adapter: Generate stays off, so the command line did not start a run.
                Assert.False(Get<ToolStripButton>(f, "tsButtonGenerate").Enabled);
                Assert.False(Get<ToolStripButton>(f, "tsButtonCancelIq").Enabled);

                // Pointing m_CurrentFile at a new name makes SaveFile write there. The saved text
                // must equal the written file, so loading and saving keep every value and the
                // formatting.
                typeof(MainForm).GetField("m_CurrentFile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, saved);
                typeof(MainForm).GetMethod("SaveFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { false });
            }
            Assert.Equal(File.ReadAllText(file), File.ReadAllText(saved));
            File.Delete(file);
            File.Delete(saved);
        }

        [Fact]
        public void LoweringL1UpdatesWithAnUpdateTabSelectedRemovesOnePage()
        {
            using (MainForm f = Start())
            {
                f.Show();
                EvdariaNumUpDown nud = Get<EvdariaNumUpDown>(f, "nudNumL1ParUpdates");
                TabControl tabs = Get<TabControl>(f, "tabControl1");
                TextBox box = InputControlTests.Find<TextBox>(nud);
                // Counts drop from 2 to 0. Each time the last tab is selected before Enter commits
                // the count, so the page being removed is the selected one. Three fixed pages
                // remain, plus one per update.
                foreach (string count in new[] { "2", "1", "0" })
                {
                    // Removing the selected page moves the focus away from the spinner.
                    tabs.SelectedIndex = tabs.TabCount - 1;
                    box.Focus();
                    box.Text = count;
                    InputControlTests.SendEnter(box);
                    Application.DoEvents();
                    Assert.Equal(decimal.Parse(count), nud.GetValue());
                    Assert.Equal(int.Parse(count), Get<int>(f, "CurNumUpdatePages"));
                    Assert.Equal(3 + int.Parse(count), tabs.TabCount);
                }
            }
        }

        [Fact]
        public void OpenedUpdatePagesCarryTheSliceIdsAndCountAsUnchanged()
        {
            TModParams s = Config(false);
            TC2DSlice ds1 = new TC2DSlice(1);
            ds1.SetDefault(1, 1);
            s.DvbC2Params.DSlices.Add(ds1);
            // Both updates are built from the two-slice list, so each page must list slice 1 with
            // its PLP 1.
            s.DvbC2Params.L1ParUpdates.Add(new TC2L1Update(s.DvbC2Params.DSlices, 1, false));
            s.DvbC2Params.L1ParUpdates.Add(new TC2L1Update(s.DvbC2Params.DSlices, 2, false));
            string file = Write(s);
            using (MainForm f = Start("-f", file))
            {
                // Only the first two pages are checked, matching the two updates in the file.
                foreach (L1UpdateParamsControl page in Get<L1UpdateParamsControl[]>(f, "L1UpdateParamsControl").Take(2))
                {
                    ArrayList slices = page.GetL1Updates().DSliceUpdates;
                    TC2DSlice second = (TC2DSlice)slices[1];
                    Assert.Equal(1, second.DSliceId);
                    Assert.Equal(426, second.TunePosition);
                    Assert.Equal(1, ((TC2PlpParams)second.Plps[0]).PlpId);
                }
                // Building the pages from the file must not count as a change to the
                // configuration.
                Assert.False((bool)typeof(MainForm).GetMethod("ConfigHasChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, null));
            }
            File.Delete(file);
        }

        [Fact]
        public void BundledPlpAloneShowsErrorAndDisablesGenerate()
        {
            // With a single bundled PLP there is no other PLP to bundle with. The status shows the
            // error and both toolbar buttons stay off.
            TModParams s = Config(true);
            ((TC2PlpParams)((TC2DSlice)s.DvbC2Params.DSlices[0]).Plps[0]).Bundled = true;
            string file = Write(s);
            using (MainForm f = Start("-f", file))
            {
                Assert.Equal("No other bunlded PLP found. PLP ID: 0", Status(f));
                Assert.False(Get<ToolStripButton>(f, "tsButtonGenerate").Enabled);
                Assert.False(Get<ToolStripButton>(f, "tsButtonCancelIq").Enabled);
            }
            File.Delete(file);
        }

        [Fact]
        public void AbsentAdapterOpensAsNoneAndDoesNotStart()
        {
            TModParams s = Config(false);
            // The serial matches no present adapter, so the form opens with no adapter selected
            // and still reports no change.
            s.IqOutput.OutpSerial = 99;
            s.IqOutput.OutpPort = 1;
            string file = Write(s);
            using (MainForm f = Start("-f", file))
            {
                Assert.Equal("No output adapter selected", Status(f));
                Assert.False(Get<ToolStripButton>(f, "tsButtonGenerate").Enabled);
                Assert.False((bool)typeof(MainForm).GetMethod("ConfigHasChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, null));
            }
            File.Delete(file);
        }

        [Fact]
        public void GenerateWithoutLicenceEndsIdleWithNoLicenceOutcome()
        {
            string file = Write(Config(true));
            using (MainForm f = Start())
            {
                typeof(MainForm).GetMethod("LoadFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { file });
                ToolStripButton generate = Get<ToolStripButton>(f, "tsButtonGenerate");
                ToolStripButton cancel = Get<ToolStripButton>(f, "tsButtonCancelIq");
                Assert.True(generate.Enabled);
                PumpContext context = new PumpContext();
                // Installed on the test thread before the click, so the run posts its progress and
                // completion into this queue.
                SynchronizationContext.SetSynchronizationContext(context);
                generate.PerformClick();
                Assert.True(cancel.Enabled);
                DateTime end = DateTime.Now.AddSeconds(10);
                // Each pass pumps window messages, runs every queued callback on this thread and
                // sleeps 10 ms. The ten-second limit ends the loop if the run never turns the
                // cancel button off.
                while (cancel.Enabled && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Action posted;
                    while (context.Posted.TryDequeue(out posted))
                        posted();
                    Thread.Sleep(10);
                }
                // Matching "licen" without regard to case accepts either spelling of licence in
                // the status text.
                Assert.Contains("licen", Status(f), StringComparison.OrdinalIgnoreCase);
                Assert.True(generate.Enabled);
                Assert.False(cancel.Enabled);
                Assert.False(Get<ToolStripProgressBar>(f, "tsProgressBarIq").Visible);
            }
            File.Delete(file);
        }
    }
}
