namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    public static class OffsetFromTypeUtils
    {
        /// <summary>The offset is measured from the member's open or closed face.</summary>
        public static bool IsOpenClosedFace(this OffsetFromType offsetFrom)
        {
            return offsetFrom == OffsetFromType.FromOpenFace || offsetFrom == OffsetFromType.FromClosedFace;
        }

        /// <summary>
        /// Only steel members have an open and a closed face (as InsertLocationUtils.IsValid allows those
        /// locations only in the steel tool): elsewhere an offset from one of them is measured from the centre.
        /// </summary>
        public static void FixOpenClosed(VerticalHolesInfo settings)
        {
            if (settings != null && !GLOBAL_STATE.IsSteelTool() && settings.OffsetFrom.IsOpenClosedFace())
            {
                settings.OffsetFrom = OffsetFromType.FromCenter;
            }
        }
    }
}
