/*
 * Wraps a GroupingConfiguration for binding. On construction it turns each of the model's
 * dimension groups into a SelectionDisplayModelWrapper and copies the model's expanded state
 * through the wrapper's setter. Whether the section is shown follows the Expert proficiency
 * setting, read each time.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails;
using LanmeNo.Revit.Extentions.VB;
using System.Linq;
using LanmeNo.Wpf.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class GroupingConfigurationWrapper : Base.ModelWrapper<GroupingConfiguration>
    {
        /// <summary>
        /// Built once in the constructor; a group wrapper is made for each model entry, in model
        /// order.
        /// </summary>
        public SelectionDisplayModelWrapper[] DimensionGroups { get; private set; }
        /// <summary>
        /// Plain auto-properties with no change notification.
        /// </summary>
        public string RowNo { set; get; }
        public string ColumnNo { set; get; }

        public string ImagePath
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public bool IsExpandedUI
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public GroupingConfigurationWrapper(GroupingConfiguration model) : base(model)
        {
            InitializeCollections();
        }

        public bool GroupingConfigurationVisibility
        {
            get
            {
                return GLOBAL_SETTINGS.UserProficiencySmartDimensions == LanmeNo.CommonControls.UI.UserProficiencyLevel.Expert;
            }
        }

        /// <summary>
        /// Select is run at once by ToArray, so later changes to Model.DimensionGroups do not show
        /// up in this array. A null collection makes Select throw.
        /// </summary>
        private void InitializeCollections()
        {
            this.DimensionGroups = Model.DimensionGroups.Select(d => new SelectionDisplayModelWrapper(d)).ToArray();
            this.IsExpandedUI = Model.IsExpandedUI;
        }
    }
}
