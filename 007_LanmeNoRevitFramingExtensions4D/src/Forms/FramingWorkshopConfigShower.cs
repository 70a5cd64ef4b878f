/*
 * Opens the assembly view window on a workshop (shop drawing) configuration: the one named, or the
 * folder's default. Editing a configuration shows the configuration selector and the dimensioning
 * window. Written from MainWindow and FrameAssemblyConfigurationSystem.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public class FramingWorkshopConfigShower
    {
        private readonly Document _doc;

        public FramingWorkshopConfigShower(Document doc)
        {
            _doc = doc;
        }

        public MainWindow InitWorkshopDrawingForm(string activeConfigurationName, bool isEditWorkshopConfiguration)
        {
            var window = new MainWindow(FrameHostType.WallFrame);
            var visibility = new AssemblyViewConfigVisibility
            {
                MultiConfigurationVisible = true,
                ShowDimensionigWindow = isEditWorkshopConfiguration
            };
            window.Init(visibility, _doc, activeConfigurationName);
            return window;
        }
    }
}
