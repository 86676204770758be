using System;

namespace C2Config
{
    public partial class FbParsConverter
    {
        /// <summary>
        /// Copies one native PLP into plp. The native struct carries no source and no ACM headers,
        /// so those keep their values. A null pointer leaves plp unchanged.
        /// </summary>
        public unsafe static void PlpParsFromDtPlpPars(TC2PlpParams plp, Dtapi.DtDvbC2PlpPars* pDtPlp)
        {
            if (pDtPlp != null)
            {
                plp.Hem = Convert.ToBoolean(pDtPlp[0].m_Hem);
                plp.Issy = (tIssy)pDtPlp[0].m_Issy;
                plp.IssyBufs = pDtPlp[0].m_IssyBufs;
                plp.IssyOutputDelay = pDtPlp[0].m_IssyOutputDelay;
                plp.Npd = Convert.ToBoolean(pDtPlp[0].m_Npd);
                plp.PlpId = pDtPlp[0].m_Id;
                plp.Bundled = Convert.ToBoolean(pDtPlp[0].m_Bundled);
                plp.Type = (tPlpType)pDtPlp[0].m_Type;
                plp.GroupId = pDtPlp[0].m_GroupId;
                plp.FecType = (tFecType)pDtPlp[0].m_FecType;
                plp.Modulation = (tPlpModulation)pDtPlp[0].m_ModType;
                plp.CodeRate = (tPlpCodeRate)pDtPlp[0].m_CodeRate;
                plp.PsiReproc = Convert.ToBoolean(pDtPlp[0].m_PsiReproc);
                plp.HdrCntr = pDtPlp[0].m_HdrCntr;
                plp.TsId = pDtPlp[0].m_TsId;
                plp.OnwId = pDtPlp[0].m_OnwId;
                plp.Ccm = Convert.ToBoolean(pDtPlp[0].m_Ccm);
            }
        }
    }
}
