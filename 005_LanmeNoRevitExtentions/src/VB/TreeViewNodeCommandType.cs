/*
 * Lists the commands a tree view node can carry, numbered from one, so zero matches no member.
 */
namespace LanmeNo.Revit.Extentions.VB
{
    public enum TreeViewNodeCommandType
    {
        Filter = 1,
        GetChildChild = 2,
        GetChildFields = 3,
        GetChildRoomNumbers = 4,
        ShowChildFieldsData = 5,
        IsLastLevel = 6
    }
}
