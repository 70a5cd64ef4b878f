/*
 * The tabs of the filters node of the marking configuration window.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class FilteringTabSettings
    {
        public bool AddStructuralFramingTab { get; set; }

        public bool AddPartsTab { get; set; }

        public bool AddCltPanelsTab { get; set; }
    }
}
