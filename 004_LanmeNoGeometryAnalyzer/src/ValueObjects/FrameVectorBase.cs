/*
 * Holds a local frame of three vectors (left-to-right, bottom-to-top, normal) and converts it to
 * Revit transforms. A frame can be built from a host object, a part's parent host, a view, a line,
 * a transform, a serialized record or explicit vectors. GetTransformTo and ApplyTransform rewrite
 * the vectors in place and record the transform in AppliedTransform. CreateTransformed returns a
 * new instance and leaves its input unchanged.
 */
using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;

namespace LanmeNo.GeometryAnalyzer.ValueObjects;

public class FrameVectorBase
{
    /// <summary>
    /// These are public mutable fields, and the parameterless constructor leaves them null. The
    /// transform methods skip any null vector rather than failing.
    /// </summary>
    public XYZ LeftToRight;
    public XYZ BottomToTop;
    public XYZ Normal;

    /// <summary>
    /// Only GetTransformTo, ApplyTransform and CreateTransformed change this. The copy constructor
    /// does not carry it over.
    /// </summary>
    public Transform AppliedTransform { get; set; } = Transform.Identity;

    public FrameVectorBase()
    {
    }

    /// <summary>
    /// When BottomToTop points toward -Z, both in-plane vectors are negated while Normal is kept.
    /// Negating two of three axes preserves the frame's handedness.
    /// </summary>
    public FrameVectorBase(HostObject frameFrameHost)
    {
        Normal = frameFrameHost.GetHostObjectNormal();
        BottomToTop = frameFrameHost.GetHostObjectBottomToTopVector();
        LeftToRight = frameFrameHost.GetHostObjectStartToEndDirectionFraming();
        // This check must come after BottomToTop is assigned, because it reads that field.
        if (BottomToTopPointsMinusZ())
        {
            BottomToTop = BottomToTop.Negate();
            LeftToRight = LeftToRight.Negate();
        }
    }

    public static FrameVectorBase Get(Part part)
    {
        return new FrameVectorBase(part.GetParentHostObject());
    }

    /// <summary>
    /// The vector references are shared, but AppliedTransform and Fliped are not copied, so they
    /// return to identity and false.
    /// </summary>
    public FrameVectorBase(FrameVectorBase frameVectorBase)
    {
        Normal = frameVectorBase.Normal;
        BottomToTop = frameVectorBase.BottomToTop;
        LeftToRight = frameVectorBase.LeftToRight;
    }

    /// <summary>
    /// No method in this class sets or reads this flag.
    /// </summary>
    public bool Fliped { get; set; }

    public void Draw(Document doc, XYZ point)
    {
        DrawUtils.DrawVector(doc, point, LeftToRight);
        DrawUtils.DrawVector(doc, point, BottomToTop);
        DrawUtils.DrawVector(doc, point, Normal);
    }

    /// <summary>
    /// Basis X, Y and Z become LeftToRight, BottomToTop and Normal. The origin stays at zero from
    /// Transform.Identity.
    /// </summary>
    public Transform ToTransform()
    {
        Transform transform = Transform.Identity;
        transform.set_Basis(0, LeftToRight);
        transform.set_Basis(1, BottomToTop);
        transform.set_Basis(2, Normal);
        return transform;
    }

    /// <summary>
    /// Mirrors the frame horizontally and rebuilds the normal from the flipped axis. For example,
    /// LeftToRight (1,0,0) and BottomToTop (0,0,1) give basis X (-1,0,0) and Z (0,1,0).
    /// </summary>
    public Transform ToFlipedFrontViewTransform()
    {
        Transform transform = ToTransform();
        XYZ flipedLeftToRight = LeftToRight.Negate();
        XYZ flipedLeftToRightNormal = flipedLeftToRight.CrossProduct(BottomToTop);
        transform.set_Basis(0, flipedLeftToRight);
        transform.set_Basis(1, BottomToTop);
        transform.set_Basis(2, flipedLeftToRightNormal);
        return transform;
    }

    /// <summary>
    /// Has the same effect as ApplyTransform. OfVector ignores translation, and repeated calls
    /// compound on the vectors while AppliedTransform keeps only the last transform.
    /// </summary>
    public void GetTransformTo(Transform linkedTransfom)
    {
        AppliedTransform = linkedTransfom;
        if (LeftToRight != null) LeftToRight = linkedTransfom.OfVector(LeftToRight);
        if (BottomToTop != null) BottomToTop = linkedTransfom.OfVector(BottomToTop);
        if (Normal != null) Normal = linkedTransfom.OfVector(Normal);
    }

    /// <summary>
    /// Returns null for a null view.
    /// </summary>
    public static FrameVectorBase Create(View view) 
    {
        if (view != null)
        {
            return new FrameVectorBase
            {
                Normal = view.ViewDirection,
                LeftToRight = view.RightDirection,
                BottomToTop = view.UpDirection
            };
        }

        return null;
    }

