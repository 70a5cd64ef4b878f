/*
 * One line of the missing-types report of a framing configuration: the message, the configuration
 * it belongs to (by its GUID), the member type that was not found in the project, where that type
 * is set on the configuration form and the configuration file it came from.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    public class AssemblyErrorLogItemFraming
    {
        public AssemblyErrorLogItemFraming()
        {
        }

        public AssemblyErrorLogItemFraming(SerializedType typeInfo, string framingUid, string message, string configurationPath = "", string locationOnForm = "")
        {
            TypeInfo = typeInfo;
            FramingUid = framingUid;
            Message = message;
            ConfigurationPath = configurationPath;
            LocationOnForm = locationOnForm;
        }

        public string Message { get; set; } = string.Empty;

        /// <summary>The GUID of the configuration the missing type belongs to.</summary>
        public string FramingUid { get; set; } = string.Empty;

        /// <summary>The type that was not found in the current project.</summary>
        public SerializedType TypeInfo { get; set; }

        /// <summary>A second type of the same entry (when an entry carries more than one).</summary>
        public SerializedType TypeInfo2 { get; set; }

        /// <summary>A third type of the same entry.</summary>
        public SerializedType TypeInfo3 { get; set; }

        /// <summary>Where the type is set on the configuration form ("page -> group").</summary>
        public string LocationOnForm { get; set; } = string.Empty;

        /// <summary>The file of the configuration the type came from.</summary>
        public string ConfigurationPath { get; set; } = string.Empty;

        public string FamilyAndTypeName => TypeInfo != null ? TypeInfo.FamilyAndTypeName : string.Empty;
    }
}
