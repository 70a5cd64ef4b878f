// Stands in for Revit's Autodesk.Revit.UI.PostableCommand: the Revit commands an add-in may post (those the add-in posts).
namespace Autodesk.Revit.UI
{
    public enum PostableCommand
    {
        TransferProjectStandards
    }
}
