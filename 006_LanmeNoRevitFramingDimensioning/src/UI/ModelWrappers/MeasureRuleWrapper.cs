/*
 * Exposes a measure rule's fields for binding. Each property reads and writes the model property
 * of the same name through the reflection helpers in the base class, so any rename must be made on
 * both sides. Setters raise PropertyChanged only when the value changes.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.UI.Base;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers
{
    public class MeasureRuleWrapper : ModelWrapper<MeasureRule>
    {
        public MeasureRuleWrapper(MeasureRule model)
            : base(model)
        {
        }

        public Guid ID
        {
            get { return GetValue<Guid>(); }
            set { SetValue(value); }
        }

        public BuiltInCategory Category
        {
            get { return GetValue<BuiltInCategory>(); }
            set { SetValue(value); }
        }

        public bool ShowVerticalSize
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool ShowHorizontalSize
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Typed as VerticalDirection, so the matching model property must have that same type, or
        /// the cast in GetValue fails.
        /// </summary>
        public VerticalDirection HorizontalSizeDimensionSide
        {
            get { return GetValue<VerticalDirection>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Typed as HorizontalDirection, following the same rule about the matching model
        /// property's type.
        /// </summary>
        public HorizontalDirection VerticalSizeDimensionSide
        {
            get { return GetValue<HorizontalDirection>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Returns the model's array itself with no copy. Edits to its elements reach the model
        /// without raising any change notification.
        /// </summary>
        public MeasureDetails[] MeasureDetails => GetValue<MeasureDetails[]>();

        private static IReadOnlyCollection<HorizontalDirection> TotalHorizontalSidesStatic { get; set; }

        private static IReadOnlyCollection<VerticalDirection> TotalVerticalSidesStatic { get; set; }
    }
}
