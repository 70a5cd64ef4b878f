// Stands in for Revit's Autodesk.Revit.UI.PushButton: a button that runs the command class it names.
namespace Autodesk.Revit.UI
{
    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData pushButtonData, string id)
            : base(pushButtonData, new Autodesk.Windows.RibbonButton { Id = id })
        {
            AssemblyName = pushButtonData.AssemblyName;
            ClassName = pushButtonData.ClassName;
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; set; }
    }
}
