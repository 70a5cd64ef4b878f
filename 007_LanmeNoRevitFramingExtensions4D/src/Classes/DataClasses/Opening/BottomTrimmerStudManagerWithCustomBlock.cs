/*
 * The trimmers under an opening's sill (or a joined opening's shared sill), placed by the bottom
 * trimmer join, and the shared sill segment they stand under.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class BottomTrimmerStudManagerWithCustomBlock : TrimmerStudManager
    {
        public CustomConnectionBase CustomTrimmerType { get; set; }

        public string AttachedToUid { get; set; }

        public BottomTrimmerStudManagerWithCustomBlock()
        {
        }

        public BottomTrimmerStudManagerWithCustomBlock(int count, CustomConnectionBase customTrimmerType) : base(count)
        {
            CustomTrimmerType = customTrimmerType;
        }

        /// <summary>How wide the trimmers of the block stand along the frame.</summary>
        public double GetWidth(TotalFrame frame, Autodesk.Revit.DB.Document doc)
        {
            return CustomTrimmerType?.GetWidth(frame, doc) ?? 0;
        }
    }
}
