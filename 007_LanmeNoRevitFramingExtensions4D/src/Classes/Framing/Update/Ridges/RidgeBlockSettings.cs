/*
 * Holds two ridge block options, both true by default.
 */
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class RidgeBlockSettings
    {
        public bool RotateFacingOfStudToOutsideOfFrame { get; set; } = true;

        public bool AllowOnlyOneHighestRidge { get; set; } = true;
    }
}
