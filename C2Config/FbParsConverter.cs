/*
 * Copies DVB-C2 modulator settings from native Dtapi structures, reached through unsafe pointers,
 * into the managed configuration objects. C2ParsFromDtC2Pars is the entry point. It copies the
 * scalar fields, then builds the notch, data-slice and L1-update lists. Each data slice goes to
 * DSliceParsFromDtDslicePars, which converts its PLPs through PlpParsFromDtPlpPars. Each L1 update
 * goes to L1UpdateParsFromDtL1UpdatePars, which calls DSliceUpdateParsFromDtDsliceUpdatePars. The
 * From methods defined here do nothing on a null pointer and replace every list with a new
 * ArrayList rather than appending to it. Only PlpUpdateParsToDtPlpUpdatePars writes in the native
 * direction.
 */
using System;
using System.Collections;

using std;

namespace C2Config
{
    public partial class FbParsConverter
    {
        public unsafe static void DSliceParsFromDtDslicePars(TC2DSlice dslice, Dtapi.DtDvbC2DSlicePars* pDtPars)
        {
            if (pDtPars != null)
            {
                dslice.DSliceId = pDtPars[0].m_DSliceId;
                dslice.TunePosition = pDtPars[0].m_TunePosition;
                dslice.OffsetLeft = pDtPars[0].m_OffsLeft;
                dslice.OffsetRight = pDtPars[0].m_OffsRight;
                // Enum fields are cast numerically, so a native value maps to the managed member
                // with the same number.
                dslice.TiDepth = (tTiDepth)pDtPars[0].m_TiDepth;
                dslice.Type = (tDSliceType)pDtPars[0].m_DSliceType;
                dslice.FecHdrType = (tFecHdrType)pDtPars[0].m_FecHdrType;
                // Convert.ToBoolean on a numeric field yields true for any nonzero value and false
                // for zero.
                dslice.ConstConf = Convert.ToBoolean(pDtPars[0].m_ConstConf);
                dslice.LeftNotch = Convert.ToBoolean(pDtPars[0].m_LeftNotch);
                // The old PLP list is discarded. With zero native PLPs the slice ends up with an
                // empty list.
                dslice.Plps = new ArrayList();
                for (uint dwPlp = 0; dwPlp < pDtPars[0].m_Plps.size(); ++dwPlp)
                {
                    TC2PlpParams plp = new TC2PlpParams(0);
                    // Each element of m_Plps holds an address, which is turned back into a typed
                    // pointer before conversion.
                    PlpParsFromDtPlpPars(plp, (Dtapi.DtDvbC2PlpPars*)(pDtPars[0].m_Plps[(int)dwPlp]).ToPointer());
                    dslice.Plps.Add(plp);
                }
            }
        }

        /// <summary>
        /// Only the enable flag is taken over; every other field of plpUpdate keeps its current
        /// value.
        /// </summary>
        public unsafe static void PlpUpdateParsFromDtPlpUpdatePars(TC2PlpParams plpUpdate, Dtapi.DtDvbC2L1UpdatePlpPars* pDtPlpUpdate)
        {
            if (pDtPlpUpdate != null)
            {
                plpUpdate.Enabled = Convert.ToBoolean(pDtPlpUpdate[0].m_Enable);
            }
        }

        public unsafe static void PlpUpdateParsToDtPlpUpdatePars(TC2PlpParams plpUpdate, Dtapi.DtDvbC2L1UpdatePlpPars* pDtPlpUpdate)
        {
            // No null test is made here, so the caller must pass a valid pointer.
            pDtPlpUpdate[0].m_Enable = plpUpdate.Enabled;
        }

        public unsafe static void DSliceUpdateParsFromDtDsliceUpdatePars(TC2DSlice dsliceUpdate, Dtapi.DtDvbC2L1UpdateDSlicePars* pDtDSliceUpdate)
        {
            if (pDtDSliceUpdate != null)
            {
                // Only Enabled and the two offsets are updated; the other slice fields stay as the
                // constructor set them.
                dsliceUpdate.Enabled = Convert.ToBoolean(pDtDSliceUpdate[0].m_Enable);
                dsliceUpdate.OffsetLeft = pDtDSliceUpdate[0].m_OffsLeft;
                dsliceUpdate.OffsetRight = pDtDSliceUpdate[0].m_OffsRight;
                dsliceUpdate.Plps = new ArrayList();
                for (uint dwPlp = 0; dwPlp < pDtDSliceUpdate[0].m_PlpUpdates.size(); ++dwPlp)
                {
                    TC2PlpParams plpUpdate = new TC2PlpParams(0);
                    Dtapi.DtDvbC2L1UpdatePlpPars* pPlpUpdate = (Dtapi.DtDvbC2L1UpdatePlpPars*)pDtDSliceUpdate[0].m_PlpUpdates[(int)dwPlp].ToPointer();
                    // A null entry still adds a default TC2PlpParams(0), so the list length always
                    // equals m_PlpUpdates.size(). For example, three entries with the second null
                    // give three items, the second with its default Enabled.
                    if (pPlpUpdate != null)
                    {
                        plpUpdate.Enabled = Convert.ToBoolean(pPlpUpdate[0].m_Enable);
                    }
                    dsliceUpdate.Plps.Add(plpUpdate);
                }
            }
        }

