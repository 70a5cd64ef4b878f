/*
 * Builds the orientation of a frame by parsing its host element into bounding planes, using no
 * configuration and the identity transform, and passing the back, right and top plane normals to
 * FrameVectorBase.Create. Returns null when parsing gives nothing.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.CncWood.Service.Frame.CncFrameCreator
{
    public class FrameVectorsProviderForSelectedBeam : IValueProvider<ICncFrame, FrameVectors>
    {
        public LanmeNo.Revit.FramingExtensions4D.Classes.Profile.FrameVectors Provide(ICncFrame item)
        {
            var parsedBeam = new BeamParserOnlyBoundigPlanesProvider()
               .Construct(null)
               .Parse(item.GetHostElement(), Autodesk.Revit.DB.Transform.Identity);

            if (parsedBeam != null)
            {
                return new FrameVectors(LanmeNo.GeometryAnalyzer.ValueObjects.FrameVectorBase.Create(parsedBeam.BP.Back.Normal, parsedBeam.BP.Right.Normal, parsedBeam.BP.Top.Normal));
            }

            return null;
        }
    }
}
