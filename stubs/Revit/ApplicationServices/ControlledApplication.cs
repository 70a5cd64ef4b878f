// Stands in for Revit's Autodesk.Revit.ApplicationServices.ControlledApplication: the application as an add-in sees it
// while Revit starts.
namespace Autodesk.Revit.ApplicationServices
{
    public class ControlledApplication
    {
        /// <summary>Stand-in: the host says which product it plays; full Revit unless it says otherwise.</summary>
        public ProductType Product { get; set; } = ProductType.Revit;
    }
}
