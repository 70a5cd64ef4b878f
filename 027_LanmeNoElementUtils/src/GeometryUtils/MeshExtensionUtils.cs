/*
 * Gathers the meshes of a Revit element's geometry, each paired with the transform that places it:
 * meshes directly in the geometry get the identity, and meshes inside a GeometryInstance's symbol
 * geometry get that instance's transform. The recursive overload also walks the subcomponents of
 * family instances and appends their meshes to the same list. Solids and other geometry objects
 * are skipped.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.GeometryUtils
{
    public static class MeshExtensionUtils
    {
        public static List<Tuple<Transform, Mesh>> GetMeshAndTransforms(Element element, bool recursive, Options opt = null)
        {
            // When no options are given, opt stays null, so each recursion level builds its own
            // default options.
            var meshTransformTuple = GetMeshAndTransforms(element, opt);
            if (recursive)
            {
                if(element is FamilyInstance fi)
                {
                    var subComponents = SubComponentsUtils.GetSubComponents(fi);
                    if (subComponents != null)
                    {
                        foreach (var item in subComponents)
                        {
                            // A subcomponent's meshes carry only the transforms found in its own
                            // geometry; nothing is combined with the parent's transform here.
                            meshTransformTuple.AddRange(GetMeshAndTransforms(item, recursive, opt));
                        }
                    }
                }
            }
            return meshTransformTuple;
        }

        public static List<Tuple<Transform, Mesh>> GetMeshAndTransforms(Element element, Options opt=null)
        {
            var meshTransformTuple = new List<Tuple<Transform, Mesh>>();
            if(element != null)
            {
                // The default options ask for references and Fine detail; a null element skips all
                // of this and yields an empty list.
                if (opt == null)
                {
                    opt = element.Document.Application.Create.NewGeometryOptions();
                    opt.ComputeReferences = true;
                    opt.DetailLevel = ViewDetailLevel.Fine;
                }
                 GeometryElement geo = element.get_Geometry(opt);
                if (geo != null)
                {
                    foreach (GeometryObject go in geo)
                    {
                        if (go is Mesh)
                        {
                            meshTransformTuple.Add(new Tuple<Transform, Mesh>(Transform.Identity,go as Mesh));
                        }

                        if (go is GeometryInstance gi)
                        {
                            // Only one level of instance nesting is unwrapped: GeometryInstances
                            // found inside the symbol geometry are not followed.
                            var giGeo = gi.GetSymbolGeometry();
                            if(giGeo is not null)
                            {
                                foreach (var geomObject1 in giGeo)
                                {
                                    if (geomObject1 is Mesh mesh)
                                    {
                                        meshTransformTuple.Add(new Tuple<Transform, Mesh>(gi.Transform, mesh));
                                    }
     
                                }
                            }
                       
                        }
                    }
                }
            }
            return meshTransformTuple;
        }
    }
}
