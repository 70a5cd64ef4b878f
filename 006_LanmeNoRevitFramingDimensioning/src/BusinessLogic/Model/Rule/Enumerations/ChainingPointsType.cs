/*
 * The kinds of point chaining a rule keyed by group (Category -1) dimensions, stored as the rule's
 * GroupId: Face is the group of face based details (GroupId 1, see MeasureRule.IsPointFaceBasedRule).
 */
namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    public enum ChainingPointsType
    {
        Face = 1,
    }
}
