/*
 * Brings an assembly to the main assembly's type in one of two ways. Assemblies with a HostObject
 * or Part member are deleted and replaced by a translated and rotated copy of the main assembly;
 * all others are handed to AssemblyTypeChanger. The first check of an assembly decides which way
 * is used and, for the delete path, records its location; later checks reuse that decision.
 * Callers run PreChangeType, then ChangeType for each assembly, then PostChangeType on the whole
 * list.
 */
using System;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.Geometry.LineUtils;
using static LanmeNo.ElementUtils.CollectorUtils;
using static LanmeNo.ElementUtils.DocumentRefreshUtils;
using static LanmeNo.ElementUtils.DocumentUtils;
using static LanmeNo.ElementUtils.AssemblyUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.TypeChange
{
    public class AssemblyReplacer : IAssemlyChangeType
    {
        private AssemblyTypeChanger _typeChanger;
        private AssemblyInstanceLocationState _mainAssemblyLocationState;
        protected readonly AssemblyInstance _mainAssemblie;

        private Transaction _tr;

        /// <summary>
        /// Keyed by assembly id; holds the original location of each assembly chosen for
        /// delete-and-replace.
        /// </summary>
        private Dictionary<ElementId, AssemblyReplaceItem> _assembliesForDeleteAndReplace =
            new Dictionary<ElementId, AssemblyReplaceItem>();

        private bool _useMainLocation = true;

        public AssemblyReplacer(AssemblyInstance mainAssemblie, Transaction tr)
        {
            _tr = tr;
            _mainAssemblie = mainAssemblie;
            _typeChanger = new AssemblyTypeChanger(mainAssemblie);
            _mainAssemblyLocationState = new AssemblyInstanceLocationState(_mainAssemblie);
        }


        /// <param name="assemblie">the assemblie to be changed</param>
        /// <returns>the assemblie can be null so check that</returns>
        public AssemblyInstance ChangeType(AssemblyInstance assemblie, ElementId mainAssemblieType)
        {
            // The delete path ignores mainAssemblieType, because the assembly is rebuilt from a
            // copy of the main assembly instead.
            if (IsDeleteAndReplaceAssembly(assemblie))
            {
                var doc = assemblie.Document;
                var mark =
                    assemblie.GetMainElementOfAssembly().GetMark();

                // The entry exists here because IsDeleteAndReplaceAssembly has just ensured it,
                // and it must be read before the assembly is deleted.
                var replaceItem = _assembliesForDeleteAndReplace[assemblie.Id];

                assemblie.DeleteElement();
                _tr.CommitAndStartAgain();

                // Offset from the main's origin to the original origin; for example, a main at
                // (0,0,0) and an original at (10,5,0) give (10,5,0), so the copy lands on the old
                // origin.
                var delta =
                    replaceItem.OrgLocationInfo.Transform.Origin -
                    new AssemblyInstanceLocationState(_mainAssemblie).Transform.Origin;

                var copiedFromId = ElementTransformUtils.CopyElements(doc,
                    new List<ElementId>() { _mainAssemblie.Id }, doc,
                    Transform.CreateTranslation(delta), null);
                doc.RegenerateDocument();
                var copiedElements = new List<Element>();
                foreach (var elid in copiedFromId)
                {
                    copiedElements.Add(GetElement(doc, elid));
                }


                // The first AssemblyInstance among the copied ids is taken as the replacement.
                var assNew = copiedElements.FirstOrDefault(x => x is AssemblyInstance) as AssemblyInstance;

                doc.RegenerateDocument();

                assNew.GetMainElementOfAssembly().SetMark(mark);

                var transform = assNew.GetTransform();
                var tranformOrg = replaceItem.OrgLocationInfo.Transform;
                _tr.CommitAndStartAgain();


                // The copy keeps the main's orientation, so the angle from its Y axis to the
                // original Y axis about Z is measured; a new Y along X and an original Y along Y
                // give π/2.
                var angleAssNew = transform.BasisY.AngleOnPlaneTo(tranformOrg.BasisY, XYZ.BasisZ);

                // Both 0 and 2π mean the axes are already aligned, so no rotation is done;
                // otherwise the copy is turned about a vertical line through the original origin.
                if (!angleAssNew.IsDoublesEqual(0) && !angleAssNew.IsDoublesEqual(Math.PI * 2))
                {


                    ElementTransformUtils.RotateElement(doc, assNew.Id,
                        replaceItem.OrgLocationInfo.Transform.Origin.NewLineUnbound(XYZ.BasisZ), angleAssNew);
                }


                return assNew;
            }

            return _typeChanger.ChangeType(assemblie, mainAssemblieType);
        }

        /// <summary>
        /// Only assemblies kept through a type change get AssemblyTypeChanger's post-processing;
        /// replaced ones are excluded.
        /// </summary>
        public virtual void PostChangeType(List<AssemblyInstance> asseembliesWithSameTypeAsMain)
        {
            var deleteAndReplace = asseembliesWithSameTypeAsMain.Where(IsDeleteAndReplaceAssembly).ToList();
            var forTypeChangeOnly = asseembliesWithSameTypeAsMain.Where(x => deleteAndReplace.All(y => y.Id != x.Id))
                .ToList();

            _typeChanger.PostChangeType(forTypeChangeOnly);
        }

        public virtual void PreChangeType(AssemblyInstance assemblie)
        {
            if (!IsDeleteAndReplaceAssembly(assemblie))
            {
                _typeChanger.PreChangeType(assemblie);
            }
        }

        /// <summary>
        /// Cached per id: an assembly with any HostObject or Part member is recorded with its
        /// location at the first check, and later calls only look it up, so a later change of
        /// membership does not alter the decision.
        /// </summary>
        public bool IsDeleteAndReplaceAssembly(AssemblyInstance assembly)
        {
            if (!_assembliesForDeleteAndReplace.ContainsKey(assembly.Id))
            {
                if (assembly.GetMembers().Any(x => x is HostObject || x is Part))
                {
                    _assembliesForDeleteAndReplace.Add(assembly.Id, new AssemblyReplaceItem(assembly));
                }
            }

            return _assembliesForDeleteAndReplace.ContainsKey(assembly.Id);
        }

        public void SetMainAssemblyDelta(XYZ delta)
        {
            _typeChanger.SetMainAssemblyDelta(delta);
        }
    }
}
