/*
 * Reasons framing may be refused before it starts, with Valid as 0; Invalid takes 6 implicitly,
 * and the last two follow 8 as 9 and 10.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing
{
    public enum PreFrameValidationError
    {
        Valid = 0,
        LayerHasNoConfigurationAssigned = 1,
        ConfigurationNoLongerExists = 2,
        NoLayerTypeInWallType = 3,
        NoWallTypeInConfig = 4,
        ToManyWallSides = 5,
        Invalid,
        PartFramingIsDisabled = 7,
        LayerFramingIsDisabled = 8,
        ConfigurationNameFromParameterIsInvalid,
        LayerHasNoMaterialAssigned
    }
}
