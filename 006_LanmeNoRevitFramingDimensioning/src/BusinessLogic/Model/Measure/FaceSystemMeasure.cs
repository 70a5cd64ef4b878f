/*
 * Treats a batch of faces, from one element or several, as one measurable unit. Each face is
 * wrapped in a FaceMeasure, or a RebarFaceMeasure for rebar elements, before Initialize runs.
 * Length, height and all-reference queries are flattened from the child measures in list order.
 * GetLengthMeasurement adds each child's Left and Right points. GetJoinedLengthMeasurement orders
 * the children along RightDirection and merges runs whose end meets the next start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    /// <summary>
    /// מטרת המחלקה: אחזקת מספר פייסים לפק בפריים -להכליל מספר פייסים בין אם מהפייסים של אותו אובייקט, בין אם מפייסים של מספר אובייקתים- באצוה
    /// תפקידים נוספים: 
    ///     להחזיק את ההפניות ברמת הפייסים של אובייקט
    ///     לספק את ההפניות ברמת הפייסים, לכל פייס ולכל הפייסים
    ///     לספק את הנקודות מהפייסים
    ///     לספק כלים ישירות דרך הפייסים להגיע לנקודות לצורך מדידת אורך
    /// </summary>
    public class FaceSystemMeasure : FaceMeasureBase
    {
        private IEqualityComparer<FaceMeasureBase> _faceMeasureEqualityComparer;
        /// <summary>
        /// Stays null when the first constructor runs with init false; the derived class must
        /// assign it before calling Initialize or any query.
        /// </summary>
        public List<FaceMeasure> FaceMeasures { get; protected set; }

        #region options on constructors
        /// <summary>
        /// With init false, neither FaceMeasures nor Initialize is set up here.
        /// LinkedFaceSystemMeasure uses this to build its own face list and then calls Initialize
        /// itself.
        /// </summary>
        public FaceSystemMeasure(IEnumerable<FaceAndTransfom> faces, XYZ viewX, XYZ viewY, View view, bool init = true) : base(viewX, viewY)
        {
            _faceMeasureEqualityComparer = new FaceMeasureEqualityComparer();
            if (init)
            {
                FaceMeasures = faces.Select(f =>
                {
                    // Rebar and RebarInSystem faces get a RebarFaceMeasure, which also receives
                    // the element and view; every other face gets a plain FaceMeasure. A missing
                    // transform defaults to identity.
                    if ((f.Element is Rebar || f.Element is RebarInSystem))
                        return new RebarFaceMeasure(
                            f.Element, view,
                            f.Face, f.T ?? Autodesk.Revit.DB.Transform.Identity, viewX, viewY);
                    return new FaceMeasure(f.Face, f.T ?? Autodesk.Revit.DB.Transform.Identity, viewX,
                        viewY);
                }).ToList();
                // Initialize is called only after FaceMeasures is filled.
                Initialize();
            }
        }

        /// <summary>
        /// The given list is stored by reference, not copied, so later changes to the caller's list
        /// affect this measure.
        /// </summary>
        public FaceSystemMeasure(List<FaceMeasure> faceMeasures, XYZ viewX, XYZ viewY) : base(viewX, viewY)
        {
            FaceMeasures = faceMeasures;
            _faceMeasureEqualityComparer = new FaceMeasureEqualityComparer();
            Initialize();
        }
        #endregion
        
        public override Measurement GetLengthMeasurement()
        {
            return GetLengthMeasurement(FaceMeasures);
        }
        public override IEnumerable<EdgeWithTransform> GetEdgesWithTransform()
        {
            foreach (var facem in FaceMeasures)
            {
                foreach (var edge in facem.GetEdgesWithTransform()) yield return edge;
            }
        }

        /// <summary>
        /// Buckets each child's length measurement by its projected Left point, ordered along
        /// RightDirection. It then walks them in that order, chaining neighbours whose last point
        /// equals the next first point under the on-plane comparer. Each chain is merged through
        /// joinRule.
        /// </summary>
        public override IEnumerable<Measurement> GetJoinedLengthMeasurement(IMeasureJoinRule joinRule)
        {
            // Left of FaceMeasures
            var dict = new SortedDictionary<XYZ, List<Measurement>>(new PointOrderComparer(RightDirection));
            foreach (var faceMeasure in FaceMeasures)
            {
                var projected = _lengthPointOnPlanesEqualityComparer.GetProjected(faceMeasure.Left);
                if (!dict.ContainsKey(projected)) dict[projected] = new List<Measurement>();
                dict[projected].Add(faceMeasure.GetLengthMeasurement());
            }

            var measurements = dict.SelectMany(ms => ms.Value.Select(m => m));
            var init = measurements.FirstOrDefault();
            var measurementsConnected = new List<Measurement>();
            foreach (var measurement in measurements.Skip(1))
            {
                // Example: A spans 0→2, B spans 2→5 and C spans 6→8. A's last point equals B's
                // first point, so they join into one measurement. C then starts a new run, giving
                // [A+B, C].
                if (_lengthPointOnPlanesEqualityComparer.Equals(init.LastMeasure, measurement.FirstMeasure))
                {
                    init = joinRule.Join(init, measurement);
                }
                else
                {
                    measurementsConnected.Add(init);
                    init = measurement;

                }
            }

            // With no faces, init is null and an empty list is returned; a single face returns
            // just its own measurement.
            if (init != null)
            {
                measurementsConnected.Add(init);
            }
            return measurementsConnected;
        }

        /// <summary>
        /// Points are yielded per child with no deduplication, so a point shared by two faces
        /// appears twice.
        /// </summary>
        protected override IEnumerable<Tuple<XYZ, Reference>> GetLengthPointReferences()
        {
            foreach (var faceMeasure in FaceMeasures)
            {
                foreach (var kvp in faceMeasure.LengthPointReferences)
                {
                    yield return new Tuple<XYZ, Reference>(kvp.Key, kvp.Value);
                }
            }
        }

        protected override IEnumerable<Tuple<XYZ, Reference>> GetHeightPointReferences()
        {
            foreach (var faceMeasure in FaceMeasures)
            {
                foreach (var kvp in faceMeasure.HeightPointReferences)
                {
                    yield return new Tuple<XYZ, Reference>(kvp.Key, kvp.Value);
                }
            }
        }

        protected override IEnumerable<Tuple<XYZ, Reference>> GetAllReferences()
        {
            foreach (var faceMeasure in FaceMeasures)
            {
                foreach (var kvp in faceMeasure.AllReferences)
                {
                    yield return new Tuple<XYZ, Reference>(kvp.Key, kvp.Value);
                }
            }
        }
        
        /// <summary>
        /// Increments the count for value, or inserts it with count 1 on first sight.
        /// </summary>
        private void UpdateTotalCountsDictionary<T>(Dictionary<T, int> totals, T value)
        {
            if (totals.ContainsKey(value))
            {
                totals[value]++;
                return;
            }

            totals.Add(value, 1);
        }

        /// <summary>
        /// Builds one measurement along RightDirection, facing against the view direction. It adds
        /// each face's Left and Right points with the references looked up in
        /// _lengthPointReferences, so a two-face batch contributes four points.
        /// </summary>
        protected Measurement GetLengthMeasurement(IEnumerable<FaceMeasureBase> faceMeasures)
        {
            var measurement = new Measurement(RightDirection, -ViewDirection);

            foreach (var faceMeasure in faceMeasures)
            {
                measurement.Add(faceMeasure.Left, faceMeasure.GetReference(_lengthPointReferences, faceMeasure.Left));
                measurement.Add(faceMeasure.Right, faceMeasure.GetReference(_lengthPointReferences, faceMeasure.Right));
            }
            
            return measurement;
        }
    }
}
