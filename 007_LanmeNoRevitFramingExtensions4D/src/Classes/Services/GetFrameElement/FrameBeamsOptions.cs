/*
 * Flags that decide whether vertical blocks, additional studs, vertical support studs and copied
 * frame studs are reported as studs or as additional studs, with each preset starting from the
 * defaults and flipping one or two flags.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement
{
    public class FrameBeamsOptions
    {
        public bool GetVerticalBlocksAsAdditionalStuds = true;
        public bool GetAdditionalStudsAsStuds = false;
        public bool GetVerticalAdditionalSupportStudsAsAdditionalStuds = true;
        public bool GetCopiedFrameStudsAsStuds = false;

        /// <summary>
        /// By default, blocks and vertical support studs count as additional studs, while
        /// additional studs and copied frame studs are not counted as studs.
        /// </summary>
        public static FrameBeamsOptions GetDefaultOptions()
        {
            return new FrameBeamsOptions();
        }

        public static FrameBeamsOptions GetAdditionalDetailsStudOptions()
        {
            var res = GetDefaultOptions();
            res.GetAdditionalStudsAsStuds = true;
            res.GetCopiedFrameStudsAsStuds = true;
            return res;
        }

        public static FrameBeamsOptions GetVerticalStudsSplitLinesOptions()
        {
            var res = GetDefaultOptions();
            res.GetVerticalAdditionalSupportStudsAsAdditionalStuds = false;
            return res;
        }

        public static FrameBeamsOptions GetLimitingFrameBoxesOptions()
        {
            var res = GetDefaultOptions();
            res.GetVerticalBlocksAsAdditionalStuds = false;
            return res;
        }
    }
}
