/*
 * Reads, writes, clears and checks copy stamps on elements through the schema passed to the base
 * class. Reading stamps is inherited from the base class's Provide.
 */
using LanmeNo.Common.Persistance.ExtendedData;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    public class CopiedElementFromViewToViewProvider : InfoFromExtendedDataSchemaProvider<CopiedElementFromViewToViewInfo>,
        IValueSetter<Element, CopiedElementFromViewToViewInfo>
    {
        public CopiedElementFromViewToViewProvider()
            : base(new CopiedElementFromViewToViewInfoSchemaProvider())
        {
        }

        public bool SetValue(Element element, CopiedElementFromViewToViewInfo info)
        {
            // Always reports true, even when no schema provider is set and nothing is saved.
            PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
            return true;
        }

        public bool ClearPersistedData(Element element)
        {
            PersistanceSchemaProvider?.Provide().DeleteAllFrom(element);
            return true;
        }

        /// <summary>
        /// Returns false when no schema is available, and DeleteCopiedElements then leaves the
        /// element alone.
        /// </summary>
        public bool HasInfo(Element element)
        {
            return PersistanceSchemaProvider?.Provide()?.HasInfo(element) ?? false;
        }
    }
}
