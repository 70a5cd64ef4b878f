/*
 * Converts a point against the frame's Left, Front and Bottom planes, in that order, with every
 * rotation direction -1 and the final flag true. Unlike the other point provider, it makes the
 * same choice for every host type.
 */
namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators
{
    using LanmeNo.ElementExtentions;
    using LanmeNo.Common.ValueProviders.Interfaces;
    using LanmeNo.CncWood.ExporterConfiguration;
    using LanmeNo.Geometry.Models;

    using Autodesk.Revit.DB;
    using LanmeNo.Geometry;
    using LanmeNo.CncWood.Utils;

    public class PointByFrameBoundigPlanesProviderBTLx : IPointByFrameBoundigPlanesProvider
    {
        private DocumentContainer _docH;

        public PointByFrameBoundigPlanesProviderBTLx(DocumentContainer docH)
        {
            _docH = docH;
        }

        public XYZ Provide(PointByFrameBoundigPlanesProviderArgs item)
        {
            var pl = item.BP.Left;
            var pf = item.BP.Front;
            var pb = item.BP.Bottom;
            int rotationDirectionByLeft = -1;
            int rotationDirectionByFront = -1;
            int rotationDirectionByBack = -1;

            // Here Front is the second plane and Bottom the third, the reverse of the other
            // provider's Bottom then Back order.
            return ModelParsingUtils.RecalculatePointByPlanes(item.P, pl, pf, pb, rotationDirectionByLeft, rotationDirectionByFront, rotationDirectionByBack, true);
        }
    }
}
