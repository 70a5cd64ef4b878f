/*
 * Describes one horizontal plate segment of a frame: its profile curve and the beams built on it,
 * its number and side, a generated UID with left and right neighbour UIDs, and split data. Many
 * cut angles, heights, flanges and extension values are XmlIgnore fields filled while plates are
 * cut, so they are not stored. The start and end offsets and extensions are stored through the
 * properties that wrap those fields. Beam collection and removal are delegated to the
 * ProfileCurve.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// XmlSerializer reads public fields and read/write properties, so XmlIgnore on a field only
    /// drops that field; EndOffset and the other wrapper properties still write its value.
    /// </summary>
    [System.Serializable]
    public class HorizontalFrameSegment : AdditionalSettingsBase, IProfileCurve
    {
        private ProfileCurve _profileCurve;

        private int _number;

        [System.Xml.Serialization.XmlIgnore]
        public EndLengthen LeftLengthen;

        [System.Xml.Serialization.XmlIgnore]
        public EndLengthen RightLengthen;

        [System.Xml.Serialization.XmlIgnore]
        public EndLengthen CurveFacePlane;

        /// <summary>
        /// Created with every segment, so SetStartAngle and SetEndAngle can be called without a
        /// null check.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Angles Angles = new Angles();

        [System.Xml.Serialization.XmlIgnore]
        public double StartAngleTop;

        [System.Xml.Serialization.XmlIgnore]
        public double StartRimAngleWithGround;


        [System.Xml.Serialization.XmlIgnore]
        public double EndRimAngleWithGround;

        [System.Xml.Serialization.XmlIgnore]
        public double EndAngleTop;

        [System.Xml.Serialization.XmlIgnore]
        public double StartAngleBottom;

        [System.Xml.Serialization.XmlIgnore]
        public double EndAngleBottom;

        [System.Xml.Serialization.XmlIgnore]
        public double CutStartHeight;

        [System.Xml.Serialization.XmlIgnore]
        public double StartTAngle;

        [System.Xml.Serialization.XmlIgnore]
        public double EndTAngle;

        [System.Xml.Serialization.XmlIgnore]
        public double cutEndHeight;

        [System.Xml.Serialization.XmlIgnore]
        public double StartFlange;

        /// <summary>
        /// Starts at -1 instead of the default 0.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double spacing = -1;

        [System.Xml.Serialization.XmlIgnore]
        public int RowNumber;

        [System.Xml.Serialization.XmlIgnore]
        public double startOffset;

        [System.Xml.Serialization.XmlIgnore]
        public double startExtension;

        [System.Xml.Serialization.XmlIgnore]
        public double endOffset;

        [System.Xml.Serialization.XmlIgnore]
        public double endExtension;

        [System.Xml.Serialization.XmlIgnore]
        public double endFlange;

        /// <summary>
        /// These four properties persist the XmlIgnore offset and extension fields; reading or
        /// writing either one reaches the same storage.
        /// </summary>
        public double EndOffset
        {
            get { return endOffset; }
            set { endOffset = value; }
        }

        public double EndExtension
        {
            get { return endExtension; }
            set { endExtension = value; }
        }

        public double StartExtension
        {
            get { return startExtension; }
            set { startExtension = value; }
        }

        public double StartOffset
        {
            get { return startOffset; }
            set { startOffset = value; }
        }

        /// <summary>
        /// Live Revit elements cannot be stored as XML, so joins are kept only for the current run.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FamilyInstance JoinsToOnStart { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public FamilyInstance JoinsToOnEnd { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool last;

        private FrameSide _side;

        private string _UID;

        private string _leftUID;

        private string _rightUID;

        public string RightUID
        {
            get { return _rightUID; }
            set { _rightUID = value; }
        }

        public string LeftUID
        {
            get { return _leftUID; }
            set { _leftUID = value; }
        }

        public string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }

        private SegmentSplits _splits;

        public FrameSide Side
        {
            get { return _side; }
            set { _side = value; }
        }

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public ProfileCurve ProfileCurve
        {
            get { return _profileCurve; }
            set { _profileCurve = value; }
        }

        public SegmentSplits Splits
        {
            get { return _splits; }
            set { _splits = value; }
        }

        public HorizontalFrameSegment()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, then wraps the curve and gives the segment a
        /// fresh GUID, so two segments built from the same curve still get different UIDs.
        /// </summary>
        public HorizontalFrameSegment(Curve curve, int number, FrameSide side) : this(
        )
        {
            _profileCurve = new ProfileCurve(curve);
            _number = number;
            _side = side;
            _UID = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Returns an empty list rather than null when no profile curve is set, for example after
        /// deserializing a segment without one.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            if (ProfileCurve != null)
            {
                return ProfileCurve.GetAllBeams(doc, true);
            }

            return new List<FamilyInstance>();
        }

        /// <summary>
        /// Does nothing when there is no profile curve; otherwise the curve removes its own beams.
        /// </summary>
        public void RemoveAllBeams(Document doc)
        {
            if (ProfileCurve != null)
            {
                ProfileCurve.RemoveAllBeams(doc);
            }
        }
    }
}
