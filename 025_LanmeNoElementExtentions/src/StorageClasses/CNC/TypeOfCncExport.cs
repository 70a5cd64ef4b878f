/*
 * Where a CNC export sends the commands worked out for each member: to a file, into the members'
 * comments parameter, or only into a screw count.
 */
namespace LanmeNo.ElementExtentions.StorageClasses.CNC
{
    public enum TypeOfCncExport
    {
        File,
        CommentsParameter,
        CalculateScrews,
        Export
    }
}
