using Autodesk.Revit.DB;


namespace LanmeNo.ElementUtils.PartUtilities
{
    public static class PartExtensionMethods
    {
        /// <summary>
        /// Obtains the host part (the non-parts parent) of this part
        /// </summary>
        public static Autodesk.Revit.DB.Element GetPartHost(this Autodesk.Revit.DB.Part part)
        {
            return PartUtilities.GetPartsHost(part);
        }

        /// <summary>
        /// Gets a specified face on a part
        /// </summary>
        public static Autodesk.Revit.DB.Face GetPartFrontFace(this Autodesk.Revit.DB.Part part, XYZ normal)
        {
            return PartUtilities.GetPartFrontFace(normal, part);
        }
    }
}
