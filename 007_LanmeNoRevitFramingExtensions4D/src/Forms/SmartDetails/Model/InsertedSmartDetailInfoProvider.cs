/*
 * Reads and writes IEInfo on elements through the inserted-detail schema: reading comes from the
 * base class, and writing saves through the provided schema.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Persistance.ExtendedData;
using LanmeNo.Common.ValueProviders.Interfaces;


namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class InsertedSmartDetailInfoProvider : InfoFromExtendedDataSchemaProvider<IEInfo>, IValueSetter<Element, IEInfo>
    {
        public InsertedSmartDetailInfoProvider() : base(new InsertedSmartDetailSchemaProvider()) { }
        public bool SetValue(Element element, IEInfo info)
        {
            // The result is true whether or not PersistanceSchemaProvider is set.
            PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
            return true;
        }
    }
}
