/*
 * Captures a curtain wall's location, size, level, mullions and panels from a Revit Wall, then
 * rotates and shifts their points so they are stored relative to the wall's start point, with the
 * wall running along the X axis. The Wall constructor fills the live geometry, and the Add methods
 * attach the mullion and panel lists.
 * RecalculateInertionPointsForAllCurtainGridElementsByOriginAndNorth must then run before
 * CalculateContourLinesByFrame, because the contour walk reads the ...XML points that it writes.
 * Revit objects are marked XmlIgnore, so a deserialised instance keeps only the PelreLiaCutPoint
 * copies and plain values, while the grid-line members copy this wall's U and V lines onto another
 * wall and then hide segments by stored visibility.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Utilities;
using LanmeNo.Geometry.Extensions;
using LanmeNo.BimCore;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Serialization;
using XYZ = Autodesk.Revit.DB.XYZ;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.UnitUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.ElementUtils;
using LanmeNo.CollectionExtensions;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    /// <summary>
    /// Holds two parallel forms of the same wall: live Revit objects and XYZ points used while
    /// working in the model, and PelreLiaCutPoint and plain-value copies that XmlSerializer writes
    /// out.
    /// </summary>
    public class CurtainGridObject
    {
        /// <summary>
        /// The U and V grid-line lists are not serialised and nothing in this class fills them; the
        /// transfer, delete and unpin members read them, so they must be set on both the source and
        /// the target before those calls.
        /// </summary>
        [XmlIgnore]
        public List<GridLinesObject> GridLinesCollectionU;
        [XmlIgnore]
        public List<GridLinesObject> GridLinesCollectionV;
        /// <summary>
        /// Serialised lists; each stays null until the matching Add method receives a non-empty
        /// list.
        /// </summary>
        public List<MullionObject> Mullions;
        public List<MullionObject> FrameMullions;
        public List<PanelObject> Panels;

        [XmlIgnore]
        public UIApplication uiApp { get; set; }
        [XmlIgnore]
        public CurtainGridObject ParentCurtainGridWall { get; set; }

        /// <summary>
        /// The live wall; widthConverted, heightConverted and the grid-line transfer reach its
        /// Document, so on a deserialised instance, where it is null, those paths fall back to "0"
        /// or stop inside their catch blocks.
        /// </summary>
        [XmlIgnore]
        public Wall CurtainGridWall { get; set; }
        [XmlIgnore]
        public ElementId ElementId { get; set; }
        /// <summary>
        /// Numeric form of ElementId obtained through IntOrLong, stored because ElementId itself is
        /// marked XmlIgnore; the contour code compares mullions by this kind of Id.
        /// </summary>
        public long Id { get; set; }
        public string Guid { get; set; }
        [XmlIgnore]
        public Curve LocationCurve { get; set; }
        /// <summary>
        /// The absolute start point of the wall, and the same point raised by baseOffset; they are
        /// written only by RecalculateLocationPointsForAllElements and are not shifted like the
        /// element points.
        /// </summary>
        public PelreLiaCutPoint originXML { get; set; }
        public PelreLiaCutPoint originWithOffsetXML { get; set; }

        public PelreLiaCutPoint locStart { get; set; }
        public PelreLiaCutPoint locEnd { get; set; }
        [XmlIgnore]
        public XYZ LocationCurveDirection { get; set; }
        /// <summary>
        /// Serialisable copies of LocationCurveDirection, set in ExtractLocationAndSizeInfo, and of
        /// the wall's Orientation vector.
        /// </summary>
        public PelreLiaCutPoint LocationCurveDirectionXML { get; set; }
        public PelreLiaCutPoint OrientationXML { get; set; }

        /// <summary>
        /// originWithOffset is origin with Z raised by baseOffset; AddGridLines uses the difference
        /// between two walls' values as the translation from the source wall to the target wall.
        /// </summary>
        [XmlIgnore]
        public XYZ originWithOffset { get; set; }
        [XmlIgnore]
        public XYZ origin { get; set; }
        /// <summary>
        /// startPoint always equals origin; endPoint is the opposite end of the location curve.
        /// </summary>
        [XmlIgnore]
        public XYZ startPoint { get; set; }
        [XmlIgnore]
        public XYZ endPoint { get; set; }
        [XmlIgnore]
        public Level Level { get; set; }
        /// <summary>
        /// Name and elevation of the wall's level; both keep their defaults, null and 0, when
        /// GetLevel returns null.
        /// </summary>
        public string LevelName { get; set; }
        public double LevelOffset { get; set; }

        public double depthOffset { get; set; }
        public double baseOffset { get; set; }
        public double heightOffset { get; set; }

        /// <summary>
        /// Raw values in the API's internal length units, read from the wall's width and
        /// user-height parameters; each stays 0 when its parameter is missing, has no value or is
        /// not stored as a double.
        /// </summary>
        public double width { get; set; }
        public double height { get; set; }

        /// <summary>
        /// Display string in the document's units; any exception, such as a null CurtainGridWall on
        /// a deserialised instance, yields "0".
        /// </summary>
        [XmlIgnore]
        public string widthConverted
        {
            get
            {
                try
                {
                    return MyUnit.ConvertLengthFromApiToVisibleStringValue(width, this.CurtainGridWall.Document);
                }
                catch { }
                return "0";
            }
        }

        /// <summary>
        /// Same conversion and "0" fallback as widthConverted, applied to height.
        /// </summary>
        [XmlIgnore]
        public string heightConverted
        {
            get
            {
                try
                {
                    return MyUnit.ConvertLengthFromApiToVisibleStringValue(height, this.CurtainGridWall.Document);
                }
                catch { }
                return "0";
            }
        }

        /// <summary>
        /// Starts as an empty string; the Wall constructor overwrites it with the wall's mark
        /// parameter value.
        /// </summary>
        public string Mark=string.Empty;

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer; it leaves every field at its default,
        /// so none of the live geometry is available on an instance built this way.
        /// </summary>
        public CurtainGridObject()
        {
        }

        /// <summary>
        /// The order matters: AssignBasicInfo sets CurtainGridWall and LocationCurve, and
        /// GetBaseOffset sets baseOffset, before ExtractLocationAndSizeInfo reads all three to
        /// build origin and originWithOffset.
        /// </summary>
        public CurtainGridObject(Wall wall)
        {
            AssignBasicInfo(wall);
            GetBaseOffset(wall);
            GetLevelInfo(wall);
            ExtractLocationAndSizeInfo();
        }

        /// <summary>
        /// Decides which end of the location curve is the wall's start, then derives the direction,
        /// both origins, the size and the orientation from that choice.
        /// </summary>
        private void ExtractLocationAndSizeInfo()
        {
            XYZ orientationPoint = null;
            // leftPoint is used as a curve end index, 0 or 1; the helper can also supply
            // orientationPoint directly through the ref argument.
            int leftPoint = LocationUtils.GetLeftPointOfLocationLineOfCurtainWallByItsOrientation(CurtainGridWall, ref orientationPoint);
            // When the helper leaves orientationPoint null, the curve end at index leftPoint
            // becomes the start instead.
            if (orientationPoint == null)
            {
                orientationPoint = LocationCurve.GetEndPoint(leftPoint); 
            }

            startPoint = orientationPoint;
            // The end point is the opposite end: leftPoint 0 gives end 1, and any other value
            // gives end 0.
            endPoint = LocationCurve.GetEndPoint(leftPoint == 0 ? 1 : 0);
            LocationCurveDirection = VectorUtils.GetVector(orientationPoint, endPoint);
            LocationCurveDirectionXML = new PelreLiaCutPoint(LocationCurveDirection);
            // Only Z changes: a start at (3, 4, 0) with baseOffset 1.5 gives originWithOffset (3,
            // 4, 1.5).
            originWithOffset = new XYZ(orientationPoint.X, orientationPoint.Y, orientationPoint.Z+baseOffset);
            origin = orientationPoint;
            // Each parameter is read only when it exists, has a value and holds a double, so a
            // wall lacking one keeps a size of 0 rather than throwing.
            var widthParam = CurtainGridWall.GetParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
            if (widthParam != null && widthParam.HasValue && widthParam.StorageType == StorageType.Double)
            {
                width = widthParam.AsDouble();
            }
            var heightParam = CurtainGridWall.GetParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            if (heightParam != null && heightParam.HasValue && heightParam.StorageType == StorageType.Double)
            {
                height = heightParam.AsDouble();
            }
            this.OrientationXML = new PelreLiaCutPoint(CurtainGridWall.Orientation);
        }

        /// <summary>
        /// Requires a wall whose Location is a LocationCurve, since the result of the as-cast is
        /// dereferenced directly.
        /// </summary>
        private void AssignBasicInfo(Wall wall)
        {
            this.CurtainGridWall = wall;

            this.ElementId = wall.Id;
            this.Id = wall.Id.IntOrLong();
            this.Guid = wall.UniqueId;
            this.LocationCurve = (wall.Location as LocationCurve).Curve;
            Mark = wall.GetParameterValueString(BuiltInParameter.ALL_MODEL_MARK);
        }

        private void GetLevelInfo(Wall wall)
        {
            var level = wall.GetLevel();
            if (level != null)
            {
                this.LevelName = level.Name;
                this.LevelOffset = level.Elevation;
            }
        }

        private void GetBaseOffset(Wall wall)
        {
            baseOffset = wall.GetParameterValueAsDoubleNotNullable(BuiltInParameter.WALL_BASE_OFFSET);
        }

        /// <summary>
        /// Replaces Mullions with the processed input only when the input has items; null or empty
        /// input leaves the existing list untouched. Each mullion gets its type, family and
        /// position defined, and its cut references are assigned against the two input lists, not
        /// against this object's fields.
        /// </summary>
        public void AddMullionsAndDefineTypeFamily(List<MullionObject> mullions, List<MullionObject> frameMullions)
        {
            if (mullions != null && mullions.Count > 0)
            {
                this.Mullions = new List<MullionObject>();
                foreach (MullionObject m in mullions)
                {
                    // A foreach variable cannot be passed by ref, so it is copied into a local
                    // first; whatever the ref calls leave in that local is what gets stored.
                    MullionObject mullion = m;
                    MullionObject.DefineTypeFamilyForMullion(ref mullion);
                    MullionObject.DefinePositionForMullion(ref mullion);
                    mullion.AssignStartAndEndMullionsIdForCut(mullions, frameMullions);
                    this.Mullions.Add(mullion);
                }
            }
        }

        /// <summary>
        /// Mirror of AddMullionsAndDefineTypeFamily for frame mullions; the parameter order is
        /// reversed here, yet AssignStartAndEndMullionsIdForCut still receives the regular list
        /// first and the frame list second.
        /// </summary>
        public void AddFrameMullionsAndDefineTypeFamily(List<MullionObject> frameMullions, List<MullionObject> mullions)
        {
            if (frameMullions != null && frameMullions.Count > 0)
            {
                this.FrameMullions = new List<MullionObject>();
                foreach (MullionObject m in frameMullions)
                {
                    MullionObject mullion = m;
                    MullionObject.DefineTypeFamilyForMullion(ref mullion);
                    MullionObject.DefinePositionForMullion(ref mullion);
                    mullion.AssignStartAndEndMullionsIdForCut(mullions, frameMullions);
                    this.FrameMullions.Add(mullion);
                }
            }
        }

        /// <summary>
        /// Copies the panel references into a fresh list; null or empty input leaves Panels
        /// unchanged.
        /// </summary>
        public void AddPanels(List<PanelObject> panels)
        {
            if (panels != null && panels.Count > 0)
            {
                this.Panels = new List<PanelObject>();
                foreach (PanelObject p in panels)
                {
                    this.Panels.Add(p);
                }
            }
        }

        /// <summary>
        /// Must run after the Add methods, and only on an instance built from a Wall, because it
        /// reads LocationCurveDirection and origin, which deserialisation does not restore.
        /// Rotation comes before translation: points turn about a vertical axis through origin, so
        /// origin itself stays put, and subtracting it afterwards gives coordinates relative to the
        /// wall start.
        /// </summary>
        public void  RecalculateInertionPointsForAllCurtainGridElementsByOriginAndNorth()
        {
            // A wall already running along +X needs no rotation; a wall running along -X is not
            // almost equal to BasisX and is turned by half a revolution.
            if (!LocationCurveDirection.IsAlmostEqualTo(XYZ.BasisX))
            {
                RotateAllElementsToNorth();
            }
            RecalculateLocationPointsForAllElements();
        }

        /// <summary>
        /// Rotiranje svih elemenata lokacije tako da budu na regularnej osnovi apsolutnog sistema koordinata globalnog modela
        /// </summary>
        private void RotateAllElementsToNorth()
        {
            // The vertical axis runs through origin, from origin to a point 10 units straight
            // above it, so only the X and Y of each point change under the rotation.
            XYZ axisVector = VectorUtils.GetVector(origin, new XYZ(origin.X, origin.Y, origin.Z + 10));
            // Each list is rotated only when present and non-empty; the lists are independent, so
            // their order has no effect on the result.
            if (this.FrameMullions != null && this.FrameMullions.Count>0)
            {
                RotateMullions(ref this.FrameMullions, axisVector);
            }
            if (this.Mullions != null && this.Mullions.Count > 0)
            {
                RotateMullions(ref this.Mullions, axisVector);
            }
            if (this.Panels != null && this.Panels.Count>0)
            {
                RotatePanels(ref this.Panels, axisVector);
            }
        }

        /// <summary>
        /// Rotira početne i krajnje tačke lokacije za svaki mullion
        /// </summary>
        /// <param name="mullions"></param>
        /// <param name="axisVector"></param>
        private void RotateMullions(ref List<MullionObject> mullions, XYZ axisVector)
        {
            // Null mullions and null end points are skipped, and a point is replaced only when
            // RotatePoint returns non-null, so missing data passes through unchanged.
            if (mullions != null)
            {
                foreach (MullionObject mullion in mullions)
                {
                    if (mullion != null)
                    {
                        if (mullion.locStart != null)
                        {
                            var locStart = RotatePoint(mullion.locStart, axisVector);
                            if (locStart != null)
                            {
                                mullion.locStart = locStart;
                            }
                        }

                        if (mullion.locEnd != null)
                        {
                            var locEnd = RotatePoint(mullion.locEnd, axisVector);
                            if (locEnd != null)
                            {
                                mullion.locEnd = locEnd;
                            }
                        }
                    } 
                }
            }
        }

        /// <summary>
        /// Rotira pripadajuće zidne ispune koje prihvataju hosting element za svaki element lokacije
        /// </summary>
        /// <param name="panels"></param>
        /// <param name="axisVector"></param>
        private void RotatePanels(ref List<PanelObject> panels, XYZ axisVector)
        {
            // The five panel points are rotated independently, with the same null skipping as for
            // mullions, so a panel with some points unset still has its other points turned.
            if (panels != null && panels.Count > 0)
            {
                foreach (PanelObject panel in panels)
                {
                    if (panel != null)
                    {
                        if (panel.Origin != null)
                        {
                            var origin = RotatePoint(panel.Origin, axisVector);
                            if (origin != null)
                            {
                                panel.Origin = origin;
                            }
                        }

                        if (panel.LLP != null)
                        {
                            var LLP = RotatePoint(panel.LLP, axisVector);
                            if (LLP != null)
                            {
                                panel.LLP = LLP;
                            }
                        }

                        if (panel.LRP != null)
                        {
                            var LRP = RotatePoint(panel.LRP, axisVector);
                            if (LRP != null)
                            {
                                panel.LRP = LRP;
                            }
                        }

                        if (panel.ULP != null)
                        {
                            var ULP = RotatePoint(panel.ULP, axisVector);
                            if (ULP != null)
                            {
                                panel.ULP = ULP;
                            }
                        }
                        if (panel.URP != null)
                        {
                            var URP = RotatePoint(panel.URP, axisVector);
                            if (URP != null)
                            {
                                panel.URP = URP;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Rotira prosleđeno tačku
        /// </summary>
        /// <param name="p">Tačka koju treba rotirati</param>
        /// <param name="axisVector">Ax rotacije</param>
        /// <returns></returns>
        private XYZ RotatePoint(XYZ p, XYZ axisVector)
        {
            // Repeats the alignment check so the method is correct on its own; when the direction
            // is already almost BasisX, the same point object is returned.
            if (!LocationCurveDirection.IsAlmostEqualTo(XYZ.BasisX))
            {
                //što je potrebno izvršiti rotaciju
                var angle = this.LocationCurveDirection.AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ);
                // AngleOnPlaneTo measures the counter-clockwise turn about Z from the wall
                // direction to BasisX, in the range 0 to 2π; for a wall along +Y that is 3π/2, and
                // this angle is applied about the vertical axis through origin.
                return p.GetPointRotated(origin, axisVector, angle);
            }
            return p;
        }

        /// <summary>
        /// Metod rekalkuliše  tačke inercije svih elemenata lokacije tako da se budu u okviru nulte koordninate globalnog sistema
        /// </summary>
        private void RecalculateLocationPointsForAllElements()
        {
            // Every stored point is shifted by the same origin: with origin (10, 5, 0), a mullion
            // start at (12, 5, 3) is stored as (2, 0, 3).
            XYZ originToSubstract = new XYZ(this.origin.X, this.origin.Y, this.origin.Z);
            // originXML and originWithOffsetXML keep the absolute, unshifted values alongside the
            // relative element points.
            originXML = new PelreLiaCutPoint(origin);
            originWithOffsetXML = new PelreLiaCutPoint(originWithOffset);

            // Only the ...XML fields are written here; the live XYZ points keep their rotated
            // absolute values.
            if (this.FrameMullions != null && this.FrameMullions.Count > 0)
            {
                RecalculatePointsForMullions(ref this.FrameMullions, originToSubstract);
            }
            if (this.Mullions != null && this.Mullions.Count > 0)
            {
                RecalculatePointsForMullions(ref this.Mullions, originToSubstract);
            }
            if (this.Panels != null && this.Panels.Count > 0)
            {
                RecalculatePointsForPanels(ref this.Panels, originToSubstract);
            }
        }

        /// <summary>
        /// Writes locStartXML and locEndXML only for points that exist; a null end leaves that XML
        /// value as it was.
        /// </summary>
        private void RecalculatePointsForMullions(ref List<MullionObject> mullions, XYZ originToSubstract)
        {
            if (mullions != null)
            {
                foreach (MullionObject mullion in mullions)
                {
                    if (mullion != null)
                    {
                        if (mullion.locStart != null)
                        {
                            mullion.locStartXML = new PelreLiaCutPoint(mullion.locStart - originToSubstract);
                        }

                        if (mullion.locEnd != null)
                        {
                            mullion.locEndXML = new PelreLiaCutPoint(mullion.locEnd - originToSubstract);
                        }
                    }
                }
            }
        }

        private void RecalculatePointsForPanels(ref List<PanelObject> panels, XYZ originToSubstract)
        {
            if (panels != null && panels.Count > 0)
            {
                foreach (PanelObject panel in panels)
                {
                    if (panel != null)
                    {
                        // Panel origin falls back to the midpoint of LLP and LRP when Origin is
                        // null; that fallback reads LLP and LRP, so both are expected to be set.
                        if (panel.Origin != null)
                        {
                            panel.OriginXML = new PelreLiaCutPoint(panel.Origin - originToSubstract);
                        }
                        else
                        {
                            var midPointForPanel = PointUtils.GetMiddlePoint(panel.LLP, panel.LRP);
                            panel.OriginXML = new PelreLiaCutPoint(midPointForPanel-originToSubstract);
                        }
                        if (panel.LLP != null)
                        {
                            panel.LLPXML = new PelreLiaCutPoint(panel.LLP - originToSubstract);
                        }

                        if (panel.LRP != null)
                        {
                            panel.LRPXML = new PelreLiaCutPoint(panel.LRP - originToSubstract);
                        }

                        if (panel.ULP != null)
                        {
                            panel.ULPXML = new PelreLiaCutPoint(panel.ULP - originToSubstract);
                        }
                        if (panel.URP != null)
                        {
                            panel.URPXML = new PelreLiaCutPoint(panel.URP - originToSubstract);
                        }
                    }
                }
            }
        }

        #region Contour lines

        /// <summary>
        /// Builds the frame's outline from the normalised XML points, so
        /// RecalculateInertionPointsForAllCurtainGridElementsByOriginAndNorth must have run first.
        /// It starts at the first frame mullion marked left-side or bottom, splits every line at
        /// its crossings, then walks from the end of the first piece through connected pieces. Any
        /// exception, including a null FrameMullions or no matching starting mullion, is logged,
        /// and null is returned.
        /// </summary>
        public List<Autodesk.Revit.DB.Curve> CalculateContourLinesByFrame(Document doc)
        {
            List<Autodesk.Revit.DB.Curve> retVal = null;
            try
            {
                MullionObject startingEdge = null;
                // The first match in list order wins, so the order of FrameMullions decides where
                // the walk begins.
                foreach (MullionObject frame in this.FrameMullions)
                {
                    if (frame != null)
                    {
                        if (frame.LeftSideFrame || frame.ElementIsBottomFrame)
                        {
                            startingEdge = frame;
                            break;
                        }
                    }
                }
                List<Autodesk.Revit.DB.Curve> countorCurves = new List<Autodesk.Revit.DB.Curve>();

                Autodesk.Revit.DB.Curve startingCurve = LineUtils.NewLineBound(startingEdge.locStartXML.GetXYZ(), startingEdge.locEndXML.GetXYZ());

                //get remaining curves
                List<Autodesk.Revit.DB.Curve> remainingCurves = new List<Autodesk.Revit.DB.Curve>();

                // Every other frame mullion becomes a candidate line; because the comparison is by
                // Id, any entry sharing the starting edge's Id is also left out.
                foreach (MullionObject mul in this.FrameMullions)
                {
                    if (mul.Id != startingEdge.Id)
                    {
                        remainingCurves.Add(LineUtils.NewLineBound(mul.locStartXML.GetXYZ(), mul.locEndXML.GetXYZ()));
                    }
                }

                // After this call, startingCurve is only the first piece of the original edge,
                // from its start to the nearest crossing, and the other pieces have joined
                // remainingCurves.
                DivideAllLinesByIntersectingPoints(doc, ref startingCurve, ref remainingCurves);
                countorCurves.Add(startingCurve);
                //get first edge
                var startingPoint = startingCurve.GetEndPoint(0);
                // These two end points of the first piece stay fixed through the whole recursive
                // walk and serve as its stop markers.
                var endingPoint = startingCurve.GetEndPoint(1);
                //tražiti dalje komponente konture
                AquireCountorForFrame(doc, startingPoint, endingPoint, startingCurve, remainingCurves, ref countorCurves);

                // countorCurves always holds at least startingCurve here, so a successful run
                // never returns an empty list; each curve is rebuilt as a new bound line from its
                // end points.
                if (countorCurves != null && countorCurves.Count>0)
                {
                    retVal = new List<Autodesk.Revit.DB.Curve>(countorCurves.Count);
                    for (int i=0; i<countorCurves.Count; i++)
                    {
                        var crv = countorCurves[i]; 
                        var sp = crv.GetEndPoint(0); var ep = crv.GetEndPoint(1);
                        retVal.Add(LineUtils.NewLineBound(sp, ep));
                    }
                }


            }
            catch (Exception ex)
            {
                LoggerByDataTable.WriteLine(ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Splits the starting curve at every point where another line crosses it inside its
        /// length, then splits the other lines against each other, and hands both results back
        /// through the ref parameters.
        /// </summary>
        private void DivideAllLinesByIntersectingPoints(Document doc, ref Autodesk.Revit.DB.Curve startingCurve, ref List<Autodesk.Revit.DB.Curve> remainingCurves)
        {
            Dictionary<double, XYZ> intersectingPoints = new Dictionary<double, XYZ>();
            var sp = startingCurve.GetEndPoint(0); var ep = startingCurve.GetEndPoint(1);
            foreach (Autodesk.Revit.DB.Curve rC in remainingCurves)
            {
                var ip = IntersectionUtils.GetCurvesIntersectionPoint(startingCurve, rC);
                if (ip != null)
                {
                    // Overlapping lines, where either lies on the other according to IsOnCurve,
                    // are ignored, since they share a stretch rather than one crossing point.
                    if (!(startingCurve.IsOnCurve(rC) || rC.IsOnCurve(startingCurve)))
                    {
                        var curveToStarting = sp.DistanceTo(ip);
                        var curveToEnd = ep.DistanceTo(ip);

                        // Crossings within 0.001 of either end are touches rather than splits, so
                        // a corner where two lines meet does not create a zero-length piece.
                        if (curveToStarting > 0.001 && curveToEnd > 0.001)
                        {
                            // Keys are distances from sp; a second crossing within 0.0001 of a
                            // stored distance is treated as the same point and not added again.
                            if (!CheckIfDictionaryContainsDistance(intersectingPoints, curveToStarting))
                            {
                                intersectingPoints.Add(curveToStarting, ip);
                            }
                        }
                    }
                }
            }
            List<Autodesk.Revit.DB.Curve> cachedStartingCurveCurves = null;
            if (intersectingPoints!=null && intersectingPoints.Count>0)
            {
                // Sorting by distance puts the crossings in order from sp to ep: for a line from 0
                // to 10 crossed at 7 and 4, the points become sp, 4, 7, ep, and the pieces are
                // [0,4], [4,7] and [7,10].
                intersectingPoints =
                    intersectingPoints.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value);

                List<XYZ> dividingPoints = new List<XYZ>() { sp };
                dividingPoints.AddRange(intersectingPoints.Values.ToList());
                dividingPoints.Add(ep);

                cachedStartingCurveCurves = new List<Autodesk.Revit.DB.Curve>();
                for (int i = 0; i < dividingPoints.Count - 1; i++)
                {
                    Autodesk.Revit.DB.Curve cS = LineUtils.NewLineBound(dividingPoints[i], dividingPoints[i + 1]);
                    cachedStartingCurveCurves.Add(cS);
                }

                // The first piece replaces startingCurve; the later pieces are placed at the front
                // of the new remaining list, ahead of the divided other lines.
                startingCurve =cachedStartingCurveCurves[0];
            }

            List<Autodesk.Revit.DB.Curve> newRemainingCurves = new List<Autodesk.Revit.DB.Curve>();

            if (cachedStartingCurveCurves != null)
            {
                for (int i=1; i<cachedStartingCurveCurves.Count; i++)
                {
                    newRemainingCurves.Add(cachedStartingCurveCurves[i]);
                }
            }

            // The other lines are split only against the original remainingCurves, never against
            // the starting curve.
            newRemainingCurves.AddRange(DivideRemainingLinesByIntersectingPoints(doc, remainingCurves));
            // The ref parameter is pointed at a new list, so the caller's variable now refers to
            // the divided set.
            remainingCurves = newRemainingCurves;

        }

        /// <summary>
        /// Applies the same splitting rule as for the starting curve to each line against every
        /// other line in the input; a line with no inner crossings is passed through as the same
        /// object.
        /// </summary>
        private List<Autodesk.Revit.DB.Curve> DivideRemainingLinesByIntersectingPoints(
            Document doc,
            List<Autodesk.Revit.DB.Curve> remainingCurves)
        {
            List<Autodesk.Revit.DB.Curve> remainingDividedCurves = new List<Autodesk.Revit.DB.Curve>();
            for (int j=0;j< remainingCurves.Count; j++)
            {
                Dictionary<double, XYZ> intersectingPoints =
                    new Dictionary<double, XYZ>();
                var sp = remainingCurves[j].GetEndPoint(0); var ep = remainingCurves[j].GetEndPoint(1);
                // Crossings are always found against the unsplit input lines, so the pieces
                // produced do not depend on the order in which the lines come.
                for (int i=0; i< remainingCurves.Count; i++)
                {
                    if (i!=j)
                    {
                        var ip = IntersectionUtils.GetCurvesIntersectionPoint(remainingCurves[j], remainingCurves[i]);
                        if (ip != null)
                        {
                            if (!(remainingCurves[j].IsOnCurve(remainingCurves[i]) || remainingCurves[i].IsOnCurve(remainingCurves[j])))
                            {
                                var curveToStarting = sp.DistanceTo(ip);
                                var curveToEnd = ep.DistanceTo(ip);

                                if (curveToStarting > 0.001 && curveToEnd > 0.001)
                                {
                                    if (!CheckIfDictionaryContainsDistance(intersectingPoints, curveToStarting))
                                    {
                                        intersectingPoints.Add(curveToStarting, ip);
                                    }
                                }
                            }
                        }
                    }
                }
                List<Autodesk.Revit.DB.Curve> cachedDividedCurves = null;
                if (intersectingPoints != null && intersectingPoints.Count > 0)
                {
                    intersectingPoints =
                        intersectingPoints.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value);

                    List <XYZ> dividingPoints = new List<XYZ>() { sp };
                    dividingPoints.AddRange(intersectingPoints.Values.ToList());
                    dividingPoints.Add(ep);

                    cachedDividedCurves = new List<Autodesk.Revit.DB.Curve> ();
                    for (int i = 0; i < dividingPoints.Count-1; i++)
                    {
                        Autodesk.Revit.DB.Curve cS=LineUtils.NewLineBound(dividingPoints[i], dividingPoints[i + 1]);
                        cachedDividedCurves.Add(cS);
                    }
                }
                if (cachedDividedCurves!=null)
                {
                    remainingDividedCurves.AddRange(cachedDividedCurves);
                }
                else
                {
                    remainingDividedCurves.Add(remainingCurves[j]);
                }
            }
            return remainingDividedCurves;
        }

        /// <summary>
        /// Linear scan with a 0.0001 tolerance rather than a key lookup, because exact double keys
        /// would miss near-equal distances: with 2.5 stored, 2.50005 counts as present.
        /// </summary>
        private bool CheckIfDictionaryContainsDistance(Dictionary<double, XYZ> intersectingPoints, double dist)
        {
            bool containsKey = false;
            foreach (KeyValuePair<double, XYZ> kvp in intersectingPoints)
            {
                if (Math.Abs(kvp.Key - dist) < 0.0001)
                {
                    containsKey = true;
                }
            }
            return containsKey;
        }

        /// <summary>
        /// Recursive step: finds lines that meet currentCurve at its ending point, turns each into
        /// a candidate that leaves from that point, lets GetNextCurve choose one, then appends it
        /// and recurses from it. start and end never change between calls. The walk stops when
        /// there is no candidate or no choice, or when the chosen line starts within 0.0001 of
        /// start or ends within 0.0001 of end; that final line is not added.
        /// </summary>
        private void AquireCountorForFrame(Document doc, XYZ start, XYZ end, Autodesk.Revit.DB.Curve currentCurve, List<Autodesk.Revit.DB.Curve> remainingCurves, ref List<Autodesk.Revit.DB.Curve> contourCurves)
        {
            List<Tuple<double, Autodesk.Revit.DB.Curve>> intersectingCurvesCollection = new List<Tuple<double, Autodesk.Revit.DB.Curve>>();
            var startingPoint = currentCurve.GetEndPoint(0); var endingPoint = currentCurve.GetEndPoint(1);

            foreach (Autodesk.Revit.DB.Curve iC in remainingCurves)
            {
                var ip = IntersectionUtils.GetCurvesIntersectionPoint(currentCurve, iC);
                if (ip != null)
                {
                    // Only crossings at the current curve's ending point count, so the walk always
                    // continues from where the last piece ended.
                    if (endingPoint.DistanceTo(ip) < 0.0001)
                    {
                        if (!(currentCurve.IsOnCurve(iC) || iC.IsOnCurve(currentCurve)))
                        {
                            // If the crossing is at the candidate's first end, the candidate runs
                            // from there to its other end; if at its second end, the reverse; a
                            // line passing through the point yields two candidates, one in each
                            // direction.
                            if (ip.DistanceTo(iC.GetEndPoint(0)) < 0.0001)
                            {
                                intersectingCurvesCollection.Add(new Tuple<double, Autodesk.Revit.DB.Curve>(startingPoint.DistanceTo(ip), LineUtils.NewLineBound(ip, iC.GetEndPoint(1))));


                            }
                            else if (ip.DistanceTo(iC.GetEndPoint(1)) < 0.0001)
                            {
                                intersectingCurvesCollection.Add(new Tuple<double, Autodesk.Revit.DB.Curve>(startingPoint.DistanceTo(ip), LineUtils.NewLineBound(ip, iC.GetEndPoint(0))));
                            }
                            else
                            {
                                var crv01 = LineUtils.NewLineBound(ip, iC.GetEndPoint(0));
                                if (crv01!=null)
                                {
                                    intersectingCurvesCollection.Add(new Tuple<double, Autodesk.Revit.DB.Curve>(startingPoint.DistanceTo(ip), crv01));
                                }
                                var crv02 = LineUtils.NewLineBound(ip, iC.GetEndPoint(1));
                                if (crv02 != null)
                                {
                                    intersectingCurvesCollection.Add(new Tuple<double, Autodesk.Revit.DB.Curve>(startingPoint.DistanceTo(ip), crv02));
                                }
                            }
                        }
                    }
                }
            }

            List<Autodesk.Revit.DB.Curve> intersectingCurves = new List<Autodesk.Revit.DB.Curve>();
            if (intersectingCurvesCollection != null && intersectingCurvesCollection.Count > 0)
            {
                foreach (Tuple<double, Autodesk.Revit.DB.Curve> tp in intersectingCurvesCollection)
                {
                    intersectingCurves.Add(tp.Item2);
                }
            }
            if (intersectingCurves != null && intersectingCurves.Count > 0)
            {
                //odabir sledeće u nizu
                var nextCurve = this.GetNextCurve(doc, currentCurve, intersectingCurves);
                if (nextCurve != null)
                {
                    var ncP = nextCurve.GetEndPoint(0);
                    var ncE = nextCurve.GetEndPoint(1);

                    // The chosen piece always starts at currentCurve's ending point, so comparing
                    // it with the fixed first-piece points detects that the outline has come back
                    // around and closed.
                    if (ncP.DistanceTo(start) > 0.0001)
                    {
                        if (ncE.DistanceTo(end) > 0.0001)
                        {
                            contourCurves.Add(nextCurve);
                            AquireCountorForFrame(doc, start, end, nextCurve, remainingCurves, ref contourCurves);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the next outline piece from candidates that all start at the current curve's
        /// ending point, judging them by their turning angle as seen along the current curve's
        /// direction. Returns null when the current curve has no direction vector.
        /// </summary>
        private Autodesk.Revit.DB.Curve GetNextCurve(Document doc, Autodesk.Revit.DB.Curve cC, List<Autodesk.Revit.DB.Curve> intersectingCurves)
        {
            Autodesk.Revit.DB.Curve retVal = null;

            XYZ startingPoint = cC.GetEndPoint(0);
            XYZ endingPoint = cC.GetEndPoint(1);

            XYZ originalVector = VectorUtils.GetVectorOfCurve(cC);
            // Vertical axis through the current curve's start, used to turn the current curve and
            // every candidate so that the current curve points along +X.
            XYZ startingRotationVector = VectorUtils.GetVector(startingPoint, new XYZ(startingPoint.X, startingPoint.Y, startingPoint.Z + 10));

            if (originalVector != null)
            {
                //transform
                XYZ startingPointTransformed = new XYZ(startingPoint.X, startingPoint.Y, startingPoint.Z);
                XYZ endingPointTransformed = new XYZ(endingPoint.X, endingPoint.Y, endingPoint.Z);

                // angle is the counter-clockwise turn about Z from the current direction to
                // BasisX, in the range 0 to 2π; a current curve along +Y gives 3π/2.
                var angle = originalVector.AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ);

                if (!originalVector.IsAlmostEqualTo(XYZ.BasisX))
                {
                    startingPointTransformed = startingPointTransformed.GetPointRotated(startingPoint, startingRotationVector, angle);
                    endingPointTransformed = endingPointTransformed.GetPointRotated(startingPoint, startingRotationVector, angle);
                }
                var originalVectorTransformed = VectorUtils.GetVector(startingPointTransformed, endingPointTransformed);

                if (intersectingCurves.Count > 1)
                {
                    List<Tuple<double, Autodesk.Revit.DB.Curve>> angles = new List<Tuple<double, Autodesk.Revit.DB.Curve>>();
                    bool positiveAnglePresent = false; bool negativeAnglePresent = false;
                    foreach (Autodesk.Revit.DB.Curve iC in intersectingCurves)
                    {
                        //rotated point
                        XYZ currStartingPnt = iC.GetEndPoint(0); XYZ currEndingPnt = iC.GetEndPoint(1);

                        XYZ currStartingPntT = new XYZ(currStartingPnt.X, currStartingPnt.Y, currStartingPnt.Z);
                        XYZ currEndingPntT = new XYZ(currEndingPnt.X, currEndingPnt.Y, currEndingPnt.Z);

                        if (!originalVector.IsAlmostEqualTo(XYZ.BasisX))
                        {
                            currStartingPntT = currStartingPntT.GetPointRotated(startingPoint, startingRotationVector, angle);
                            currEndingPntT = currEndingPntT.GetPointRotated(startingPoint, startingRotationVector, angle);
                        }

                        //get global vector
                        var originalVector2T = VectorUtils.GetVector(currStartingPntT, currEndingPntT);

                        // ag is the counter-clockwise angle from the current direction to the
                        // candidate, in the range 0 to 2π: straight on is 0, a left turn π/2 and a
                        // right turn 3π/2.
                        var ag = originalVectorTransformed.AngleOnPlaneTo(originalVector2T, XYZ.BasisZ);
                        angles.Add(new Tuple<double, Autodesk.Revit.DB.Curve>(ag, iC));

                        // Angles below π count as positive, and angles of π or more count as
                        // negative.
                        if ((Math.PI - ag) > 0)
                        {
                            positiveAnglePresent = true;
                        }
                        else
                        {
                            negativeAnglePresent = true;
                        }
                    }

                    var angleRel = double.MaxValue;

                    foreach (Tuple<double, Autodesk.Revit.DB.Curve> ag in angles)
                    {
                        // With any angle below π present, only candidates below π are considered
                        // and the largest angle wins: for candidates at π/2 and 3π/2, only π/2
                        // qualifies, so it is chosen.
                        if (positiveAnglePresent)
                        {
                            if (Math.PI - ag.Item1 > 0)
                            {
                                var aR = Math.PI - ag.Item1;
                                if (aR < angleRel)
                                {
                                    angleRel = aR;
                                    retVal = ag.Item2;
                                }
                            }
                        }
                        else if (!positiveAnglePresent && negativeAnglePresent)
                        {
                            // With only angles of π or more, the largest angle wins because 2π
                            // minus it is smallest: 3π/2 and 5π/3 give π/2 and π/3, so 5π/3 is
                            // chosen. When every angle is below π, the first branch chooses.
                            var aR = Math.PI * 2 - ag.Item1;
                            if (aR < angleRel)
                            {
                                angleRel = aR;
                                retVal = ag.Item2;
                            }
                        }
                    }
                }
                else
                {
                    // A single candidate is taken without any angle test and re-oriented to run
                    // away from its crossing with the current curve.
                    var iC = intersectingCurves[0];
                    var ip = IntersectionUtils.GetCurvesIntersectionPoint(cC, iC);
                    var iCstartingPoint = iC.GetEndPoint(0);
                    if (iCstartingPoint.DistanceTo(ip) < 0.0001)
                    {
                        retVal = LineUtils.NewLineBound(ip, iC.GetEndPoint(1));
                    }
                    else
                    {
                        retVal = LineUtils.NewLineBound(ip, iC.GetEndPoint(0));
                    }
                }
            }

            return retVal;
        }

        #endregion


        #region ManageCurtainGridLines



        /// <summary>
        /// Searches this wall's panels, and recursively the grids generated inside them, for the
        /// grid whose generating element has elementId. Returns null for an invalid id, for no
        /// panels, when nothing matches, or on any exception.
        /// </summary>
        public CurtainGridObject FindCurtainGrid(ElementId elementId)
        {
            try
            {
                if (this.Panels.IsNullOrEmptyIList() == false)
                {
                    if (elementId!=ElementId.InvalidElementId)
                    {
                        return SearchForPanelByGeneratingElementId(this.Panels, elementId);
                    }
                }
            }
            catch { }
            return null;
        }

        private CurtainGridObject SearchForPanelByGeneratingElementId(List<PanelObject> panels, ElementId elementId)
        {
            CurtainGridObject retVal = null;
            if (panels.IsNullOrEmptyIList() == false)
            {
                if (elementId != ElementId.InvalidElementId)
                {
                    foreach (PanelObject panel in panels)
                    {
                        if (panel != null)
                        {
                            if (panel.PanelGeneratingElement != null)
                            {
                                if (panel.PanelGeneratingCurtainGridObject != null)
                                {
                                    // A match returns that panel's generating grid object;
                                    // otherwise the search goes depth first into that grid's own
                                    // panels, and the loop stops at the first non-null result.
                                    if (panel.PanelGeneratingElement.Id == elementId)
                                    {
                                        retVal = panel.PanelGeneratingCurtainGridObject;
                                    }
                                    else
                                    {
                                        if (panel.PanelGeneratingCurtainGridObject.Panels.IsNullOrEmptyIList() == false)
                                        {
                                            retVal = SearchForPanelByGeneratingElementId(panel.PanelGeneratingCurtainGridObject.Panels, elementId);
                                        }
                                    }
                                }
                            }
                        }
                        if (retVal != null)
                        {
                            break;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Deletes every grid line in the U list and then the V list from the model; this changes
        /// the document, so it needs an open transaction. Exceptions are swallowed, so a failure
        /// silently skips the remaining deletions.
        /// </summary>
        public void DeleteGridLines()
        {
            try
            {
                if (this.GridLinesCollectionU.IsNullOrEmptyIList() == false)
                {
                    DeleteGridLines(this.GridLinesCollectionU);
                }
                if (this.GridLinesCollectionV.IsNullOrEmptyIList() == false)
                {
                    DeleteGridLines(this.GridLinesCollectionV);
                }
            }
            catch
            {
            }
        }

        private void DeleteGridLines(List<GridLinesObject> gridLines)
        {
            if (gridLines.IsNullOrEmptyIList() == false)
            {
                foreach (GridLinesObject gL in gridLines)
                {
                    // A pinned line is unpinned before it is passed to DeleteElement.
                    if (gL.CurtainGridLine.Pinned == true)
                    {
                        gL.CurtainGridLine.Pinned = false;
                    }
                    DocumentUtils.DeleteElement(gL.CurtainGridLine);
                }
            }
        }

        /// <summary>
        /// Clears the pin on every U and V grid line; exceptions are swallowed.
        /// </summary>
        public void UnpinGridLines()
        {
            try
            {
                if (this.GridLinesCollectionU.IsNullOrEmptyIList() == false)
                {
                    UnpinGridLines(this.GridLinesCollectionU);
                }
                if (this.GridLinesCollectionV.IsNullOrEmptyIList() == false)
                {
                    UnpinGridLines(this.GridLinesCollectionV);
                }
            }
            catch
            {
            }
        }

        private void UnpinGridLines(List<GridLinesObject> gridLines)
        {
            if (gridLines.IsNullOrEmptyIList() == false)
            {
                foreach (GridLinesObject gL in gridLines)
                {
                    if (gL.CurtainGridLine.Pinned == true)
                    {
                        gL.CurtainGridLine.Pinned = false;
                    }
                }
            }
        }

        /// <summary>
        /// Copies this wall's grid lines onto gridObject's wall. The target's existing lines are
        /// unpinned, the document is regenerated and the lines are deleted; then this wall's lines
        /// are added at translated positions, the document is regenerated again, and segments
        /// marked hidden are removed. Needs an open transaction and filled grid-line lists on both
        /// objects, and any exception stops the sequence silently.
        /// </summary>
        public void TransferGridLinesInSameCurtainWallToAnotherEmptyCurtainPanel(CurtainGridObject gridObject)
        {
            try
            {
                gridObject.UnpinGridLines();
                this.CurtainGridWall.Document.Regenerate();
                gridObject.DeleteGridLines();

                List<Tuple<GridLinesObject, CurtainGridLine>> addedLines = AddInstanceGridLinesForEmptyCurtainWall(gridObject);
                // Regenerating before the segment step makes the segments read next reflect the
                // newly added lines.
                this.CurtainGridWall.Document.Regenerate();
                if (addedLines.IsNullOrEmptyIList() == false)
                {
                    ManageAddedGridLinesSegments(addedLines);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes each segment of a new line whose stored visibility flag is false. Segments are
        /// first sorted along the full curve's direction so that index i matches
        /// SegmentsVisibility[i]; a line whose segment count differs from the number of flags is
        /// left whole. Three segments with flags true, false, true lose only the middle one.
        /// </summary>
        private void ManageAddedGridLinesSegments(List<Tuple<GridLinesObject, CurtainGridLine>> addedLines)
        {
            if (addedLines.IsNullOrEmptyIList() == false)
            {
                foreach (Tuple<GridLinesObject, CurtainGridLine> addedLine in addedLines)
                {
                    var curveArray = addedLine.Item2.AllSegmentCurves.ToList();
                    if (!curveArray.IsNullOrEmptyIList() && curveArray.Count == addedLine.Item1.SegmentsVisibility.Count)
                    {
                        CurveByDirectionComparer comparer = new CurveByDirectionComparer(addedLine.Item2.FullCurve.GetVectorOfCurve());
                        curveArray.Sort(comparer);
                        for (int i = 0; i < curveArray.Count; i++)
                        {
                            if (addedLine.Item1.SegmentsVisibility[i] == false)
                            {
                                addedLine.Item2.RemoveSegment(curveArray[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// V lines are added with the flag false and U lines with the flag true; each result pairs
        /// the source line with the line created from it, for use in the segment step.
        /// </summary>
        private List<Tuple<GridLinesObject, CurtainGridLine>> AddInstanceGridLinesForEmptyCurtainWall(CurtainGridObject gridObject)
        {
            List<Tuple<GridLinesObject, CurtainGridLine>> retVal = new List<Tuple<GridLinesObject, CurtainGridLine>>();
            
            if (GridLinesCollectionV.IsNullOrEmptyIList() == false)
            {
                List<Tuple<GridLinesObject, CurtainGridLine>> tuples = AddGridLines(this.GridLinesCollectionV, gridObject, false);
                if (tuples.IsNullOrEmptyIList() == false)
                {
                    retVal.AddRange(tuples);
                }
            }
            if (GridLinesCollectionU.IsNullOrEmptyIList() == false)
            {
                List<Tuple<GridLinesObject, CurtainGridLine>> tuples = AddGridLines(this.GridLinesCollectionU, gridObject, true);
                if (tuples.IsNullOrEmptyIList() == false)
                {
                    retVal.AddRange(tuples);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Adds each source line to the target through its midpoint, moved by the offset between
        /// the two walls' originWithOffset values. With this wall at (0, 0, 1), the target at (20,
        /// 0, 1) and a midpoint of (3, 0, 5), the new line passes through (23, 0, 5). The third
        /// AddGridLine argument, false, asks for a line across the whole grid rather than a single
        /// segment.
        /// </summary>
        private List<Tuple<GridLinesObject, CurtainGridLine>> AddGridLines(List<GridLinesObject> gridLines, CurtainGridObject gridObject, bool horizontal)
        {
            List<Tuple<GridLinesObject, CurtainGridLine>> retVal = new List<Tuple<GridLinesObject, CurtainGridLine>>();

            foreach (GridLinesObject gridLine in gridLines)
            {
                // The source full curve is expected to be a Line, since its midpoint is read
                // through an as-cast.
                var midPoint = (gridLine.CurtainGridLine.FullCurve as Line).GetLineMiddle();
                try
                {
                    midPoint = Transform.CreateTranslation(gridObject.originWithOffset - this.originWithOffset).OfPoint(midPoint);
                    var curtainGridLine = gridObject.CurtainGridWall.CurtainGrid.AddGridLine(horizontal, midPoint, false);
                    if (curtainGridLine != null)
                    {
                        retVal.Add(new Tuple<GridLinesObject, CurtainGridLine>(gridLine, curtainGridLine));
                    }

                }
                catch
                {
                    // A line that cannot be added is marked by drawing a point at midPoint in the
                    // target document, and the loop moves on to the next line.
                    gridObject.CurtainGridWall.Document.DrawPoint(midPoint);
                }
            }

            return retVal;
        }

        #endregion

        #region Remove unnecessary divisions

        private void JoinAndBreakCreatedMullion(CurtainGridObject gridObject)
        {

        }
        #endregion
    }
}
