/*
 * Chamfer feed form: round, 45 degrees or 90 degrees; written by name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum ChamferFeed
{
    FeedRound,

    FeedDegree45,

    FeedDegree90,
}
