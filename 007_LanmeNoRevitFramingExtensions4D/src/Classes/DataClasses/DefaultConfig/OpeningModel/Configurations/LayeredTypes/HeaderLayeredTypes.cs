/*
 * Header variant of LayeredTypes with no members of its own; XmlInclude registers LayeredTypes as
 * a known type for XML serialization.
 */
using LanmeNo.Wpf.Extensions.ObservableCollections;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    [XmlInclude(typeof(LayeredTypes))]
    public class HeaderLayeredTypes<T> : LayeredTypes<T> where T : SerializedType
    {

    }
}
