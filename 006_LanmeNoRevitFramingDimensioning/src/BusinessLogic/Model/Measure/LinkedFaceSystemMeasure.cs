/*
 * Builds a face batch for a linked element. The base constructor runs with init false, and the
 * face list is then built here so non-rebar faces become LinkedFaceMeasure objects carrying the
 * link data. Initialize follows.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class LinkedFaceSystemMeasure : FaceSystemMeasure
    {
        private LinkedElementData _instance;
        public LinkedFaceSystemMeasure(LinkedElementData instance, IEnumerable<FaceAndTransfom> faces,  XYZ viewX, XYZ viewY, View view) 
            : base(faces, viewX, viewY, view, false)
        {
            _instance = instance;
            // Rebar faces still become RebarFaceMeasure without the link data; all others receive
            // the link instance.
            this.FaceMeasures = faces.Select<FaceAndTransfom, FaceMeasure>(f => {
                if ((f.Element is Autodesk.Revit.DB.Structure.Rebar || f.Element is Autodesk.Revit.DB.Structure.RebarInSystem))
                    return new RebarFaceMeasure(
                        f.Element, view,
                        f.Face, f.T ?? Autodesk.Revit.DB.Transform.Identity, viewX, viewY);
                return new LinkedFaceMeasure(instance, f.Face, f.T ?? Autodesk.Revit.DB.Transform.Identity, viewX, viewY);
            }).ToList();
            Initialize();
        }
        /// <summary>
        /// This list-based constructor lets the base run Initialize directly and leaves _instance
        /// unset.
        /// </summary>
        public LinkedFaceSystemMeasure(List<FaceMeasure> faceMeasures, XYZ viewX, XYZ viewY) : base(faceMeasures, viewX, viewY)
        {

        }
    }
}
