/*
 * Wraps MeasureConfigurationSettings for binding, exposing vertical and horizontal base offsets
 * that must both be positive. On construction it creates the TotalMeasureDetails child wrapper and
 * registers it with the base class.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class MeasureConfigurationSettingsWrapper : Base.ModelWrapper<MeasureConfigurationSettings>
    {
        public MeasureConfigurationSettingsWrapper(MeasureConfigurationSettings model) : base(model)
        {
            InitializeComplex();
        }

        public TotalMeasureDetailsWrapper TotalMeasureDetails { get; private set; }

        public double VerticalDimensionBaseOffset
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        public double HorizontalDimensionBaseOffset
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Both offsets are checked on their own, so each failure gives its own result. For
        /// example, vertical 0 and horizontal -1 give two results, one for each property, while 2.5
        /// and 1 give none.
        /// </summary>
        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (VerticalDimensionBaseOffset <= 0)
            {
                yield return new ValidationResult($"Value must be greater than 0.", new[] { nameof(VerticalDimensionBaseOffset) });
            }

            if (HorizontalDimensionBaseOffset <= 0)
            {
                yield return new ValidationResult($"Value must be greater than 0.", new[] { nameof(HorizontalDimensionBaseOffset) });
            }
        }

        /// <summary>
        /// The child wrapper is created before RegisterComplex so the same instance is exposed and
        /// registered.
        /// </summary>
        private void InitializeComplex()
        {
            TotalMeasureDetails = new TotalMeasureDetailsWrapper(Model.TotalMeasureDetails);            

            RegisterComplex<TotalMeasureDetails>(TotalMeasureDetails);
        }        
    }
}
