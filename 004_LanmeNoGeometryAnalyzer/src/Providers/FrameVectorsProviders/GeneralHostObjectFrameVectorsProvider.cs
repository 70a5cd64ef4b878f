/*
 * Wraps any host element in a FrameVectorBase built by its host-object constructor, exactly as the
 * floor provider does. Any other element yields null.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;

namespace LanmeNo.GeometryAnalyzer.Providers.FrameVectorsProviders
{
    public class GeneralHostObjectFrameVectorsProvider : IValueProvider<Element, FrameVectorBase>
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
