// Stands in for Revit's Autodesk.Revit.DB.ProjectInfo: the project information element of a document.
namespace Autodesk.Revit.DB
{
    public class ProjectInfo : Element
    {
        public string Number { get; set; } = string.Empty;

        public string Address { get; set; } = string.Empty;

        public string ClientName { get; set; } = string.Empty;

        public string Status { get; set; } = string.Empty;

        public string BuildingName { get; set; } = string.Empty;

        public string OrganizationName { get; set; } = string.Empty;

        /// <summary>Stand-in: changes only when set; Revit gives a new one with every saved change.</summary>
        public System.Guid VersionGuid { get; set; } = System.Guid.NewGuid();
    }
}
