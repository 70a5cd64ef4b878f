/*
 * Converts a point into coordinates measured against three of the frame's bounding planes. It uses
 * Left, Bottom and Back for most hosts, with every rotation direction -1 and the final flag true.
 */
namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators
{
    using LanmeNo.ElementExtentions;
    using LanmeNo.Common.ValueProviders.Interfaces;
    using LanmeNo.Geometry.Models;

    using Autodesk.Revit.DB;
    using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
    using LanmeNo.GeometryAnalyzer.ValueObjects;
    using LanmeNo.Geometry.Extensions;
    using LanmeNo.CncWood.Utils;

    public class PointByFrameBoundigPlanesProviderSpida : IPointByFrameBoundigPlanesProvider
    {
        private DocumentContainer _docH;

        public PointByFrameBoundigPlanesProviderSpida(DocumentContainer docH)
        {
            _docH = docH;
        }

        public XYZ Provide(PointByFrameBoundigPlanesProviderArgs item)
        {
            var pl = item.BP.Left;
            var pf = item.BP.Bottom;
            var pb = item.BP.Back;
            int rotationDirectionByLeft = -1;
            int rotationDirectionByFront = -1;
            int rotationDirectionByBack = -1;
            // Floors and roofs use Front instead of Back as the third plane; Left and Bottom are
            // only reassigned to the same planes.
            if (item.Frame.Frame.GetHostElement() is Floor)
            {
                pl = item.BP.Left;
                pf = item.BP.Bottom;
                pb = item.BP.Front;
            }
            else if (item.Frame.Frame.GetHostElement() is RoofBase)
            {
                pl = item.BP.Left;
                pf = item.BP.Bottom;
                pb = item.BP.Front;
            }

            // All three directions stay -1 whatever the host, so only the choice of third plane
            // differs between host types.
            return ModelParsingUtils.RecalculatePointByPlanes(item.P, pl, pf, pb, rotationDirectionByLeft, rotationDirectionByFront, rotationDirectionByBack, true);
        }
    }
}
