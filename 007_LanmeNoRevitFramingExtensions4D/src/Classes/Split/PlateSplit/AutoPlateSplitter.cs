/*
 * Splits the top and bottom plates of wall frames into pieces no longer than a configured length,
 * placing each cut at a vertical stud. The static commands take either one frame from the user's
 * stud selection or every frame in the project. An instance calculates split records for the
 * frame, the command appends them to the frame's split list, and FramingUpdater rebuilds the
 * frame. CalculateAutoSplitsOfPlates walks four row groups (top, bottom, top cover and bottom
 * pad), chooses which plate end each row starts cutting from, and steps along each plate with
 * CalculateAutoSplitInfo and GetSplit. Each split found is paired with a mirrored copy that
 * carries reversed lengthening data. One AutoSplitSettings object is shared and changed row by
 * row, so each row's start end must be set before its splits and mirrored pairs are computed.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using Ac.Mui;
using LanmeNo.CommonControls.UI.MessageBoxEx;
using Brite.Controls;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using MessageBoxWpfTemplates = LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    /// <summary>
    /// Instance side of the splitter: holds one frame's manager and turns its plates into
    /// SegmentSplitInfo records without touching the frame itself.
    /// </summary>
    public class AutoPlateSplitter : IAutoPlateSplitter
    {
        /// <summary>
        /// Supplies the frame, its host, the datum plane and the tool settings that every instance
        /// method reads.
        /// </summary>
        private readonly WallFramingManager _frameManager;

        public AutoPlateSplitter(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Command for a single selected frame: returns Succeeded only when AutoSplitAndUpdate
        /// returns false. A null or arc selection, a true result or any exception all end in
        /// Cancelled.
        /// </summary>
        public static Autodesk.Revit.UI.Result AutoSplitTopBottomPlates(UIDocument uiDoc)
        {
            try
            {
                // Get frame from user selection
                WallAndFrames wallAndFrames = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc);
                // Arc hosts are skipped entirely, so no splits are calculated for them.
                if (wallAndFrames != null && !wallAndFrames.IsArc())
                {
                    GLOBAL_STATE.SetFrameHostType(wallAndFrames);
                    // Only the first frame of the selected host is split.
                    TotalFrame frame = wallAndFrames.Frames.First();

                    // Add splitting configuration to the frame and split it
                    if (!AutoSplitAndUpdate(WallFramingManager.GetFrameManager(wallAndFrames.FrameHost, frame), true))
                    {
                        return Autodesk.Revit.UI.Result.Succeeded;
                    }
                }
            }
            catch { }
            return Autodesk.Revit.UI.Result.Cancelled;
        }

        /// <summary>
        /// Returns the value of FramingUpdater.UpdateFrame, which both commands treat as a stop
        /// signal when true. The splits are added to the frame before the update so that the
        /// updater sees them.
        /// </summary>
        public static bool AutoSplitAndUpdate(WallFramingManager frameManager, bool startProgress)
        {
            // Declared outside the try so the catch block can take back exactly the splits this
            // call added.
            List<SegmentSplitInfo> topBottomPlateAutoSplits = null;
            try
            {
                // The factory decides which IAutoPlateSplitter implementation does the calculation
                // for this manager.
                var autoPlateSpliter = new AutoPlateSpliterFactory(frameManager).Create();
                topBottomPlateAutoSplits = autoPlateSpliter.CalculateAutoSplitsOfPlates();

                // Add new auto split to the frame
                frameManager.Frame.SplitsOfFrame.Splits.AddRange(topBottomPlateAutoSplits);

                // Update frame
                var frameUpdater = new FramingUpdater(frameManager.FrameHost, frameManager.Frame);
                return frameUpdater.UpdateFrame(frameManager.Frame, startProgress);
            }
            catch
            {
                // Rollback: if calculating or updating throws, the splits appended above are
                // removed again so the frame's split list is left as it was.
                if (topBottomPlateAutoSplits != null)
                {
                    foreach (SegmentSplitInfo split in topBottomPlateAutoSplits)
                    {
                        frameManager.Frame.SplitsOfFrame.Splits.Remove(split);
                    }
                }
            }
            // Reached only after an exception, because the try block always returns; the frame
            // keeps no new splits, and true makes the caller report Cancelled.
            return true;
        }

        /// <summary>
        /// Command for every frame in the project. It asks once for confirmation and then splits
        /// and updates each frame in turn, committing after each one. Because of that, a later
        /// cancel or failure leaves the frames already processed split.
        /// </summary>
        public static Autodesk.Revit.UI.Result AutoSplitAllFramesTopBottomPlates(UIDocument uiDoc)
        {
            try
            {
                string caption = FramingLocalizationUtils.GetString("globalCaptionAutoSplittingFrames");
                // A marquee progress window is shown while frames are collected;
                // UserAllowsToContinue hides it around its dialog and shows it again afterwards.
                Progress.Show(caption, isMarquee: true, isCanceleble: false);
                ProgressUtilities.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrames"));
                Progress.ShowCancelButton();

                List<WallAndFrames> wallAndFrames = AllProjectFrames.GetAllProjectFramesGroupedByHost(uiDoc.Document);
                int count = 1;
                // Total number of frames over all hosts, used both in the confirmation question
                // and in the "n of total" progress title.
                int totalCount = wallAndFrames.Sum(x => x.Frames.Count);
                // Starts false and is set to true once a host is met for which IsArc returned
                // true; later hosts pass it to IsArc.
                bool _arc = false;

                // If the user declines, nothing is changed and the method still returns Succeeded.
                if (UserAllowsToContinue(totalCount))
                {
                    ProgressUtilities.SetStatus(caption);
                    foreach (WallAndFrames item in wallAndFrames)
                    {
                        // Arc hosts are skipped; for the other hosts the continue below keeps _arc
                        // unchanged.
                        if (!item.IsArc(_arc))
                        {
                            foreach (TotalFrame frame in item.Frames)
                            {
                                // count is post-incremented, so the first frame shows "1 of total"
                                // and the last shows "total of total".
                                Progress.SetTitle(title: $"{caption}. {count++} of {totalCount}");

                                // Add splitting configuration to the frame and split it
                                List<SegmentSplitInfo> topBottomPlateAutoSplits = new AutoPlateSpliterFactory(
                                    new WallFramingManager(item.FrameHost, frame.LayerInfo.MainLayer, frame.DefaultFrameInfo)
                                ).Create().CalculateAutoSplitsOfPlates();
                                // Frames with no calculated splits are neither updated nor
                                // committed.
                                if (topBottomPlateAutoSplits.Any())
                                {
                                    frame.SplitsOfFrame.Splits.AddRange(topBottomPlateAutoSplits);

                                    // update frame
                                    var frameUpdater = new FramingUpdater(item.FrameHost, frame);
                                    // A true result from the updater stops the whole run. The
                                    // finally block still hides the progress window, and frames
                                    // committed earlier stay split.
                                    if (frameUpdater.UpdateFrame(frame, false) == true)
                                    {
                                        return Autodesk.Revit.UI.Result.Cancelled;
                                    }
                                    // Committing per frame keeps each finished frame's changes
                                    // even if a later frame fails.
                                    GlobalTransaction.CommitTransactionWallPlus();
                                }
                            }
                            continue;
                        }

                        // Reached only for arc hosts, because non-arc hosts leave through the
                        // continue above.
                        _arc = true;
                    }
                }
            }
            catch
            {
                // Any exception during collection, calculation or update ends the run as Failed;
                // earlier commits are not undone here.
                return Autodesk.Revit.UI.Result.Failed;
            }
            finally
            {
                if (Progress.IsShown)
                    Progress.Hide(force: true);
            }
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Shows a localized OK/Cancel question containing the frame count and returns true only
        /// when the OK button was chosen.
        /// </summary>
        public static bool UserAllowsToContinue(int totalCount)
        {
            // The localized text is used as a format string, and totalCount fills its first
            // placeholder.
            var question = string.Format(Localization.GetString("globalMessageContinueToSplitTopBottomPlatesForAllFrames"), totalCount);

            MessageBoxExInfo info = new MessageBoxExInfo
            {
                Text = question,
                Title = AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                Icon = MessageBoxExIcons.Question
            };

            info.Buttons = new List<MessageBoxExButton>
            {
                new MessageBoxExButton("OK", $"_{Localization.GetString("buttonOK")}"),
                new MessageBoxExButton("Cancel", Ac.Mui.Localization.GetString("buttonCancel"))
            };

            // Set whether option check will be used
            info.UseOptionCheck = false;

            // The progress window is hidden before the dialog so it does not sit over the
            // question, then shown again after the answer.
            if (Progress.IsShown)
            {
                Progress.Hide(force: false);
            }

            string answer = MessageBoxExWPF.Show(info, new MessageBoxWpfTemplates.SmartAssembliesMessageData
            {
                Zero = question,
                Tag = "Normal"
            });

            if (!Progress.IsShown)
            {
                Progress.Show(false, false);
            }

            // Closing the dialog in any other way than with the OK button counts as declining.
            return answer == "OK";
        }

        /// <summary>
        /// Builds all split records for the manager's frame and does not modify the frame. Rows are
        /// handled in the fixed order top, bottom, top cover, bottom pad. Each row produces its
        /// splits, optionally adjusts them against the previous row, then doubles them with
        /// mirrored copies. Any exception ends the calculation and returns whatever was collected
        /// before it.
        /// </summary>
        public List<SegmentSplitInfo> CalculateAutoSplitsOfPlates()
        {
            List<SegmentSplitInfo> autoSplits = new List<SegmentSplitInfo>();
            try
            {
                // Get splitting verticals
                Document doc = _frameManager.FrameHost.Document;
                // Stud segments that cuts may be placed on; they are shared by every plate of
                // every row.
                List<LineBeamAndSegmentUID> splittingVerticals = TotalFrameUtils.GetSplittingVerticals(_frameManager).Value;

                // Make split settings for Top Split in normal and staggered
                ToolSettings splitSettings = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings;
                AutoSplitSettings originalSettings = new AutoSplitSettings(splitSettings, false); // always start from left

                //Get top beams from complete frame in rows
                var topRowBeams = _frameManager.Frame.GetTopProfileBeamsInRows(doc);
                //Get bottom beams from complete frame in rows
                var bottomRowBeams = _frameManager.Frame.GetBottomProfileBeamsInRows(doc);
                //Get top beams from complete frame in rows excluding covering bottom beam
                var topRowBeamsCoverBottom = _frameManager.Frame.GetTopCoverBeamsInRows(doc);
                //Get bottom pad beams from complete frame in rows excluding pad beam
                var bottomRowBeamsPadBeam = _frameManager.Frame.GetBottomPadBeamsInRows(doc);

                // Row counts come from the highest row index plus one, so row indices are assumed
                // to start at 0 and have no gaps; for example, indices 0, 1 and 2 give a count of
                // 3.
                var topRowCount = 0;
                if (topRowBeams.Any())
                {
                    topRowCount = topRowBeams.Max(x => x.Item1) + 1; // plus 1 to get the count
                }

                var bottomRowCount = 0;
                if (bottomRowBeams.Any())
                {
                    bottomRowCount = bottomRowBeams.Max(x => x.Item1) + 1; // plus 1 to get the count
                }

                // Returns the plate end (0 or 1) a top row starts cutting from, so neighbouring
                // rows alternate ends. Example with topRowCount 3: rows 0, 1 and 2 give 0, 1 and
                // 0. With topRowCount 2: row 0 gives (0+1)%2 = 1 and row 1 gives 0, so the last
                // top row always starts from end 0. With one top row, one bottom row and
                // SplitTopBottomPlatesFromSameSide false, row 0 is treated as row 1 and gives 1,
                // while the bottom lambda gives 0 for its single row.
                Func<int, int> getSplittingSettingsFromEndPoint = (rowNumber) =>
                {
                    // in case there is only one row, and the frame uses different sides for plate split then we need to calculate for the next row
                    if (topRowCount == 1 && bottomRowCount == 1 && !splitSettings.SplitTopBottomPlatesFromSameSide)
                    {
                        rowNumber = rowNumber + 1;
                    }

                    // if there are even number of rows, then the left is the first to be split (index starts with 0)
                    // (1+topRowCount) % 2 is the start index of the rows
                    if (topRowCount % 2 == 0) return ((rowNumber + 1) % 2);
                    // Odd row count: the row index parity is used directly.
                    return rowNumber % 2;
                };

                //the same for bottom rows
                Func<int, int> getSplittingSettingsFromEndPointBottom = (rowNumber) =>
                {
                    // if the even rows top rows take last they have even number of rows, so bottom rows starts from opposite side
                    if (bottomRowCount % 2 != 0)
                    {
                        // Same rule as for the top rows, driven by bottomRowCount; it has no
                        // single-row shift, so a lone bottom row always starts from end 0.
                        return (rowNumber % 2);
                    }
                    else
                    {
                        return ((rowNumber + 1) % 2);
                    }
                };

                // Calculate auto splits for only top rows
                List<SegmentSplitInfo> previousSplits = [];
                // Top rows come in the order they are returned, and previousSplits always holds
                // the final, mirrored split list of the last row that was split.
                foreach (var row in topRowBeams)
                {
                    // Dont split first and last rows
                    if (IsSplitRowAllowed(row, true))
                    {
                        // Calculate auto split for one row
                        List<SegmentSplitInfo> rowSplits = [];

                        // set the settings for starting point of split
                        originalSettings.SplitFromEndPoint = getSplittingSettingsFromEndPoint(row.Item1);

                        // Calculate split for each studs of the row
                        foreach (List<FamilyInstance> beamRow in row.Item2)
                        {
                            // Each plate of the row is cut independently, but all of them use the
                            // same start end that was set for this row.
                            foreach (FamilyInstance plate in beamRow)
                            {
                                // The row index is passed on so GetSplit can store it in the
                                // split's settings.
                                List<SegmentSplitInfo> studSplits = CalculateAutoSplitInfo(plate, splittingVerticals, originalSettings, row.Item1, originalSettings.SplitLength);
                                if (studSplits.Any())
                                {
                                    // Do additional data
                                    studSplits.ForEach(x => x.Settings.Add(SettingsConstants.SplitTop, true));

                                    // Add split to all splits of frame
                                    rowSplits.AddRange(studSplits);
                                }
                            }
                        }

                        //Fix splits between Top and Bottom splits! change of plane
                        if (row.Item1 % 2 == 1)
                        {
                            // Only odd rows are adjusted, each against the row just below its
                            // index: row 1 against row 0, row 3 against row 2. Even rows keep
                            // their splits as calculated. The previous list includes the mirrored
                            // copies.
                            NearSplitBetweenRowsFixer nearSplitBetweenRowsFixer = new NearSplitBetweenRowsFixer(_frameManager.FrameHost.Fv);
                            nearSplitBetweenRowsFixer.RearrangeSplitsToAdhereToLastSplitMinimalDistanceSetting(rowSplits, previousSplits, originalSettings);
                        }

                        // Add additional data for mirror function
                        var additionalDataSplits = CalculateAdditionalDataAndMirroredSplits(originalSettings, rowSplits);
                        // Must run before the next row changes originalSettings.SplitFromEndPoint,
                        // because the pairing order and the default lengthening side depend on it.
                        autoSplits.AddRange(additionalDataSplits);
                        previousSplits = additionalDataSplits;
                    }
                }

                //Calculate auto splits for only bottom rows
                previousSplits = [];
                // Same process for the bottom rows, with previousSplits cleared so the top rows do
                // not affect the bottom-row adjustment.
                foreach (var row in bottomRowBeams)
                {
                    // Dont split first and last rows
                    if (IsSplitRowAllowed(row, false))
                    {
                        // Calculate auto split for one row
                        List<SegmentSplitInfo> rowSplits = [];

                        // set the settings for starting point of split
                        originalSettings.SplitFromEndPoint = getSplittingSettingsFromEndPointBottom(row.Item1);

                        // Calculate split for each studs of the row
                        foreach (List<FamilyInstance> beamRow in row.Item2)
                        {
                            foreach (FamilyInstance plate in beamRow)
                            {
                                // Bottom splits get the same row indices as top splits; only the
                                // SplitBottom flag added below tells them apart.
                                List<SegmentSplitInfo> studSplits = CalculateAutoSplitInfo(plate, splittingVerticals, originalSettings, row.Item1, originalSettings.SplitLength);
                                if (studSplits.Any())
                                {
                                    // Do additional data
                                    studSplits.ForEach(x => x.Settings.Add(SettingsConstants.SplitBottom, true));

                                    // Add split to all splits of frame
                                    rowSplits.AddRange(studSplits);
                                }
                            }
                        }

                        //Fix splits between Top and Bottom splits! change of plane
                        if (row.Item1 % 2 == 1)
                        {
                            // Same odd-row adjustment, comparing against the last bottom row
                            // split.
                            NearSplitBetweenRowsFixer nearSplitBetweenRowsFixer = new NearSplitBetweenRowsFixer(_frameManager.FrameHost.Fv);
                            nearSplitBetweenRowsFixer.RearrangeSplitsToAdhereToLastSplitMinimalDistanceSetting(rowSplits, previousSplits, originalSettings);
                        }

                        // Add additional data for mirror function
                        var additionalDataSplits = CalculateAdditionalDataAndMirroredSplits(originalSettings, rowSplits);
                        autoSplits.AddRange(additionalDataSplits);
                        // Kept only for rows that passed IsSplitRowAllowed, so a skipped row
                        // leaves the previous list unchanged.
                        previousSplits = additionalDataSplits;
                    }
                }

                //Calculate auto splits for covering beam on top
                int offset1CoverBeam = 1;
                // The offset places cover rows after the last top row for the start-end choice.
                // Example with topRowCount 2: cover row 0 is evaluated as row 1 and gets (1+1)%2 =
                // 0. With no top rows the cover rows use their own indices.
                if (topRowCount == 0)
                {
                    offset1CoverBeam = 0;
                }

                // Make split settings for TOP spliting on cover beam
                originalSettings = new AutoSplitSettings(splitSettings, true);
                // Settings were rebuilt with the second constructor argument true, and this object
                // is also reused by the bottom pad rows below.
                previousSplits = [];
                // Cover and pad rows are not checked with IsSplitRowAllowed, so every row in these
                // two groups is split.
                foreach (var row in topRowBeamsCoverBottom)
                {
                    // Calculate auto split for one row
                    List<SegmentSplitInfo> rowSplits = [];

                    // set the settings for starting point of split
                    originalSettings.SplitFromEndPoint = getSplittingSettingsFromEndPoint(row.Item1 + offset1CoverBeam);

                    //Calculate split for each studs of the row
                    foreach (List<FamilyInstance> beamRow in row.Item2)
                    {
                        foreach (FamilyInstance plate in beamRow)
                        {
                            // The stored row number continues after the top rows (topRowCount +
                            // index). This can differ from the index used for the start end; with
                            // topRowCount 2, cover row 0 is stored as row 2 but its start end was
                            // chosen as row 1.
                            List<SegmentSplitInfo> studSplits = CalculateAutoSplitInfo(plate, splittingVerticals, originalSettings, (topRowCount + row.Item1), originalSettings.SplitLength);
                            if (studSplits.Any())
                            {
                                // Do additional data
                                studSplits.ForEach(x => x.Settings.Add(SettingsConstants.SplitTop, true));

                                // Add split to all splits of frame
                                rowSplits.AddRange(studSplits);
                            }
                        }
                    }

                    //Fix splits between Top and Bottom splits! change of plane
                    if (row.Item1 % 2 == 1)
                    {
                        NearSplitBetweenRowsFixer nearSplitBetweenRowsFixer = new NearSplitBetweenRowsFixer(_frameManager.FrameHost.Fv);
                        nearSplitBetweenRowsFixer.RearrangeSplitsToAdhereToLastSplitMinimalDistanceSetting(rowSplits, previousSplits, originalSettings);
                    }

                    //Add additional data for mirror function
                    var additionalDataSplits = CalculateAdditionalDataAndMirroredSplits(originalSettings, rowSplits);
                    // Pairs with mirrored copies exactly as for ordinary rows.
                    autoSplits.AddRange(additionalDataSplits);
                    previousSplits = additionalDataSplits;
                }

                //Calculate auto splits for not covering beam on bottom
                int offset2coverBeam = 1;
                // The offset depends on the number of pad row groups, not on their highest index:
                // 1 only when that count is odd and bottom rows exist. Example: one pad row with
                // bottomRowCount 2 is evaluated as row 1, and the even-count rule gives (1+1)%2 =
                // 0.
                if (bottomRowBeamsPadBeam.Count % 2 == 0)
                {
                    offset2coverBeam = 0;
                }

                if (bottomRowCount == 0)
                {
                    offset2coverBeam = 0;
                }

                // Cleared so the pad rows are not adjusted against the last cover row.
                previousSplits = [];
                foreach (var row in bottomRowBeamsPadBeam)
                {
                    // Calculate auto split for one row
                    List<SegmentSplitInfo> rowSplits = [];

                    // set the settings for starting point of split
                    originalSettings.SplitFromEndPoint = getSplittingSettingsFromEndPointBottom((row.Item1 + offset2coverBeam));

                    // Calculate split for each studs of the row
                    foreach (List<FamilyInstance> beamRow in row.Item2)
                    {
                        foreach (FamilyInstance plate in beamRow)
                        {
                            // Pad row numbers continue after the bottom rows (bottomRowCount +
                            // index).
                            List<SegmentSplitInfo> studSplits = CalculateAutoSplitInfo(plate, splittingVerticals, originalSettings, (bottomRowCount + row.Item1), originalSettings.SplitLength);
                            if (studSplits.Any())
                            {
                                // Do additional data
                                studSplits.ForEach(x => x.Settings.Add(SettingsConstants.SplitBottom, true));

                                // Add split to all splits of frame
                                rowSplits.AddRange(studSplits);
                            }
                        }
                    }

                    //Fix splits between Top and Bottom splits! change of plane
                    if (row.Item1 % 2 == 1)
                    {
                        NearSplitBetweenRowsFixer nearSplitBetweenRowsFixer = new NearSplitBetweenRowsFixer(_frameManager.FrameHost.Fv);
                        nearSplitBetweenRowsFixer.RearrangeSplitsToAdhereToLastSplitMinimalDistanceSetting(rowSplits, previousSplits, originalSettings);
                    }

                    //Add additional data for mirror function
                    var additionalDataSplits = CalculateAdditionalDataAndMirroredSplits(originalSettings, rowSplits);
                    autoSplits.AddRange(additionalDataSplits);
                    previousSplits = additionalDataSplits;
                }
            }
            catch { }
            // After an exception this contains only the rows completed before it, each already
            // paired with its mirrored copies.
            return autoSplits;
        }

        /// <summary>
        /// Chooses the top or bottom check for the row index; with both checks as shown returning
        /// false, every ordinary row is split.
        /// </summary>
        private bool IsSplitRowAllowed(Tuple<int, List<List<FamilyInstance>>> row, bool top)
        {
            if (top)
            {
                return !HasTSplitsInTopRow(_frameManager.Frame, row.Item1);
            }

            return !HasTSplitsInBottomRow(_frameManager.Frame, row.Item1);
        }

        public static bool HasTSplitsInTopRow(TotalFrame frame, int row)
        {
            return false;
        }

        public static bool HasTSplitsInBottomRow(TotalFrame frame, int row)
        {
            return false;
        }

        /// <summary>
        /// Cuts one plate into pieces by repeatedly asking GetSplit for the farthest suitable stud
        /// ahead of the current start point. The measured length includes the plate's start and end
        /// lengthening. Returns an empty list for plates no longer than splitLength and for any
        /// exception.
        /// </summary>
        private List<SegmentSplitInfo> CalculateAutoSplitInfo(FamilyInstance plate,
            List<LineBeamAndSegmentUID> frameVerticals, AutoSplitSettings autoSplitSettings,
            int rowNumber, double splitLength)
        {
            // Get plate length
            List<SegmentSplitInfo> topStudSplits = new List<SegmentSplitInfo>();
            try
            {
                Curve plateCurve = plate.GetLocationCurveCurve();

                SplitPlateStartEndLengthener lengthner = new SplitPlateStartEndLengthener(plate);
                // Working length of the plate including its extensions at both ends; this value is
                // reduced after every cut.
                double beamLength = plateCurve.Length + lengthner.GetStartLengthen() + lengthner.GetEndLengthen();

                // Plates that already fit in one piece get no splits.
                if (beamLength > splitLength)
                {
                    // Direction from the chosen start end towards the other end;
                    // (SplitFromEndPoint + 1) % 2 picks the opposite end index.
                    XYZ splitDirectionVector = VectorUtils.GetVector(CurveUtils.GetEndPoint(plateCurve, autoSplitSettings.SplitFromEndPoint),
                                                                    CurveUtils.GetEndPoint(plateCurve, (autoSplitSettings.SplitFromEndPoint + 1) % 2));

                    // The frame's LeftToRight vector, flipped if needed so it points the same way
                    // as the cut direction and distances ahead come out positive.
                    XYZ baseVector = PickBaseVector(splitDirectionVector, _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);

                    // Calculate nearest Studspoints to first split point
                    XYZ splitStartPoint = CurveUtils.GetEndPoint(plateCurve, autoSplitSettings.SplitFromEndPoint);
                    // The start point is moved back past that end's lengthening so distances are
                    // measured from the extended end. End 0 uses the start lengthening and end 1
                    // uses the end lengthening.
                    if (autoSplitSettings.SplitFromEndPoint == 0)
                    {
                        splitStartPoint += splitDirectionVector.Negate() * (lengthner.GetStartLengthen());
                    }
                    else
                    {
                        splitStartPoint += splitDirectionVector.Negate() * lengthner.GetEndLengthen();
                    }

                    bool firstSplit = true;
                    bool calculateNextSplit = true;

                    // Calculate splits along the plate
                    while (calculateNextSplit)
                    {
                        // Only the first piece is limited to splitLength minus SplitLengthening,
                        // which leaves room for the lengthening added at the cut; later pieces may
                        // use the full length.
                        double firstSplitLength = splitLength;
                        if (firstSplit)
                        {
                            firstSplit = false;
                            firstSplitLength = splitLength - autoSplitSettings.SplitLengthening;
                        }

                        // The last argument is the remaining working length, which GetSplit uses
                        // to check the minimal timber length of what would be left.
                        SegmentSplitInfo topStudSplit =
                            GetSplit(frameVerticals, autoSplitSettings, rowNumber, splitDirectionVector, splitStartPoint, baseVector, out double? splitDistanceFromSplitPoint, firstSplitLength, beamLength);
                        if (topStudSplit != null)
                        {
                            // A zero distance means the best stud lies at the current start point;
                            // stopping here keeps the loop from running forever at one place.
                            if (splitDistanceFromSplitPoint.Value.IsZero())
                            {
                                calculateNextSplit = false;
                            }
                            else
                            {
                                topStudSplits.Add(topStudSplit);
                                // The next search starts at the cut just made, and the cut part is
                                // removed from the remaining length.
                                splitStartPoint = splitStartPoint + splitDirectionVector * splitDistanceFromSplitPoint.Value;
                                beamLength = beamLength - splitDistanceFromSplitPoint.Value;
                                // Example: splitLength 6, SplitLengthening 0.5, plate length 14
                                // with no extensions. The first window is 5.5, and a stud at 5
                                // gives remaining 9, which is more than 6, so the search
                                // continues. Then a stud at 5.8 leaves 3.2, which is at most 6, so
                                // cutting stops with two splits.
                                if (DoubleUtilities.IsLessOrEqual(beamLength, splitLength))
                                {
                                    calculateNextSplit = false;
                                }
                            }
                        }
                        else
                        {
                            // No stud qualified, so the rest of the plate stays one piece even if
                            // it is longer than splitLength.
                            calculateNextSplit = false;
                        }
                    }
                }
            }
            catch { }
            return topStudSplits;
        }

        /// <summary>
        /// Returns twice as many splits as it receives: each input split, now given lengthening
        /// data, together with a mirrored copy carrying the reversed data.
        /// </summary>
        public static List<SegmentSplitInfo> CalculateAdditionalDataAndMirroredSplits(AutoSplitSettings autoSplitSettings, List<SegmentSplitInfo> splits)
        {
            List<SegmentSplitInfo> additionalDataSplits = new List<SegmentSplitInfo>();
            foreach (SegmentSplitInfo topStudSplit in splits)
            {
                // calculate lengthening data
                AutoSplitPlateData splitData = topStudSplit.GetSplitLengtheningData();
                // Lengthening data already on the split is kept; otherwise the default for the
                // row's start end is used.
                if (splitData == null)
                {
                    // create default lengtheningData
                    splitData = GetSplitLengtheningData(autoSplitSettings);
                }
                // Written back so the original split carries the data even when it was just
                // created.
                topStudSplit.SetSplitLengtheningData(splitData);

                // reverse lengthening data and create a new mirrored split
                SegmentSplitInfo mirroredSplit = GetMirroredSplit(topStudSplit, splitData);

                // End 0 puts the original before its mirror and end 1 puts the mirror first, so
                // the pair's order follows the row's cutting direction.
                if (autoSplitSettings.SplitFromEndPoint == 0)
                {
                    additionalDataSplits.Add(topStudSplit);
                    additionalDataSplits.Add(mirroredSplit);
                }
                else
                {
                    additionalDataSplits.Add(mirroredSplit);
                    additionalDataSplits.Add(topStudSplit);
                }
            }

            return additionalDataSplits;
        }

        /// <summary>
        /// Deep-copies the split through XML serialization and stores the reversed lengthening data
        /// on the copy under SplitFromAutoSplitPlateSettings.
        /// </summary>
        public static SegmentSplitInfo GetMirroredSplit(SegmentSplitInfo split, AutoSplitPlateData splitData)
        {
            SegmentSplitInfo mirroredSplit = LanmeNo.Utilities.SerializationUtils.Serializer.CloneObjectByXmlSerialization(split);
            // The plane is taken from the original directly instead of from the serialized copy.
            mirroredSplit.SplitPlane = split.SplitPlane;

            AutoSplitPlateData mirroredAutoSplitData = splitData.GetReversed();
            mirroredSplit.SetSerializedSetting(SettingsConstants.SplitFromAutoSplitPlateSettings, mirroredAutoSplitData);

            return mirroredSplit;
        }

        /// <summary>
        /// Default lengthening is applied on the side away from the start end: End for start end 0,
        /// Start for start end 1, both by SplitLengthening.
        /// </summary>
        public static AutoSplitPlateData GetSplitLengtheningData(AutoSplitSettings autoSplitSettings)
        {
            AutoSplitPlateData plateData = new AutoSplitPlateData();
            if (autoSplitSettings.SplitFromEndPoint == 0)
            {
                plateData.LengthenEnds = LengthenEndType.End;
                plateData.LengthenEnd = autoSplitSettings.SplitLengthening;
            }
            else
            {
                plateData.LengthenEnds = LengthenEndType.Start;
                plateData.LengthenStart = autoSplitSettings.SplitLengthening;
            }

            return plateData;
        }

        /// <summary>
        /// Finds the farthest stud ahead of splitStartPoint, within splitLength, that still leaves
        /// at least MinimalTimberLength after SplitLengthening. Returns a split placed on that stud
        /// and outputs its distance. Returns null when no stud qualifies or an exception occurs.
        /// </summary>
        private SegmentSplitInfo GetSplit(List<LineBeamAndSegmentUID> frameVerticals,
                                          AutoSplitSettings autoSplitSettings,
                                          int rowNumber,
                                          XYZ splitVector,
                                          XYZ splitStartPoint,
                                          XYZ baseVector,
                                          out double? splitDistanceFromSplitPoint,
                                          double splitLength,
                                          double remainingBeamLength)
        {
            // The out value stays null whenever no split is returned.
            splitDistanceFromSplitPoint = null;
            try
            {
                // Get for each Stud the distance from the starting point to the middle of the stud on the Slope and the base vector of the framing
                var orderedSegmentDistancesAndDistanceOnSlopePerStud =
                    frameVerticals
                    .GroupBy(x => GetDistanceOnSlope(splitVector, splitStartPoint,
                        x.SegmentLine.GetMiddlePointOfCurve(), baseVector))
                    .ToDictionary(x => x.Key, x => x.ToList())
                    .OrderBy(x => x.Key)
                    .ToList();

                // Remove negative distances
                orderedSegmentDistancesAndDistanceOnSlopePerStud.RemoveAll(x => x.Key < 0); // forwarDistance > 0

                // FILTER: check that studs are within next split length
                LineBeamAndSegmentUID plate = null;
                // Distances are sorted ascending and the loop never breaks, so the last stud that
                // qualifies wins; that is the one farthest from the start point.
                foreach (var studPoints in orderedSegmentDistancesAndDistanceOnSlopePerStud)
                {
                    // The window includes splitLength itself, using the tolerant equality check
                    // for the boundary.
                    if ((studPoints.Key >= 0 && studPoints.Key < splitLength) || studPoints.Key.IsDoublesEqual(splitLength))
                    {
                        // Example: remaining 10, SplitLengthening 0.5, MinimalTimberLength 2, stud
                        // at 4.8: 10 − 4.8 − 0.5 = 4.7 ≥ 2, so the stud qualifies.
                        if ((remainingBeamLength - studPoints.Key - autoSplitSettings.SplitLengthening).IsMoreOrEqual(autoSplitSettings.MinimalTimberLength))
                        {
                            // When several studs share one distance, the first stud of that group
                            // is used.
                            splitDistanceFromSplitPoint = studPoints.Key;
                            plate = studPoints.Value.FirstOrDefault();
                        }
                    }
                }

                // did we find a split?
                if (splitDistanceFromSplitPoint != null && plate != null)
                {
                    SegmentSplitInfo topStudSplit = new SegmentSplitInfo();
                    if (plate.SegmentLine != null)
                    {
                        topStudSplit.SplitPlateType = SplitPlateTypes.All;
                        topStudSplit.SplitReason = SplitReasons.TopBottomPlateSplit;

                        // The cut plane is built from the datum plane's LeftToRight vector and the
                        // start point of the chosen stud's line.
                        topStudSplit.SplitPlane = new FrameDatumPlane(_frameManager.FrameHost,
                                                    PlaneUtils.NewPlane(
                                                    _frameManager.DatumPlane.LeftToRight,
                                                    CurveUtils.GetEndPoint(plate.SegmentLine, 0)));

                        // Records the stud the cut sits on, the plate row and a flag marking the
                        // split as automatic.
                        topStudSplit.Settings.Add(SettingsConstants.SplitingStudUID, plate.SegmentBeamUID);
                        topStudSplit.Settings.Add(SettingsConstants.PlateRowNumber, rowNumber);
                        topStudSplit.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplit, true);
                    }

                    return topStudSplit;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns baseVector, or its negation, so that it faces the same side as splitVector.
        /// </summary>
        private XYZ PickBaseVector(XYZ splitVector, XYZ baseVector)
        {
            if (splitVector.IsVectorPointingToSide(baseVector))
            {
                return baseVector;
            }

            return baseVector.Negate();
        }

        /// <summary>
        /// Converts the run along the base vector into a distance along the plate by dividing by
        /// the dot product of the plate and base directions. Example with unit vectors at 30°: a
        /// run of 1.732 divided by 0.866 gives 2. PickBaseVector keeps this divisor positive.
        /// </summary>
        public double GetDistanceOnSlope(XYZ slopeVector, XYZ otherSlopeP0, XYZ otherSlopeP1, XYZ baseVector)
        {
            return GetLengthOnBaseVector(otherSlopeP0, otherSlopeP1, baseVector) / slopeVector.DotProduct(baseVector);
        }

        public XYZ GetLenghtVectorOnBaseVector(XYZ slopeP0, XYZ slopeP1, XYZ baseVector)
        {
            double length = GetLengthOnBaseVector(slopeP0, slopeP1, baseVector);
            // Adding and subtracting slopeP0 cancel out, so the result is baseVector scaled by the
            // projected length.
            return slopeP0 + baseVector * length - slopeP0;
        }

        public static double GetLengthOnBaseVector(XYZ slopeP0, XYZ slopeP1, XYZ baseVector)
        {
            var vector = VectorUtils.GetVector(slopeP0, slopeP1);
            double length = vector.DotProduct(baseVector);

            // Multiplies the distance between the points by the dot product of their direction
            // with the base vector. For a unit direction and a unit base this is the signed
            // projection of P0→P1 onto the base, which is negative for points behind P0.
            return slopeP0.DistanceTo(slopeP1) * length;
        }
    }
}
