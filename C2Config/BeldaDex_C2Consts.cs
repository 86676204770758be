using System;

namespace C2Config
{
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tFecHdrType
    {
        normal,
        hem
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tPlpCodeRate
    {
        cr_1_2 = 0,
        cr_2_3 = 1,
        cr_3_4 = 2,
        cr_4_5 = 3,
        cr_5_6 = 4,
        cr_8_9_or_9_10 = 5,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tPlpModulation
    {
        qpsk = 0,
        qam16 = 1,
        qam64 = 2,
        qam256 = 3,
        qam1024 = 4,
        qam4096 = 5,
        qam16k = 6,
        qam64k = 7,

    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tFecType
    {
        ldpc_16k,
        ldpc_64k
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tPlpType
    {
        common,
        grouped,
        normal,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tTiDepth
    {
        none,
        ofdm_4_sym,
        ofdm_8_sym,
        ofdm_16_sym,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tBandwidth
        {
        bw_5 = 5,
        bw_6 = 6,
        bw_7 = 7,
        bw_8 = 8,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tGuardItv
    {
        gi_1_128,
        gi_1_64,
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tDSliceType
    {
        type1,
        type2,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tL1TiMode
    {
        none,
        best_fit,
        ofdm_4_sym,
        ofdm_8_sym
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tIssy
    {
        none,
        issy_2,
        issy_3
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tIqFormat
    {
        iq_float32_bin,
        iq_int16_bin,
        iq_int16_hex,
        rf
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tCmType
    {
        constant_delay,
        constant_doppler,
        rayleigh_jakes,
        rayleigh_gaussian
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("cxsc", "0.57.0.0")]
    public enum tC2Version
    {
        v1_2_1,
        v1_3_1,
    }
}