    /// <summary>
    /// Returns null when any of the three vectors is null.
    /// </summary>
    public static FrameVectorBase Create(XYZ n, XYZ leftToRight, XYZ bottomToTop)
    {
        try
        {
            FrameVectorBase result = new FrameVectorBase();
            result.Normal = n;
            result.BottomToTop = bottomToTop;
            result.LeftToRight = leftToRight;

            if (result.Normal != null && result.BottomToTop != null && result.LeftToRight != null)
                return result;
        }
        catch
        {
        }

        return null;
    }

    public void ApplyTransform(Transform linkedTransfom)
    {
        AppliedTransform = linkedTransfom;
        if (LeftToRight != null) LeftToRight = linkedTransfom.OfVector(LeftToRight);
        if (BottomToTop != null) BottomToTop = linkedTransfom.OfVector(BottomToTop);
        if (Normal != null) Normal = linkedTransfom.OfVector(Normal);
    }

    /// <summary>
    /// Maps the record's LRV, BTV and NV to left-to-right, bottom-to-top and normal.
    /// </summary>
    public static FrameVectorBase CreateFrom(LayoutVectorsS serializableFrameVectors)
    {
        return new FrameVectorBase
        {
            LeftToRight = serializableFrameVectors.LRV.GetXYZ(),
            BottomToTop = serializableFrameVectors.BTV.GetXYZ(),
            Normal = serializableFrameVectors.NV.GetXYZ()
        };
    }

    /// <summary>
    /// Modified for Framing! not familiy
    /// </summary>
    public static FrameVectorBase FromTransform(Transform t, bool isFlippedFront)
    {
        FrameVectorBase result = new FrameVectorBase();
        result.LeftToRight = t.BasisX;
        result.BottomToTop = t.BasisY;
        result.Normal = t.BasisZ;
        // The net mapping is LeftToRight = BasisX, BottomToTop = BasisZ and Normal = -BasisY. An
        // identity transform gives (1,0,0), (0,0,1) and (0,-1,0).
        result.BottomToTop = t.BasisZ;
        result.Normal = t.BasisY.Negate();

        // Uses the same flip as ToFlipedFrontViewTransform. For the identity case, this yields
        // LeftToRight (-1,0,0) and Normal (0,1,0).
        if (isFlippedFront)
        {
            XYZ flipedLeftToRight = result.LeftToRight.Negate();
            XYZ flipedLeftToRightNormal = flipedLeftToRight.CrossProduct(result.BottomToTop);
            result.LeftToRight = flipedLeftToRight;
            result.Normal = flipedLeftToRightNormal;
        }

        return result;
    }

    /// <summary>
    /// Null components stay null, and the returned frame records t as its AppliedTransform.
    /// </summary>
    public static FrameVectorBase CreateTransformed(FrameVectorBase fv, Transform t)
    {
        XYZ lrv = null; 
        XYZ btv = null; 
        XYZ n = null;

        if (fv.LeftToRight != null) 
            lrv = t.OfVector(fv.LeftToRight);

        if (fv.BottomToTop != null) 
            btv = t.OfVector(fv.BottomToTop);

        if (fv.Normal != null) 
            n = t.OfVector(fv.Normal);

        return new FrameVectorBase
        {
            AppliedTransform = t,
            Normal = n,
            LeftToRight = lrv,
            BottomToTop = btv
        };
    }

    public double GetBottomToTopSlopeWithGround()
    {
        // Measures the angle between BottomToTop and its copy with Z set to 0, which is its tilt
        // from the ground plane.
        return AngleUtils.GetRealAngle(PointUtils.GetXYZWithZ(BottomToTop, 0), BottomToTop);
    }

    /// <summary>
    /// Front and Back come from the argument, not from this frame's Normal. Each opposite side is
    /// the negation of its pair.
    /// </summary>
    public PositionVectors GetPV(XYZ normal)
    {
        return new PositionVectors
        {
            Left = LeftToRight.Negate(),
            Right = LeftToRight,
            Bottom = BottomToTop.Negate(),
            Top = BottomToTop,
            Back = normal.Negate(),
            Front = normal,
        };
    }

    /// <summary>
    /// Returns null for a null line. The normal is the line direction crossed with the
    /// perpendicular up vector.
    /// </summary>
    public static FrameVectorBase GetFormLine(Line line)
    {
        if (line != null)
        {
            XYZ btv = line.GetPerpendicularVectorToCurveUp();
            XYZ ltr = line.Direction; // LeftToRight
            XYZ n = ltr.CrossProduct(btv);
            return new FrameVectorBase
            {
                BottomToTop = btv,
                LeftToRight = ltr,
                Normal = n,
            };
        }

        return null;
    }


    public bool BottomToTopPointsMinusZ()
    {
        // The extension decides the direction using a tolerance of 1e-06.
        return BottomToTop.IsVectorPointingToSide(XYZ.BasisZ.Negate(), 1e-06);
    }
}
