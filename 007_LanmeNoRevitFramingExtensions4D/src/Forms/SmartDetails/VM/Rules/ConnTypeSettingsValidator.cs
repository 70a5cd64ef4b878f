/*
 * Keeps the connection settings of a rule consistent after its connection type changed: the
 * chosen connection directions the new type does not offer are dropped.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class ConnTypeSettingsValidator
    {
        public void Validate(ConnTypeSettings settings)
        {
            var directions = settings?.ConnectionDirections?.Directions;
            if (directions == null)
                return;
            var kept = directions.FindAll(d => d.IsConnectionRuleAllowed(settings, BuiltInCategory.INVALID));
            if (kept.Count != directions.Count)
                settings.ConnectionDirections.Directions = kept;
        }
    }
}
