/*
 * Gets stud family instances from the user, either from the current selection or through a prompt.
 * Every prompt uses a stud filter, which may be narrowed to a given frame or frames, a wall join,
 * a horizontal additional element, or extra caller filters joined by logical AND. Some overloads
 * also return the clicked point, the nearest location-curve end, or the stud's wall-and-frames
 * data. Most overloads catch every exception and return null, or an empty list, so a cancelled
 * pick or a failed lookup looks the same as having no stud. One overload also records the
 * frame-host type in GLOBAL_STATE.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using LanmeNo.ElementUtils;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection
{
    public static class StudSelectionManager
    {
        public static FamilyInstance GetSingleStud(UIDocument uiDoc)
        {
            // Supplies the default localized prompt text and delegates to the message overload.
            return GetSingleStud(uiDoc, Localization.GetString("messageSelectStud"));
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, string message)
        {
            try
            {
                ISelectionFilter filter = new StudSelectionFilter();
                var studs = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, filter, message);

                // Exactly one stud is returned. More than one shows an information box and ends
                // with null; none ends with null and no message.
                if (studs.Count == 1)
                {
                    return studs[0];
                }

                if (studs.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Information, true, false);
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }
        /// <summary>
        /// Builds the plain stud filter and forwards to the overload that takes a filter. Because
        /// that overload swallows its own exceptions, the result is null on failure.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out WallAndFrames frame, string message = "")
        {
            var filter = new StudSelectionFilter();
            return GetSingleStud(uiDoc, out frame, filter, message);
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out WallAndFrames frame, ISelectionFilter filter, string message = "")
        {
            // The out frame stays null unless exactly one stud is selected and frame extraction
            // succeeds.
            frame = null;

            try
            {
                // An empty or whitespace message falls back to the default localized prompt.
                if (string.IsNullOrWhiteSpace(message))
                {
                    message = FramingLocalizationUtils.GetString("messageSelectStud");
                }

                var studs = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, filter, message);

                if (studs.Count == 1)
                {
                    // The wall-and-frames data comes from the chosen stud, and its frame-host type
                    // is stored in GLOBAL_STATE before the stud is returned. If either call
                    // throws, the catch returns null, although frame may already be assigned.
                    frame = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(studs[0]);
                    GLOBAL_STATE.SetFrameHostType(frame);
                    return studs[0];
                }

                if (studs.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Information, true, false);
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }
        /// <summary>
        /// Always prompts for a pick and ignores the current selection; pickedPoint receives the
        /// clicked location.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out XYZ pickedPoint)
        {
            pickedPoint = null;

            try
            {
                var selectionFilter = new StudSelectionFilter();
                var element = uiDoc.PromptUserToSelectInModel(ObjectType.Element, selectionFilter,
                    FramingLocalizationUtils.GetString("messageSelectStudOrPlate"), out pickedPoint, true);

                // A picked element that is not a FamilyInstance becomes null through the as cast.
                return element as FamilyInstance;
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, WallAndFrames frame, out XYZ pickedPoint)
        {
            pickedPoint = null;

            try
            {
                // Only studs belonging to the first entry of frame.Frames are accepted. A null
                // frame or an empty Frames list throws here, and the catch turns that into a null
                // result.
                ISelectionFilter selectionFilter = new StudInNeededFrameSelectionFilter(frame.Frames[0], new StudSelectionFilter());
                var element = uiDoc.PromptUserToSelectInModel(ObjectType.Element, selectionFilter,
                    Localization.GetString("messageSelectStudOrPlate"), out pickedPoint, true);

                return element as FamilyInstance;
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public static FamilyInstance GetSingleStudAndEnd(UIDocument uiDoc,
            out int nearestLcEnd)
        {
            // Stays 0 when nothing is picked or the lookup fails.
            nearestLcEnd = 0;

            try
            {
                ISelectionFilter filter = new StudSelectionFilter();
                Reference po = null;

                // The inner catch handles a cancelled or failed PickObject. po then stays null and
                // the method falls through to return null.
                try
                {
                    po = uiDoc.Selection.PickObject(ObjectType.Element, filter,
                        Localization.GetString("messageSelectStudForRidge"));
                }
                catch
                {
                    // ignored
                }

                if (po != null)
                {
                    Element element = uiDoc.Document.GetElement(po);

                    if (element != null)
                    {
                        Curve locationCurve = element.GetLocationCurveCurve();
                        // The end index is chosen by comparing the stud's location curve with the
                        // exact point where the user clicked.
                        nearestLcEnd = UtilsWallPlus.GetLocationCurveEndFromPoint(locationCurve, po.GlobalPoint);

                        return element as FamilyInstance;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public static FamilyInstance GetSingleStudInWallJoinAndFrame(Document doc, UIDocument uiDoc, out WallAndFrames frame)
        {
            frame = null;

            try
            {
                // Wraps the stud filter so that only studs passing the join check can be picked.
                ISelectionFilter filter = new StudInJoinSelectionFilter(new StudSelectionFilter());

                var studs = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, filter,
                    FramingLocalizationUtils.GetString("messageSelectStudInJoin"));

                if (studs.Count == 1)
                {
                    var frameHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(studs[0]);
                    // Passes null as the second argument to GetFrameFromStud.
                    var totalFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(studs[0], null);

                    // The frame is built only when both the host and the frame were found;
                    // otherwise the stud is still returned with frame left null.
                    if (frameHost != null && totalFrame != null)
                    {
                        frame = new WallAndFrames(frameHost);
                        frame.AddFrame(totalFrame);
                    }

                    return studs[0];
                }

                if (studs.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Information, true, false);
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public static FamilyInstance GetSingleStudInAdditionalAndFrame(UIDocument uiDoc, out WallAndFrames frame)
        {
            frame = null;

            try
            {
                // Restricts picks to studs in additional elements of type Horizontal; the false
                // flag is passed through as given.
                ISelectionFilter filter = new StudInAdditionalSelectionFilter(
                    new StudSelectionFilter(), false, AdditionalElementType.Horizontal);

                var studs = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, filter,
                    Localization.GetString("messageSelectStudInAdditional"));

                if (studs.Count == 1)
                {
                    var frameHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(studs[0]);
                    var totalFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(studs[0], null);

                    if (frameHost != null && totalFrame != null)
                    {
                        frame = new WallAndFrames(frameHost);
                        frame.AddFrame(totalFrame);
                    }

                    return studs[0];
                }

                if (studs.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Information, true, false);
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }
        /// <summary>
        /// Returns an empty list, never null, if anything throws.
        /// </summary>
        public static List<FamilyInstance> GetSelectedStudsOrPrompt(UIDocument uiDoc, string message = null)
        {
            var studs = new List<FamilyInstance>();

            try
            {
                ISelectionFilter filter = new StudSelectionFilter();

                // Only a null message is replaced; an empty string is passed through, unlike the
                // overloads that test IsNullOrWhiteSpace.
                if (message == null)
                {
                    message = Localization.GetString("messageSelectStud");
                }

                studs = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, filter, message);
            }
            catch
            {
                // ignored
            }

            return studs;
        }
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, TotalFrame frame)
        {
            try
            {
                // The picked point is required by PromptUserToSelectInModel but is not returned by
                // this overload.
                XYZ p;
                string message = FramingLocalizationUtils.GetString("messageSelectStudOrPlate");
                ISelectionFilter filter = new StudInNeededFrameSelectionFilter(frame, new StudSelectionFilter());
                return uiDoc.PromptUserToSelectInModel(ObjectType.Element, filter, message, out p, true) as FamilyInstance;
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, TotalFrame frame, ISelectionFilter filter,
            string message = null)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(message))
                {
                    message = FramingLocalizationUtils.GetString("messageSelectStudOrPlate");
                }

                XYZ p;
                // The caller's filter is ANDed with the stud filter, and the result is then
                // limited to studs in the given frame.
                ISelectionFilter studFilter = new StudInNeededFrameSelectionFilter(frame,
                        new LogicalAndSelectionFilter(new StudSelectionFilter(), filter));
                return uiDoc.PromptUserToSelectInModel(ObjectType.Element, studFilter, message, out p, true) as FamilyInstance;
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, TotalFrame frame, out XYZ pickedPoint, string message,
            ISelectionFilter aditionalFilter)
        {
            pickedPoint = null;

            try
            {
                ISelectionFilter studFilter = new StudInNeededFrameSelectionFilter(frame, new StudSelectionFilter());
                // Limits picks to studs in the frame, ANDs that with the caller's filter, and
                // hands the combined filter to the generic overload at the end of the class, which
                // does the prompting.
                LogicalAndSelectionFilter logicalAnd = new LogicalAndSelectionFilter(new List<ISelectionFilter>
                {
                    studFilter,
                    aditionalFilter
                });

                return GetSingleStud(uiDoc, logicalAnd, out pickedPoint, message);
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, List<TotalFrame> frames, out XYZ pickedPoint, string message,
            ISelectionFilter aditionalFilter)
        {
            pickedPoint = null;

            try
            {
                // Same as the single-frame overload, except the frame restriction is built from
                // the whole list of frames.
                ISelectionFilter studFilter = new StudInNeededFramesSelectionFilter(frames, new StudSelectionFilter());
                LogicalAndSelectionFilter logicalAnd = new LogicalAndSelectionFilter(new List<ISelectionFilter>
                {
                    studFilter,
                    aditionalFilter
                });

                return GetSingleStud(uiDoc, logicalAnd, out pickedPoint, message);
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Shared prompt used by the combined-filter overloads. pickedPoint stays null if the
        /// prompt throws before assigning it.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, ISelectionFilter selectionFilter,
            out XYZ pickedPoint, string message)
        {
            pickedPoint = null;

            try
            {
                var element = uiDoc.PromptUserToSelectInModel(ObjectType.Element, selectionFilter, message, out pickedPoint, true);
                return element as FamilyInstance;
            }
            catch
            {
                // ignored
            }

            return null;
        }
    }
}
