using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static class ElementCompareUtils
    {
        /// <summary>
        /// Compare elements if they are equal
        /// </summary>
        /// <param name="e1"></param>
        /// <param name="e2"></param>
        /// <returns></returns>
        public static bool IsEqual(Element e1, Element e2)
        {
            if (e1 != null && e2 != null)
            {
                if (e1.UniqueId == e2.UniqueId)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
