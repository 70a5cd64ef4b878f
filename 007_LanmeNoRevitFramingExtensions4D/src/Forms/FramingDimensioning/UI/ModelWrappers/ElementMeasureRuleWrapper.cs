/*
 * Wraps an ElementMeasureRule for binding: total-dimension switches and sides, a base offset, and
 * a dimension type. It also holds child wrappers for opening and cut settings, which are
 * registered with the base class as complex members.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Common.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using LanmeNo.Wpf.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class ElementMeasureRuleWrapper : Base.ModelWrapper<ElementMeasureRule>
    {
        /// <summary>
        /// Initialize runs here so the child wrappers exist as soon as construction ends.
        /// </summary>
        public ElementMeasureRuleWrapper(ElementMeasureRule model) : base(model)
        {
            Initialize();
        }

        public bool MeasureVerticalTotal
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool MeasureHorizontalTotal
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The horizontal total takes a VerticalDirection and the vertical total takes a
        /// HorizontalDirection, so each total is placed on a side across its own direction.
        /// </summary>
        public VerticalDirection HorizontalTotalDimensionSide
        {
            get { return GetValue<VerticalDirection>(); }
            set { SetValue(value); }
        }

        public HorizontalDirection VerticalTotalDimensionSide
        {
            get { return GetValue<HorizontalDirection>(); }
            set { SetValue(value); }
        }

        public double BaseOffset
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        public DisplayModel DimensionType
        {
            get { return GetValue<DisplayModel>(); }
            set { SetValue(value); }
        }
        
        public OpeningSettingsWrapper OpeningSettings { get; private set; }
        public CutsSettingsWrapper CutsSettings { get; private set; }

        /// <summary>
        /// This check covers only this wrapper's own BaseOffset, with a fixed English message.
        /// CutsSettings has its own offset and its own check.
        /// </summary>
        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (BaseOffset <= 0)
            {
                yield return new ValidationResult($"Value must be greater than 0.", new[] { nameof(BaseOffset) });
            }
        }

        /// <summary>
        /// Each child wrapper is built from the matching part of the model. It is then passed to
        /// RegisterComplex, which comes after the assignment so the registered object is the one
        /// exposed by the property.
        /// </summary>
        public void Initialize()
        {
            OpeningSettings = new OpeningSettingsWrapper(Model.OpeningSettings);
            CutsSettings = new CutsSettingsWrapper(Model.CutsSettings);

            RegisterComplex<OpeningSettings>(OpeningSettings);
            RegisterComplex<CutsSettings>(CutsSettings);
        }
    }
}
