/*
 * Groups a pre-step, the type change itself, which returns an assembly instance, and a post-step
 * over the assemblies sharing the main type.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    interface IAssemlyChangeType
    {
        AssemblyInstance ChangeType(AssemblyInstance assemblie, ElementId mainAssemblieType);
        void PostChangeType(List<AssemblyInstance> asseembliesWithSameTypeAsMain);
        void PreChangeType(AssemblyInstance assemblie);
    }
}
