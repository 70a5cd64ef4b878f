/*
 * Reads an element's info of type TInfo from the extensible-storage schema its schema provider
 * gives; subclasses write it through the same PersistanceSchemaProvider.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils.PersistanceUtils;

namespace LanmeNo.Common.Persistance.ExtendedData
{
    public class InfoFromExtendedDataSchemaProvider<TInfo> : IValueProvider<Element, TInfo>
        where TInfo : class
    {
        public IProvider<GeneralElementSchema<TInfo>> PersistanceSchemaProvider { get; set; }

        public InfoFromExtendedDataSchemaProvider(IProvider<GeneralElementSchema<TInfo>> persistanceSchemaProvider)
        {
            PersistanceSchemaProvider = persistanceSchemaProvider;
        }

        /// <summary>
        /// The info stored on the element, or null where none is stored or it can't be read.
        /// </summary>
        public TInfo Provide(Element element)
        {
            if (element == null || PersistanceSchemaProvider == null)
            {
                return null;
            }
            try
            {
                return PersistanceSchemaProvider.Provide().GetInfo(element);
            }
            catch
            {
                return null;
            }
        }
    }
}
