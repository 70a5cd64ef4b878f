/*
 * Writes module-mark parameters onto the beams at a frame's left and right ends. For an end whose
 * type is a custom join, a CustomJoinFmModuleManager built from that join's connection receives
 * three things: the segment's beams, the nogging-bay beams attached on that side and a mark
 * derived from the wall mark. Other ends go to FmModuleWriter with empty strings instead of a
 * mark.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public class FrameEndsFMModuleWriter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly string _wallMark;
        public FrameEndsFMModuleWriter(TotalFrame frame, Document doc, string wallMark)
        {
            _frame = frame;
            _doc = doc;
            _wallMark = wallMark;
        }
        public void SetFmModule()
        {
            SetFmModule(_frame.SideSegments);
        }
        /// <summary>
        /// Each side is looked up on its own, so a list holding only one side updates only that
        /// end. If several segments share a side, the first one wins.
        /// </summary>
        public void SetFmModule(List<EndFrameSegment> sideSegments)
        {
            try
            {
                var left = sideSegments.Find(x => x.Side == FrameSide.Left);
                if(left != null)
                {
                    if(FrameEndTypeUtils.IsCustomJoin(left.EndType))
                    {
                        var manager = new CustomJoinFmModuleManager(left.ConnectionConfig.CustomConnection);
                        // Here the nogging bays are passed as a separate argument rather than
                        // merged into the beam list as GetEndModuleBeams does.
                        manager.SetFmModuleParameters(left.GetAllBeams(_doc), GetAttachedNoggingBaysToFrameSide(left.Side, _frame, _doc), FmModuleWriter.GetFrameEndSegmentFmModuleMark(left, _wallMark) );
                    }
                    else
                    {
                        // The left beam list includes the attached nogging bays, merged in by
                        // GetEndModuleBeams.
                        FmModuleWriter.SetFmModuleParameters(GetEndModuleBeams(left), "", "");
                    }
                }
                var right = sideSegments.Find(x => x.Side == FrameSide.Right);
                if (right != null)
                {
                    if (FrameEndTypeUtils.IsCustomJoin(right.EndType))
                    {
                        var manager = new CustomJoinFmModuleManager(right.ConnectionConfig.CustomConnection);
                        manager.SetFmModuleParameters(right.GetAllBeams(_doc), GetAttachedNoggingBaysToFrameSide(right.Side, _frame, _doc), 
                            FmModuleWriter.GetFrameEndSegmentFmModuleMark(right, _wallMark));
                    }
                    else
                    {
                        // The right beam list includes the attached nogging bays, merged in by
                        // GetEndModuleBeams.
                        FmModuleWriter.SetFmModuleParameters(GetEndModuleBeams(right), "", "");
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        public static List<FamilyInstance> GetAttachedNoggingBaysToFrameSide(FrameSide side, TotalFrame frame, Document doc)
        {
            var fis = new List<FamilyInstance>();
            try
            {
                // A manager is kept only when its bays sit at an L connection, resolve to a start
                // or end position for this frame, and have active bay settings.
                var nogsInModules = frame.NoggingManagers.Managers.FindAll(nm => NoggingManagerShouldBeInModuleWithFrameSide(nm, frame));
                foreach (var nm in nogsInModules)
                {
                    // The stored bay position is resolved against this frame before it is compared
                    // with the side.
                    var lBayPossition = BayCountUtils.GetLBayPosition(frame, nm.Settings.Settings.BayPossition);
                    // StartSide bays belong to the left end and EndSide bays to the right end. A
                    // position resolved as Unknown matches either side, so its beams are added for
                    // both ends.
                    if((side == FrameSide.Left && lBayPossition == DataClasses.DefaultConfig.ViewModel.Noggings.BaysPossitionType.StartSide)
                        || (side == FrameSide.Right && lBayPossition == DataClasses.DefaultConfig.ViewModel.Noggings.BaysPossitionType.EndSide)
                        || lBayPossition == DataClasses.DefaultConfig.ViewModel.Noggings.BaysPossitionType.BothSides)
                    {
                        fis.AddRange(nm.GetAllBeams(doc));
                    }
                }
            }
            catch { }

            return fis;
        }

        public static bool NoggingManagerShouldBeInModuleWithFrameSide(NoggingsManager nm, TotalFrame frame)
        {
            return DataClasses.DefaultConfig.ViewModel.Noggings.BaysPositionTypeExtensions.IsLConnection(nm.Settings.Settings.BayPossition) && DataClasses.DefaultConfig.ViewModel.Noggings.BaysPositionTypeExtensions.IsStartOrEnd(BayCountUtils.GetLBayPosition(frame, nm.Settings.Settings.BayPossition)) && nm.Settings.Settings.BaySettingsAreActive();
        }

        public List<FamilyInstance> GetEndModuleBeams(EndFrameSegment endSegment)
        {
            // The nogging beams are appended to the very list that GetAllBeams returned.
            List<FamilyInstance> beams = endSegment.GetAllBeams(_doc);
            beams.AddRange(GetAttachedNoggingBaysToFrameSide(endSegment.Side, _frame, _doc));
            return beams;
        }
    }
}
