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
                plp.Hem = (Convert.ToBoolean(pDtPlp[0].m_Hem) != false) ? true : false;
                plp.Issy = (tIssy)pDtPlp[0].m_Issy;
                plp.IssyBufs = (int)pDtPlp[0].m_IssyBufs;
                plp.IssyOutputDelay = (int)pDtPlp[0].m_IssyOutputDelay;
                plp.Npd = (Convert.ToBoolean(pDtPlp[0].m_Npd) != false) ? true : false;
                plp.PlpId = (int)pDtPlp[0].m_Id;
                plp.Bundled = (Convert.ToBoolean(pDtPlp[0].m_Bundled) != false) ? true : false;
                plp.Type = (tPlpType)pDtPlp[0].m_Type;
                plp.GroupId = (int)pDtPlp[0].m_GroupId;
                plp.FecType = (tFecType)pDtPlp[0].m_FecType;
                plp.Modulation = (tPlpModulation)pDtPlp[0].m_ModType;
                plp.CodeRate = (tPlpCodeRate)pDtPlp[0].m_CodeRate;
                plp.PsiReproc = (Convert.ToBoolean(pDtPlp[0].m_PsiReproc) != false) ? true : false;
                plp.HdrCntr = (int)pDtPlp[0].m_HdrCntr;
                plp.TsId = (int)pDtPlp[0].m_TsId;
                plp.OnwId = (int)pDtPlp[0].m_OnwId;
                plp.Ccm = (Convert.ToBoolean(pDtPlp[0].m_Ccm) != false) ? true : false;
            }
        }
    }
}
