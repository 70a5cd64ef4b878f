/*
 * Identifies the host layer a name applies to in export; Invalid is first, so it is the enum's
 * default value.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum HostNamingLayerType
    {
        Invalid,
        MainFrame,
        SecondaryFrame,
        VerticalNailer,
        HorizontalNailer,
        Siding,
        VerticalSiding,
        HorizontalSiding,
        Sheeting,
        Membrane,
        NailersMarking,
        Panel,
        // Names the CNC export uses for the same values.
        LayerMainFrame = MainFrame, SecondaryFrameing = SecondaryFrame, LayerSecondaryFrame = SecondaryFrame,
        LayerVerticalNailer = VerticalNailer, LayerHorizontalNailer = HorizontalNailer,
        LayerSiding = Siding, LayerMembrane = Membrane, LayerPanels = Panel
    }
}
