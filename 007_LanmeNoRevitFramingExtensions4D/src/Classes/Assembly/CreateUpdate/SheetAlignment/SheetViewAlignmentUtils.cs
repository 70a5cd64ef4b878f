/*
 * Static helpers for placing viewports on a sheet. They convert between Revit XYZ and sheet UV
 * coordinates, read corners and centers of boxes, and copy type, scale, detail level and rotation
 * from a template viewport. They also measure where a viewport's center sits when its view is
 * given a large temporary crop box. The copy helpers swallow exceptions, so a failure leaves a
 * viewport partly updated with no signal. The crop-box measurement runs in a sub-transaction that
 * is always rolled back, so the caller must already have an open transaction on the sheet's
 * document.
 */
#nullable disable
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment;

public static class SheetViewAlignmentUtils
{
    /// <summary>
    /// Puts the UV on the sheet plane with Z = 0 and moves the viewport so that its box center
    /// lands there.
    /// </summary>
    public static void SetCenter(this Viewport viewportOnNewSheet, UV topLeftsAlignedCenter)
    {
        viewportOnNewSheet.SetBoxCenter(new XYZ(topLeftsAlignedCenter.U, topLeftsAlignedCenter.V, 0));
    }

    /// <summary>
    /// Drops Z so that viewport centers can be compared in sheet coordinates.
    /// </summary>
    public static UV ToUV(XYZ p)
    {
        return new UV(p.X, p.Y);
    }

    /// <summary>
    /// In sheet space the top left is min X with max Y; for example, Min (1,2) and Max (5,8) give
    /// (1,8).
    /// </summary>
    public static UV GetBoundingBoxTopLeft(this BoundingBoxXYZ bBox)
    {
        return new UV(bBox.Min.X, bBox.Max.Y);
    }

    /// <summary>
    /// Takes the midpoint on each axis and ignores Z; for example, Min (1,2) and Max (5,8) give
    /// (3,5).
    /// </summary>
    public static UV GetBoundingBoxCenter(this BoundingBoxXYZ uvBox)
    {
        return new UV(
            (uvBox.Max.X - uvBox.Min.X) / 2 + uvBox.Min.X,
            (uvBox.Max.Y - uvBox.Min.Y) / 2 + uvBox.Min.Y);
    }

    public static UV GetDelta(UV to, UV from)
    {
        return to - from;
    }

    /// <summary>
    /// Marks a point by drawing two 3-unit lines that start there, one along +U and one along +V,
    /// forming an L whose corner is the point.
    /// </summary>
    public static void Draw(ViewSheet newSheet, UV recalculatedTopLeft)
    {
        var p31 = new XYZ(recalculatedTopLeft.U, recalculatedTopLeft.V, 0);
        var p32 = new XYZ(recalculatedTopLeft.U + 3, recalculatedTopLeft.V, 0);
        var l1 = LineUtils.NewLineBound(p31, p32);
        DrawUtils.DrawCurveInView(newSheet, l1);

        var p41 = new XYZ(recalculatedTopLeft.U, recalculatedTopLeft.V, 0);
        var p42 = new XYZ(recalculatedTopLeft.U, recalculatedTopLeft.V + 3, 0);
        var l2 = LineUtils.NewLineBound(p41, p42);
        DrawUtils.DrawCurveInView(newSheet, l2);
    }

