// Stands in for Revit's Autodesk.Revit.DB.Plumbing.PlumbingUtils: joins pipe placeholders with fittings.
namespace Autodesk.Revit.DB.Plumbing
{
    public static class PlumbingUtils
    {
        public static bool ConnectPipePlaceholdersAtTee(Document document, Connector connector1, Connector connector2, Connector connector3) =>
            document.Create.NewTeeFitting(connector1, connector2, connector3) != null;

        public static bool ConnectPipePlaceholdersAtCross(Document document, Connector connector1, Connector connector2, Connector connector3, Connector connector4) =>
            document.Create.NewCrossFitting(connector1, connector2, connector3, connector4) != null;

        /// <summary>Plain answer: false; the stand-in doesn't find where placeholders given by id meet.</summary>
        public static bool ConnectPipePlaceholdersAtCross(Document document, ElementId placeholder1Id, ElementId placeholder2Id, ElementId placeholder3Id) => false;

        /// <summary>Plain answer: false; the stand-in doesn't find where placeholders given by id meet.</summary>
        public static bool ConnectPipePlaceholdersAtCross(Document document, ElementId placeholder1Id, ElementId placeholder2Id) => false;
    }
}
