/*
 * Builds and resolves Revit geometry references for family instances through their stable string
 * representations. GetSpecialFamilyReference takes the stable representation of the first usable
 * symbol-geometry object and keeps its first four colon-separated fields. It appends the ordinal
 * of refType, checks the result resolves on the instance, and re-parses it with a ":LINEAR" or
 * ":SURFACE" suffix. GetInstanceEdgeFromSymbolRef reverses the direction: it takes fields 3 to 5
 * of a symbol reference and searches the instance's solid edges for one whose stable
 * representation matches.
 */
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions
{
    public static class SpecialFamilyReferenceUtils
    {
        public static Reference GetSpecialFamilyReference(FamilyInstance inst, SpecialReferenceType refType)
        {
            Reference specRef = null;
            try
            {
                // The enum value becomes the fifth field. Example: if the base representation
                // starts "f0:f1:f2:f3" and the ordinal is 5, the string is "f0:f1:f2:f3:5".
                var ordinal = (int)refType;

                if (inst != null)
                {
                    var doc = inst.Document;

                    var options = doc.Application.Create.NewGeometryOptions();
                    if (options != null)
                    {
                        // Without ComputeReferences, the faces, curves and points below would
                        // carry no Reference to convert.
                        options.ComputeReferences = true;
                        options.DetailLevel = doc.ActiveView.DetailLevel;
                        options.IncludeNonVisibleObjects = true;
                    }

                    // Only the first GeometryInstance is examined. An instance with none leaves
                    // specRef null.
                    var gInstance = inst.get_Geometry(options).ToList().FirstOrDefault(x => x is GeometryInstance) as GeometryInstance;

                    string instRef = null;
                    if (gInstance != null)
                    {
                        var gElement = gInstance.GetSymbolGeometry();
                        if (gElement != null)
                        {
                            // The first object in symbol order that is a solid with at least one
                            // face, a curve, or a point supplies the reference. Solids with no
                            // faces are skipped.
                            foreach (var go in gElement)
                            {
                                if (go is Solid)
                                {
                                    var solid = go as Solid;
                                    if (solid.Faces.Size <= 0)
                                        continue;

                                    instRef = solid.Faces[0].Reference.ConvertToStableRepresentation(doc);
                                    break;
                                }
                                if (go is Curve)
                                {
                                    instRef = (go as Curve).Reference.ConvertToStableRepresentation(doc);
                                    break;
                                }
                                if (go is Point)
                                {
                                    instRef = (go as Point).Reference.ConvertToStableRepresentation(doc);
                                    break;
                                }
                            }
                        }

                        if (instRef != null)
                        {
                            var arr = instRef.Split(':');

                            // A representation with fewer than four fields throws here, and the
                            // catch leaves specRef null.
                            var specialRefStr = arr[0] + ":" + arr[1] + ":" + arr[2] + ":" + arr[3] + ":" + ordinal;

                            specRef = Reference.ParseFromStableRepresentation(doc, specialRefStr);

                            var instGobj = inst.GetGeometryObjectFromReference(specRef);
                            // A string that does not resolve to geometry on this instance yields
                            // null rather than an unchecked reference.
                            if (instGobj != null)
                            {
                                var suffix = "";
                                if (instGobj is Edge)
                                    suffix = ":LINEAR";
                                else 
                                    suffix = ":SURFACE";

                                specialRefStr += suffix;
                                specRef = Reference.ParseFromStableRepresentation(doc, specialRefStr);
                            }
                            else
                            {
                                specRef = null;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // Any exception is swallowed, and specRef is returned with whatever value it held at
            // that moment.
            return specRef;
        }

        /// <summary>
        /// Nothing here catches exceptions, so an unknown element or a representation with fewer
        /// than six fields throws. Example: "f0:f1:f2:f3:f4:f5" gives the search key "f3:f4:f5".
        /// The first edge matching that key is returned, with breaks at all three loop levels; if
        /// none match, the result is null.
        /// </summary>
        public static Autodesk.Revit.DB.Edge GetInstanceEdgeFromSymbolRef(Reference symbolRef, Document dbDoc)
        {
            Autodesk.Revit.DB.Edge detailEdge = null;
            var gOptions = new Options();
            gOptions.ComputeReferences = true;
            gOptions.DetailLevel = ViewDetailLevel.Undefined;
            gOptions.IncludeNonVisibleObjects = false;
            var elem = dbDoc.GetElement(symbolRef.ElementId);
            var symbolRefStr = symbolRef.ConvertToStableRepresentation(dbDoc).Split(':');
            var instRefStr = symbolRefStr[3] + ":" + symbolRefStr[4] + ":" + symbolRefStr[5];

            foreach (var gobj in elem.get_Geometry(gOptions))
            {
                var geoInstance = gobj as GeometryInstance;
                if (geoInstance != null)
                {
                    foreach (var go in geoInstance.GetInstanceGeometry())
                    {
                        var solid = go as Solid;
                        if (solid != null)
                        {
                            foreach (Autodesk.Revit.DB.Edge edge in solid.Edges)
                                if (edge.Reference.ConvertToStableRepresentation(dbDoc) == instRefStr)
                                {
                                    detailEdge = edge;
                                    break;
                                }
                        }

                        if (detailEdge != null) break;
                    }
                }

                if (detailEdge != null) break;
            }

            return detailEdge;
        }
    }
}
