/*
 * Group CncType values into machine families for code that branches on machine type; IsHowick
 * accepts four values and each other check accepts exactly one.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public static class CncTypeExtensions
    {
        public static bool IsHowick(this CncType cncType)
        {
            return cncType == CncType.Howick || cncType == CncType.HowickMetroll || cncType == CncType.HowickMetrollLog
                || cncType == CncType.HowickV2;
        }
        /// <summary>
        /// Same set as IsHowick without HowickMetrollLog, so a HowickMetrollLog type passes
        /// IsHowick but fails this check.
        /// </summary>
        public static bool IsHowickNoLog(this CncType cncType)
        {
            return cncType == CncType.Howick || cncType == CncType.HowickMetroll 
                || cncType == CncType.HowickV2;
        }
        public static bool IsAMS_XL206(this CncType cncType)
        {
            return cncType == CncType.RoyalAMS_XL206;
        }
        public static bool IsPinnacle(this CncType cncType)
        {
            return cncType == CncType.Pinnacle;
        }
        public static bool IsArkitech(this CncType cncType)
        {
            return cncType == CncType.Arkitech;
        }
    }
}
