/*
 * Sets the join and extension flags on the top, bottom and wall-end beams of a frame and on
 * nogging ends, then lets Revit rejoin the elements. The frame-level method reads three tool
 * settings and applies them to each of the four plate segment groups through the generic overload,
 * then to the wall-end beams. Every step is wrapped so that a failure on one group or beam leaves
 * the rest processed.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class MiterUtils
    {
        /// <summary>
        /// Reads the three settings once, before any group is processed, so every group gets the
        /// same values.
        /// </summary>
        public static void MiterTopBottomBeams(TotalFrame frame, Document doc)
        {
            try
            {
                var mitter = frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value;
                var miterSideStudsWithPlates = frame.CommonWallFrameInfo.ToolsSettings.MitterSideStudPlates.Value;
                var disAllowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                // Each group has its own try so a failure in one group does not skip the remaining
                // groups.
                try
                {
                    MiterTopBottomBeams(frame.TopLeftProfileSegmentGroup.Segments, doc, mitter, miterSideStudsWithPlates, disAllowJoins);
                }
                catch { }
                try
                {
                    MiterTopBottomBeams(frame.TopRightProfileSegmentGroup.Segments, doc, mitter, miterSideStudsWithPlates, disAllowJoins);
                }
                catch { }
                try
                {
                    MiterTopBottomBeams(frame.BottomLeftProfileSegmentGroup.Segments, doc, mitter, miterSideStudsWithPlates, disAllowJoins);
                }
                catch { }
                try
                {
                    MiterTopBottomBeams(frame.BottomRightProfileSegmentGroup.Segments, doc, mitter, miterSideStudsWithPlates, disAllowJoins);
                }
                catch { }
                
                // Wall-end beams get joins allowed when side studs are mitered with plates;
                // otherwise joins are disallowed only when that setting is on.
                if (miterSideStudsWithPlates)
                {
                    frame.GetWallEndBeams(doc).ForEach(x =>
                    {
                        BeamCreator.AllowJoins(x);
                    });
                }
                else if(disAllowJoins)
                {
                    frame.GetWallEndBeams(doc).ForEach(x =>
                    {
                        BeamCreator.DisallowJoins(x);
                    });
                }
                
                // Runs after the join flags are set so the extension state is applied on top of
                // them.
                frame.GetWallEndBeams(doc).ForEach(x =>
                {
                    BeamCreator.SetExtended(x, miterSideStudsWithPlates);
                });

                // Called once after all flags are set, so Revit joins the beams using the final
                // settings.
                doc.AutoJoinElements();
            }
            catch { }
        }
        
        /// <summary>
        /// Per beam, it allows joins when mitering and sets each end's extension; segment ends at
        /// the wall's left or right side are not extended unless side studs are mitered with
        /// plates.
        /// </summary>
        public static void MiterTopBottomBeams<T>(List<T> segments, Document doc,  bool mitter, bool miterSideStudWithPlate, bool disAllowJoins) where T: ProfileSegment
        {
            try
            {
                foreach (var segment in segments)
                {
                    foreach (var topBeam in segment.GetAllBeams(doc))
                    {
                        try
                        {
                            // Beams without an extension utility are skipped, since the end flags
                            // are set through it.
                            if (topBeam?.ExtensionUtility == null) continue;
                            if (mitter)
                                BeamCreator.AllowJoins(topBeam);
                            // With mitter on, IsEndLeft true and miterSideStudWithPlate off,
                            // extendLeft is false; with mitter off both ends stay unextended.
                            bool extendLeft=mitter && (!segment.IsEndLeft || miterSideStudWithPlate);
                            bool extendRight=mitter && (!segment.IsEndRight || miterSideStudWithPlate);
                            BeamCreator.SetExtended(topBeam, 0, extendLeft);
                            BeamCreator.SetExtended(topBeam, 1, extendRight);
                            //Very important. This will modify miterring depending on end setup.
                            if (segment.IsEndLeft && !miterSideStudWithPlate)
                            {
                                // Repeats the unextended state for a wall-side end and can also
                                // block joins at end 0.
                                BeamCreator.SetExtended(topBeam, 0, false);
                                if(disAllowJoins)
                                    BeamCreator.DisallowJoin(topBeam, 0);
                            }
                            if (segment.IsEndRight && !miterSideStudWithPlate)
                            {
                                BeamCreator.SetExtended(topBeam, 1, false);
                                if (disAllowJoins)
                                    BeamCreator.DisallowJoin(topBeam, 1);
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }
        
        /// <summary>
        /// For a plain beam list: allows joins when mitering and sets both ends extended to the
        /// same mitter value.
        /// </summary>
        public static void MiterTopBottomBeams(List<FamilyInstance> beams,  bool mitter)
        {
            try
            {
                foreach (var beam in beams)
                {
                    try
                    {
                        if (mitter)
                            BeamCreator.AllowJoins(beam);
                        BeamCreator.SetExtended(beam, mitter);
                    }
                    catch { }
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Miters each end of a nogging beam whose segment connects to the frame side at that end,
        /// then rejoins the document once at the end.
        /// </summary>
        public static void MiterNoggingEnds(TotalFrame frame, Document doc)
        {
            try
            {
                foreach (var noggingSegment in frame.GetAllNoggingSegments())
                {
                    bool connectsOnStart=noggingSegment.HasSetting("NoggingConnectsToFrameSideOnStart");
                    bool connectsOnEnd=noggingSegment.HasSetting("NoggingConnectsToFrameSideOnEnd");
                    // Segments connected at neither end are left unchanged.
                    if (connectsOnEnd || connectsOnStart )
                    {
                        foreach (var item in noggingSegment.GetAllBeams(doc))
                        {
                            try
                            {
                                // Both ends are always set, so an end without the setting is
                                // explicitly not mitered.
                                BeamCreator.MiterAtEnd(item, 0, connectsOnStart);
                                BeamCreator.MiterAtEnd(item, 1, connectsOnEnd);
                            }
                            catch { }
                        }
                    }
                }
                doc.AutoJoinElements();
            }
            catch { }
        }
    }
}
