/*
 * Holds the geometry of one vertical gap in a joined opening and answers whether a trimmer may
 * pass through its left, centre or right part at top or bottom. Each record has three parts, each
 * an item name plus a serialisable curve, and the vertical direction comes from the Left curve,
 * else the Right one. Each Allows method starts from whether the needed curve exists, asks
 * OpeningOpeningJoinController whether the trimmer type can pass at that end, and then compares
 * end points: index 0 for bottom checks and index 1 for top. The extensions read the side
 * sentinels and king offset tags the analyzer writes.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    public class CommonVerticalSegmentsBetweenJoinedOpenings
    {
        /// <summary>
        /// Set by the analyzer only when both neighbouring openings have sloped tops and the
        /// trimmer can pass through the top.
        /// </summary>
        public bool LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter = false;

        public ItemAndSerializedCurve<string> Left { get; set; }
        public ItemAndSerializedCurve<string> Common { get; set; }
        public ItemAndSerializedCurve<string> Right { get; set; }

        /// <summary>
        /// Zero for the outer side records.
        /// </summary>
        public double GapWidth { get; set; } = 0;

        /// <summary>The member type on the right that overlaps the gap, when one does.</summary>
        public DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedType OverlappedProfileRigth { get; set; }

        /// <summary>
        /// Returns null when neither Left nor Right has a curve. Callers then pass that null into
        /// the comparer or distance call inside their try blocks.
        /// </summary>
        private XYZ GetLinesVector()
        {
            XYZ linesVector = null;
            if (Left != null && Left.Line != null)
            {
                linesVector = VectorUtils.GetVectorOfCurve(Left.Line.GetLine());
            }
            else if (Right != null && Right.Line != null)
            {
                linesVector = VectorUtils.GetVectorOfCurve(Right.Line.GetLine());
            }

            return linesVector;
        }

        /// <summary>
        /// From the left, passage is blocked when Left's start point compares before Common's start
        /// along the lines direction; from the right, the same test uses Right's start. When the
        /// controller refuses bottom passage, the geometric test is skipped and the result is just
        /// whether Common has a curve. Any exception leaves the value as it stood.
        /// </summary>
        public bool AllowsToPassCenterOnBottom(Classes.DataClasses.Opening.OpeningModel.Configurations.CustomTrimmerType tryToPassThroughThis, bool fromLeft)
        {
            bool allowToPass = Common?.Line != null;
            try
            {
                if (allowToPass == true && OpeningOpeningJoinController.CanPassOnBottom(tryToPassThroughThis))
                {
                    var comparer = new Geometry.Comparers.XYZ_ByDirectionComparer(GetLinesVector());

                    if (fromLeft)
                    {
                        if (comparer.Compare(CurveUtils.GetEndPoint(Left.Line.GetLine(), 0), CurveUtils.GetEndPoint(Common.Line.GetLine(), 0)) == -1)
                        {
                            allowToPass = false;
                        }
                    }
                    else
                    {
                        if (comparer.Compare(CurveUtils.GetEndPoint(Right.Line.GetLine(), 0), CurveUtils.GetEndPoint(Common.Line.GetLine(), 0)) == -1)
                        {
                            allowToPass = false;
                        }
                    }
                }
            }
            catch { }

            return allowToPass;
        }

        /// <summary>
        /// Allowed only when the chosen side's end point and Common's end point lie at the same
        /// position along the lines direction, that is, their signed distance equals zero within
        /// the doubles tolerance. For example, ends at 2.4 and 2.4 pass, while 2.1 and 2.4 do not.
        /// A refusal from the controller leaves the result as whether Common has a curve.
        /// </summary>
        public bool AllowsToPassCenterOnTop(Classes.DataClasses.Opening.OpeningModel.Configurations.CustomTrimmerType center, bool fromLeft, Classes.Mark.StudType headerStudType)
        {
            bool allowToPass = Common?.Line != null;
            try
            {
                if (allowToPass == true && OpeningOpeningJoinController.CanPassOnTop(center, headerStudType))
                {
                    var linesVector = GetLinesVector();
                    XYZ trimmerPointToCompare = null;
                    if (fromLeft)
                    {
                        trimmerPointToCompare = CurveUtils.GetEndPoint(Left.Line.GetLine(), 1);
                    }
                    else
                    {
                        trimmerPointToCompare = CurveUtils.GetEndPoint(Right.Line.GetLine(), 1);
                    }

                    var commonEnd = CurveUtils.GetEndPoint(Common.Line.GetLine(), 1);

                    allowToPass = trimmerPointToCompare.GetDistanceInVerctorWithSign(commonEnd, linesVector).IsDoublesEqual(0);
                }
            }
            catch { }

            return allowToPass;
        }

        /// <summary>
        /// When the controller allows bottom passage, a pass from the left is refused outright.
        /// From the right, it is refused when Left's start compares before Common's start. If
        /// Common has no curve, the call throws inside the try and the result stays as the Left
        /// check set it.
        /// </summary>
        public bool AllowsToPassLeftBottom(Classes.DataClasses.Opening.OpeningModel.Configurations.CustomTrimmerType center, bool fromLeft)
        {
            bool allowToPass = Left?.Line != null;
            try
            {
                if (allowToPass)
                {
                    var linesVector = GetLinesVector();
                    if (OpeningOpeningJoinController.CanPassOnBottom(center))
                    {
                        if (fromLeft)
                        {
                            return false;
                        }
                        var comparer = new Geometry.Comparers.XYZ_ByDirectionComparer(linesVector);
                        if (comparer.Compare(CurveUtils.GetEndPoint(Left.Line.GetLine(), 0), CurveUtils.GetEndPoint(Common.Line.GetLine(), 0)) == -1)
                        {
                            allowToPass = false;
                        }
                    }
                }
            }
            catch { }

            return allowToPass;
        }

        /// <summary>
        /// Top counterpart of AllowsToPassLeftBottom using end points (index 1). From the right, it
        /// is blocked when Left's end compares after Common's end.
        /// </summary>
        public bool AllowsToPassLeftTop(Classes.DataClasses.Opening.OpeningModel.Configurations.CustomTrimmerType center, bool fromLeft, Classes.Mark.StudType headerStudType)
        {
            bool allowToPass = Left?.Line != null;
            try
            {
                if (allowToPass)
                {
                    var linesVector = GetLinesVector();
                    if (OpeningOpeningJoinController.CanPassOnTop(center, headerStudType))
                    {
                        if (fromLeft)
                        {
                            return false;
                        }
                        var comparer = new Geometry.Comparers.XYZ_ByDirectionComparer(linesVector);
                        if (comparer.Compare(CurveUtils.GetEndPoint(Left.Line.GetLine(), 1), CurveUtils.GetEndPoint(Common.Line.GetLine(), 1)) == 1)
                        {
                            allowToPass = false;
                        }
                    }
                }
            }
            catch { }

            return allowToPass;
        }

        /// <summary>
        /// Only a pass from the left is tested, by requiring Right's end and Common's end to
        /// coincide along the lines direction. From the right it returns false once the controller
        /// allows top passage.
        /// </summary>
        public bool AllowsToPassRighTop(Classes.DataClasses.Opening.OpeningModel.Configurations.CustomTrimmerType right, bool fromLeft, Classes.Mark.StudType headerStudType)
        {
            bool allowToPass = Right?.Line != null;
            try
            {
                if (allowToPass && OpeningOpeningJoinController.CanPassOnTop(right, headerStudType))
                {
                    if (fromLeft)
                    {
                        var linesVector = GetLinesVector();

                        var trimmerEnd = CurveUtils.GetEndPoint(Right.Line.GetLine(), 1);
                        var commonEnd = CurveUtils.GetEndPoint(Common.Line.GetLine(), 1);

                        allowToPass = trimmerEnd.GetDistanceInVerctorWithSign(commonEnd, linesVector).IsDoublesEqual(0);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch { }

            return allowToPass;
        }

        /// <summary>
        /// Bottom counterpart of AllowsToPassRighTop, comparing start points instead of end points.
        /// </summary>
        public bool AllowsToPassRighBottom(Classes.DataClasses.Opening.OpeningModel.Configurations.CustomTrimmerType right, bool fromLeft)
        {
            bool allowToPass = Right != null && Right.Line != null;
            try
            {
                if (allowToPass && OpeningOpeningJoinController.CanPassOnBottom(right))
                {
                    if (fromLeft)
                    {
                        var linesVector = GetLinesVector();
                        var trimmerEnd = CurveUtils.GetEndPoint(Right.Line.GetLine(), 0);
                        var commonEnd = CurveUtils.GetEndPoint(Common.Line.GetLine(), 0);

                        allowToPass = trimmerEnd.GetDistanceInVerctorWithSign(commonEnd, linesVector).IsDoublesEqual(0);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch { }

            return allowToPass;
        }
    }

    /// <summary>
    /// Pairs an item, such as an opening UID or a side sentinel, with a curve, plus a tag
    /// dictionary that the XML serializer skips.
    /// </summary>
    public class ItemAndSerializedCurve<T>
    {
        //Because of xml serializer
        public ItemAndSerializedCurve() { }

        /// <summary>
        /// Provide item to manage exchange of information between own classes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<string, object> Tags = null;

        public Classes.DataClasses.SerializableCurve Line { get; set; }

        public T Item { get; set; } = default(T);

        public ItemAndSerializedCurve(T item, Classes.DataClasses.SerializableCurve line)
        {
            Item = item;
            Line = line;
        }

        /// <summary>
        /// Creates the dictionary on first use and overwrites an existing key, so the last value
        /// written for a key wins.
        /// </summary>
        public void AddTag(string key, double value)
        {
            try
            {
                if (Tags == null)
                {
                    Tags = new Dictionary<string, object>();
                }
                if (Tags.ContainsKey(key))
                {
                    Tags[key] = value;
                }
                else
                {
                    Tags.Add(key, value);
                }
            }
            catch { }
        }

        /// <summary>
        /// Round-trips the stored object through ToString and double.TryParse. A missing
        /// dictionary, a missing key or an unparsable value gives null.
        /// </summary>
        public double? GetTagDouble(string key)
        {
            try
            {
                if (Tags != null && Tags.ContainsKey(key))
                {
                    if (double.TryParse(Tags[key].ToString(), out double value))
                    {
                        return value;
                    }
                }
            }
            catch { }

            return null;
        }
    }

    public static class ItemAndSerializedCurveExtensions
    {
        /// <summary>
        /// Provides information if item does not include sides of joined openins
        /// </summary>
        public static bool AllowsToPass(this ItemAndSerializedCurve<string> current)
        {
            // False for the sentinel items of the outer side records, which carry no curve.
            return current.Item != "-LEFT_SIDE_OF_JOINED_OPENING-" && current.Item != "-RIGHT_SIDE_OF_JOINED_OPENING-";
        }

        /// <summary>
        /// Reads the standard king offset tag, but switches to the top support tag when the header
        /// stud type is TopSupportHeaderStud. Only the sentinel items on the outer side records
        /// carry these tags, so other items and missing tags give 0.
        /// </summary>
        public static double GetAdditionalOffset(this ItemAndSerializedCurve<string> current, Classes.Mark.StudType headerStudType)
        {
            try
            {
                var offsetOrNull = current.GetTagDouble("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE");
                if (headerStudType == Classes.Mark.StudType.TopSupportHeaderStud)
                {
                    offsetOrNull = current.GetTagDouble("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE_FOR_TOP_SUPPORT_HEADER");
                }
                if (offsetOrNull != null)
                {
                    return offsetOrNull.Value;
                }
            }
            catch { }

            return 0;
        }


    }
}
