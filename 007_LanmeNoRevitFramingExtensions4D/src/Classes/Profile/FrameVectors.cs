/*
 * Holds a frame's three axes (Normal, LeftToRight, BottomToTop) from FrameVectorBase and adds the
 * operations that placement code needs. A factory wraps the base factory's result. Side selection
 * flips the normal for braces and nogging. A transform maps one frame onto another with an axis
 * order set by global wall state, and a comparison checks the frames axis by axis.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

/// <summary>
///     Вектора определяющие позицию рамы относительно хоста.
/// </summary>
public class FrameVectors : FrameVectorBase
{
    public FrameVectors()
    {
    }

    public FrameVectors(HostObject frameFrameHost)
        : base(frameFrameHost)
    {
    }

    /// <summary>
    /// Builds from the host's Fv vector set instead of from a host element.
    /// </summary>
    public FrameVectors(FramingHost frameFrameHost)
        : base(frameFrameHost.Fv)
    {
    }

    public FrameVectors(FrameVectorBase frameVectorBase)
        : base(frameVectorBase)
    {
    }

    /// <summary>
    ///     Моя фабрика возвращает конкретный объект
    /// </summary>
    /// <param name="n"></param>
    /// <param name="leftToRight"></param>
    /// <param name="bottomToTop"></param>
    /// <returns></returns>
    public new static FrameVectors Create(XYZ n, XYZ leftToRight, XYZ bottomToTop)
    {
        // When the base factory yields null, this also returns null, so callers must check the
        // result.
        var baseFrameVectors = FrameVectorBase.Create(n, leftToRight, bottomToTop);
        if (baseFrameVectors != null)
            return new FrameVectors(baseFrameVectors);

        return null;
    }


    /// <summary>
    /// An explicit position other than NONE overrides the nogging settings side. For example,
    /// Normal (0,1,0) with Rotate180 becomes (0,-1,0), and ToInternalSide then negates it back to
    /// (0,1,0).
    /// </summary>
    public XYZ PickInternalExternal(AdditionalElementCreateData createData, BraceAddPossiton possition = BraceAddPossiton.NONE)
    {
        var extV = Normal;
        if (createData.Rotate180)
            extV = extV.Negate();
        var posTemp = createData.NoggingSettings.Settings.AddToSide;
        if (possition != BraceAddPossiton.NONE)
            posTemp = possition;

        extV = PickInternalExternal(posTemp, extV);

        return extV;
    }


    public XYZ PickInternalExternal(BraceAddPossiton possition, XYZ externalVector)
    {
        // Only ToInternalSide flips the vector; any other value, NONE included, returns it
        // unchanged.
        if (possition == BraceAddPossiton.ToInternalSide)
            return externalVector.Negate();
        //внешние - срстяются наружу
        return externalVector;
    }

    /// <summary>
    ///     Трансформация которая превращает исходные VERTEICAL, LEFT, NORMAL в VERTEICAL ROOTFRAME, LEFT ROOTFRAME, NORMAL
    ///     ROOTFRAME
    /// </summary>
    /// <param name="to"></param>
    /// <returns></returns>
    public Transform GetTransformTo(FrameVectors to, XYZ origin)
    {
        // For walls the second and third axes are passed as Normal then BottomToTop, and otherwise
        // as BottomToTop then Normal, so the same vectors land on different plane axes depending
        // on GLOBAL_STATE.
        if (GLOBAL_STATE.IsWall())
        {
            return TransformUtils.GetTransformToXYZPlane(LeftToRight, Normal, BottomToTop, to.LeftToRight, to.Normal, to.BottomToTop, origin);
        }

        return TransformUtils.GetTransformToXYZPlane(LeftToRight, BottomToTop, Normal, to.LeftToRight, to.BottomToTop, to.Normal, origin);
    }

    /// <summary>
    ///     Сравнивает два фрейма.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool IsEqualTo(FrameVectors other)
    {
        // A null argument gives false, and the frames match only when all three axis pairs pass
        // IsVectorsEqual.
        return other != null
               && Normal.IsVectorsEqual(other.Normal)
               && LeftToRight.IsVectorsEqual(other.LeftToRight)
               && BottomToTop.IsVectorsEqual(other.BottomToTop);
    }
}
