/*
 * Creates reference planes and reads references from family instances. Each method catches every
 * exception and returns whatever it had obtained before the failure, usually null.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Geometry.ReferencePlanesUtilities
{
    public static class ReferencePlaneUtils
    {
        public static ReferencePlane CreateReferencePlane(Document doc, XYZ start, XYZ end)
        {
            ReferencePlane refPlane = null;
            try
            {
                // XYZ.BasisZ is passed as the cut vector and no view is given.
                refPlane = doc.Create.NewReferencePlane(start, end, XYZ.BasisZ, null);
            }
            catch (Exception)
            { }
            return refPlane;
        }

        public static ReferencePlane CreateReferencePlane(Document doc, View view, XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, string name)
        {
            ReferencePlane refPlane = null;
            try
            {
                // The plane is assigned before it is named. If setting Name throws, the catch
                // still returns the created, unnamed plane rather than null.
                refPlane = doc.Create.NewReferencePlane(bubbleEnd, freeEnd, cutVec, view);
                refPlane.Name = name;

                return refPlane;
            }
            catch (Exception)
            { }
            return refPlane;
        }

        public static Reference GetReferenceFromInstanceByType(FamilyInstance fi, FamilyInstanceReferenceType referenceType)
        {
            Reference reference = null;
            try
            {
                if (fi != null)
                {
                    // Returns the first reference of that type, or null when the instance is null,
                    // the list is null or empty, or reading fails.
                    reference = GetReferencesFromInstanceByType(fi, referenceType)?.FirstOrDefault();
                }
            }
            catch (Exception)
            {
            }

            return reference;
        }

        public static IList<Reference> GetReferencesFromInstanceByType(this FamilyInstance fi, FamilyInstanceReferenceType referenceType)
        {
            IList<Reference> reference = null;
            try
            {
                if (fi != null)
                {
                    reference = fi.GetReferences(referenceType);
                }
            }
            catch (Exception)
            {
            }

            return reference;
        }

        public static Reference GetReferenceFromInstanceByType(FamilyInstance fi, string referenceName)
        {
            Reference reference = null;
            try
            {
                if (fi != null)
                {
                    // This overload looks the reference up by its name, not by a type; a null
                    // instance or a failure gives null.
                    reference = fi.GetReferenceByName(referenceName);
                }
            }
            catch (Exception)
            {
            }
            return reference;
        }
    }
}
