/*
 * Member roles that the concrete tool has no use for: the details and holes, which it hides
 * (TreeNodesInfoVM.IsConcreteVisible) like the other options only a timber or steel frame has.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark
{
    public static partial class StudTypeUtilities
    {
        public static bool IsDisabledInConcrete(StudType studType) =>
            studType == StudType.DetailsOnStud || studType == StudType.DetailsOnHorizontal ||
            studType == StudType.DetailsOnVerticalFace || studType == StudType.VerHoleElement;
    }
}
