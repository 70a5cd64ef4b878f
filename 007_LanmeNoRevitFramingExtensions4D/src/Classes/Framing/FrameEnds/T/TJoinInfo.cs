/*
 * Holds the data for one T-join between the framed wall and a connecting wall, which is identified
 * only by its unique id and looked up in the document on demand. The connector's width and its
 * direction toward the main wall are derived from that lookup and from the center segment's
 * profile curve. UpdateTSplit picks this join's split out of a list by that same id and stamps
 * each match with top-plate split data from ConnectionConfig. LayerGap and TSplit are kept out of
 * XML, so after deserialization they stay empty until set again.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    public class TJoinInfo
    {
        /// <summary>
        /// Reads always return _CustomJoin and the setter discards its value, so a deserialized
        /// join type is never kept.
        /// </summary>
        public TJoinType JoinType
        {
            get { return TJoinType._CustomJoin; }
            set { }
        }

        /// <summary>
        /// Wall, that's forms T-join with another Wall. T-join works only when this wall is perpendicular
        /// </summary>
        public string ConnectorWallUID { get; set; }

        /// <summary>
        /// Central segment, which split another segment and creates a T-join with it. This T-Join version is only a center line version. Left and right versions will find there corresponding segment
        /// </summary>
        public VerticalFrameSegment CenterSegment { get; set; }
        public TJoinConnectionType TConnectionType { get; set; }

        [XmlIgnore]
        public SegmentSplitInfo LayerGap;

        [XmlIgnore]
        public SegmentSplitInfo TSplit;

        public bool Rotate180 { get; set; }
        public RotatableConnectionBase ConnectionConfig { get; set; } = new RotatableConnectionBase();

        public TJoinInfo() { }


        /// <summary>
        /// Returns null both when the element isn't a Wall and when the lookup throws, since the
        /// exception is swallowed.
        /// </summary>
        public Wall GetConnectorWall(Document doc)
        {
            try
            {
                return CollectorUtils.GetElement(doc, ConnectorWallUID) as Wall;
            }
            catch { }
            return null;
        }


        /// <summary>
        /// Returns width of connecting wall. Default value 0
        /// </summary>
        public double GetWidth(Document doc)
        {

            Wall conncetorWall = GetConnectorWall(doc);
            if (conncetorWall != null)
            {
                return conncetorWall.Width;
            }
            return 0;
        }

        /// <summary>
        /// The start point of CenterSegment's profile curve is the reference: if end 0 of the
        /// connector's location curve is the closer end, the curve vector is negated. Any failure
        /// returns the zero vector rather than throwing.
        /// </summary>
        public XYZ GetConnectorToMainWallDirection(Wall connectorWall)
        {
            try
            {

                Curve connectorCurve = LocationUtils.GetLocationCurveCurve(connectorWall);
                XYZ mainWallRightEnd = CenterSegment.ProfileCurve.GetStartPoint();
                if (connectorCurve.GetCurveEndIndexCloserToPoint(mainWallRightEnd) == 0)
                {//right end
                    return connectorCurve.GetVectorOfCurve().Negate();
                }
                else
                {//left end
                    return connectorCurve.GetVectorOfCurve();
                }
            }
            catch { }
            return XYZ.Zero;
        }

        /// <summary>
        /// Matches are splits made for a T-join whose joiner id equals ConnectorWallUID; only the
        /// first becomes TSplit, but every match gets the setting. If the list is null, the
        /// exception is swallowed and TSplit keeps its old value.
        /// </summary>
        public void UpdateTSplit(List<SegmentSplitInfo> neededTJoinSplits)
        {
            try
            {
                List<SegmentSplitInfo> splits = neededTJoinSplits.FindAll(x => x.SplitReason == SplitReasons.TJoin && x.GetSetting(SettingsConstants.TJoinnerUID) == this.ConnectorWallUID);
                TSplit = splits.FirstOrDefault();
                splits.ForEachExt(s => s?.SetSerializedSetting(SettingsConstants.SettingsFromTJoinInstance, ConnectionConfig.PlatesSplitInfo.TopPlate.PlateSplitData.FirstOrDefault()));
            }
            catch { }
        }

    }
}
