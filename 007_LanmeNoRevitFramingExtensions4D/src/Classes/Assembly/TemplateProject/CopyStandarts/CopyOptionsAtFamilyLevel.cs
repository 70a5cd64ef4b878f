/*
 * Resolves name clashes between template families and types and those already in the project, then
 * returns the template elements still worth copying. ApplyCopyOptions splits both lists into
 * families plus the elements ExtractFamilies hands back through its out parameter, and runs
 * ApplyCopyOption on each pair to rename or delete clashing project elements in their own
 * transactions. It then regenerates the document and filters the template candidates against names
 * still in the project. ApplyCopyOption removes handled elements from the list it is given, so the
 * final filter only sees project elements left in place.
 */
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.FamilyUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using LanmeNo.CollectionExtensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts {
    public class CopyOptionsAtFamilyLevel : ICopyOptions {
        /// <summary>
        /// Only RenameExisting and DeleteExisting change the project; any other value leaves it
        /// untouched.
        /// </summary>
        private CopyElementsBetweenProjectOptions _copyOption;
        private Document _projectDoc;

        public CopyOptionsAtFamilyLevel(CopyElementsBetweenProjectOptions copyOption, Document projectDoc) {
            _copyOption = copyOption;
            _projectDoc = projectDoc;
        }


        public List<Element> ApplyCopyOptions<T>(List<T> templateElements, List<T> projectElements) where T : Element {
           
            // Stays empty if any step throws, because only the final filter replaces it.
            List<Element> result = new List<Element>();
            try {
                List<Element> pel, tel;

                List<Family> tempFamilies = FamilyUtilities.ExtractFamilies(templateElements, out pel);
                List<Family> projectFamilies = FamilyUtilities.ExtractFamilies(projectElements, out tel);
                // Several elements can share one family, so duplicates by Id are dropped;
                // otherwise the same family would be handled more than once.
                tempFamilies = tempFamilies.DistinctByExt(x => x.Id).ToList();
                projectFamilies = projectFamilies.DistinctByExt(x => x.Id).ToList();

                this.ApplyCopyOption(projectFamilies, tempFamilies);
                // The project list comes first here as well, so the project side is the one
                // renamed or deleted.
                this.ApplyCopyOption(tel,pel);

                DocumentRefreshUtils.RegenerateDocument(_projectDoc);

                List<Element> projectFamilySymbols = new List<Element>();
                List<Element> extraTypes = new List<Element>();

                // projectFamilies now holds only the families that were neither renamed nor
                // deleted; a family whose symbols cannot be read is skipped.
                foreach(var item in projectFamilies) {
                    try {
                        projectFamilySymbols.AddRange(item.GetFamilySymbolIds()
                            .ToList()
                            .Select(x => CollectorUtils.GetElement(_projectDoc, x))
                            .Where(x=>x!=null)
                            .ToList());
                    } catch { }
                }
                projectFamilySymbols.AddRange(tel);
                // With RenameExisting the template families themselves are not offered, only
                // templateElements.
                if(_copyOption != CopyElementsBetweenProjectOptions.RenameExisting) {
                    extraTypes.AddRange(tempFamilies);
                }

                extraTypes.AddRange(templateElements);
                // Keeps candidates whose name matches no symbol of a remaining project family and
                // no element of tel.
                result = FilterOutExistingNamesInCurrentProject(extraTypes, projectFamilySymbols);
            }catch { }
            return result;
        }

        private void ApplyCopyOption<T>(List<T>projectElements,List<T> templateElements) where T : Element {
            if(_copyOption == CopyElementsBetweenProjectOptions.RenameExisting) {
                var current = projectElements
                    .Where(x => 
                        templateElements.Any(y => 
                            y.Name == x.Name))
                    .ToList();

                if(current.Any()) {

                    // Clashing elements leave the list so the uniqueness check below only compares
                    // against project elements that keep their names.
                    projectElements.RemoveAll(x => 
                        templateElements.Any(y => 
                            y.Name == x.Name));

                    using(Transaction t = new Transaction(_projectDoc)) {
                        t.Start("Rename");
                        foreach(var item in current) {
                            try {
                                // For example, "Beam" becomes "Beam renamed", and if that name is
                                // taken, "Beam renamed1", then "Beam renamed11".
                                var newName = item.Name + " renamed";
                                while(projectElements.Any(x => x.Name == newName)) {
                                    newName += "1";
                                }
                                item.Name = newName;
                            } catch {
                                // An element that could not be renamed goes back into the list so
                                // its name still counts as existing.
                                projectElements.Add(item);
                            }
                        }
                        t.Commit();
                    }
                    
                }
                
            }
            if(_copyOption == CopyElementsBetweenProjectOptions.DeleteExisting) {
                var current = projectElements
                    .Where(x =>
                        templateElements.Any(y =>
                            y.Name == x.Name))
                    .ToList();

                if(current.Any()) {

                    projectElements.RemoveAll(x =>
                        templateElements.Any(y =>
                            y.Name == x.Name));
                    using(Transaction t = new Transaction(_projectDoc)) {
                        t.Start("Delete");
                        for(int i = 0; i < current.Count; i++) {
                            _projectDoc.DeleteElement(current[i]);
                            // An element that is still valid after DeleteElement goes back into
                            // the list as an existing name.
                            if(current[i].IsValidObject) {
                                projectElements.Add(current[i]);
                            }
                        }
                        t.Commit();
                    } 
                }
            }
        }

        public static List<T> FilterOutExistingNamesInCurrentProject<T>(List<T> fromTemplate,List<T> toDocument) where T : Element {
            try {
                return fromTemplate.FindAll(x => toDocument.Any(y => y.Name == x.Name) == false);
            } catch { }
            return fromTemplate;
        }
    }
}
