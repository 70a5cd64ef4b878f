/*
 * Holds ten fixed string constants that name the fields a filter can use, such as category, level,
 * family, type, room, department, space, phase and id; each constant's value is its own name.
 */
namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;

public class FilterFieldNames
{
    public const string Category = "Category";
    
    public const string Level = "Level";
    
    public const string Family = "Family";
    
    public const string Type = "Type";
    
    public const string RoomName = "RoomName";
    
    public const string RoomNumber = "RoomNumber";
    
    public const string Department = "Department";
    
    public const string SpaceName = "SpaceName";
    
    public const string Phase = "Phase";
    
    public const string Id = "Id";
}
