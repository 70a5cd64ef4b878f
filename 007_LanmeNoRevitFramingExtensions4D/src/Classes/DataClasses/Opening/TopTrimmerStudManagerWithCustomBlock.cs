/*
 * The trimmers above an opening's header (or a joined opening's shared header), placed by the top
 * trimmer join, and the shared header segment they stand on.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class TopTrimmerStudManagerWithCustomBlock : TrimmerStudManager
    {
        public CustomTopBottomTrimmerType CustomTopTrimmerType { get; set; }

        public string AttachedToUid { get; set; }

        public TopTrimmerStudManagerWithCustomBlock()
        {
        }

        public TopTrimmerStudManagerWithCustomBlock(int count, CustomTopBottomTrimmerType customTopTrimmerType) : base(count)
        {
            CustomTopTrimmerType = customTopTrimmerType;
        }

        /// <summary>How wide the trimmers of the side's block stand along the frame.</summary>
        public double GetWidth(TotalFrame frame, Autodesk.Revit.DB.Document doc, LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide side)
        {
            return CustomTopTrimmerType?.GetCustomConnection(side == LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Right)?.GetWidth(frame, doc) ?? 0;
        }
    }
}
