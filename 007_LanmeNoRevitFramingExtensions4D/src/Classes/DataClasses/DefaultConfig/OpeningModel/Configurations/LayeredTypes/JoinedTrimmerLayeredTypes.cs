/*
 * Trimmer layered list variant with no members of its own, plus an extension method that reports
 * whether any item has trimmers. A null instance, a null Types list or any exception makes it
 * return false instead of throwing.
 */
using LanmeNo.Wpf.Extensions.ObservableCollections;
using System.Linq;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public class JoinedTrimmerLayeredTypes<T> : TrimmerLayeredTypes<T> where T : SerializedType
    {

    }

    public static class JoinedTrimmerLayeredTypesExtensionMethods
    {
        public static bool HasTrimmers(this JoinedTrimmerLayeredTypes<SerializedTrimmerItem> current)
        {
            try
            { 
                return current.Types.Any(x=>x.HasTrimmers());
            }
            catch
            {
            }
            return false;
        } 
    
    
    }


}
