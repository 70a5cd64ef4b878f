/*
 * Merges the sheeting parts of a parent part in Revit into larger parts, horizontally, vertically
 * or both, while keeping each merged size within the allowed sheet dimensions. Merge picks the
 * order of directions from the merge type. Each NRounds method repeats a single pass, committing
 * the global transaction after every pass that returns true, until a pass returns false or throws.
 * A single pass rebuilds the part list from the parent and sorts it along the pass direction. It
 * then greedily pairs each part with the first later part that fits and hands the pairs to
 * PartsToMerge to apply in the document. _frameVectors and _partInfos are shared by the methods
 * and are reset at the start of every pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public class PartsMerger
    {
        /// <summary>
        /// Assigned at the start of each pass; InitPartInfos reads its Normal, LeftToRight and
        /// BottomToTop vectors, so it must be set before that call.
        /// </summary>
        private FrameVectors _frameVectors;
        /// <summary>
        /// The parts of the current pass with their face profiles; InitPartInfos replaces the list,
        /// and the pass then replaces it with a sorted copy.
        /// </summary>
        private List<MergablePartInfo> _partInfos=new List<MergablePartInfo>();

        public PartsMerger()
        {
            
        }

        /// <summary>
        /// For the two-direction types the global transaction is committed between the directions,
        /// so the second direction starts from the parts the first one produced. A merge type
        /// matching none of the four branches does nothing.
        /// </summary>
        public void Merge(Part sheetingPart,SheetDimensions sheetDimensions,
            FrameVectors frameVectors,PartMergeType mergeType)
        {
            if (mergeType == PartMergeType.HorizontalFirstVerticalSecond)
            {
                MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
                GlobalTransaction.CommitTransactionWallPlus();
                MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
                return;
            }

            if (mergeType == PartMergeType.VerticalFirstHorizontalSecond)
            {
                MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
                GlobalTransaction.CommitTransactionWallPlus();
                MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
                return;
            }

            if (mergeType == PartMergeType.VerticallyOnly)
            {
                MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
                return;
            }

            if (mergeType == PartMergeType.HorizontallyOnly)
            {
                MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
            }
        }


        /// <summary>
        /// Repeats vertical passes while MergePartsBottomToTop returns true, committing after each
        /// one; any exception ends the loop silently, and earlier commits stay in place.
        /// </summary>
        public void MergePartsBottomToTopNRounds(Part parentPart, SheetDimensions sheetDimensions,
            FrameVectors frameVectors)
        {
            try
            {
                while (MergePartsBottomToTop(parentPart, sheetDimensions, frameVectors))
                {
                    GlobalTransaction.CommitTransactionWallPlus();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Exceptions while building pairs are swallowed, so any pairs collected before a failure
        /// are still passed to MergePartsRevit, whose result becomes the return value.
        /// </summary>
        public bool MergePartsBottomToTop(Part parentPart, SheetDimensions sheetDimensions,
            FrameVectors frameVectors)
        {
            PartsToMerge partsToMerge = new PartsToMerge();
            try
            {
                _frameVectors = frameVectors;
                InitPartInfos(parentPart);


                //IT IS IMPORTANT TO LOOP THE PARTS FROM BOTTOM TO TOP
                var comparer = new XYZ_ByDirectionComparer(frameVectors.BottomToTop);
                // The parts are sorted by the start point of their first bottom curve along
                // BottomToTop, and each part is only compared with parts after it in that order.
                _partInfos = _partInfos.OrderBy(x => CurveUtils.GetEndPoint(x.PartProfile.BottomCurves.First(), 0),
                    comparer).ToList();

                // The outer loop stops one short because the last part has no later partner.
                for (int i = 0; i < _partInfos.Count - 1; i++)
                {
                    MergablePartInfo partInfo1 = _partInfos[i];

                    // A part already paired in this pass is skipped, so each part joins at most
                    // one pair per pass; larger sheets build up over later rounds.
                    if (partsToMerge.IsAlreadyInMerge(partInfo1.Part.Id))
                            continue;

                    for (int j = i+1; j < _partInfos.Count; j++)
                    {
                        MergablePartInfo partInfo2 = _partInfos[j];

                        if (partsToMerge.IsAlreadyInMerge(partInfo2.Part.Id))
                            continue;

                        if (partInfo1.CanMergePartOnTop(partInfo2))
                        {
                            // Stacked parts add their heights and keep the larger length. For
                            // example, heights 1200 and 1000 with lengths 2400 and 2400 give 2200
                            // high by 2400 wide, which must pass AllowsDimensions.
                            var newSheetHeight = PartUtilities.GetPartHeight(partInfo1.Part)
                                        + PartUtilities.GetPartHeight(partInfo2.Part);

                            var newSheetWidth =
                                Math.Max(PartUtilities.GetPartLength(partInfo1.Part),
                                    PartUtilities.GetPartLength(partInfo2.Part));

                            if (sheetDimensions.AllowsDimensions(newSheetHeight, newSheetWidth))
                            {
                                partsToMerge.MergeParts(partInfo1.Part.Id, partInfo2.Part.Id);
                                // Only the first fitting partner is taken, and the search moves on
                                // to the next lower part.
                                break;
                            }
                        }
                    }
                }

            }
            catch { }

            return partsToMerge.MergePartsRevit(parentPart.Document);
        }


        /// <summary>
        /// Repeats horizontal passes the same way as the vertical rounds, stopping when a pass
        /// returns false or throws.
        /// </summary>
        public void MergePartsLeftToRightNRounds(Part parentPart, SheetDimensions sheetDimensions,
            FrameVectors frameVectors)
        {
            try
            {
                while (MergePartsLeftToRight(parentPart, sheetDimensions, frameVectors))
                {
                    GlobalTransaction.CommitTransactionWallPlus();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the vertical pass, this method has no try/catch, so an exception reaches
        /// MergePartsLeftToRightNRounds, which ends the rounds without merging this pass's pairs.
        /// </summary>
        public bool MergePartsLeftToRight(Part parentPart, SheetDimensions sheetDimensions,
            FrameVectors frameVectors)
        {
            _frameVectors = frameVectors;
            InitPartInfos(parentPart);


            //IT IS IMPORTANT TO LOOP THE PARTS FROM LEFT TO RIGHT
            var comparer = new XYZ_ByDirectionComparer(frameVectors.LeftToRight);
            _partInfos = _partInfos.OrderBy(x => CurveUtils.GetEndPoint(x.PartProfile.BottomCurves.First(), 0),
                comparer).ToList();

            PartsToMerge partsToMerge = new PartsToMerge();

            for (int i = 0; i < _partInfos.Count - 1; i++)
            {
                MergablePartInfo partInfo1 = _partInfos[i];
                if (partsToMerge.IsAlreadyInMerge(partInfo1.Part.Id))
                    continue;

                for (int j = i+1; j < _partInfos.Count; j++)
                {
                    MergablePartInfo partInfo2 = _partInfos[j];

                    if (partsToMerge.IsAlreadyInMerge(partInfo2.Part.Id))
                        continue;

                        if (partInfo1.CanMergePartOnSide(partInfo2))
                    {
                        // Side-by-side parts add their lengths and keep the larger height. For
                        // example, lengths 1200 and 1500 with heights 2400 and 2000 give 2400 high
                        // by 2700 wide.
                        var newSheetHeight =
                            Math.Max(PartUtilities.GetPartHeight(partInfo1.Part),
                                PartUtilities.GetPartHeight(partInfo2.Part));

                        var newSheetWidth = PartUtilities.GetPartLength(partInfo1.Part)
                            + PartUtilities.GetPartLength(partInfo2.Part);


                        if (sheetDimensions.AllowsDimensions(newSheetHeight, newSheetWidth))
                        {
                            partsToMerge.MergeParts(partInfo1.Part.Id, partInfo2.Part.Id);
                            break;
                        }
                    }
                }
            }


            return partsToMerge.MergePartsRevit(parentPart.Document);
        }


        /// <summary>
        /// Rebuilds _partInfos from every part returned for parentPart, leaving out those that
        /// BeamCreator.IsBuildInPlace flags and those without a profile.
        /// </summary>
        private void InitPartInfos(Part parentPart)
        {
            _partInfos = new List<MergablePartInfo>();
            var parts = PartUtilities.GetAllParts(parentPart);

            foreach (Part part in parts)
            {
                if (BeamCreator.IsBuildInPlace(part))
                    continue;
                
                var facesAll = FaceUtils.GetFacesAll(part, out Transform transform, true, false);
                // The front face is chosen by the frame normal, and its profile is built in the
                // LeftToRight/BottomToTop frame, so both passes sort and compare in the same
                // coordinates.
                var faceRef = PartUtilities.GetPartFrontFace(facesAll, transform, _frameVectors.Normal);

                ProfileCurveModel profileCurveModel = ProfileCurveUtils.GetFaceProfileModel(faceRef,
                    _frameVectors.LeftToRight, _frameVectors.BottomToTop,
                    true);

                
                
                // Parts whose face gives no profile are left out of the list and so never take
                // part in a merge.
                if(profileCurveModel==null)continue;
                

                _partInfos.Add(new MergablePartInfo(part,profileCurveModel));
            }
        }
    }
}
