/*
 * Models a vertical frame segment at a wall end and decides how that end connects to a
 * neighbouring wall. It picks a connection configuration from the default wall-frame settings by
 * join type, finds which end of the host wall it sits at, resolves the framing family symbol of a
 * custom connection, and computes side stud offsets scaled by the angle between the connecting
 * walls. Most lookups swallow exceptions and fall back to 0, false or null, so callers must check
 * results.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;
using Math = System.Math;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class EndFrameSegment : VerticalFrameSegment
    {
        [XmlIgnore]
		/// <summary>
		/// used in el fram model
		/// </summary>
		public bool IsInTriangleEnd;
		/// <summary>
		/// Empty until a deleting element's unique id is recorded; like IsInTriangleEnd it is
		/// skipped by XML serialization.
		/// </summary>
		[XmlIgnore]
		public string ThisElementUidDeletedThisFrameEndBeams = "";
        public VJoinData VJoinData { get; set; }
        public double AngleBetweenConnectingWalls { get; set; }
        public FrameEndType EndType { get; set; }
        public WallJoinType JoinType { get; set; }
        public bool Rotate180 { get; set; }
		/// <summary>
		/// Starts as a fresh configuration so the offset methods can read it before
		/// InitConnectionConfig runs.
		/// </summary>
		public RotatableConnectionBase ConnectionConfig { get; set; } = new RotatableConnectionBase();

        public FrameEndPreviousSheathingState PreviousSheathingState { get; set; }

		/// <summary>
		/// if EndType == FrameEndType.splitAroundPrevious the we flip
		/// </summary>
		public bool IsFSplitedEndAndFlippedToOpposite { get; set; }

        public EndFrameSegment() : base()
        {
        }

        /// <summary>
        /// The defaults describe an L join with the _1Y0X end type and no V-join data.
        /// </summary>
        public EndFrameSegment(Curve curve, int number, FrameSide side, 
	        FrameEndType endType = FrameEndType._1Y0X, WallJoinType joinType = WallJoinType.L, VJoinData vJoinData = null)
	        : base(curve, number, side)
        {
            JoinType = joinType;
            EndType = endType;
            VJoinData = vJoinData;
        }

        /// <summary>
        /// Returns 0 when the start of the wall's location curve lies closer to the profile curve's
        /// start than its end does, otherwise 1, so equal distances give 1. For a wall from (0,0)
        /// to (10,0) and a profile starting at (9,0) the result is 1. A null wall, a missing
        /// profile curve or any failure gives 0.
        /// </summary>
        public int GetWallEnd(Wall wall)
        {
            int frameWallEnd = 0;
            try
            {
                if (wall != null)
                {
                    Curve wallCurve = wall.GetLocationCurveCurve();
                    if(ProfileCurve != null)
                    {
						XYZ startPoint = ProfileCurve.GetStartPoint();
						if (CurveUtils.GetEndPoint(wallCurve, 0).DistanceTo(startPoint) <
							CurveUtils.GetEndPoint(wallCurve, 1).DistanceTo(startPoint))
						{
							frameWallEnd = 0;
						}
						else
						{
							frameWallEnd = 1;
						}
					}
                }
            }
            catch
            {
            }


            return frameWallEnd;
        }

        public Wall GetConnectedWall(Wall hostWall)
        {
            return WallConnectionUtilities.GetConnectingWall(hostWall, GetWallEnd(hostWall));
        }
        public FamilySymbol GetWallEndFramingSymbol(Document doc, TotalFrame frame, out double dimensionInLeftToRightAxis)
        {
	        return GetWallEndFramingSymbol(ConnectionConfig, doc, frame, out dimensionInLeftToRightAxis);
        }
        /// <summary>
        /// Takes the first symbol of the custom connection definition for the frame's current layer
        /// width. The dimension comes from the first definition item with a positive count: the
        /// symbol's H when that item is rotated 90 degrees, otherwise its B. If only the dimension
        /// lookup fails, the symbol is still returned with dimension 0; any other failure returns
        /// null.
        /// </summary>
        public static FamilySymbol GetWallEndFramingSymbol(RotatableConnectionBase connectionConfig, Document doc, TotalFrame frame, out double dimensionInLeftToRightAxis)
        {
			dimensionInLeftToRightAxis = 0;
			try
	        {
		        FamilySymbol fs = connectionConfig.CustomConnection.Definition.GetFirstSymbolWithCount(doc, frame.GetCurrentLayerWidth());
		        try
		        {
			        bool rotate90 = connectionConfig.CustomConnection.Definition.Items.First(x => x.JoinItemDefinition.Count > 0)?.JoinItemDefinition?.Rotate90 ?? false;
			        dimensionInLeftToRightAxis = GetDimensionInLeftToRightAxis(fs, rotate90);
		        }
		        catch
		        {
		        }

		        return fs;
	        }
	        catch
	        {
	        }
	        return null;
        }

        private static double GetDimensionInLeftToRightAxis(FamilySymbol fs, bool rotate90)
        {
	        if (rotate90)
	        {
		        return fs.GetH();
	        }
	        return fs.GetB();
        }
        /// <summary>
        /// Empty means an end type without framing (_0Y0X or _0Y0XMetal) or a custom join whose
        /// definition holds no beams; errors such as a missing custom connection give false.
        /// </summary>
        internal bool IsEmptyWallEndConfig()
        {
	        try
	        {
		        return
			        EndType == FrameEndType._0Y0X || 
			        EndType == FrameEndType._0Y0XMetal ||
			        (IsCustomJoin() && ConnectionConfig.CustomConnection.Definition.GetTotalBeamCount() == 0);
	        }
	        catch
	        {
	        }
	        return false;
        }
        /// <summary>
        /// Picks by this segment's JoinType, so JoinType should be final before this is called.
        /// </summary>
        public void InitConnectionConfig(DefaultWallFrameInfo defaultWallFrameInfo, Wall connectedWall)
        {
	        try
	        {
				ConnectionConfig = PickConnectionConfig(defaultWallFrameInfo, JoinType, connectedWall);
			}
	        catch
	        {
	        }
        }

        /// <summary>
        /// Wraps the chosen default configuration in a new RotatableConnectionBase; null is
        /// returned only if that construction throws.
        /// </summary>
        public static RotatableConnectionBase PickConnectionConfig(DefaultWallFrameInfo defaultWallFrameInfo, WallJoinType joinType, Wall connectedWall = null)
        {
	        RotatableConnectionBase ret = null;
	        try
	        {
				ret = new RotatableConnectionBase(PickConnectionConfigFromDefaultConfiguration(defaultWallFrameInfo, joinType, connectedWall));
			}
	        catch
	        {
	        }

	        return ret;
        }
        /// <summary>
        /// L, V and T joins are tested in that order, each reading its own configuration set with
        /// the connected wall; every other join type falls to the F configuration, chosen by join
        /// type alone. Failures return null.
        /// </summary>
        public static RotatableConnectionBase PickConnectionConfigFromDefaultConfiguration(DefaultWallFrameInfo defaultWallFrameInfo, WallJoinType joinType, Wall connectedWall = null)
        {
		    try
		    {
			    if (joinType.IsLJoin())
			    {
				    return defaultWallFrameInfo.LConnectionConfigurations.GetLConnectionConfig(joinType, connectedWall);
			    }
			    else if (joinType.IsVJoin())
			    {
				    return defaultWallFrameInfo.VConnectionConfigurations.GetVConnectionConfig(joinType, connectedWall);
			    }
			    else if (joinType.IsTJoin())
			    {
				    return defaultWallFrameInfo.TConnectionConfiguration.PickTConfig(connectedWall);
			    }
			    else
			    {
				    return defaultWallFrameInfo.GetFConnectionConfig(joinType);
			    }
		    }
		    catch
		    {
		    }
		    return null;
        }
        internal bool IsTriangle()
        {
	        return IsInTriangleEnd;
        }

		/// <summary>
		/// Adds two parts. SideStudOffset is divided by the absolute tangent of t, and
		/// SideStudOffsetBisecting by the absolute sine of t, when their flags are set, t being
		/// GetAngleT. When t is a multiple of pi both stay unscaled, which avoids dividing by zero.
		/// Walls at pi/2 give t = 3pi/4, so 100 stays 100 and 50 becomes about 70.7.
		/// </summary>
		public double GetSideStudOffset()
		{
			double totalSideStudOffset = 0;
			double angle = GetAngleT();
			if (ConnectionConfig.RecalculateSideStudOffsetByConnectionAngle && 
				!DoubleUtilities.IsDoublesEqual(angle % Math.PI, 0))
			{
				totalSideStudOffset += ConnectionConfig.SideStudOffset / Math.Abs(Math.Tan(angle));
			}
			else
			{
				totalSideStudOffset += ConnectionConfig.SideStudOffset;
			}

			if(ConnectionConfig.RecalculateeSideStudEndOffsetByBisectionAngle && 
				!DoubleUtilities.IsDoublesEqual(angle % Math.PI, 0))
			{
				totalSideStudOffset += ConnectionConfig.SideStudOffsetBisecting / Math.Abs(Math.Sin(angle));
			}
			else
			{
				totalSideStudOffset += ConnectionConfig.SideStudOffsetBisecting;
			}
			return totalSideStudOffset;
		}

		/// <summary>
		/// Same scaling as GetSideStudOffset, applied to the second pair of side stud offsets with
		/// their own flags.
		/// </summary>
		public double GetSideStudOffsetSecond()
		{
			double totalSideStudOffsetSec = 0;
			double angle = GetAngleT();

			if (ConnectionConfig.RecalculateSideStudOffsetSecondByConnectionAngle && 
				!DoubleUtilities.IsDoublesEqual(angle % Math.PI, 0))
			{
				totalSideStudOffsetSec += ConnectionConfig.SideStudOffsetSecond / Math.Abs(Math.Tan(angle));
			}
			else
			{
				totalSideStudOffsetSec += ConnectionConfig.SideStudOffsetSecond;
			}

			if (ConnectionConfig.RecalculateeSideStudEndOffsetSecondByBisectionAngle && 
				!DoubleUtilities.IsDoublesEqual(angle % Math.PI, 0))
			{
				totalSideStudOffsetSec += ConnectionConfig.SideStudOffsetSecondBisecting / Math.Abs(Math.Sin(angle));
			}
			else 
			{ 
				totalSideStudOffsetSec += ConnectionConfig.SideStudOffsetSecondBisecting; 
			}
			return totalSideStudOffsetSec;
		}

		/// <summary>
		/// Dividing by 2 and then multiplying by 2 cancels out, so this is pi minus half the wall
		/// angle. An angle of pi/2 gives 3pi/4, and pi gives pi/2, where the tangent scaling pushes
		/// the first offset toward zero.
		/// </summary>
		public double GetAngleT()
		{
			return (2 * Math.PI - AngleBetweenConnectingWalls / 2 * 2) / 2;
		}

		public bool IsCustomJoin()
		{
			return EndType.IsCustomJoin();
		}


	}
}
