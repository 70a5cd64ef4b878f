/*
 * A mutable holder that callers fill in after construction. Only the reference collections and the
 * direction get starting values. MoveTo swaps in a new measuring line rather than editing the old
 * one.
 */
using System.Collections.Generic;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using Autodesk.Revit.DB;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class MeasurementBase
    {
        /// <summary>
        /// Plain properties with no starting value, so both sloped-framing directions are null
        /// until a caller assigns them.
        /// </summary>
        public XYZ RealMeasurementDirectionInSlopedStrFraming
        {
            get;
            set;
        }
        public XYZ PerpendicularToRealMeasurementDirectionInSlopedStrFraming
        {
            get;
            set;
        }
        public bool FlipDimension
        {
            get;
            set;
        }
        public virtual Line MeasureLine { get; set; }
        public virtual ReferenceArray References { get; set; }
        /// <summary>
        /// Dictionary keys are unique, so calling Add with a key already present throws.
        /// </summary>
        public virtual Dictionary<string, Reference> DuplicateReferences { get; set; }
        public virtual XYZ Direction { get; set; }
        public MeasurementCategory MeasurementCategoryType { get; set; }
        public string Tag { get; set; }

        public MeasurementBase()
        {
            Initialize();
        }

        /// <summary>
        /// The reference collections start empty so callers can add to them at once; MeasureLine is
        /// left null here.
        /// </summary>
        private void Initialize()
        {
            References = new ReferenceArray();
            DuplicateReferences = new Dictionary<string, Reference>();
            Direction = XYZ.Zero;
        }

        public virtual void MoveTo(XYZ point) 
        {
            // The extension's result is stored back, replacing MeasureLine rather than changing it
            // in place.
            this.MeasureLine = this.MeasureLine.MoveTo(point);
        }

        public bool IsSlopedStrFraming()
        {
            // Any other category counts as not sloped.
            return this.MeasurementCategoryType == MeasurementCategory.Sloped;
        }
    }
}
