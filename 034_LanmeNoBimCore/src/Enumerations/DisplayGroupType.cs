/*
 * Where a parameter is shown in the element table: as a grouping level or as a column.
 */
namespace LanmeNo.BimCore.Enumerations;

public enum DisplayGroupType
{
    None,
    Grouping,
    Column,
    /// <summary>Listed among the element's parameters.</summary>
    Parameters,
}
