/*
 * King stud variant of LayeredTypes with no members of its own.
 */
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public class KingLayeredTypes<T> : LayeredTypes<T> where T : SerializedType
    {

    }
}
