/*
 * Supplies a provider that yields no elements and ignores the frame layer passed; the Wup factory
 * returns it when details are not exported or building fails.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.Repository.Data.Factory.Interfaces;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider.Implementations
{
    public class EmptyElementsProviderFactory : IFactory<IValueProvider<Document, List<global::Autodesk.Revit.DB.Element>>, FrameLayerM>
    {
        public IValueProvider<Document, List<Element>> Construct(FrameLayerM helper)
        {
            return new  BimCore.Services.ElementProviders.ElementsProviderEmpty();
        }
    }
}
