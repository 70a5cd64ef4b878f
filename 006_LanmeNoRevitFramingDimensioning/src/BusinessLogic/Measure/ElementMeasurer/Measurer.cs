/*
 * Measures faces in a view, along the view's right and up directions: each face gives a horizontal
 * measurement between its leftmost and rightmost points and a vertical one between its lowest and
 * highest points, each with the references found there; the totals span all the faces together.
 * A face whose extent has no length in a direction gives no measurement that way.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurer
{
    public class Measurer : IMeasurer
    {
        private readonly View _view;

        public Measurer(View view)
        {
            _view = view;
        }

        public FacesMeasurement MeasureFaces(List<FaceAndTransfom> faces)
        {
            var system = new FaceSystemMeasure(faces, _view.RightDirection, _view.UpDirection, _view);
            var measurements = new List<Measurement>();
            foreach (var face in system.FaceMeasures)
            {
                AddIfMeasured(measurements, MeasureHorizontal(face));
                AddIfMeasured(measurements, MeasureVertical(face));
            }

            return new FacesMeasurement(measurements, MeasureHorizontal(system), MeasureVertical(system));
        }

        private Measurement MeasureHorizontal(FaceMeasureBase face)
        {
            var measurement = new Measurement(_view.RightDirection, _view.UpDirection);
            if (face.Left != null)
            {
                measurement.Add(face.Left, face.GetReference(face.Left, _view.UpDirection));
                measurement.Add(face.Right, face.GetReference(face.Right, _view.UpDirection));
            }

            return measurement;
        }

        private Measurement MeasureVertical(FaceMeasureBase face)
        {
            var measurement = new Measurement(_view.UpDirection, _view.RightDirection);
            if (face.Bottom != null)
            {
                measurement.Add(face.Bottom, face.GetReference(face.Bottom, _view.RightDirection));
                measurement.Add(face.Top, face.GetReference(face.Top, _view.RightDirection));
            }

            return measurement;
        }

        private static void AddIfMeasured(List<Measurement> measurements, Measurement measurement)
        {
            if (measurement.TotalSegements > 0)
            {
                measurements.Add(measurement);
            }
        }
    }
}
