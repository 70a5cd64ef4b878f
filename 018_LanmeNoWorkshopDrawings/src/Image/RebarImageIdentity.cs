/*
 * Builds the key that names a rebar's image from its partition and rebar number; for example,
 * partition P1 and number 12 give PELRELIA-P1-12. The key can be written into an image type's
 * identifier parameter and read back, so image types can be matched to bars.
 */
using LanmeNo.ElementUtils;

using Autodesk.Revit.DB;

namespace LanmeNo.WorkshopDrawings.Image
{
    public class RebarImageIdentity
    {
        public string Partition { get; }
        public string RebarNumber { get; }

        public string Guid => "PELRELIA-" + Partition + "-" + RebarNumber;

        public RebarImageIdentity(Element r)
        {
            Partition = r.GetParameterValueString(BuiltInParameter.REBAR_ELEM_PARTITION);
            RebarNumber = r.GetParameterValueString(BuiltInParameter.REBAR_NUMBER);
        }

        public void Persist(ImageType img)
        {
            img.SetParameterValue(BuiltInParameter.IMAGE_TYPE_IDENTIFIER_PARAM, Guid);
        }

        public static string GetIdentity(Element img)
        {
            return img.GetParameterValueString(BuiltInParameter.IMAGE_TYPE_IDENTIFIER_PARAM);
        }
    }
}
