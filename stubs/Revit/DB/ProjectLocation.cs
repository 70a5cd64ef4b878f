// Stands in for Revit's Autodesk.Revit.DB.ProjectLocation: a named placement of the project (identity unless set).
namespace Autodesk.Revit.DB
{
    public class ProjectLocation : Instance
    {
    

        /// <summary>Stand-in only: the project's position (the same for every point: one shared base point).</summary>
        public ProjectPosition ProjectPosition { get; set; } = new ProjectPosition(0, 0, 0, 0);

        public ProjectPosition GetProjectPosition(XYZ point) => ProjectPosition;
    }
}
