/*
 * The parameter values cached for the elements a frame update writes (with ENABLE_PARAMETER_CACHE on).
 * Written from its caller (OpeningModifyer, which resets it before a full frame update).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Parameters;

namespace LanmeNo.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_STATE
    {
        public static ElementGroupParameterPersistor ParameterPersistor { get; private set; } = new ElementGroupParameterPersistor();

        /// <summary>Drops the cached values, so the next update starts from what the elements hold.</summary>
        public static void ResetParameterPersistor()
        {
            ParameterPersistor = new ElementGroupParameterPersistor();
        }
    }
}
