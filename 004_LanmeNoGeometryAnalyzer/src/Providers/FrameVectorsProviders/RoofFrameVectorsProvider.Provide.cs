/*
 * Wraps an element that is a host object in a FrameVectorBase; any other element, or null, gives
 * null.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.Providers.FrameVectorsProviders
{
    public partial class RoofFrameVectorsProvider
    {
        public FrameVectorBase Provide(Element item)
        {
            if (item is HostObject)
            {
                return new FrameVectorBase(item as HostObject);
            }

            return null;
        }
    }
}
