/*
 * Exposes a settable, string-keyed bag of additional settings whose values can be of any type.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public interface IAdditionalSettings
    {
        Dictionary<string, object> AdditionalSettings { get; set; }
    }
}
