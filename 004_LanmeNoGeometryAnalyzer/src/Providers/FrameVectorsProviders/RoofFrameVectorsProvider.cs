using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.Providers.FrameVectorsProviders
{
    public partial class RoofFrameVectorsProvider : IValueProvider<Element, FrameVectorBase>
    {
    
    }
}
