/*
 * Lists the kinds of joint between framing members for CNC output. The members are numbered
 * implicitly by their order.
 */
namespace LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.Connections
{
    public enum CncConnectionType
    {
        /// <summary>
        /// As the first member, INVALID is 0 and is therefore the value of any unset
        /// CncConnectionType.
        /// </summary>
        INVALID,
        SBE_PEL,
        SBE_PEN,
        STE_PEL,
        STE_PEN,
        SBE_PML,
        SBE_PMN,
        STE_PML,
        STE_PMN,
        SM_PSEL,
        SM_PSEN,
        SM_PEEL,
        SM_PEEN,
        SM_SSEL,
        SM_SSEN,
        SM_SEEL,
        SM_SEEN,
        SM_PML,
        SM_PMN,
        SM_SML,
        SM_SMN,
        LOG_HCT,
        LOG_HCB,
        LOG_FCT,
        LOG_FCB,
        EESS,
        EEPP,
        PE_PE,
        LOG_CTS,
        LOG_CTE,
        // A stud standing on a bottom cap (002 ScottsdaleCncExporter), appended likewise
        StudToBottomCap
    }
}
