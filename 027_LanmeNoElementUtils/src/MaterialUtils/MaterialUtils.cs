/*
 * Creates materials and looks up an element's material, preferring a family instance's structural
 * material and falling back to the first material the element reports. Lookups go through
 * CollectorUtils.GetElement, swallow exceptions and return null when nothing usable is found.
 * IsMaterialsEqual compares two materials by null state, id and then name.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.ElementUtils.MaterialUtils
{
    public static class MaterialUtils
    {
        /// <summary>
        /// The shading colour and both pattern colours are set to pure red (255, 0, 0). Any
        /// failure, including in Material.Create, returns null.
        /// </summary>
        public static Material CreateMaterial(Document doc , string name)
        {
            Material material = null;
            try
            {
                var matId = Material.Create(doc , name);
                material = CollectorUtils.GetElement(doc , matId) as Material;

                if (material != null)
                {
                    Color color = new Color(255 , 0 , 0);
                    material.Color = color;
                    material.SetCutPatternColor(color);
                    material.SetSurfacePatternColor(color);
                }
            }
            catch { }

            return material;
        }
        /// <summary>
        /// Returns null for a null beam. The as-cast also gives null when the id does not resolve
        /// to a Material.
        /// </summary>
        public static Material GetStructuralMaterial(FamilyInstance beam)
        {
            Material structuralMaterial = null;
            // Attempt to get the structural material ID from the host
            if (beam != null && beam.StructuralMaterialId != null)
            {
                try
                {
                    structuralMaterial = CollectorUtils.GetElement(beam.Document , beam.StructuralMaterialId) as Material;
                }
                catch { }
            }

            return structuralMaterial;
        }

        /// <summary>
        /// GetMaterialIds(false) excludes painted materials. The first id in collection order that
        /// resolves to a Material wins, and null is returned when none does.
        /// </summary>
        public static Material GetFirstMaterialOfElement(this Element element)
        {
            if (element != null)
            {
                try
                {
                    ICollection<ElementId> materials = element.GetMaterialIds(false);
                    if (materials != null)
                    {
                        foreach (ElementId id in materials)
                        {
                            var item = CollectorUtils.GetElement(element.Document , id) as Material;
                            if (item != null)
                            {
                                return item;
                            }
                        }
                    }
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// The element's own materials are only consulted when no structural material is found.
        /// </summary>
        public static Material GetStructuralOrFirstElementMaterial(this FamilyInstance element)
        {
            var material = GetStructuralMaterial(element);

            // Material Type from Element
            if (material == null)
            {
                material = GetFirstMaterialOfElement(element);
            }
            return material;
        }


        /// <summary>
        /// Two nulls count as equal. A matching Id or a matching Name is enough on its own, so
        /// distinct materials that share a name compare equal.
        /// </summary>
        public static bool IsMaterialsEqual(Material material1, Material material2)
        {
            // Check if both materials are null
            if (material1 == null && material2 == null)
            {
                return true;
            }

            // Check if one is null and the other is not
            if (material1 == null || material2 == null)
            {
                return false;
            }

            // Compare element IDs
            if (material1.Id == material2.Id)
            {
                return true;
            }

            // Compare names
            if (material1.Name == material2.Name)
            {
                return true;
            }

            // If all checks fail, materials are not equal
            return false;
        }
    }
}
