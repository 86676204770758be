// Stand-in for TsUtils.CTsAnalysis, the maker's transport stream analysis library (not available).
// It really reads an MPEG-2 TS file: 188-byte packets, the PAT (transport_stream_id, programme
// numbers) and the actual-TS SDT (PID 0x11, table 0x42, service descriptor 0x48: service names).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TsUtils
{
    public struct TTsProgram
    {
        public int SvcId;
        public string SvcName;
    }

    public struct TTsInfo
    {
        public int TsId;
        public TTsProgram[] Programs;
    }

    public class CTsAnalysis
    {
        // Fills tsInfo with a boxed TTsInfo and tsInfoSize with its number of programmes;
        // false if the file holds no PAT programme. I/O errors are thrown.
        public bool Analyse(string file, ref ValueType tsInfo, ref int tsInfoSize)
        {
            byte[] pkt = new byte[188];
            var sections = new Dictionary<int, List<byte>>();
            var names = new Dictionary<int, string>();
            var sdtSeen = new HashSet<int>();
            int sdtLast = -1;
            TTsInfo info = new TTsInfo();
            List<TTsProgram> progs = null;

            // parses the complete sections at the head of a PID's buffer (one packet may end several)
            Action<int, List<byte>> parse = (pid, sec) =>
            {
                while (sec.Count >= 3 && sec[0] != 0xFF)
                {
                    int len = 3 + (((sec[1] & 0x0F) << 8) | sec[2]);
                    if (sec.Count < len)
                        break;
                    byte[] s = sec.GetRange(0, len).ToArray();
                    sec.RemoveRange(0, len);
                    if (len < 12 || Crc32(s) != 0)
                        continue;
                    if (pid == 0 && s[0] == 0x00 && progs == null)
                    {
                        info.TsId = (s[3] << 8) | s[4];
                        progs = new List<TTsProgram>();
                        for (int i = 8; i + 4 <= len - 4; i += 4)
                        {
                            int prog = (s[i] << 8) | s[i + 1];
                            if (prog != 0)
                                progs.Add(new TTsProgram { SvcId = prog });
                        }
                    }
                    else if (pid == 0x11 && s[0] == 0x42)
                    {
                        sdtLast = s[7];
                        sdtSeen.Add(s[6]);
                        for (int i = 11; i + 5 <= len - 4; )
                        {
                            int svc = (s[i] << 8) | s[i + 1];
                            int end = i + 5 + (((s[i + 3] & 0x0F) << 8) | s[i + 4]);
                            for (int d = i + 5; d + 2 <= end; d += 2 + s[d + 1])
                            {
                                if (s[d] != 0x48)
                                    continue;
                                int n = d + 4 + s[d + 3];
                                names[svc] = DvbText(s, n + 1, s[n]);
                            }
                            i = end;
                        }
                    }
                }
            };

            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                while ((progs == null || sdtLast < 0 || sdtSeen.Count <= sdtLast)
                    && fs.Read(pkt, 0, 188) == 188 && pkt[0] == 0x47)
                {
                    int pid = ((pkt[1] & 0x1F) << 8) | pkt[2];
                    if ((pid != 0 && pid != 0x11) || (pkt[3] & 0x10) == 0)
                        continue;
                    int p = 4;
                    if ((pkt[3] & 0x20) != 0)
                        p += 1 + pkt[4];
                    if (p >= 188)
                        continue;
                    if ((pkt[1] & 0x40) != 0)
                    {
                        // the bytes before the pointer end the previous section
                        int ptr = pkt[p++];
                        if (sections.ContainsKey(pid))
                        {
                            sections[pid].AddRange(new ArraySegment<byte>(pkt, p, Math.Min(ptr, 188 - p)));
                            parse(pid, sections[pid]);
                        }
                        sections[pid] = new List<byte>();
                        p += ptr;
                    }
                    else if (!sections.ContainsKey(pid))
                        continue;
                    if (p < 188)
                        sections[pid].AddRange(new ArraySegment<byte>(pkt, p, 188 - p));
                    parse(pid, sections[pid]);
                }
            }

            if (progs == null || progs.Count == 0)
                return false;
            for (int i = 0; i < progs.Count; i++)
            {
                string name;
                names.TryGetValue(progs[i].SvcId, out name);
                progs[i] = new TTsProgram { SvcId = progs[i].SvcId, SvcName = name ?? "" };
            }
            info.Programs = progs.ToArray();
            tsInfo = info;
            tsInfoSize = info.Programs.Length;
            return true;
        }

        // DVB text: a leading character table selector (bytes below 0x20) is skipped, the rest read as Latin-1
        private static string DvbText(byte[] b, int start, int len)
        {
            int i = start;
            while (i < start + len && b[i] < 0x20)
                i++;
            return Encoding.GetEncoding(28591).GetString(b, i, start + len - i);
        }

        // CRC-32/MPEG-2 over a whole section including its CRC field: 0 when intact
        private static uint Crc32(byte[] data)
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
    }
}
