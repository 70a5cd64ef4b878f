/*
 * Builds a FrameVectorBase from any HostObject element and returns null for every other element.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.Providers.FrameVectorsProviders
{

    public class WallFrameVectorsProvider : IValueProvider<Element, FrameVectorBase>
    {
        /// <inheritdoc />
        public FrameVectorBase Provide(Element item)
        {
            // The check is for HostObject, not Wall, so any host element passed in gets frame
            // vectors.
            if (item is HostObject wall)
            {
                return new FrameVectorBase(wall);
            }

            return null;
        }
    }
}
