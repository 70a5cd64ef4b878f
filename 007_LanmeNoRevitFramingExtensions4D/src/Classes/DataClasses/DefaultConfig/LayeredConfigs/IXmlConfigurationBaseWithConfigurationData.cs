/*
 * Extends the XML configuration base contract with a persist operation that takes a
 * FrameConfigurationData and returns a value whose type the implementer chooses, plus the
 * structural material the configuration applies to. T is covariant, so an implementation whose
 * Persist returns a derived configuration can be held through an interface typed on its base.
 */
using System.Xml.Serialization;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    public interface IXmlConfigurationBaseWithConfigurationData<out T> : IXmlConfigurationBase
    {
        /// <summary>
        /// Only confData is required: a call with one argument passes an empty name and false for
        /// getPersistedItemBack. T is used only as this return type, which is what allows it to be
        /// declared out.
        /// </summary>
        T Persist(FrameConfigurationData confData, string name = "", bool getPersistedItemBack = false);

        /// <summary>
        /// Material type from the Revit structural API, both readable and settable through the
        /// interface.
        /// </summary>
        StructuralMaterialType MeterialType { get; set; }
    }
}
