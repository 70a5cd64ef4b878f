/*
 * Copies a stud frame from one framed host to another host of the same host object type.
 * PromptToCopyFrame collects the source frame and the destination host from the user. CopyFrame
 * checks the two hosts and the options, then pairs each source frame with a destination layer
 * through LayerComparer. CopyFrameX does the actual copy: it groups the source beams, copies the
 * group with a transform from ProfileComparer, stores the frame data on the destination and remaps
 * the copied beams. It then ungroups both groups, deletes the temporary group type, runs the split
 * and mark step and finally the options' after-copy controller.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
    public class FrameCopier
    {
        public FrameCopier()
        {
        }

        /// <summary>
        /// 1) Get source single frame host and frame
        /// 2) Get dest single frame host
        /// 3) Copy frame source -> dest!
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        public Result PromptToCopyFrame(UIDocument uiDoc)
        {
            // The result stays Cancelled when no source frame is picked or when CopyFrame returns
            // false.
            var result = Result.Cancelled;

            //get main from host
            WallAndFrames sourceHostAndFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc);

            //get destination host
            if (sourceHostAndFrame != null)
            {
                // The destination host is wrapped in a FramingHost so that both sides are
                // described by ProfileComparerData, from which the copy transform is later
                // derived.
                var destHost = FramedHostObjectSelectionManager.PrompToSelectHostObject(uiDoc);

                //copy from <FROM> -> <TO>
                if (CopyFrame(uiDoc, sourceHostAndFrame, CopyFrameOptions.GetDefaultOptions(uiDoc),
                        new ProfileComparerData(sourceHostAndFrame.FrameHost),
                        new ProfileComparerData(new FramingHost(destHost)), true))
                    result = Result.Succeeded;
            }

            return result;
        }

        /// <summary>
        /// Source host and destionation host must be of the same type
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="sourceHostAndFrame"></param>
        /// <param name="copyOptions"></param>
        /// <param name="sourceData"></param>
        /// <param name="destinationData"></param>
        /// <returns></returns>
        public static bool CopyFrame(
            UIDocument uiDoc,
            WallAndFrames sourceHostAndFrame,
            CopyFrameOptions copyOptions,
            ProfileComparerData sourceData,
            ProfileComparerData destinationData,
            bool showMessages = true
        )
        {
            // The copy is refused when there is no destination or when the two parent hosts' host
            // object type Ids differ, for example two walls of different wall types; nothing is
            // changed in that case.
            if (destinationData == null || destinationData.Host == null ||
                sourceHostAndFrame.FrameHost.ParentHost.GetHostObjectType().Id !=
                destinationData.Host.ParentHost.GetHostObjectType().Id)
            {
                return false;
            }

            // A destination that already holds a unique frame is skipped but reported as true, so
            // it reads the same as a completed copy.
            if (copyOptions.DontCopyIfIsUniqueFrame &&
                destinationData.Host.IsUniqueFrame())
            {
                return true;
            }

            // Both layer lists are read once here and searched for every frame below.
            var sourceLayers = sourceHostAndFrame.FrameHost.ParentHost.GetAllLayers();
            var destinationLayers = destinationData.Host.ParentHost.GetAllLayers();

            // In this mode every source frame is copied into its matching layer. The individual
            // CopyFrameX results are ignored, so true is returned even when some layers found no
            // match.
            if (copyOptions.CopyAllLayers)
            {
                foreach (var sourceFrame in sourceHostAndFrame.Frames)
                {
                    // The source layer is found by comparing against the frame's LayerInfo, and
                    // the destination layer by comparing against that source layer. When no layer
                    // matches, Find yields null, which makes CopyFrameX return false for this
                    // frame.
                    var sourceLayer = sourceLayers.Find(x =>
                        LayerComparer.IsEqual(uiDoc.Document, sourceFrame.LayerInfo, x));

                    var destinationLayer = destinationLayers.Find(x =>
                        LayerComparer.IsEqual(uiDoc.Document, sourceLayer, x));

                    CopyFrameX(uiDoc, copyOptions, sourceData, destinationData, sourceLayer, destinationLayer,
                        sourceFrame, showMessages);
                }

                return true;
            }
            else
            {
                // Only the first frame is copied here, and its result becomes the method's result.
                var sourceFrame = sourceHostAndFrame.Frames[0];

                var sourceLayer = sourceLayers.Find(x =>
                    LayerComparer.IsEqual(uiDoc.Document, sourceFrame.LayerInfo, x));

                var destinationLayer = destinationLayers.Find(x =>
                    LayerComparer.IsEqual(uiDoc.Document, sourceLayer, x));

                return CopyFrameX(uiDoc, copyOptions, sourceData, destinationData, sourceLayer, destinationLayer,
                    sourceFrame, showMessages);
            }
        }

        /// <summary>
        /// Copies a single frame into one destination layer. It returns true only when the copy,
        /// the remapping and the controller's AfterCopy all succeed. It also returns true when
        /// messages are off and the layer already holds a frame.
        /// </summary>
        private static bool CopyFrameX(
            UIDocument uiDoc,
            CopyFrameOptions copyOptions,
            ProfileComparerData sourceData,
            ProfileComparerData destinationData,
            CompoundStructureLayerInfo sourceLayer,
            CompoundStructureLayerInfo destinationLayer,
            TotalFrame sourceFrame,
            bool showMessages = true
        )
        {
            if (sourceLayer == null || destinationLayer == null)
            {
                return false;
            }

            var isFrameInDestinationLayerAlready = false;
            // When replacing, any frame already in the destination layer is deleted and the copy
            // goes ahead. Otherwise an existing frame blocks the copy.
            if (copyOptions.ReplaceExistingFrames)
            {
                var frame = destinationData.Host.GetTotalFrameFromElementSingular(destinationLayer);
                frame?.DeleteFrameFrom(destinationData.Host);
            }
            else
            {
                isFrameInDestinationLayerAlready = destinationData.Host.HasFrameInLayer(destinationLayer);
            }

            if (isFrameInDestinationLayerAlready == false)
            {
                List<Element> allBeams = sourceFrame.GetAllFrameBeams(uiDoc.Document, true, true)
                    .Cast<Element>().ToList();
                // The transform maps the source profile position onto the destination profile, so
                // the copied beams land in the matching place on the new host.
                Transform copyTransform =
                    ProfileComparer.GetFromToTransform(sourceData,
                        destinationData);

                List<ElementId> beamIds = allBeams.Select(x => x.Id).ToList();
                uiDoc.Document.RegenerateDocument();
                // The beams are grouped so that one CopyElements call moves them as a unit. The
                // returned ids cover the new group and also its members, which is why the Group is
                // filtered out below.
                var group = uiDoc.Document.Create.NewGroup(beamIds);
                var copiedBeams = ElementTransformUtils.CopyElements(
                        uiDoc.Document,
                        new List<ElementId> { group.Id },
                        uiDoc.Document,
                        copyTransform,
                        null)
                    .Select(x => CollectorUtils.GetElement(uiDoc.Document, x));
                // If no copied group is found, the method falls through to false and the source
                // group is left grouped.
                var copiedGroup = copiedBeams.FirstOrDefault(x => x is Group) as Group;

                if (copiedGroup != null)
                {
                    uiDoc.RegenerateWithRefreshActiveView();
                    // The source frame's data must be persisted on the destination layer first,
                    // because the next call reads the destination frame back from what was stored.
                    sourceFrame.PersistOn(destinationData.Host, destinationLayer);
                    var destinationInfo =
                        destinationData.Host.GetTotalFrameFromElement(destinationLayer);

                    IList<ElementId> copiedBeamIds = copiedGroup.GetMemberIds();
                    // Links the copied beam elements to the destination frame information, using
                    // the same source-to-destination transform as the copy.
                    FrameCopyMapper.FixFramesInSelectedFrameHost(
                        destinationData.Host,
                        destinationInfo,
                        copiedBeamIds
                            .Select(x => CollectorUtils.GetElement(uiDoc.Document, x))
                            .ToList(),
                        ProfileComparer.GetFromToTransform(sourceData, destinationData),
                        sourceData,
                        destinationData);

                    // The group type is captured before ungrouping, because the group no longer
                    // exists afterwards. Both groups are dissolved so the beams stand alone, and a
                    // failure while deleting the type is ignored so it cannot undo a finished
                    // copy.
                    var groupType = group.GroupType;
                    group.UngroupMembers();
                    copiedGroup.UngroupMembers();
                    try
                    {
                        DocumentUtils.DeleteElement(groupType);
                    }
                    catch
                    {
                    }

                    PostSingleFrameSuccesfullyCopied(destinationData.Host,
                        destinationInfo); //WE MUST POST AFTER MAKING LINES - > OTHERWISE THIS FUNCTION WILL GIVE NULL EXCEPTIONS


                    // The copy counts as successful only if the controller's AfterCopy returns
                    // Succeeded. The beams remain copied even when it does not.
                    if (copyOptions.CopyController.AfterCopy(destinationData,
                            destinationInfo) == Result.Succeeded)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // With messages on, the existing frame produces a warning and false. With messages
                // off, the same case is treated as success.
                if (showMessages)
                {
                    MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString(
                            "globalMessageHostAlreadyContainsFrameInLayer"),
                        MessageBoxIcon.Warning);
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a rotation about Z, taken at the source curve's start point, by the planar angle
        /// between the two frame normals, followed by a translation between the curves' start
        /// points. For example, normals (1,0,0) and (0,1,0) give π/2; with starts (0,0,0) and
        /// (10,0,0), the point (1,0,0) turns to (0,1,0) and then moves to (10,1,0). The result is
        /// null if any input is null.
        /// </summary>
        private static Transform GetCopyingTransform(Curve sourceLayerCurve, Curve destinationLayerCurve,
            FrameVectors sourceFrameVecctors, FrameVectors destinationFrameVectors)
        {
            Transform copyingTransform = null;
            if (sourceLayerCurve != null && destinationLayerCurve != null &&
                sourceFrameVecctors != null && destinationFrameVectors != null)
            {
                XYZ translation = CurveUtils.GetEndPoint(destinationLayerCurve, 0) -
                                  CurveUtils.GetEndPoint(sourceLayerCurve, 0);
                double rotation = sourceFrameVecctors.Normal.AngleOnPlaneTo(destinationFrameVectors.Normal, XYZ.BasisZ);
                Transform localRotation = Transform.CreateRotationAtPoint(
                    XYZ.BasisZ,
                    rotation,
                    CurveUtils.GetEndPoint(sourceLayerCurve, 0));
                copyingTransform = Transform.CreateTranslation(translation)
                    .Multiply(localRotation);
            }

            return copyingTransform;
        }

        /// <summary>
        /// Splits and cuts parts as needed and tags every frame beam with the host's mark. Any
        /// exception is swallowed, so this follow-up never turns a copy into a failure.
        /// </summary>
        private static void PostSingleFrameSuccesfullyCopied(FramingHost host, TotalFrame frame)
        {
            try
            {
                WallFramingManager.SplitPartsAndCutIfNeeded(host, frame);
                string hostMark = host.ParentHost.GetMark();
                frame?.GetAllFrameBeams(host?.Document, true, false)
                    .ForEach(e => FrameMarker.SetFmHostSortMarkIfCreateSameAssemblies(e, hostMark));
            }
            catch
            {
            }
        }
    }
}
