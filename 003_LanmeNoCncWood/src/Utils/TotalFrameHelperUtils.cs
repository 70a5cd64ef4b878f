/*
 * Gathers wooden, non-empty framing members from TotalFrame objects and offers small element
 * classifiers. Three list methods walk every frame and take, in turn, its frame beams, its top
 * cover beams or its bottom pad beams. Each keeps only the members that
 * BeamSelection.NonEmptyBeamSelectionFilter allows for the given material type. The results are
 * merged, members found in several frames are reduced to one, and they are returned as Element. A
 * null or empty frame list, or frames that yield nothing, give an empty list rather than null. The
 * remaining helpers read a main layer id with a -1 fallback and test an element's category,
 * structural usage or BeamAutoParameterFiller rules.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;

namespace LanmeNo.CncWood.Utils
{
    public static class TotalFrameHelperUtils
    {
        internal static List<Element> GetFrameWoodenNonEmptyMembers(Document doc, List<TotalFrame> totalWallFrames, StructuralMaterialType materialType)
        {
            List<Element> elements = new List<Element>();
            var s = new List<FamilyInstance>();

            if (!totalWallFrames.IsNullOrEmptyIList())
            {


                foreach (var totalWallFrame in totalWallFrames)
                {
                    // Calls the single-frame overload below, which already applies the material
                    // filter.
                    var _elements = GetFrameWoodenNonEmptyMembers(doc, totalWallFrame, materialType);

                    if (!_elements.IsNullOrEmptyIList())
                    {
                        s.AddRange(_elements);
                    }
                }
            }

            if (!s.IsNullOrEmptyIList())
            {
                // ElementComparer decides equality, so a member returned by more than one frame
                // appears once in the result.
                s = s.Distinct(ElementComparer<FamilyInstance>.Instance).ToList();

                elements = s.Cast<Element>().ToList();
            }

            return elements;
        }

        internal static List<Element> GetFrameTopPadsWoodenNonEmptyMembers(Document doc, List<TotalFrame> totalWallFrames, StructuralMaterialType materialType)
        {
            List<Element> elements = new List<Element>();
            var s = new List<FamilyInstance>();

            if (!totalWallFrames.IsNullOrEmptyIList())
            {
                // The filter is built once per call and reused for every frame.
                ISelectionFilter _beamSelectionFilter = BeamSelection.NonEmptyBeamSelectionFilter(materialType);

                foreach (var totalWallFrame in totalWallFrames)
                {
                    var _elements = totalWallFrame.GetAllTopCoverBeams(doc);

                    if (!_elements.IsNullOrEmptyIList())
                    {
                        // Drops the beams the filter rejects before they are merged.
                        _elements.RemoveAll(x => !_beamSelectionFilter.AllowElement(x));

                        s.AddRange(_elements);
                    }
                }
            }

            if (!s.IsNullOrEmptyIList())
            {
                s = s.Distinct(ElementComparer<FamilyInstance>.Instance).ToList();

                elements = s.Cast<Element>().ToList();
            }

            return elements;
        }

        internal static List<Element> GetFrameBottomPadsWoodenNonEmptyMembers(Document doc, List<TotalFrame> totalWallFrames, StructuralMaterialType materialType)
        {
            List<Element> elements = new List<Element>();
            var s = new List<FamilyInstance>();

            if (!totalWallFrames.IsNullOrEmptyIList())
            {
                ISelectionFilter _beamSelectionFilter = BeamSelection.NonEmptyBeamSelectionFilter(materialType);

                foreach (var totalWallFrame in totalWallFrames)
                {
                    var _elements = totalWallFrame.GetAllBottomPadBeams(doc);

                    if (!_elements.IsNullOrEmptyIList())
                    {
                        _elements.RemoveAll(x => !_beamSelectionFilter.AllowElement(x));

                        s.AddRange(_elements);
                    }
                }
            }

            if (!s.IsNullOrEmptyIList())
            {
                s = s.Distinct(ElementComparer<FamilyInstance>.Instance).ToList();

                elements = s.Cast<Element>().ToList();
            }

            return elements;
        }

        /// <summary>
        /// Unlike the list overloads, this one takes a single frame, returns FamilyInstance and
        /// neither checks for null nor removes duplicates.
        /// </summary>
        internal static List<FamilyInstance> GetFrameWoodenNonEmptyMembers(Document doc, TotalFrame totalWallFrame, StructuralMaterialType materialType)
        {
            ISelectionFilter _beamSelectionFilter = BeamSelection.NonEmptyBeamSelectionFilter(materialType);

            var s = totalWallFrame.GetAllFrameBeams(doc, true, false);

            s.RemoveAll(x => !_beamSelectionFilter.AllowElement(x));

            return s;
        }

        /// <summary>
        /// Reads the layer id of the first main frame. An empty frame list or a null anywhere in
        /// the chain throws, which is swallowed, and -1 is returned.
        /// </summary>
        public static int GetMainLayerId(WallAndFrames framedHost)
        {
            int mainLayerId = -1;

            try
            {
                mainLayerId = framedHost.FrameHost.GetAllMainFrames()[0].LayerInfo.MainLayer.Layer.LayerId;
            }
            catch { }
            return mainLayerId;
        }

        public static bool IsDetail(this Element element)
        {
            // A null element or category makes the left side null, which never equals the
            // constant, so the result is false.
            return element?.Category?.Id.IntOrLong() == -2009030;
        }

        public static bool IsPlateByContains(this Element element)
        {
            if (element is FamilyInstance fi)
            {
                // A FamilyInstance with Girder usage counts as a plate at once; every other
                // element goes to BeamAutoParameterFiller.
                if (fi.StructuralUsage == StructuralInstanceUsage.Girder)
                    return true;
            }

            return BeamAutoParameterFiller.IsPlateByContains(element);
        }

        public static bool IsStudByContainsOrEmptyUsage(this Element element)
        {
            return BeamAutoParameterFiller.IsStudByContainsOrEmptyUsage(element);

        }
    }
}
