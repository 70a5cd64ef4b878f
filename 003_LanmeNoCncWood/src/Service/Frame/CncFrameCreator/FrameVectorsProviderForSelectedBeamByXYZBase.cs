/*
 * Gives every frame the same fixed orientation, whatever frame is passed in: model Y is
 * bottom-to-top, model X is left-to-right and model Z is the normal.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameCreator;

public class FrameVectorsProviderForSelectedBeamByXYZBase : IValueProvider<ICncFrame, FrameVectors>
{
    public FrameVectors Provide(ICncFrame item)
    {
        var fr = new FrameVectors();

        fr.BottomToTop = XYZ.BasisY;
        fr.LeftToRight = XYZ.BasisX;
        fr.Normal = XYZ.BasisZ;
        return fr;
    }
}
