/*
 * Turns a saved measure configuration into a factory that maps a set of elements or linked
 * elements to SystemMeasurementInfo. The constructor keeps two repositories and the document and
 * view providers. Every Create call hands these, together with the given configuration, to a new
 * SystemMeasurementInfoFactoryByConfiguration. Each configuration therefore gets its own factory,
 * while all of them share the same repositories and providers.
 */
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Model;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories
{
    public class ElementMeasureBuilderByConfigurationFactory : IElementMeasureBuilderFactory<MeasureConfiguration>
    {
        /// <summary>
        /// Display models of element comparers, looked up by category and id; passed unchanged to
        /// every factory that Create builds.
        /// </summary>
        private readonly IGetRepositoryWithCategoryAndId<DisplayModel<ElementComparerModel>>
            _equalityComparerRepository;

        /// <summary>
        /// Parameter filters available for each category, shared by every created factory.
        /// </summary>
        private readonly IRepositoryGetForCategory<IFilterBy<Autodesk.Revit.DB.Element,
                Autodesk.Revit.DB.Parameter, object>>
            _availableParameterFiltersRepository;

        private readonly IProvider<Autodesk.Revit.DB.Document> _docProvider;
        private readonly IProvider<Autodesk.Revit.DB.View> _viewProvider;


        public ElementMeasureBuilderByConfigurationFactory(IGetRepositoryWithCategoryAndId<DisplayModel<ElementComparerModel>>
                    equalityComparerRepository,
                IRepositoryGetForCategory<IFilterBy<Autodesk.Revit.DB.Element,
                    Autodesk.Revit.DB.Parameter, object>> availableParameterFiltersRepository,
        IProvider<Autodesk.Revit.DB.Document> docProvider,
        IProvider<Autodesk.Revit.DB.View> viewProvider)
        {
            this._equalityComparerRepository = equalityComparerRepository;
            this._availableParameterFiltersRepository = availableParameterFiltersRepository;
            this._docProvider = docProvider;
            this._viewProvider = viewProvider;
        }


        /// <summary>
        /// Builds a new factory on every call, with no caching. It passes the providers themselves
        /// rather than a document or view, so nothing is read from the model at this point.
        /// </summary>
        public IFactory<SystemMeasurementInfo, IEnumerable<ElementOrLinkedElement>>
        Create(MeasureConfiguration helper)
        {
            return new SystemMeasurementInfoFactoryByConfiguration(
                helper,
                _equalityComparerRepository,
                _availableParameterFiltersRepository,
                this._docProvider, 
                this._viewProvider
            );
        }
    }
}
