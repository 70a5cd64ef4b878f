using LanmeNo.Common.ChainedRules.Implementations;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.Providers.FrameVectorsProviders
{
    public class HostObjectFrameVectorsProviderChainedFactory : IFactory<IValueProvider<Element, FrameVectorBase>>
    {
        /// <inheritdoc />
        public IValueProvider<Element, FrameVectorBase> Construct()
        {
            ///The reason behind implementing the chained 
            ///approach is that by doing this we provide the
            /// capability of expanding for the FrameVectors 
            /// collection, and if we by some reason get some 
            /// other kind of FrameVectors for host element 
            /// in future, we can simply expand the current 
            /// chain.
            var rootChain = new ChainValueProvider<Element, FrameVectorBase>()
            {
                Predicate = item => item is RoofBase,
                ValueProvider  = new RoofFrameVectorsProvider(),
                NextValueProvider = new ChainValueProvider<Element, FrameVectorBase>()
                {
                    Predicate = item => item is Floor,
                    ValueProvider = new FloorFrameVectorsProvider() ,
                    NextValueProvider = new ChainValueProvider<Element, FrameVectorBase>()
                    {
                        Predicate = item => item is Ceiling,
                        ValueProvider = new CeilingFrameVectorsProvider(),
                        NextValueProvider = new ChainValueProvider<Element, FrameVectorBase>()
                        {
                            Predicate = item => item is Wall,
                            ValueProvider =  new WallFrameVectorsProvider(),
                            NextValueProvider = new GeneralHostObjectFrameVectorsProvider()
                        }  
                    }
                }
            };

            return rootChain;
        }
    }
}
