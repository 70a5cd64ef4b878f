/*
 * The curve of a frame segment (stored by its points) and the framing members built along it (by
 * their unique ids, with their split pieces). Gives the curve and its geometry, finds, counts and
 * deletes the members, and tells whether a member belongs to the segment.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    public class ProfileCurve
    {
        public ProfileCurve()
        {
        }

        public ProfileCurve(Curve curve)
        {
            SetCurve(curve);
            FramingBeamsMngr = new FramingBeamsManager(true);
        }

        public SerializableCurve Curve { get; set; }

        public FramingBeamsManager FramingBeamsMngr { get; set; } = new FramingBeamsManager(true);

        /// <summary>
        /// Set once a frame copy has moved the curve to the copied host, so that a curve reached
        /// twice is moved once; not saved.
        /// </summary>
        [XmlIgnore]
        public bool CopyFrameFixedThis { get; set; }

        #region curve

        public void SetCurve(Curve curve) => Curve = curve == null ? null : new SerializableCurve(curve);

        /// <summary>The segment's curve: an arc where a middle point is stored, else a line.</summary>
        public Curve GetCurve()
        {
            if (Curve == null)
                return null;
            if (Curve.MidPoint != null)
                return Curve.GetArc();
            return Curve.GetLine();
        }

        public Line GetLine() => Curve?.GetLine();

        public XYZ GetStartPoint() => Curve?.StartPoint?.GetXYZ();

        public XYZ GetEndPoint() => Curve?.EndPoint?.GetXYZ();

        /// <summary>The start (0) or the end (1).</summary>
        public XYZ GetEndPoint(int index) => index == 0 ? GetStartPoint() : GetEndPoint();

        public XYZ GetVector() => Curve?.GetVector();

        public double GetLength() => Curve?.GetLength() ?? 0;

        /// <summary>Whether the curve has the same end points as the other (in the same order).</summary>
        public bool IsEqualCurves(Curve other)
        {
            var curve = GetCurve();
            if (curve == null || other == null)
                return false;
            return CurveUtils.GetEndPoint(curve, 0).IsTwoPointsEqual(CurveUtils.GetEndPoint(other, 0))
                   && CurveUtils.GetEndPoint(curve, 1).IsTwoPointsEqual(CurveUtils.GetEndPoint(other, 1));
        }

        /// <summary>The curve moved by offset along the push vector.</summary>
        public Curve GetCurvePushed(XYZ pushVector, double offset) =>
            GetCurve()?.CreateTransformed(Transform.CreateTranslation(pushVector.Normalize() * offset));

        public void ApplyTransform(Transform transform)
        {
            var curve = GetCurve();
            if (curve != null)
                SetCurve(curve.CreateTransformed(transform));
        }

        #endregion

        #region members

        public bool HasFramingBeams() => FramingBeamsMngr?.FramingBeams?.Any() == true;

        /// <summary>The members and their split pieces.</summary>
        public List<FramingBeam> GetAllFramingBeams() =>
            FramingBeamsMngr?.FramingBeams?.Where(x => x != null).SelectMany(x => x.GetFramingBeamAndSplittedFramingBeams()).ToList()
            ?? new List<FramingBeam>();

        /// <summary>The members' elements and their split pieces' (with the header beams of brace groups, when asked).</summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool getHeaderBraceBeams = false) =>
            FramingBeamsMngr?.FramingBeams?.Where(x => x != null).SelectMany(x => x.GetBeamAndSplittedBeams(doc, getHeaderBraceBeams)).ToList()
            ?? new List<FamilyInstance>();

        public bool HasBeams(Document doc) => GetAllBeams(doc).Any();

        /// <summary>Whether a member of the segment is pinned in the document.</summary>
        public bool IsAnyBeamLocked(Document doc) => GetAllBeams(doc).Any(x => x.Pinned);

        public bool HasSplits() => FramingBeamsMngr?.FramingBeams?.Any(x => x?.SplittedBeams?.Any() == true) == true;

        public bool IsBeamPresent(string uid) => FramingBeamsMngr?.IsBeamPresent(uid) == true;

        /// <summary>The test whether a member (by unique id) belongs to the segment, holding the segment weakly.</summary>
        public WeakFunc<string, bool> GetBeamExistInFramePredicate() => new WeakFunc<string, bool>(IsBeamPresent);

        /// <summary>Deletes the members' elements and forgets them.</summary>
        public void RemoveAllBeams(Document doc)
        {
            if (FramingBeamsMngr?.FramingBeams == null)
                return;
            foreach (var framingBeam in FramingBeamsMngr.FramingBeams.Where(x => x != null))
                framingBeam.RemoveAll(doc);
            FramingBeamsMngr.FramingBeams.Clear();
        }

        #endregion
    }
}
