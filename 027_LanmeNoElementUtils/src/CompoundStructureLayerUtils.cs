/*
 * Reads layer and size data from Revit host types and host elements, and looks up sweeps hosted on
 * an element. The thickness helpers pick a route by host kind. Floors, ceilings and roofs resolve
 * to their type and sum the widths of that type's compound-structure layers. Walls and wall types
 * read Width directly instead. Most methods catch every exception and fall back to null, 0, false
 * or an empty list, so callers must treat those values as "nothing found".
 */
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static class CompoundStructureLayerUtils
    {
        /// <summary>
        /// A null type and a failed Revit call both return null, so a null result cannot tell the
        /// caller which of the two happened.
        /// </summary>
        public static CompoundStructure? GetCompoundStructure(HostObjAttributes elementType)
        {
            try
            {
                if (elementType != null)
                {
                    return elementType.GetCompoundStructure();
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Returns null when there is no type, no compound structure, or the read throws. Otherwise
        /// it returns the layers in the order GetLayers gives them.
        /// </summary>
        public static List<CompoundStructureLayer>? GetCompoundStructureLayers(
            HostObjAttributes elementType)
        {
            try
            {
                if (elementType != null)
                {
                    CompoundStructure? compoundStructure = elementType.GetCompoundStructure();

                    if (compoundStructure != null)
                    {
                        return compoundStructure.GetLayers().ToList();
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// FloorType binds to the HostObjAttributes overload, so a floor's thickness is the sum of
        /// its type's layer widths. A null floor throws inside the try and yields 0.
        /// </summary>
        public static double GetThicknessFromLayers(Floor floor)
        {
            try
            {
                return GetThicknessFromLayers(floor.FloorType);
            }
            catch
            {
            }
            return 0;
        }
        /// <summary>
        /// The ceiling's type is resolved through HostObjectUtilities and then summed like a floor
        /// type. Any failure gives 0.
        /// </summary>
        public static double GetThicknessFromLayers(Ceiling ceiling)
        {
            try
            {
                return GetThicknessFromLayers(HostObjectUtilities.GetHostObjectType(ceiling));
            }
            catch
            {
            }
            return 0;
        }
        /// <summary>
        /// Walls do not sum layers; the instance Width is returned as is.
        /// </summary>
        public static double GetThicknessFromLayers(Wall wall)
        {
            try
            {
                return wall.Width;
            }
            catch
            {
            }
            return 0;
        }
        /// <summary>
        /// Wall types use their Width property. Every other host type goes through the layer sum,
        /// so a type without a compound structure ends at 0.
        /// </summary>
        public static double GetThickness(HostObjAttributes hostType)
        {
            try
            {
                if (!(hostType is WallType))
                {
                    return GetThicknessFromLayers(hostType);
                }
                else
                {
                    return (hostType as WallType).Width;
                }

            }
            catch
            {
            }
            return 0;
        }
        /// <summary>
        /// Floors, ceilings and roofs each take their own route. Anything else is cast to Wall; for
        /// a non-wall host the cast yields null, reading Width throws inside the overload's try,
        /// and the result is 0.
        /// </summary>
        public static double GetThicknessFromLayerss(HostObject host)
        {
            try
            {
                if (host is Floor)
                {
                    return GetThicknessFromLayers(host as Floor);
                }
                else if (host is Ceiling)
                {
                    return GetThicknessFromLayers(host as Ceiling);
                }
                else if (host is RoofBase)
                {
                    return GetThicknessFromLayers((host as RoofBase).RoofType);

                }
                else
                {
                    return GetThicknessFromLayers(host as Wall);
                }

            }
            catch
            {
            }
            return 0;
        }
        /// <summary>
        /// Adds up the Width of each layer. For example, layers of 0.05, 0.5 and 0.05 give 0.6.
        /// With no compound structure the layer list is null, the loop throws, and the catch
        /// returns the starting 0.
        /// </summary>
        public static double GetThicknessFromLayers(this HostObjAttributes element)
        {
            double thickness = 0;
            try
            {
                if (element != null)
                {
                    var layers = GetCompoundStructureLayers(element);

                    foreach (var layer in layers)
                    {
                        thickness += layer.Width;
                    }
                }
            }
            catch
            {
            }

            return thickness;
        }
        /// <summary>
        /// Has no exception handling of its own; a found type that is not a HostObjAttributes
        /// becomes null through the as-cast.
        /// </summary>
        public static HostObjAttributes? GetHostObjectType(HostObject host)
        {
            return ElementInfoUtils.GetObjectTypeAsElement(host, null) as HostObjAttributes;

        }

        /// <summary>
        /// Extracts the host's geometry as shown in the given view and checks each GeometryInstance
        /// in it. An instance is kept when the element behind its symbol id belongs to the sweeps
        /// category. Any exception returns the sweeps collected so far.
        /// </summary>
        public static List<Element> GetSweeps(HostObject host, View v)
        {
            List<Element> sweeps = new List<Element>();
            try
            {
                Options options = new Options();
                options.View = v;
                GeometryElement geometryElement = host.get_Geometry(options);

                var instances = geometryElement.Where(x => x is GeometryInstance);

                foreach (GeometryInstance instance in instances)
                {
                    Element element = instance.GetDocument().GetElement(instance.GetSymbolGeometryId().SymbolId);

                    // The category id is read through IntOrLong and compared with the built-in
                    // category value cast to int.
                    if (element != null && element.Category.Id.IntOrLong() == (int)Autodesk.Revit.DB.BuiltInCategory.OST_Sweeps)
                    {
                        sweeps.Add(element);
                    }
                }

            }
            catch { }
            return sweeps;
        }
        /// <summary>
        /// Returns false when there is no compound structure. A structure with zero layers returns
        /// true, because All over an empty sequence is true.
        /// </summary>
        public static bool AllLayersHasMaterialAssigned(HostObjAttributes elementType)
        {
            CompoundStructure? cs = GetCompoundStructure(elementType);
            if (cs != null)
            {
                return cs.GetLayers().All(x => x.MaterialId != ElementId.InvalidElementId);
            }
            return false;
        }
    }
}
