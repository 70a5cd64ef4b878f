/*
 * Measures the trimmer joins of an opening's two sides: for each side a pass-through analyzer
 * walks the join's members from the opening outwards (to the left on the left side, to the right
 * on the right), across the wall's thickness. It gives the width a side's trimmers take, the size
 * of their first and last member, and how far a header or sill may run over them before a
 * trimmer stops it. The static helpers give the trimmer managers of a frame's openings their
 * joins and analyzers.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer
{
    public class CustomTypeLeftRightSideAnalyzer
    {
        private readonly CustomTrimmerPassThroughAnalyzer _left;
        private readonly CustomTrimmerPassThroughAnalyzer _right;
        private readonly XYZ _leftAxis;
        private readonly XYZ _rightAxis;
        private readonly XYZ _acrossAxis;

        public CustomTypeLeftRightSideAnalyzer(CustomTrimmerType customTrimmerType, double currentLayerWidth, Document doc, FrameVectorBase fv,
            IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider = null)
        {
            _leftAxis = fv.LeftToRight.Negate();
            _rightAxis = fv.LeftToRight;
            _acrossAxis = fv.Normal;
            if (customTrimmerType?.CustomTypeLeft != null)
            {
                _left = new CustomTrimmerPassThroughAnalyzer(customTrimmerType.CustomTypeLeft, currentLayerWidth, doc, _leftAxis, _acrossAxis, familySymbolAndDimensionProvider);
            }
            if (customTrimmerType?.CustomTypeRight != null)
            {
                _right = new CustomTrimmerPassThroughAnalyzer(customTrimmerType.CustomTypeRight, currentLayerWidth, doc, _rightAxis, _acrossAxis, familySymbolAndDimensionProvider);
            }
        }

        private CustomTrimmerPassThroughAnalyzer Get(FrameSide side) => side == FrameSide.Right ? _right : _left;

        private XYZ GetAxis(FrameSide side) => side == FrameSide.Right ? _rightAxis : _leftAxis;

        public double GetWidth(FrameSide side)
        {
            return Get(side)?.GetWidth() ?? 0;
        }

        public double GetFirstItemDimension(FrameSide side)
        {
            return Get(side)?.GetCustomDimensionFirstItem(GetAxis(side), _acrossAxis) ?? 0;
        }

        public double GetLastItemDimension(FrameSide side)
        {
            return Get(side)?.GetCustomDimensionLastItem(GetAxis(side), _acrossAxis) ?? 0;
        }

        /// <summary>
        /// True when a header of the given stud type runs over all trimmers of the side; the
        /// distance is then their whole width, else the distance to the trimmer that stops it, whose
        /// size comes out as the flange and whose place among the side's members as the index.
        /// </summary>
        public bool GetPassThroughDistanceTop(Document doc, out double distance, out double flange, out int index, StudType headerStudType, FrameSide side)
        {
            distance = 0;
            flange = 0;
            index = -1;
            var analyzer = Get(side);
            return analyzer == null || analyzer.GetPassThroughTopFromJoinStart(out distance, out flange, out index, headerStudType);
        }

        public bool GetPassThroughDistanceTop(Document doc, out double distance, out double flange, StudType headerStudType, FrameSide side)
        {
            return GetPassThroughDistanceTop(doc, out distance, out flange, out _, headerStudType, side);
        }

        /// <summary>
        /// As GetPassThroughDistanceTop, for a sill.
        /// </summary>
        public bool GetPassThroughDistanceBottom(Document doc, out double distance, out double flange, out int index, FrameSide side)
        {
            distance = 0;
            flange = 0;
            index = -1;
            var analyzer = Get(side);
            return analyzer == null || analyzer.GetPassThroughBottomFromJoinStart(out distance, out flange, out index);
        }

        public bool GetPassThroughDistanceBottom(Document doc, out double distance, out double flange, FrameSide side)
        {
            return GetPassThroughDistanceBottom(doc, out distance, out flange, out _, side);
        }

        /// <summary>
        /// Gives the trimmer managers of the openings that have no trimmer join yet (frames made
        /// before trimmers were placed by joins) the join of the opening's settings.
        /// </summary>
        public static void InitEmptyCustomTrimmersJoins(List<FrameOpening> frameOpenings, TotalFrame frame, FramingHost frameHost)
        {
            if (frameOpenings == null)
            {
                return;
            }
            foreach (var fOpening in frameOpenings)
            {
                if (fOpening?.TrimmerStudsManager != null && fOpening.TrimmerStudsManager.CustomTrimmerType == null)
                {
                    fOpening.TrimmerStudsManager.CustomTrimmerType = fOpening.OpeningSettings?.CustomTrimmerType;
                }
            }
        }

        public static void InitTrimmersCustomAnalyzers(TotalFrame frame, Document doc, double currentLayerWidth)
        {
            InitTrimmersCustomAnalyzers(frame?.FrameOpenings, doc, currentLayerWidth, frame?.CommonWallFrameInfo?.FrameV,
                frame?.GetIFamilySymbolAndDimensionDataProvider());
        }

        /// <summary>
        /// Builds the analyzers of every trimmer manager of the openings: an opening's own and, for
        /// a joined opening, its outer left and right ones.
        /// </summary>
        public static void InitTrimmersCustomAnalyzers(List<FrameOpening> frameOpenings, Document doc, double currentLayerWidth, FrameVectorBase fv,
            IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider = null)
        {
            if (frameOpenings == null || fv == null)
            {
                return;
            }
            foreach (var fOpening in frameOpenings)
            {
                fOpening?.TrimmerStudsManager?.InitCustomTypeAnalyzer(currentLayerWidth, doc, fv, familySymbolAndDimensionProvider);
                if (fOpening?.IsJoinedOpening() == true)
                {
                    fOpening.JoinedOpening.LeftTrimmerManager?.InitCustomTypeAnalyzer(currentLayerWidth, doc, fv, familySymbolAndDimensionProvider);
                    fOpening.JoinedOpening.RightTrimmerManager?.InitCustomTypeAnalyzer(currentLayerWidth, doc, fv, familySymbolAndDimensionProvider);
                }
            }
        }
    }
}
