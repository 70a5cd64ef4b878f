/*
 * The mass of an assembly: each member's mass (GetCenterOfMass) written to the members and the
 * assembly, the members lacking a material, unit weight or solid reported, and, when asked, the
 * assembly's gravity point placed at the centre of the mass and made one of its members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.Extentions.GravityPoint
{
    public partial class GravityPointManager
    {
        /// <summary>
        /// Counts the mass of the assembly's members that isMassCalculationAllowed lets through (all when null)
        /// and of additionalElements. memberMassParameterName gets each member's mass when setMembersMass,
        /// assemblyMassParameterName the total on the assembly (and on assemblyMassTag, when given) when
        /// setAssemblyMass. The members whose mass can't be had come back in failed. When insertGravityPoint,
        /// the assembly's gravity point is placed at the centre of mass (an existing one is moved there unless
        /// keepExistingGravityPoint), a new one is added to the assembly and to assemblyElements, and hidden in
        /// hiddenInViews. gravityPointTypeName, when given, names the type a new point is made of.
        /// </summary>
        public static void CalculateAssemblyMass(AssemblyInstance assembly, Element assemblyMassTag, ref List<Element> assemblyElements,
            UIApplication uiApp,
            ref Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>> failed,
            List<View> hiddenInViews, bool insertGravityPoint, string libraryLocation, string assemblyMassParameterName,
            string memberMassParameterName, bool setAssemblyMass, bool setMembersMass, bool keepExistingGravityPoint,
            List<Element> additionalElements, Func<Element, bool> isMassCalculationAllowed, string gravityPointTypeName)
        {
            Document document = assembly.Document;
            failed = Tuple.Create(assembly, new List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>());
            List<Element> members = assembly.GetMemberIds().Select(document.GetElement).Where(e => e != null).ToList();
            List<Element> gravityPoints = FindGravityPoints(members);
            List<Element> counted = members.Except(gravityPoints).Concat(additionalElements ?? new List<Element>())
                .Where(e => isMassCalculationAllowed == null || isMassCalculationAllowed(e)).ToList();

            XYZ weighted = XYZ.Zero;
            double total = 0;
            foreach (Element element in counted)
            {
                Tuple<XYZ, double> mass = GetCenterOfMass(element, SolidUtilities.GetSolids(element), out GravityPointMissinCommponent? missing, out string materialName);
                if (mass == null)
                {
                    failed.Item2.Add(Tuple.Create(element.Id, element, missing.Value, new GravityPointErroLogItemTextData { MaterialName = materialName }));
                    continue;
                }
                if (setMembersMass)
                {
                    element.LookupParameter(memberMassParameterName)?.Set(mass.Item2);
                }
                weighted += mass.Item1 * mass.Item2;
                total += mass.Item2;
            }
            if (setAssemblyMass)
            {
                assembly.LookupParameter(assemblyMassParameterName)?.Set(total);
                assemblyMassTag?.LookupParameter(assemblyMassParameterName)?.Set(total);
            }
            if (!insertGravityPoint || total <= 0)
            {
                return;
            }
            XYZ center = weighted / total;
            Element existing = gravityPoints.FirstOrDefault();
            if (existing != null)
            {
                if (!keepExistingGravityPoint && existing.Location is LocationPoint location)
                {
                    location.Point = center;
                }
                return;
            }
            var manager = new GravityPointManager(uiApp, assemblyMassParameterName, true, libraryLocation);
            if (gravityPointTypeName != null)
            {
                manager._symbol = new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).OfType<FamilySymbol>()
                    .FirstOrDefault(s => s.Name == gravityPointTypeName);
            }
            if (manager._symbol == null && !manager.CheckIfAnyGenericFamilyIsAvailableForInsertionAsGravityPoint())
            {
                return;
            }
            if (!manager._symbol.IsActive)
            {
                manager._symbol.Activate();
            }
            FamilyInstance point = manager.Insert(center);
            assembly.AddMemberIds(new List<ElementId> { point.Id });
            hiddenInViews?.ForEach(v => v.HideElements(new List<ElementId> { point.Id }));
            assemblyElements ??= new List<Element>();
            assemblyElements.Add(point);
        }
    }
}
