/*
 * Whether chamfering covers everything or only the plane area.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum PlaneChamferType
{
    ChamferAll,

    ChamferOnlyPlaneArea,
}
