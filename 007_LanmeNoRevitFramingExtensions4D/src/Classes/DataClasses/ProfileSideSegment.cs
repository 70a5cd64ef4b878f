/*
 * Pairs a profile curve with a number and a frame side, stored in private fields behind plain
 * properties. The curve constructor wraps the Revit curve in a new ProfileCurve. The parameterless
 * one leaves the curve null, the number 0 and the side at the enum's default.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class ProfileSideSegment
    {
        ProfileCurve _profileCurve;
        int _number;
        FrameSide _side;

        public ProfileSideSegment() : base() { }

        public ProfileSideSegment(Curve curve, int number, FrameSide side)
        {
            _profileCurve = new ProfileCurve(curve);
            _number = number;
            _side = side;
        }

        public FrameSide Side
        {
            get
            {
                return _side;
            }
            set
            {
                _side = value;
            }
        }

        public ProfileCurve ProfileCurve
        {
            get
            {
                return _profileCurve;
            }
            set
            {
                _profileCurve = value;
            }
        }

        public int Number
        {
            get
            {
                return _number;
            }
            set
            {
                _number = value;
            }
        }
    }
}
