/*
 * Checks that a fully populated modulation configuration comes back equal after being written to
 * an XML file and read again. It also checks that equality notices changes in nested values and in
 * the kind of a PLP source, and that a copy does not share PAPR settings with its original.
 * Further tests cover optional elements missing from a file, which must keep their defaults, and
 * files that are not configurations, which must throw. SaveAndOpen and Open pass through the
 * ModulationParameters form and C2XpressSerializer, FullConfig supplies the data, and every file
 * test deletes its temp file in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using C2Config;
using Xunit;

namespace C2Xpress.Tests
{
    public class ModelTests
    {
        // Save and open as MainForm_C.SaveFile and LoadFile join the calls.
        static TModParams SaveAndOpen(TModParams settings0, string file)
        {
            // The same type is passed to WriteConfig here and to ReadConfig in Open, so the reader
            // builds the object graph the writer produced.
            ModulationParameters modParams = settings0.ToXmlParams();
            new C2XpressSerializer().WriteConfig(file, modParams, typeof(ModulationParameters));
            return Open(file);
        }

        static TModParams Open(string file)
        {
            ModulationParameters read = (ModulationParameters)new C2XpressSerializer().ReadConfig(file, typeof(ModulationParameters));
            // FromXmlParams fills a freshly constructed object, so any value the file lacks stays
            // at the constructor default, which AbsentOptionalElementsKeepDefaults relies on.
            TModParams settings = new TModParams();
            settings.FromXmlParams(read);
            return settings;
        }

        /// <summary>
        /// Sets many fields to non-default values so a round trip that silently fell back to
        /// defaults would fail. Each call builds a new, separate object, so two calls compare equal
        /// without sharing state.
        /// </summary>
        static TModParams FullConfig()
        {
            TModParams s = new TModParams();
            TDvbC2Params c2 = new TDvbC2Params();
            c2.SetDefault();
            c2.Bandwidth = tBandwidth.bw_6;
            c2.GuardItv = tGuardItv.gi_1_128;
            c2.L1TiMode = tL1TiMode.best_fit;
            c2.C2Version = tC2Version.v1_2_1;
            c2.NwId = 12; c2.C2SystemId = 34; c2.L1P2ChangeCtr = 5; c2.TimeWindowLength = 7;
            c2.NotchTestEnable = true; c2.OutpFreqOffset = -3; c2.OutpBandwidth = 9; c2.Ews = true;

            TC2DSlice ds1 = new TC2DSlice(1);
            ds1.SetDefault(1, 1);
            ds1.TiDepth = tTiDepth.ofdm_8_sym;
            ds1.Type = tDSliceType.type2;
            ds1.FecHdrType = tFecHdrType.hem;
            // Plps is an untyped list, so its first entry, created by SetDefault, is cast before
            // its fields are set.
            TC2PlpParams p1 = (TC2PlpParams)ds1.Plps[0];
            p1.Issy = tIssy.issy_3; p1.Type = tPlpType.grouped; p1.FecType = tFecType.ldpc_16k;
            p1.Modulation = tPlpModulation.qam4096; p1.CodeRate = tPlpCodeRate.cr_5_6;
            p1.PlpSource = new TPlpPsInFile("/tmp/a.ts", 38000000, 2000000, 5, 7);
            TAcmHeader hdr = new TAcmHeader();
            hdr.Modulation = tPlpModulation.qam1024; hdr.HdrCntr = 1; hdr.XFecCount = 17;
            p1.AcmHeaders.Add(hdr);
            // A second header left at its defaults checks that a list keeps its length and its
            // default entries through the round trip.
            p1.AcmHeaders.Add(new TAcmHeader());
            // One PLP per source kind, so the serialization of each kind is exercised.
            TPlpSource[] sources = { new TPlpInFile("/tmp/b.ts", 1000, 900), new TPlpNoData(0),
                new TPlpInGseRamp(300, 40), new TPlpInGseFile("/tmp/c.gse", 50) };
            for (int i = 0; i < sources.Length; i++)
            {
                // The ids follow the first PLP: i = 0 gives id 2 and i = 3 gives id 5.
                TC2PlpParams p = new TC2PlpParams(2 + i);
                p.PlpSource = sources[i];
                ds1.Plps.Add(p);
            }
            c2.DSlices.Add(ds1);

            c2.Notches.Add(new TC2Notch { Start = 10, Width = 2 });
            c2.Notches.Add(new TC2Notch { Start = 30, Width = 4 });

            // An L1 update carries per slice only enable and offsets, per PLP only enable.
            ArrayList upd = new ArrayList();
            for (int d = 0; d < 2; d++)
            {
                TC2DSlice u = new TC2DSlice(0);
                // d = 0 gives offset -100 and enabled, d = 1 gives -99 and disabled, so swapping
                // the two update slices would break equality.
                u.OffsetLeft = -100 + d; u.Enabled = d == 0;
                TC2PlpParams up = new TC2PlpParams(0);
                up.Enabled = false;
                u.Plps.Add(up);
                upd.Add(u);
            }
            c2.L1ParUpdates.Add(new TC2L1Update(upd, 3, true));

            // The fractional TrVclip checks that a non-integer double survives being written as
            // text and read back.
            c2.PaprConfig.TrEnable = true; c2.PaprConfig.TrMaxIter = 20; c2.PaprConfig.TrVclip = 2.47;
            s.DvbC2Params = c2;

            TChanModParams cm = new TChanModParams();
            cm.Enabled = true; cm.SnrDbEnabled = true; cm.SnrDb = 23.1; cm.PathsEnabled = true;
            cm.TxmitPaths.Add(new TChModPathParams { Type = tCmType.constant_delay, Delay = 1.5, Attenuation = 3 });
            cm.TxmitPaths.Add(new TChModPathParams { Type = tCmType.rayleigh_jakes, Delay = 0.25, Attenuation = 6.5, Doppler = 33.3 });
            s.ChanModParams0 = cm;

            // IqOutput is taken from s, so these assignments change the object s already holds.
            TIqOutput iq = s.IqOutput;
            iq.Basename = "out"; iq.AppendFiles = true; iq.NumFrames = 4; iq.IqFormat = tIqFormat.iq_int16_hex;
            iq.TestPoints = new int[] { 2, 5 }; iq.Gain = 1234.5; iq.OutpSerial = 4711; iq.OutpPort = 2;
            iq.OutpRfChannel = 474.0; iq.OutpRfLevel = -12.5;
            return s;
        }

        [Fact]
        public void ConfigurationComesBackEqualAfterSaveAndOpen()
        {
            // GetTempFileName creates an empty file, which WriteConfig overwrites, and the finally
            // block removes it even when an assertion fails.
            string file = Path.GetTempFileName();
            try
            {
                TModParams saved = FullConfig();
                TModParams opened = SaveAndOpen(saved, file);
                Assert.True(saved.Equals(opened));
                // FullConfig adds only ds1, so the other slice comes from the defaults set on c2.
                Assert.Equal(2, opened.DvbC2Params.DSlices.Count);

                // Moving one nested count from 17 to 18 must make Equals false, which shows that
                // comparison reaches down into ACM headers.
                opened.DvbC2Params.GetPlp(1).AcmHeaders[0].XFecCount = 18;
                Assert.False(saved.Equals(opened));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void APartialStreamOfTheSameFileIsAChange()
        {
            // ConfigHasChanged rests on this: the source kind counts, not only its file and rates.
            TModParams a = FullConfig(), b = FullConfig();
            Assert.True(a.Equals(b));
            // This source keeps the file and both rates of PLP 2's TPlpInFile and differs only in
            // kind, with -1 for service and TS id.
            b.DvbC2Params.GetPlp(2).PlpSource = new TPlpPsInFile("/tmp/b.ts", 1000, 900, -1, -1);
            Assert.False(a.Equals(b));
            // Both directions are asserted, so a comparison that only checks the left side's kind
            // would be caught.
            Assert.False(b.Equals(a));
        }

        [Fact]
        public void ACopyKeepsItsOwnPaprSettings()
        {
            TModParams a = FullConfig(), copy = new TModParams();
            // op_Assign fills an existing object, and the later check on a shows that the copy
            // does not share a's PaprConfig.
            copy.op_Assign(a);
            Assert.True(a.Equals(copy));
            copy.DvbC2Params.PaprConfig.TrMaxIter = 5;
            Assert.Equal(20, a.DvbC2Params.PaprConfig.TrMaxIter);
        }

        [Fact]
        public void AbsentOptionalElementsKeepDefaults()
        {
            // A file without PAPR (an older one) keeps the PAPR defaults; SNR off stays off.
            string file = Path.GetTempFileName();
            try
            {
                TModParams saved = FullConfig();
                // SNR and PAPR are set to default values here, so the file lacking them still
                // reads back equal to saved.
                saved.ChanModParams0.SnrDbEnabled = false;
                saved.ChanModParams0.SnrDb = 0.0;
                saved.DvbC2Params.PaprConfig = new TPaprParams();
                ModulationParameters modParams = saved.ToXmlParams();
                // Clearing _Papr after conversion leaves the PAPR element out of the written file.
                modParams.DvbC2._Papr = null;
                new C2XpressSerializer().WriteConfig(file, modParams, typeof(ModulationParameters));
                Assert.DoesNotContain("Papr", File.ReadAllText(file));
                // With SnrDbEnabled false, the written file is expected to contain no noise
                // element.
                Assert.DoesNotContain("Noise", File.ReadAllText(file));

                Assert.True(saved.Equals(Open(file)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void OpeningAFileThatIsNotAConfigurationThrows()
        {
            string file = Path.GetTempFileName();
            try
            {
                // This HTML is markup but not a configuration, and the exception message must name
                // the file.
                File.WriteAllText(file, "<html><body>not a configuration</body></html>");
                Exception exc = Assert.ThrowsAny<Exception>(() => Open(file));
                Assert.Contains(file, exc.Message);

                File.WriteAllText(file, "plain text");
                // Plain text is not markup at all, and any exception type is accepted.
                Assert.ThrowsAny<Exception>(() => Open(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
