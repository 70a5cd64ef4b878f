/*
 * Puts an opening configuration onto a framed opening: the settings, the offsets of the framing
 * from the opening, the stud managers, header and sill they ask for and the cripple settings;
 * for a joined opening onto each of its single openings. Also clears an opening's elements down
 * to its cripples, for a thin, long opening framed by cripples alone.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class FrameOpeningSettingsApplier
    {
        public static void ApplyDefault(FrameOpening fOpening, DefaultOpeningFrameInfoBase settings, Document doc, TotalFrame frame)
        {
            if (fOpening == null || settings == null)
            {
                return;
            }

            if (fOpening.IsJoinedOpening())
            {
                fOpening.OpeningSettings = settings;
                fOpening.JoinedOpening.OpeningsInJoin?.ForEach(x => ApplyDefault(x, x.OpeningSettings ?? settings, doc, frame));
                return;
            }

            fOpening.OpeningSettings = settings;
            if (fOpening.OpeningInfo != null && settings.OffsetInfo != null)
            {
                fOpening.OpeningInfo.OffsetInfo = new OpeningOffsets
                {
                    LeftOffset = settings.OffsetInfo.LeftOffset,
                    RightOffset = settings.OffsetInfo.RightOffset,
                    TopOffset = settings.OffsetInfo.TopOffset,
                    BottomOffset = settings.OffsetInfo.BottomOffset,
                    OnlyOffsetCurves = settings.OffsetInfo.OnlyOffsetCurves
                };
            }

            fOpening.InitOpening(frame, settings, doc);
        }

        public static void ApplyDefaultToTopCrippleManager(CrippleStudManager manager, TopCrippleSettings settings)
        {
            if (manager != null && settings != null)
            {
                manager.ApplySettings(settings);
            }
        }

        /// <summary>
        /// Deletes the opening's header, top support header, sill, trimmers and kings and sets
        /// their counts to none, so that only its cripples are framed again.
        /// </summary>
        public static void ClearOpeningElementsExceptCripples(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            if (fOpening == null)
            {
                return;
            }

            FrameDeleter.Delete(fOpening.OpeningHeader, doc);
            FrameDeleter.Delete(fOpening.TopSupportHeader, doc);
            FrameDeleter.Delete(fOpening.OpeningSill, doc);
            FrameDeleter.Delete(fOpening.TrimmerStudsManager, doc);
            DocumentUtils.DeleteElements(fOpening.GetKingBeams(doc), doc);

            fOpening.ClearKingStudsOnSide(FrameSide.Left);
            fOpening.ClearKingStudsOnSide(FrameSide.Right);
            fOpening.TrimmerStudsManager?.ClearStudCount(FrameSide.Left);
            fOpening.TrimmerStudsManager?.ClearStudCount(FrameSide.Right);
        }
    }
}
