/*
 * Builds native DVB-C2 parameter structures in unmanaged memory and passes them to
 * FbParsConverter.C2ParsFromDtC2Pars. The test then checks that each level reaches the managed
 * TDvbC2Params: global fields, notches, data slices with their PLPs, L1 updates and PAPR. Every
 * block comes from Native, which records it so Dispose frees it once xUnit disposes the per-test
 * instance. Lists are std.vector values pointing at arrays of handles, and each handle points to
 * one struct. A null input must leave the target equal to a new instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using C2Config;
using Dtapi;
using Xunit;

namespace C2Xpress.Tests
{
    public unsafe class FbParsConverterTests : IDisposable
    {
        /// <summary>
        /// Blocks are freed only in Dispose, so pointers stored inside other native structs stay
        /// valid for the whole test.
        /// </summary>
        readonly List<IntPtr> m_Allocs = new List<IntPtr>();

        public void Dispose()
        {
            foreach (IntPtr p in m_Allocs)
                Marshal.FreeHGlobal(p);
        }

        /// <summary>
        /// Allocates sizeof(T) * n bytes and copies the items in by value, one after another. For
        /// example, Native(n0, n1) gives one block with both notches back to back.
        /// </summary>
        T* Native<T>(params T[] items) where T : unmanaged
        {
            IntPtr p = Marshal.AllocHGlobal(sizeof(T) * items.Length);
            m_Allocs.Add(p);
            for (int i = 0; i < items.Length; i++)
                ((T*)p)[i] = items[i];
            return (T*)p;
        }

        /// <summary>
        /// The vector holds a pointer to an array of IntPtr handles plus its element count.
        /// </summary>
        std.vector Vec(params IntPtr[] handles)
        {
            std.vector v = new std.vector();
            v.m_Items = Native(handles);
            v.m_Count = (uint)handles.Length;
            return v;
        }

        /// <summary>
        /// ISSY, FEC, bundling and ID fields are fixed so every PLP field can be checked on one
        /// PLP. Only the ID, type, modulation and code rate vary between calls.
        /// </summary>
        IntPtr Plp(int id, int type, int mod, int codeRate)
        {
            DtDvbC2PlpPars plp = new DtDvbC2PlpPars();
            plp.m_Id = id; plp.m_Type = type; plp.m_ModType = mod; plp.m_CodeRate = codeRate;
            plp.m_Issy = (int)tIssy.issy_3; plp.m_IssyBufs = 3; plp.m_FecType = (int)tFecType.ldpc_16k;
            plp.m_Bundled = 1; plp.m_GroupId = 4; plp.m_TsId = 0x10; plp.m_OnwId = 0x20;
            return (IntPtr)Native(plp);
        }

        [Fact]
        public void C2ParsFromDtC2Pars_CopiesSlicesNotchesUpdatesAndPapr()
        {
            DtDvbC2DSlicePars ds0 = new DtDvbC2DSlicePars();
            ds0.m_DSliceId = 0; ds0.m_TunePosition = 1000; ds0.m_OffsLeft = -50; ds0.m_OffsRight = 60;
            ds0.m_TiDepth = (int)tTiDepth.ofdm_8_sym; ds0.m_DSliceType = (int)tDSliceType.type2;
            ds0.m_FecHdrType = (int)tFecHdrType.hem; ds0.m_ConstConf = 1;
            // Slice 0 has one common PLP. Slice 1 has two PLPs and a left notch, and leaves its
            // other fields at their defaults.
            ds0.m_Plps = Vec(Plp(5, (int)tPlpType.common, (int)tPlpModulation.qam16k, (int)tPlpCodeRate.cr_5_6));
            DtDvbC2DSlicePars ds1 = new DtDvbC2DSlicePars();
            ds1.m_DSliceId = 1; ds1.m_TunePosition = 1200; ds1.m_LeftNotch = 1;
            ds1.m_Plps = Vec(Plp(6, (int)tPlpType.normal, (int)tPlpModulation.qam64, (int)tPlpCodeRate.cr_2_3),
                             Plp(7, (int)tPlpType.grouped, (int)tPlpModulation.qam4096, (int)tPlpCodeRate.cr_3_4));

            DtDvbC2L1UpdatePlpPars plpUpd = new DtDvbC2L1UpdatePlpPars();
            plpUpd.m_Enable = true;
            // Update slice 0 is enabled with one enabled PLP update. Update slice 1 is left at its
            // defaults, so it must come back disabled with no PLPs.
            DtDvbC2L1UpdateDSlicePars dsUpd0 = new DtDvbC2L1UpdateDSlicePars();
            dsUpd0.m_Enable = 1; dsUpd0.m_OffsLeft = -40; dsUpd0.m_OffsRight = 40;
            dsUpd0.m_PlpUpdates = Vec((IntPtr)Native(plpUpd));
            DtDvbC2L1UpdateDSlicePars dsUpd1 = new DtDvbC2L1UpdateDSlicePars();
            DtDvbC2L1UpdatePars upd = new DtDvbC2L1UpdatePars();
            upd.m_NumFrames = 12; upd.m_Ews = 1;
            upd.m_DSliceUpdates = Vec((IntPtr)Native(dsUpd0), (IntPtr)Native(dsUpd1));

            DtDvbC2NotchPars n0 = new DtDvbC2NotchPars { m_StartCarrier = 1100, m_NumCarriers = 24 };
            DtDvbC2NotchPars n1 = new DtDvbC2NotchPars { m_StartCarrier = 1500, m_NumCarriers = 48 };
            DtDvbC2Pars pars = new DtDvbC2Pars();
            pars.m_Bandwidth = (int)tBandwidth.bw_6; pars.m_GuardItv = (int)tGuardItv.gi_1_64;
            pars.m_L1TI = (int)tL1TiMode.ofdm_8_sym; pars.m_C2Version = (int)tC2Version.v1_3_1;
            pars.m_NwId = 0x3085; pars.m_C2SystemId = 0x2001; pars.m_StartFreq = 2800; pars.m_C2Bandwidth = 3408;
            pars.m_ChgCntL1P2 = 2; pars.m_TW = 64; pars.m_OpFreqOffset = 12; pars.m_OpBandwidth = 8;
            pars.m_ResvdTone = 1; pars.m_NotchTestEnable = 1; pars.m_Ews = 0;
            // Notches and slices are given as a count plus a pointer to a struct array, while the
            // L1 updates use a vector of handles.
            pars.m_NumNotches = 2; pars.m_Notches = Native(n0, n1);
            pars.m_NumDSlices = 2; pars.m_DSlices = Native(ds0, ds1);
            pars.m_L1ParUpdates = Vec((IntPtr)Native(upd));
            pars.m_TrEna = 1; pars.m_TrMaxIter = 20; pars.m_TrVclip = 2.5;

            TDvbC2Params c2 = new TDvbC2Params();
            FbParsConverter.C2ParsFromDtC2Pars(c2, Native(pars));

            Assert.Equal(tBandwidth.bw_6, c2.Bandwidth);
            Assert.Equal(tGuardItv.gi_1_64, c2.GuardItv);
            Assert.Equal(tL1TiMode.ofdm_8_sym, c2.L1TiMode);
            Assert.Equal(tC2Version.v1_3_1, c2.C2Version);
            Assert.Equal(new[] { 0x3085, 0x2001, 2800, 3408, 2, 64, 12, 8 },
                new[] { c2.NwId, c2.C2SystemId, c2.StartFreq, c2.C2Bandwidth, c2.L1P2ChangeCtr, c2.TimeWindowLength, c2.OutpFreqOffset, c2.OutpBandwidth });
            // The native integer flags 1 and 0 must come back as true and false.
            Assert.True(c2.ResvdTone && c2.NotchTestEnable && !c2.Ews);

            Assert.Equal(2, c2.Notches.Count);
            Assert.Equal(1500, ((TC2Notch)c2.Notches[1]).Start);
            Assert.Equal(48, ((TC2Notch)c2.Notches[1]).Width);

            Assert.Equal(2, c2.DSlices.Count);
            TC2DSlice s0 = (TC2DSlice)c2.DSlices[0], s1 = (TC2DSlice)c2.DSlices[1];
            Assert.Equal(new[] { 0, 1000, -50, 60 }, new[] { s0.DSliceId, s0.TunePosition, s0.OffsetLeft, s0.OffsetRight });
            Assert.Equal(tTiDepth.ofdm_8_sym, s0.TiDepth);
            Assert.Equal(tDSliceType.type2, s0.Type);
            Assert.Equal(tFecHdrType.hem, s0.FecHdrType);
            Assert.True(s0.ConstConf && !s0.LeftNotch && s1.LeftNotch);
            TC2PlpParams p0 = (TC2PlpParams)s0.Plps[0];
            Assert.Equal(5, p0.PlpId);
            Assert.Equal(tPlpType.common, p0.Type);
            Assert.Equal(tPlpModulation.qam16k, p0.Modulation);
            Assert.Equal(tPlpCodeRate.cr_5_6, p0.CodeRate);
            Assert.Equal(tIssy.issy_3, p0.Issy);
            Assert.Equal(tFecType.ldpc_16k, p0.FecType);
            Assert.True(p0.Bundled && !p0.Hem);
            Assert.Equal(new[] { 3, 4, 0x10, 0x20 }, new[] { p0.IssyBufs, p0.GroupId, p0.TsId, p0.OnwId });
            Assert.Equal(2, s1.Plps.Count);
            Assert.Equal(7, ((TC2PlpParams)s1.Plps[1]).PlpId);
            Assert.Equal(tPlpModulation.qam4096, ((TC2PlpParams)s1.Plps[1]).Modulation);

            TC2L1Update u = (TC2L1Update)Assert.Single(c2.L1ParUpdates);
            Assert.True(u.NumFrames == 12 && u.Ews);
            TC2DSlice u0 = (TC2DSlice)u.DSliceUpdates[0], u1 = (TC2DSlice)u.DSliceUpdates[1];
            Assert.True(u0.Enabled && ((TC2PlpParams)u0.Plps[0]).Enabled);
            Assert.Equal(-40, u0.OffsetLeft);
            Assert.False(u1.Enabled);
            Assert.Empty(u1.Plps);

            Assert.True(c2.PaprConfig.TrEnable);
            Assert.Equal(20, c2.PaprConfig.TrMaxIter);
            Assert.Equal(2.5, c2.PaprConfig.TrVclip);
        }

        [Fact]
        public void C2ParsFromDtC2Pars_NullLeavesTargetUnchanged()
        {
            TDvbC2Params c2 = new TDvbC2Params();
            // A null pointer must return without touching any field of the target.
            FbParsConverter.C2ParsFromDtC2Pars(c2, null);
            Assert.True(c2.Equals(new TDvbC2Params()));
        }
    }
}
