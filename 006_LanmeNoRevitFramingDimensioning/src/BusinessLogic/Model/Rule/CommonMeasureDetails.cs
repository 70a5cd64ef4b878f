/*
 * Holds the settings a measure rule shares: whether grids and levels are included, filters for
 * elements and nested elements, categories for filter parameters, grouping, splitting on equality,
 * the dimension display model, placement flags, and which UI sections are expanded. HostFilter is
 * built from the TypesFilter held in Filters the first time it is read, unless a value has been
 * assigned first. Initializers and constructors give each new instance working defaults for most
 * nested settings.
 */
using LanmeNo.Common.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class IncludeToMeasureSettings
    {
        public bool IncludeGrids { get; set; }
        public bool IncludeLevels { get; set; }

        public IncludeToMeasureSettings() { }

        public bool HasIncludes()
        {
            return IncludeGrids || IncludeLevels;
        }
    }

    public class FiltersAndCategories
    {
        /// <summary>
        /// A new set starts with no nested sets and a single "none" filter from the manager for
        /// elements and parameters, so the filter list is never empty at first.
        /// </summary>
        public RecursiveFilterSetModel FilterSet { get; set; } = new RecursiveFilterSetModel()
        {
            RecursiveSets = new List<RecursiveFilterSetModel>(),
            Filters = new List<PersistedFilterWithBooleanOperation>()
            {
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone()
            },
        };
        public List<BuiltInCategory> FilterParameterCategories { get; set; } = new List<BuiltInCategory>();

        public FiltersAndCategories() { }

        /// <summary>
        /// Fills the category list with the single value that DefaultMeasureConfigurationFactory
        /// returns for this rule, cast to BuiltInCategory, so the list holds exactly one entry.
        /// </summary>
        public FiltersAndCategories(MeasureRule rule)
        {
            var c = Factories.DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(rule);
            FilterParameterCategories.Add((BuiltInCategory)c);
        }
    }

    public class CommonMeasureDetails
    {
        /// <summary>
        /// These flags only record which settings sections are open, and all of them start
        /// expanded.
        /// </summary>
        public bool GeneralIsExpandedUI { get; set; } = true;
        public bool DimensionPriorityIsExpandedUI { get; set; } = true;
        public bool JoinDimensionsIsExpandedUI { get; set; } = true;
        public bool OtherIsExpandedUI { get; set; } = true;
        public bool RebarVisibilityIsExpandedUI { get; set; } = true;
        public bool FilteringIsExpandedUI { get; set; } = true;
        public bool TextNoteIsExpandedUI { get; set; } = true;
        public bool DimensionGroupingIsExpandedUI { get; set; } = true;

        public FilterElementsConfiguration FilterElementsConfig { get; set; } = new FilterElementsConfiguration();
        public FilterNestedElementsConfiguration NestedElementsConfig { get; set; } = new FilterNestedElementsConfiguration();
        public IncludeToMeasureSettings IncludeToMeasureSettings { get; set; } = new IncludeToMeasureSettings();
        public SplitDimensionOnEqualitySettings SplitSettings { get; set; } = new SplitDimensionOnEqualitySettings();

        private RecursiveFilterSetModel _hostFilter;
        public RecursiveFilterSetModel HostFilter
        {
            get
            {
                // The converted filter is cached. Later changes to Filters do not rebuild it, and
                // assigning null makes the next read convert _filters again.
                if (_hostFilter == null)
                {
                    _hostFilter = Legacy3FilterConverter.ConstructRecursiveModelFromLegacy3Filter(_filters);
                }

                return _hostFilter;
            }
            set
            {
                _hostFilter = value;
            }
        }
        public GroupingConfiguration GroupingConfig { get; set; }


        public IncludeElementsForMeasure IncludeElements { get; set; }
        public MeasureFrontBackElements SectionViewAdditionalFilter { get; set; }

        public DisplayModel DimensionType { get; set; }
        public bool FlipDimension { get; set; }
        public bool IncludeIntoTotal { get; set; }
        public bool JoinMeasures { get; set; }

        private TypesFilter _filters = new TypesFilter();
        public TypesFilter Filters
        {
            get { return _filters; }
            set { _filters = value; }
        }

        /// <summary>
        /// Defaults are to include all elements, use an empty grouping configuration and a new
        /// display model, and start a fresh element filter configuration.
        /// </summary>
        public CommonMeasureDetails()
        {
            GroupingConfig = new GroupingConfiguration();
            IncludeElements = IncludeElementsForMeasure.All;
            DimensionType = new DisplayModel();
            FilterElementsConfig = new FilterElementsConfiguration();
        }
    }

    public class FilterElementsConfiguration
    {
        public PointFaceOrHostBasedFilter FaceOrHostBasedFilter { get; set; }
        /// <summary>
        /// A value of -1 turns the material filter off. Any other value is compared with a family
        /// instance's StructuralMaterialType cast to int.
        /// </summary>
        public int FilterByStructuralMaterialType = -1;

        public FilterElementsConfiguration() { }

        public bool IsFilterActive()
        {
            return FilterByStructuralMaterialType != -1;
        }

        /// <summary>
        /// Checks only the material value and ignores IsFilterActive, so while the value is -1 no
        /// element passes. Anything that is not a FamilyInstance always fails.
        /// </summary>
        public bool PassesFilter(Element element)
        {
            if(element is FamilyInstance familyInstance)
            {
                int materialType = (int)familyInstance.StructuralMaterialType;
                return materialType == FilterByStructuralMaterialType;
            }

            return false;
        }
    }

    public class FilterNestedElementsConfiguration
    {
        public NestedElementsFiltering NestedElementsMeasurementType;

        public FilterNestedElementsConfiguration() { }
    }
}
