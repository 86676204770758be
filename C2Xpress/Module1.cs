using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using C2Config;

/// <summary>
/// The bridge to the native encoder. The encoder object exists only while the device library
/// grants the C2Xpress licence; without it every call refuses to generate.
/// </summary>
public static unsafe class Module1
{
    private static C2Encode* m_pEncoder = null;

    /// <summary>
    /// Returns the one encoder object, created on first use, or null without a licence.
    /// </summary>
    public static C2Encode* CheckC2XpressLicense()
    {
        if (!Dtapi.DtLicense.IsGranted(Dtapi.DtLicOption.C2Xpress))
            return null;
        if (m_pEncoder == null)
        {
            m_pEncoder = (C2Encode*)Marshal.AllocHGlobal(sizeof(C2Encode));
            *m_pEncoder = new C2Encode();
        }
        return m_pEncoder;
    }

    public static bool IsIqLicensed()
    {
        return Dtapi.DtLicense.IsGranted(Dtapi.DtLicOption.C2XpressIq);
    }

    public static bool IsCmLicensed()
    {
        return Dtapi.DtLicense.IsGranted(Dtapi.DtLicOption.C2XpressCm);
    }

    /// <summary>
    /// Destroys the encoder object; delete frees its memory.
    /// </summary>
    public static void uz(C2Encode* pEncoder)
    {
        *pEncoder = new C2Encode();
    }

    public static void delete(void* p, uint size)
    {
        if (p == m_pEncoder)
            m_pEncoder = null;
        Marshal.FreeHGlobal((IntPtr)p);
    }

    /// <summary>
    /// Hands the settings to the encoder. RF output runs until cancelled; file output produces
    /// iq.NumFrames frames. A null encoder is left alone.
    /// </summary>
    public static void vo(C2Encode* pEncoder, TIqOutput iq, TDvbC2Params c2, TChanModParams chanMod)
    {
        if (pEncoder == null)
            return;
        pEncoder->Configure((iq.IqFormat == tIqFormat.rf) ? 0 : iq.NumFrames);
    }

    /// <summary>
    /// Runs the encoder on the worker thread, reporting progress (0..100, bool errors) and
    /// honouring cancel. Returns the outcome text for the status bar.
    /// </summary>
    public static string vs(C2Encode* pEncoder, BackgroundWorker worker, DoWorkEventArgs e)
    {
        if (pEncoder == null)
            return "No valid license found: generation not started";
        bool hasErrors = false;
        while ((pEncoder->m_NumFrames == 0) || (pEncoder->m_FramesDone < pEncoder->m_NumFrames))
        {
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return "Generation cancelled";
            }
            hasErrors |= !pEncoder->EncodeFrame();
            if (pEncoder->m_NumFrames != 0)
                worker.ReportProgress(100 * pEncoder->m_FramesDone / pEncoder->m_NumFrames, (object)hasErrors);
        }
        return hasErrors ? "Generation finished with errors" : "Generation finished";
    }
}
