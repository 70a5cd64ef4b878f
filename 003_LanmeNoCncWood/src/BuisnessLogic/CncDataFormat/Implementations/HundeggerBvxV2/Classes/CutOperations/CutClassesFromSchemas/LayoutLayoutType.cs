/*
 * Layout marking symbols; None comes first and is the default, and X2 is a separate symbol from X.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum LayoutLayoutType
{
    None,

    X,

    XSide,

    Arrow,

    ArrowSide,

    Line,

    Diagonal,

    DiagonalSide,

    X2,
}
