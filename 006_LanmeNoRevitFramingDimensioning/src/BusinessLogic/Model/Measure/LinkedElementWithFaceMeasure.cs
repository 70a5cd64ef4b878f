using System;
using System.Collections.Generic;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    /// <summary>
    ///   ElementWithFaceMeasure but with linked element as the original instance
    /// member that is needed to be overridden is the instance and the faces require
    /// </summary>
    public class LinkedElementWithFaceMeasure : ElementWithFaceMeasure
    {

        public LinkedElementWithFaceMeasure(ElementOrLinkedElement instance, Func<Element, ICollection<FaceAndTransfom>> facesProvider, XYZ viewX, XYZ viewY, View view) : base(instance, facesProvider, viewX, viewY, view, false)
        {
            
            var faces = facesProvider(instance.LinkedInstance.Element);
            if (instance == null) throw new ArgumentNullException("instance", "FamilyInstance cannot be null");

            FacesMeasure = new LinkedFaceSystemMeasure(instance.LinkedInstance,  faces, viewX, UpDirection, view);
            Initialize();
            
        }
        
    }
}
