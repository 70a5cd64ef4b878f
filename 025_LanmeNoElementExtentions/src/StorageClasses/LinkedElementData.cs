/*
 * Holds a linked element together with its link instance and that instance's transform, and maps
 * geometry and references from the link's coordinates into the host model's. A missing link
 * instance leaves the identity transform, so geometry passes through unchanged, and reference
 * conversion then returns its input.
 */
using System.Linq;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementExtentions.StorageClasses
{
    public class LinkedElementData
    {
        public Element Element;
        public RevitLinkInstance RevitLinkInstance;
        /// <summary>
        /// Identity by default, so a null link instance leaves coordinates untouched.
        /// </summary>
        public Transform Transform = Transform.Identity;

        public LinkedElementData(Element element, RevitLinkInstance revitLinkInstance)
        {
            Element = element;
            RevitLinkInstance = revitLinkInstance;

            if (revitLinkInstance != null) Transform = revitLinkInstance.GetTransform();
        }

        /// <summary>
        /// OfVector applies rotation only, not translation, unlike the point version below.
        /// </summary>
        public XYZ TransformVecToCurrentModel(XYZ dir)
        {
            if (dir != null)
            {
                return Transform.OfVector(dir);
            }

            return dir;
        }

        public XYZ TransformPointToCurrentModel(XYZ point)
        {
            if (point != null)
            {
                return Transform.OfPoint(point);
            }

            return point;
        }

        /// <summary>
        /// On an exception the original line is returned. If the transformed curve is not a Line,
        /// the cast yields null.
        /// </summary>
        public Line TransformLineToModel(Line locationLine)
        {
            if (locationLine != null)
            {
                try
                {
                    return locationLine.CreateTransformed(Transform) as Line;
                }
                catch
                {
                }
            }

            return locationLine;
        }

        public Curve TransformCurveToModel(Curve locationLine)
        {
            try
            {
                if (locationLine != null)
                {
                    return locationLine.CreateTransformed(Transform);
                }
            }
            catch
            {
            }

            return locationLine;
        }

        /// <summary>
        /// Turns a reference on the linked element into a reference usable in the host document.
        /// RevitLinkInstance.Document is the host document that holds the link. The stable string
        /// is split on ':', and its second-to-last token is taken as the sub-element id, or "0"
        /// when there are three tokens or fewer. For A:B:C:D, that id is C. Any failure, including
        /// Aggregate on an RVTLINK token with nothing after it, returns r unchanged.
        /// </summary>
        public Reference ConvertLinkedReferenceToModel(Reference r)
        {
            try
            {
                if (r != null && RevitLinkInstance != null)
                {
                    var rReference = r.CreateLinkReference(RevitLinkInstance);
                    var doc = RevitLinkInstance.Document;
                    string rStableReferenceString = rReference.ConvertToStableRepresentation(doc);

                    string LinkUID = RevitLinkInstance.UniqueId;
                    var rHostElementId = Element.Id.ToString();

                    //if reference is invalid in transformed document, try to replace it with surface reference everywhere
                    var providerRefElements = rStableReferenceString.Split(':').ToList();
                    var referenceArr = providerRefElements.ToArray();
                    var refElementId = referenceArr[referenceArr.Length - 2];
                    var stableRepString = "SURFACE";
                    if (referenceArr.Length <= 3)
                        refElementId = "0";

                    // A nested link reference keeps everything after its RVTLINK token. For
                    // U:0:RVTLINK:X:INSTANCE:Y, restRefs is X:INSTANCE:Y, and the result becomes
                    // LinkUID:0:RVTLINK:X:INSTANCE:Y. An RVTLINK token at index 0 does not
                    // qualify.
                    if (providerRefElements.Any(x => x.Contains("INSTANCE")))
                    {
                        var refIndex = referenceArr.ToList().FindIndex(x => x.Contains("RVTLINK"));
                        if (refIndex > 0)
                        {
                            // if there is a instance reference in the linked file then add it
                            var restRefs = providerRefElements.Skip(refIndex + 1).Aggregate((s, s1) => s + ":" + s1);
                            var reference = LinkUID + ":0:RVTLINK:" + restRefs;
                            return Reference.ParseFromStableRepresentation(doc, reference);
                        }
                    }

                    // Otherwise the reference is rebuilt as a SURFACE reference on the linked
                    // element's id, in the form LinkUID:0:RVTLINK:elementId:refElementId:SURFACE.
                    var newReference = LinkUID + ":0:RVTLINK:" + rHostElementId + ":" + refElementId + ":" + stableRepString;
                    return Reference.ParseFromStableRepresentation(doc, newReference);
                }
            }
            catch
            {
            }

            return r;
        }
    }
}
