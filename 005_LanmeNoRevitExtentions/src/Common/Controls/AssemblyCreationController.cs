using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Creates assemblies one at a time inside the caller's transaction and keeps the name each one
    /// is to get, so the caller can name them once they are committed.
    /// </summary>
    public class AssemblyCreationController
    {
        /// <summary>
        /// Creates an assembly of the members, named by categoryId or else by the first member's
        /// category. On success the name is recorded for it, assemblyIndex counts it and true is
        /// returned; no members, or a creation Revit refuses, give false.
        /// </summary>
        public bool CreateAssembly(List<ElementId> elementIds, ElementId categoryId, Document document, string assemblyName,
            ref int assemblyIndex, ref Dictionary<AssemblyInstance, string> assemblyNames)
        {
            if (elementIds == null || elementIds.Count == 0)
            {
                return false;
            }
            if (categoryId == null || categoryId == ElementId.InvalidElementId)
            {
                categoryId = elementIds.Select(id => document.GetElement(id)?.Category?.Id).FirstOrDefault(id => id != null);
                if (categoryId == null)
                {
                    return false;
                }
            }
            try
            {
                AssemblyInstance assembly = AssemblyInstance.Create(document, elementIds, categoryId);
                assemblyNames[assembly] = assemblyName;
                assemblyIndex++;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
