/*
 * Wraps a MeasureConfiguration for binding: a read-only ID, an editable name, and a Settings
 * wrapper built from the model's settings when it is constructed.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails;
using System;
using LanmeNo.Wpf.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class MeasureConfigurationWrapper : Base.ModelWrapper<MeasureConfiguration>
    {
        public MeasureConfigurationWrapper(MeasureConfiguration model, bool displayFullTextNoteSettings) : base(model)
        {
            InitializeComplex();
        }

        /// <summary>
        /// Has a getter only, so the ID can be read but not changed through this wrapper.
        /// </summary>
        public Guid ID
        {
            get { return GetValue<Guid>(); }
        }

        public string Name
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public MeasureConfigurationSettingsWrapper Settings { get; private set; }

        /// <summary>
        /// Settings wraps Model.Settings, and its constructor in turn wraps TotalMeasureDetails.
        /// </summary>
        private void InitializeComplex()
        {
            Settings = new MeasureConfigurationSettingsWrapper(Model.Settings);
        }
    }
}
