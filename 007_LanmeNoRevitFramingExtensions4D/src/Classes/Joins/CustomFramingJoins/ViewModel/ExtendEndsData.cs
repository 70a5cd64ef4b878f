/*
 * When each end of a member of a custom join is marked extended. The default extends neither end.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class ExtendEndsData
    {
        public ExtendEndType ExtendStart { get; set; } = ExtendEndType.NoExtend;

        public ExtendEndType ExtendEnd { get; set; } = ExtendEndType.NoExtend;

        public static ExtendEndsData GetDefault()
        {
            return new ExtendEndsData();
        }
    }
}
