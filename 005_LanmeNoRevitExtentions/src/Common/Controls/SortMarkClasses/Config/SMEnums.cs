using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>The enumerations of a configuration, by the parameter that holds each.</summary>
    public class SMEnums : SerializableDictionary<SMParameterId, SMEnum>
    {
    }
}
