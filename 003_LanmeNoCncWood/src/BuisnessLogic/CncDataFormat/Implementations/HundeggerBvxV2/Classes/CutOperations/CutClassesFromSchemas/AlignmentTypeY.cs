/*
 * Vertical alignment values, Bottom to Top, written under their member names.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum AlignmentTypeY
{
    Bottom,

    Center,

    Top,
}
