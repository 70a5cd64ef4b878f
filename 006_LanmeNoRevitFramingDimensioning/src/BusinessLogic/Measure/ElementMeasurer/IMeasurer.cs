/*
 * Declares the contract for measuring faces: a list of faces with their transforms goes in, and
 * one FacesMeasurement comes back.
 */
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurer
{
    /// <summary>
    /// Measures faces in a view.
    /// </summary>
    public interface IMeasurer
    {
        FacesMeasurement MeasureFaces(List<FaceAndTransfom> faces);
    }
}
