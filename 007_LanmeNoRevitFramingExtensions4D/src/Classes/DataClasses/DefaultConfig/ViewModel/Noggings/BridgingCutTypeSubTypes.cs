/*
 * Element categories a bridging cut rule can be set for separately, with Default as 0 and opening
 * elements as 7.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum BridgingCutTypeSubTypes
    {
        Default = 0,
        BracingVertical = 1,
        BracingNogging = 2,
        VerticalFreeNogging = 3,
        VerticalNogging = 4,
        VerticalSupportStud = 5,
        PlateWithStuds = 6,
        OpeningElements = 7,
    }
}
