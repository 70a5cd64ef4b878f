/*
 * Resolves name clashes between template elements and project elements before a copy, then returns
 * the template elements that are still worth copying. RenameExisting renames each clashing project
 * element. DeleteExisting deletes each clashing project element. In both modes
 * CopyOptionsAtFamilyLevel then filters out template elements whose names are still present in
 * projectElements. Each mode starts its own transaction on the project document, so this must run
 * while no other transaction is open there. Exceptions yield an empty list.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts
{
    public class DefaultCopyOptions : ICopyOptions
    {
        private CopyElementsBetweenProjectOptions _copyOption;
        private Document _projectDoc;
        public DefaultCopyOptions(CopyElementsBetweenProjectOptions copyOption, Document projectDoc)
        {
            _copyOption = copyOption;
            _projectDoc = projectDoc;
        }
        public List<Element> ApplyCopyOptions<T>(List<T> templateElements, List<T> projectElements) where T : Element
        {
            List<Element> result = new List<Element>();
            try
            {
                if (_copyOption == CopyElementsBetweenProjectOptions.RenameExisting)
                {
                    // Clashes are matched by exact Name between the two lists.
                    var namesCopy = projectElements.Where(x => templateElements.Any(y => y.Name == x.Name));
                    if (namesCopy.Any())
                    {
                        using (Transaction tr = new Transaction(_projectDoc))
                        {
                            tr.Start("Rename");
                            foreach (var namesCopiedElement in namesCopy)
                            {
                                try
                                {
                                    // Appends " renamed", then adds '1' until the name is unique
                                    // among projectElements: "Beam" becomes "Beam renamed", then
                                    // "Beam renamed1", then "Beam renamed11".
                                    string newName = namesCopiedElement.Name + " renamed";
                                    while (projectElements.Any(x => x.Name == newName))
                                    {
                                        newName += '1';
                                    }

                                    // A rename that throws is skipped and that element keeps its
                                    // clashing name. Renamed elements stay in projectElements
                                    // under their new names, so their template counterparts pass
                                    // the final filter.
                                    namesCopiedElement.Name = newName;
                                }
                                catch { }
                            }
                            tr.Commit();
                        }
                    }
                }

                if (_copyOption == CopyElementsBetweenProjectOptions.DeleteExisting)
                {
                    List<T> existingElements = projectElements.Where(x => templateElements.Any(y => y.Name == x.Name)).ToList();
                    if (existingElements.Any())
                    {
                        // projectElements is modified in place, which the caller also sees.
                        projectElements.RemoveAll(x => templateElements.Any(y => y.Name == x.Name));
                        using (Transaction tr = new Transaction(_projectDoc))
                        {
                            tr.Start("Delete");
                            try
                            {
                                for (int i = 0; i < existingElements.Count; i++)
                                {
                                    _projectDoc.DeleteElement(existingElements[i]);
                                    // An element that is still valid after the delete call is
                                    // added back to projectElements, so its name still blocks the
                                    // matching template element in the final filter.
                                    if (existingElements[i].IsValidObject) projectElements.Add(existingElements[i]);
                                }
                            }
                            catch { }
                            tr.Commit();
                        }
                    }
                }

                // Returns template elements whose names are absent from projectElements as it
                // stands after renaming or deleting.
                result = CopyOptionsAtFamilyLevel.FilterOutExistingNamesInCurrentProject(templateElements, projectElements).Cast<Element>().ToList();
            }
            catch { }
            return result;
        }
    }
}
