// Stand-in for the DVB-C2 parameter structs of the maker's device library (Dtapi) and for the
// std::vector it uses; the real library is not available. Only the fields that FbParsConverter
// reads or writes are declared. Enum fields hold the values of the matching C2Config enums.
using System;

namespace std
{
    /// <summary>
    /// A native list of element handles: m_Items points to m_Count element addresses.
    /// </summary>
    public unsafe struct vector
    {
        public IntPtr* m_Items;
        public uint m_Count;

        public uint size()
        {
            return m_Count;
        }

        public IntPtr this[int i]
        {
            get { return m_Items[i]; }
        }
    }
}

namespace Dtapi
{
    public struct DtDvbC2NotchPars
    {
        public int m_StartCarrier;
        public int m_NumCarriers;
    }

    public struct DtDvbC2PlpPars
    {
        public int m_Hem;
        public int m_Issy;              // tIssy
        public int m_IssyBufs;
        public int m_IssyOutputDelay;
        public int m_Npd;
        public int m_Id;
        public int m_Bundled;
        public int m_Type;              // tPlpType
        public int m_GroupId;
        public int m_FecType;           // tFecType
        public int m_ModType;           // tPlpModulation
        public int m_CodeRate;          // tPlpCodeRate
        public int m_PsiReproc;
        public int m_HdrCntr;
        public int m_TsId;
        public int m_OnwId;
        public int m_Ccm;
    }

    public struct DtDvbC2DSlicePars
    {
        public int m_DSliceId;
        public int m_TunePosition;
        public int m_OffsLeft;
        public int m_OffsRight;
        public int m_TiDepth;           // tTiDepth
        public int m_DSliceType;        // tDSliceType
        public int m_FecHdrType;        // tFecHdrType
        public int m_ConstConf;
        public int m_LeftNotch;
        public std.vector m_Plps;       // DtDvbC2PlpPars*
    }

    public struct DtDvbC2L1UpdatePlpPars
    {
        public bool m_Enable;
    }

    public struct DtDvbC2L1UpdateDSlicePars
    {
        public int m_Enable;
        public int m_OffsLeft;
        public int m_OffsRight;
        public std.vector m_PlpUpdates; // DtDvbC2L1UpdatePlpPars*
    }

    public struct DtDvbC2L1UpdatePars
    {
        public int m_NumFrames;
        public int m_Ews;
        public std.vector m_DSliceUpdates; // DtDvbC2L1UpdateDSlicePars*
    }

    public unsafe struct DtDvbC2Pars
    {
        public int m_Bandwidth;         // tBandwidth
        public int m_NwId;
        public int m_C2SystemId;
        public int m_StartFreq;
        public int m_ChgCntL1P2;
        public int m_C2Bandwidth;
        public int m_GuardItv;          // tGuardItv
        public int m_ResvdTone;
        public int m_NotchTestEnable;
        public int m_TW;
        public int m_L1TI;              // tL1TiMode
        public int m_OpFreqOffset;
        public int m_OpBandwidth;
        public int m_C2Version;         // tC2Version
        public int m_Ews;
        public int m_NumNotches;
        public DtDvbC2NotchPars* m_Notches;
        public int m_NumDSlices;
        public DtDvbC2DSlicePars* m_DSlices;
        public std.vector m_L1ParUpdates; // DtDvbC2L1UpdatePars*
        public int m_TrEna;
        public int m_TrMaxIter;
        public double m_TrVclip;
    }
}
