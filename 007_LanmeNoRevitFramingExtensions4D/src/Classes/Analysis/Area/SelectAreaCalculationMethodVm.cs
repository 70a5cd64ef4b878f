/*
 * View model for choosing the frame area calculation type and up to three parameter filters. The
 * constructor loads persisted settings, fills the combobox with every FrameAreaCalculationType
 * value, and builds filter view models from parameters of four categories. It seeds the three
 * filters from the settings. UpdateModel writes the selection and filters back and persists them,
 * and GetFilterPredicate turns the stored filter into an element predicate.
 */
using LanmeNo.BimCore.Filtering;
using LanmeNo.BimCore.Services.ElementFilterProviders;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.Common.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services.Parameters.AssemblyDimensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class SelectAreaCalculationMethodVm
    {
        private FrameAreaCalculationSettings _model;
        /// <summary>
        /// Built once in InitFilters and reused by GetFilterPredicate so stored filters can be
        /// resolved against the same parameters.
        /// </summary>
        private List<IFilterBy<Element, Parameter, object>> _availableParameterFilters;

        public SelectItemVm SelectMethodVm { get; set; }

        public bool IsFilteringExpanded
        {
            // With no model the getter reports false and the setter is ignored.
            get => _model != null && _model.IsFilteringExpanded;
            set
            {
                if (_model != null)
                    _model.IsFilteringExpanded = value;
            }
        }

        public FilteringBy3ViewModel<Element, Parameter, object> FilterVm { get; set; }

        public SelectAreaCalculationMethodVm(Document doc)
        {
            Init(doc);
        }

        private void Init(Document doc)
        {
            // Settings load first because both following initialisers read them.
            _model = FrameAreaCalculationSettings.Get();

            SelectMethodVm = InitSelectMethodVm(_model);

            InitFilters(_model, doc);
        }

        private void InitFilters(FrameAreaCalculationSettings settings, Document doc)
        {
            var filterParamsProvider = new AvailableFiltersByParamInfoFromCategoriesProvider(new DocumentContainer(new UIApplication(doc.Application),false,true), new CategoryNotTypeElementsFilterProvider(false, null), new EmptyFilter<Element>());
            // Parameters are gathered from the tool's own category, parts, structural framing and
            // structural connections.
            _availableParameterFilters = filterParamsProvider.Provide(new List<BuiltInCategory>
            {
                GLOBAL_STATE.GetBuiltinCategoryOfTool(),
                BuiltInCategory.OST_Parts,
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_StructConnections
            });

            // Init config UI
            FilterVm = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(
                _availableParameterFilters);
            // settings.Filter.Filters must hold at least three entries; indexes 0 to 2 feed
            // Filter1 to Filter3.
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(FilterVm.Filter1,
                settings.Filter.Filters[0]);
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(FilterVm.Filter2,
                settings.Filter.Filters[1]);
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(FilterVm.Filter3,
                settings.Filter.Filters[2]);
        }

        private static SelectItemVm InitSelectMethodVm(FrameAreaCalculationSettings settings)
        {
            // Init model for combobox
            var selectMethodVm = new SelectItemVm
            {
                Items = new List<DisplayModel>()
            };

            // Add options
            foreach (var item in Enum.GetValues(typeof(FrameAreaCalculationType)))
                selectMethodVm.Items.Add(new DisplayModel(item.ToString(), MultilangEnumerationConv.GetMultilanguageString(item)));

            // Select active one
            selectMethodVm.SelectedId = settings.DefaultCalculationType.ToString();
            return selectMethodVm;
        }

        public FrameAreaCalculationSettings UpdateModel()
        {
            // If SelectedId does not parse, activeCalculationType keeps the enum's zero value and
            // that is stored.
            Enum.TryParse(SelectMethodVm.SelectedId, out FrameAreaCalculationType activeCalculationType);
            _model.DefaultCalculationType = activeCalculationType;

            UpdateFilters();

            _model.Persist();
            return _model;
        }

        /// <summary>
        /// All three conversions run before any assignment, so a failure in one leaves all three
        /// stored filters unchanged.
        /// </summary>
        private void UpdateFilters()
        {
            try
            {
                var filter1 =
                    PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilterVm.Filter1);
                var filter2 =
                    PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilterVm.Filter2);
                var filter3 =
                    PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilterVm.Filter3);
                _model.Filter.Filters[0] = filter1;
                _model.Filter.Filters[1] = filter2;
                _model.Filter.Filters[2] = filter3;
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Reads _model.Filter, so edits count only after UpdateModel; with no filters every
        /// element is accepted.
        /// </summary>
        public Predicate<Element> GetFilterPredicate()
        {
            if (_model.Filter.HasFilters())
            {
                var totalFilter = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(_model.Filter, _availableParameterFilters);
                return x => totalFilter.Belongs(x);
            }

            return x => true;
        }
    }
}