        public unsafe static void L1UpdateParsFromDtL1UpdatePars(TC2L1Update l1Update, Dtapi.DtDvbC2L1UpdatePars* pDtL1Update)
        {
            if (pDtL1Update != null)
            {
                l1Update.NumFrames = pDtL1Update[0].m_NumFrames;
                l1Update.Ews = Convert.ToBoolean(pDtL1Update[0].m_Ews);
                l1Update.DSliceUpdates = new ArrayList();
                for (uint i = 0; i < pDtL1Update[0].m_DSliceUpdates.size(); ++i)
                {
                    TC2DSlice dsliceUpdate = new TC2DSlice(0);
                    // Each vector element is an address of a data-slice update, converted to a
                    // typed pointer for the nested conversion.
                    DSliceUpdateParsFromDtDsliceUpdatePars(dsliceUpdate, (Dtapi.DtDvbC2L1UpdateDSlicePars*)(pDtL1Update[0].m_DSliceUpdates[(int)i]).ToPointer());
                    l1Update.DSliceUpdates.Add(dsliceUpdate);
                }
            }
        }

        public unsafe static void C2ParsFromDtC2Pars(TDvbC2Params c2Params, Dtapi.DtDvbC2Pars* pDtPars)
        {
            if (pDtPars != null)
            {
                c2Params.Bandwidth = (tBandwidth)pDtPars[0].m_Bandwidth;
                c2Params.NwId = pDtPars[0].m_NwId;
                c2Params.C2SystemId = pDtPars[0].m_C2SystemId;
                c2Params.StartFreq = pDtPars[0].m_StartFreq;
                c2Params.L1P2ChangeCtr = pDtPars[0].m_ChgCntL1P2;
                c2Params.C2Bandwidth = pDtPars[0].m_C2Bandwidth;
                c2Params.GuardItv = (tGuardItv)pDtPars[0].m_GuardItv;
                c2Params.ResvdTone = pDtPars[0].m_ResvdTone != 0;
                c2Params.NotchTestEnable = Convert.ToBoolean(pDtPars[0].m_NotchTestEnable);
                c2Params.TimeWindowLength = pDtPars[0].m_TW;
                c2Params.L1TiMode = (tL1TiMode)pDtPars[0].m_L1TI;
                c2Params.OutpFreqOffset = pDtPars[0].m_OpFreqOffset;
                c2Params.OutpBandwidth = pDtPars[0].m_OpBandwidth;
                c2Params.C2Version = (tC2Version)pDtPars[0].m_C2Version;
                c2Params.Ews = Convert.ToBoolean(pDtPars[0].m_Ews);
                c2Params.Notches = new ArrayList();

                // Only the first m_NumNotches entries of the notch array are read. For example, a
                // count of 2 gives two TC2Notch objects built from entries 0 and 1, and a count of
                // 0 gives an empty list.
                for (int i = 0; i < pDtPars[0].m_NumNotches; ++i)
                {
                    TC2Notch notch = new TC2Notch();
                    notch.Start = pDtPars[0].m_Notches[i].m_StartCarrier;
                    notch.Width = pDtPars[0].m_Notches[i].m_NumCarriers;
                    c2Params.Notches.Add(notch);
                }
                c2Params.DSlices = new ArrayList();

                for (int i = 0; i < pDtPars[0].m_NumDSlices; ++i)
                {
                    TC2DSlice dslice = new TC2DSlice(0);
                    // Data slices are stored inline in an array, so the address of each element is
                    // passed, unlike the pointer vectors used for PLPs and L1 updates.
                    DSliceParsFromDtDslicePars(dslice, &pDtPars[0].m_DSlices[i]);
                    c2Params.DSlices.Add(dslice);
                }

                c2Params.L1ParUpdates = new ArrayList();
                for (uint i = 0; i < pDtPars[0].m_L1ParUpdates.size(); ++i)
                {
                    TC2L1Update update = new TC2L1Update();
                    L1UpdateParsFromDtL1UpdatePars(update, (Dtapi.DtDvbC2L1UpdatePars*)(pDtPars[0].m_L1ParUpdates[(int)i]).ToPointer());
                    c2Params.L1ParUpdates.Add(update);
                }

                // PAPR
                c2Params.PaprConfig.TrEnable = pDtPars[0].m_TrEna != 0;
                // PaprConfig is filled field by field instead of being replaced, so any other
                // settings it holds are kept.
                c2Params.PaprConfig.TrMaxIter = pDtPars[0].m_TrMaxIter;
                c2Params.PaprConfig.TrVclip = pDtPars[0].m_TrVclip;
            }
        }

    }
}
