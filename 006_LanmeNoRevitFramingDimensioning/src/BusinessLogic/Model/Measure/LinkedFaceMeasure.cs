/*
 * Measures a face of an element in a linked model in host coordinates. The link transform is
 * composed with the face's own transform. Each edge carries the link's reference converter so its
 * references can be turned into model references.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class LinkedFaceMeasure : FaceMeasure
    {
       
        private LinkedElementData _instance;
        
        public LinkedFaceMeasure(
            LinkedElementData instance, 
            Face face, 
            Transform transform, 
            XYZ xView, 
            XYZ yView) 
                : base(face, transform, xView, yView, false)
        {
            _instance = instance;
            // The link transform is applied after the face transform, mapping face geometry into
            // the link and then into the host. Initialize runs only after this is set.
            FaceTransform = instance.Transform.Multiply(transform);

            Initialize();
        }

        public override IEnumerable<EdgeWithTransform> GetEdgesWithTransform()
        {
            // Edges use the combined FaceTransform and ConvertLinkedReferenceToModel.
            return Face.GetEdges().Select(e => new EdgeWithTransform(e, FaceTransform, 
                _instance.ConvertLinkedReferenceToModel));
        }
    }
}
