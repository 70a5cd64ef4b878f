/*
 * Exposes a CommonMeasureDetails model to WPF views, passing most settings through the base
 * class's GetValue and SetValue. The constructor first wraps the model's grouping configuration
 * and then assigns grid row strings, but only when the caller says there is a single measure
 * details entry. The filter view models are held only on the wrapper, and XmlIgnore keeps them out
 * of XML serialization. The expert-only visibility flags are worked out from GLOBAL_SETTINGS on
 * every read instead of being stored.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Common.Model;
using LanmeNo.CommonControls.UI;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class CommonMeasureDetailsWrapper : Base.ModelWrapper<CommonMeasureDetails>
    {
        /// <summary>
        /// Backing field for Filters; the list is not stored in the model.
        /// </summary>
        private List<FilterSetViewModel<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>> _filters;

        /// <summary>
        /// Initialize runs before the row assignment, so GroupingConfig already exists when the
        /// rows are set. Because the flag defaults to false, a caller that passes only the model
        /// gets the single-details row layout.
        /// </summary>
        public CommonMeasureDetailsWrapper(CommonMeasureDetails model, bool hasMoreThan1MeasureDetails = false) : base(model)
        {
            Initialize();
            ReorganizeGridRowsIfThereAreMissingPairsInRow(hasMoreThan1MeasureDetails);
        }

        /// <summary>
        /// Only a false flag writes the three row strings; with true, the properties are left
        /// unchanged.
        /// </summary>
        private void ReorganizeGridRowsIfThereAreMissingPairsInRow(bool hasMoreThan1MeasureDetails)
        {
            if (hasMoreThan1MeasureDetails == false)
            {
                // Adding an int to an empty string makes the text "2"; the other two rows become
                // "4" and "6".
                JoinDimensionsRowNo = 2 + "";
                OtherRowNo = 4 + "";
                RebarVisibilityRowNo = 6 + "";                
            }
        }

        /// <summary>
        /// Not stored in the model, and XmlSerializer skips it.
        /// </summary>
        [XmlIgnore]
        public FilterSetViewModel<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object> FilterSetVm { get; set; }

        [XmlIgnore]
        public List<FilterSetViewModel<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>> Filters
        {
            get
            {
                return _filters;
            }
            set
            {
                // The list is replaced as a whole, and change notification is raised by hand here
                // because this value bypasses SetValue.
                _filters = value;
                OnPropertyChanged(nameof(Filters));
            }
        }

        public RecursiveFilterSetModel HostFilter
        {
            get { return GetValue<RecursiveFilterSetModel>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Plain auto-properties raise no change notification, so changing them after a view has
        /// bound will not refresh that view.
        /// </summary>
        public string JoinDimensionsRowNo { set; get; }
        public string OtherRowNo { set; get; }
        public string RebarVisibilityRowNo { set; get; }
        
        /// <summary>
        /// Set once in Initialize; the private setter stops callers from replacing it.
        /// </summary>
        public GroupingConfigurationWrapper GroupingConfig { get; private set; }

        /// <summary>
        /// True only when the smart-dimension proficiency level is Expert. It is read on demand and
        /// raises no notification, so a view sees a changed setting only when it reads the value
        /// again.
        /// </summary>
        public bool MeasureByCutPlaneVisibility
        {
            get
            {
                return GLOBAL_SETTINGS.UserProficiencySmartDimensions == UserProficiencyLevel.Expert;                
            }
        }

        public IncludeElementsForMeasure IncludeElements
        {
            get { return GetValue<IncludeElementsForMeasure>(); }
            set { SetValue(value); }
        }

        public MeasureFrontBackElements SectionViewAdditionalFilter
        {
            get { return GetValue<MeasureFrontBackElements>(); }
            set { SetValue(value); }
        }

        public DisplayModel DimensionType
        {
            get { return GetValue<DisplayModel>(); }
            set { SetValue(value); }
        }
        
        public bool FlipDimension
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool IncludeIntoTotal
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool JoinMeasures
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// This flag and the other IsExpandedUI flags hold the expanded or collapsed state of UI
        /// sections alongside the other model values.
        /// </summary>
        public bool GeneralIsExpandedUI
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool DimensionPriorityIsExpandedUI
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool JoinDimensionsIsExpandedUI
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool OtherIsExpandedUI
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Follows the same Expert-only rule as MeasureByCutPlaneVisibility.
        /// </summary>
        public bool OtherGroupVisbility
        {
            get
            {
                return GLOBAL_SETTINGS.UserProficiencySmartDimensions == UserProficiencyLevel.Expert;
            }
        }

        public bool RebarVisibilityIsExpandedUI
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool FilteringIsExpandedUI
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool TextNoteIsExpandedUI
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool EqualSegmentDimensionsIsExpandedUI
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }
        
        public bool DimensionGroupingIsExpandedUI
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Wraps the model's GroupingConfig in its own wrapper, which builds its group wrappers in
        /// its constructor.
        /// </summary>
        private void Initialize()
        {
            GroupingConfig = new GroupingConfigurationWrapper(Model.GroupingConfig);
        }
    }
}
