/*
 * Wraps a measure configuration for binding. The name passes through to the model, and the rules
 * are wrapped once, when the wrapper is built.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.UI.Base;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers
{
    public class MeasureConfigurationWrapper : ModelWrapper<MeasureConfiguration>
    {
        public MeasureConfigurationWrapper(MeasureConfiguration model)
            : base(model)
        {
            InitializeCollections();
        }

        /// <summary>
        /// Read-only here. It reads the model's ID through reflection.
        /// </summary>
        public Guid ID => GetValue<Guid>();

        public string Name
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public ObservableCollection<MeasureRuleWrapper> Rules { get; private set; }

        /// <summary>
        /// ObservableCollection copies the wrapped rules. Adding or removing items here does not
        /// change Model.Rules, and later changes to Model.Rules are not seen.
        /// </summary>
        private void InitializeCollections()
        {
            Rules = new ObservableCollection<MeasureRuleWrapper>(
                Model.Rules.Select(r => new MeasureRuleWrapper(r)));
        }
    }
}
