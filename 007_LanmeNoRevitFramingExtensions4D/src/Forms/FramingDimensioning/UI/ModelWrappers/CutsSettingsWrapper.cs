/*
 * Wraps a CutsSettings model for binding and checks that its base offset is positive.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using LanmeNo.Wpf.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class CutsSettingsWrapper : Base.ModelWrapper<CutsSettings>
    {
        public CutsSettingsWrapper(CutsSettings model) : base(model) { }

        public bool IncludeCuts
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public double BaseOffset
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Returns one localized error, tied to BaseOffset, when the offset is zero or negative;
        /// 0.5 passes and 0 fails. An offset of zero or less is the only check.
        /// </summary>
        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (BaseOffset <= 0)
            {
                yield return new ValidationResult(Ac.Mui.Localization.GetString("globalCaptionValueMustBeGreaterThanZero", "Value must be greater than 0"), new[] { nameof(BaseOffset) });
            }
        }
    }
}
