/*
 * Drives PlpSourceDialog through its private controls and handler, reached by reflection, as a
 * user would. The tests check that the services of a TS file are listed for partial stream
 * extraction and that the chosen one comes back. They also check TS id validation, a non-TS file,
 * and the pass-through of a GSE file source. WriteTs builds a two-packet TS file from Packet and
 * Crc32, and the dialog reads that file once the mode combo is set to index 1 after SetPlpSource.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C2Config;
using C2Controls;
using Xunit;

namespace C2Xpress.Tests
{
    public class PlpSourceDialogTests
    {
        // the dialog's own controls, as the user drives them
        static T Ctl<T>(PlpSourceDialog dlg, string name)
        {
            // The name must match a private field exactly; otherwise GetField returns null and the
            // call throws.
            return (T)typeof(PlpSourceDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
        }

        /// <summary>
        /// MPEG-2 CRC-32, processed MSB first, with polynomial 0x04C11DB7, initial value all ones
        /// and no final XOR. Appending it to the section lets a reader's CRC check pass.
        /// </summary>
        static uint Crc32(List<byte> data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= (uint)b << 24;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
            }
            return crc;
        }

        // one PSI section (ts id, version 0, section 0 of 0, CRC32) in one 188-byte packet of the given PID
        static byte[] Packet(int pid, byte tableId, int tsId, List<byte> body)
        {
            // len counts the bytes after the length field: 5 header bytes, the body and the 4 CRC
            // bytes. The 12-byte PAT body gives 21.
            int len = 5 + body.Count + 4;
            // len >> 8 lands in the low bits under 0xB0 and (byte)len keeps the low byte.
            var s = new List<byte> { tableId, (byte)(0xB0 | (len >> 8)), (byte)len, (byte)(tsId >> 8), (byte)tsId, 0xC1, 0, 0 };
            s.AddRange(body);
            // The CRC covers the section from the table id to the end of the body and is appended
            // big-endian.
            uint crc = Crc32(s);
            s.AddRange(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
            // Sync byte 0x47, then the PID split over two bytes (0x11 gives 0x40, 0x11), then a
            // zero pointer so the section starts right after the header.
            var p = new List<byte> { 0x47, (byte)(0x40 | (pid >> 8)), (byte)pid, 0x10, 0x00 };
            p.AddRange(s);
            // Pads with 0xFF to 188 bytes, so each section here must fit in one packet.
            while (p.Count < 188)
                p.Add(0xFF);
            return p.ToArray();
        }

        // a TS with a PAT and an SDT of services 0x101 "Alpha" and 0x102 "Beta" (ts id 0x42)
        static string WriteTs()
        {
            var pat = new List<byte> { 0, 0, 0xE0, 0x10, 0x01, 0x01, 0xE1, 0x00, 0x01, 0x02, 0xE2, 0x00 };
            var sdt = new List<byte> { 0x00, 0x01, 0xFF };
            foreach (var svc in new[] { Tuple.Create(0x101, "Alpha"), Tuple.Create(0x102, "Beta") })
            {
                byte[] name = Encoding.ASCII.GetBytes(svc.Item2);
                // For "Alpha", dl = 2 + 3 + 2 + 5 = 12, and the inner length written as dl - 2 is
                // 10.
                int dl = 2 + 3 + 2 + name.Length;
                sdt.AddRange(new byte[] { (byte)(svc.Item1 >> 8), (byte)svc.Item1, 0xFC, 0x80, (byte)dl, 0x48, (byte)(dl - 2), 0x01, 2, (byte)'P', (byte)'r', (byte)name.Length });
                sdt.AddRange(name);
            }
            string file = Path.GetTempFileName();
            using (var fs = File.Create(file))
            {
                fs.Write(Packet(0x11, 0x42, 0x42, sdt), 0, 188);
                fs.Write(Packet(0, 0x00, 0x42, pat), 0, 188);
            }
            return file;
        }

        [Fact]
        public void DataExtractionListsTheServicesOfTheTsFileAndReturnsTheChosenOne()
        {
            string file = WriteTs();
            using (var dlg = new PlpSourceDialog("PLP Source Selection"))
            {
                dlg.SetPlpSource(new TPlpInFile(file, 5000000, 4000000), true);
                // Switching the mode makes the dialog read the TS file and fill cbSvcSelPsd.
                Ctl<ComboBox>(dlg, "cbTsMode").SelectedIndex = 1;   // Partial Stream Data Extraction
                var svcs = Ctl<ComboBox>(dlg, "cbSvcSelPsd");
                // Service ids are shown in decimal: 0x101 is 257 and 0x102 is 258.
                Assert.Equal(new object[] { "257 Alpha", "258 Beta" }, svcs.Items.Cast<object>().ToArray());

                svcs.SelectedIndex = 1;
                dlg.NewTsId = 7;
                // The returned source keeps the file and both rates and adds the selected service
                // 0x102 and NewTsId 7.
                var src = Assert.IsType<TPlpPsInFile>(dlg.GetPlpSource());
                Assert.Equal(new object[] { file, 5000000, 4000000, 0x102, 7 },
                    new object[] { src.TsFile, src.TsFileRate, src.PlpTsRate, src.SvcId, src.NewTsId });

                dlg.SetPlpSource(src, true);   // set back: the same service is selected again
                Assert.Equal(1, svcs.SelectedIndex);

                // a TS ID that is no number is shown as an error when OK is pressed
                TextBox tsId = Ctl<TextBox>(dlg, "tbNewTsIdPsd");
                tsId.Text = "x7";
                // The handler is invoked by reflection with a null sender, just as a click would
                // trigger it.
                typeof(PlpSourceDialog).GetMethod("OkButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { null, EventArgs.Empty });
                Assert.Equal("Valid TS ID range: 0..65535", Ctl<ErrorProvider>(dlg, "errorProvider1").GetError(tsId));
            }
            File.Delete(file);
        }

        [Fact]
        public void FileThatIsNoTsGivesNoPrograms()
        {
            string file = Path.GetTempFileName();
            // 1000 'x' bytes contain no TS packet, so nothing can be parsed.
            File.WriteAllText(file, new string('x', 1000));
            using (var dlg = new PlpSourceDialog("PLP Source Selection"))
            {
                dlg.SetPlpSource(new TPlpInFile(file, 5000000, 4000000), true);
                Ctl<ComboBox>(dlg, "cbTsMode").SelectedIndex = 1;
                var svcs = Ctl<ComboBox>(dlg, "cbSvcSelPsd");
                Assert.Empty(svcs.Items);
                Assert.Equal("no programs", svcs.Text);
                // SvcId is -1 while no service is listed.
                Assert.Equal(-1, dlg.SvcId);
            }
            File.Delete(file);
        }

        [Fact]
        public void GseFileSourceComesBackEqual()
        {
            var gse = new TPlpInGseFile("/data/in.pcap", 1234567);
            using (var dlg = new PlpSourceDialog("PLP Source Selection"))
            {
                dlg.SetPlpSource(gse, true);
                // No mode change is made, so the GSE file source must come back equal to the one
                // set.
                Assert.True(Assert.IsType<TPlpInGseFile>(dlg.GetPlpSource()).Equals(gse));
            }
        }
    }
}