    /// <summary>
    /// The type is copied before scale, detail level and rotation, and the view is then moved to
    /// force a refresh; any exception silently skips the remaining steps.
    /// </summary>
    public static void ChangeViewPortTypeAndCopyViewPortParameters(
        this Element newViewPort,
        Element templateViewPort,
        Element viewPortView)
    {
        try
        {
            CopyViewPortType(newViewPort, templateViewPort);
            CopyViewScaleAndOtherParameters(newViewPort, templateViewPort);

            viewPortView.MoveElementToRefresh();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Within one document the template's type id is reused directly. Across documents the type is
    /// matched by name among the target document's viewport types, and nothing changes if no name
    /// matches.
    /// </summary>
    private static void CopyViewPortType(Element viewPort, Element viewPortFromTemplate)
    {
        try
        {
            if (viewPort != null && viewPortFromTemplate != null)
            {
                if (viewPort.Document.IsDocumentsEqual(viewPortFromTemplate.Document))
                {
                    viewPort.ChangeTypeId(viewPortFromTemplate.GetTypeId());
                }
                else
                {
                    var templateViewPortType = viewPortFromTemplate.Document.GetElement(viewPortFromTemplate.GetTypeId());
                    if (templateViewPortType != null)
                    {
                        var neededViewType = viewPort.Document.GetViewPortTypes()
                            .Find(x => x.Name == templateViewPortType.Name);
                        if (neededViewType != null)
                        {
                            viewPort.ChangeTypeId(neededViewType.Id);
                        }
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Each parameter is copied in its own try, so a failure on one does not block the others; 20
    /// and 3 are the fallbacks passed to the getter. Rotation is copied only when both elements are
    /// Viewports.
    /// </summary>
    private static void CopyViewScaleAndOtherParameters(Element newViewPort, Element viewPort)
    {
#pragma warning disable CS0618 // Type or member is obsolete
        unchecked
        {
            try
            {
                newViewPort.SetParameterValue(
                    BuiltInParameter.VIEW_SCALE,
                    viewPort.GetParameterValueAsInteger(BuiltInParameter.VIEW_SCALE, 20));
            }
            catch
            {
            }

            try
            {
                newViewPort.SetParameterValue(
                    BuiltInParameter.VIEW_DETAIL_LEVEL,
                    viewPort.GetParameterValueAsInteger(BuiltInParameter.VIEW_DETAIL_LEVEL, 3));
            }
            catch
            {
            }
        }
#pragma warning restore CS0618
        try
        {
            var viewPortObj = viewPort as Viewport;
            var newViewPortObj = newViewPort as Viewport;
            if (viewPortObj != null && newViewPortObj != null)
            {
                newViewPortObj.Rotation = viewPortObj.Rotation;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Swaps the view's crop box for a 4000 by 4000 box centered on the crop transform's origin,
    /// turns cropping on, regenerates, and reads the viewport's box center. Comparing this value
    /// between views aligns them by crop-box origin instead of by their differing visible extents.
    /// The rollback in finally restores the crop box and crop state. The result is null if no
    /// viewport is found or any step throws.
    /// </summary>
    public static XYZ GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(ViewSheet sheet, View viewOnSheet)
    {
        XYZ retVal = null;
        using var subTransaction = new SubTransaction(sheet.Document);
        subTransaction.Start();
        try
        {
            var savedCropBox = viewOnSheet.CropBox;
            viewOnSheet.CropBox = GetTMpCropBox(savedCropBox);
            
            viewOnSheet.Document.RegenerateDocument();

            viewOnSheet.CropBoxActive = true;
            viewOnSheet.Document.RegenerateDocument();

            var viewport = viewOnSheet.GetViewport(sheet);
            if (viewport != null)
            {
                retVal = viewport.GetBoxCenter();
            }
        }
        catch
        {
        }
        finally
        {
            subTransaction.RollBack();
        }

        return retVal;
    }

    /// <summary>
    /// Keeps the saved transform so the box stays in the view's own coordinate system; X and Y run
    /// from -2000 to 2000 with zero depth, and all six bounds are enabled.
    /// </summary>
    private static BoundingBoxXYZ GetTMpCropBox(BoundingBoxXYZ savedBox) {
        var tmpBox = new BoundingBoxXYZ {Transform = savedBox.Transform};

        tmpBox.set_MinEnabled(0, true);
        tmpBox.set_MinEnabled(1, true);
        tmpBox.set_MinEnabled(2, true);

        int size = 2000;
        tmpBox.Min = new XYZ(-size, -size, 0);

        tmpBox.set_MaxEnabled(0, true);
        tmpBox.set_MaxEnabled(1, true);
        tmpBox.set_MaxEnabled(2, true);

        tmpBox.Max = new XYZ(size, size, 0);

        return tmpBox;
    }
}
