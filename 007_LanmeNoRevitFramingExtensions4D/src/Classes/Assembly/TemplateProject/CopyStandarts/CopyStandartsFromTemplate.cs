/*
 * Copies drafting standards from a configured template project into the open project. These are
 * section and callout head families, schedules, legends and their contents, section and detail
 * view types, title block families and tag families. CopyStandart drives the run and stores the
 * project, the opened template and the copy options in fields that the private helpers read. Each
 * copy step narrows the template elements through the copy options, skips ids already copied in
 * this instance, and returns a map from template id to project id. For head, callout and view
 * types, the template is edited inside a transaction that is then rolled back, so later steps can
 * still read its original tag settings and relink them in the project by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.DimensionsUtils;
using LanmeNo.ElementUtils.FamilyUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Ac.Mui;
using View = Autodesk.Revit.DB.View;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts
{
    /// <summary>
    /// Holds the state of one copy run. CopyStandart has to run first because it sets the documents
    /// and copy options that the private helpers use.
    /// </summary>
    public class CopyStandartsFromTemplate
    {
        /// <summary>
        /// Opened by CopyStandart from the configured path, and closed without saving once the copy
        /// sequence finishes.
        /// </summary>
        private Document _templateDocument;
        private Document _projectDoc;
        private CopyElementsBetweenProjectOptions _copyOption;
        /// <summary>
        /// Built from _copyOption and the project document. FilterOutAlreadyInProject asks it which
        /// template elements should be copied.
        /// </summary>
        private ICopyOptions _copyOptions;

        /// <summary>
        /// Runs the whole copy sequence against projectDoc, showing a progress window captioned
        /// with progressCaption. Any exception from the outer block is caught and discarded, so the
        /// method returns without a message in that case.
        /// </summary>
        public void CopyStandart(Document projectDoc, string progressCaption)
        {
            _projectDoc = projectDoc;
            try
            {
                // A blank or whitespace path skips the copy and leads straight to the "no template
                // defined" message below.
                string templateFile = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();
                bool nulllog = string.IsNullOrWhiteSpace(templateFile);
                if (!nulllog)
                {
                    bool _equalDocumentLog = false;

                    Progress.Show(progressCaption, true, false);
                    try
                    {
                        // The options are created before the template is opened because every
                        // Get...ToCopy helper filters through _copyOptions.
                        _copyOption = CopyElementsBetweenProjectOptions.DoNotOverwriteExisting;
                        _copyOptions = new CopyOptionsAtFamilyLevel(_copyOption, _projectDoc);
                        _templateDocument = DocumentUtils.OpenDocument(projectDoc.Application, templateFile);
                        _equalDocumentLog = DocumentUtils.IsDocumentsEqual(projectDoc, _templateDocument);
                        // nulllog is reused here and is now true when opening returned null. That
                        // way the "no template defined" message at the end also covers a template
                        // that could not be opened.
                        nulllog = (_templateDocument == null);
                        // When the template and the project are the same document, nothing is
                        // copied and the warning below is shown instead.
                        if (_templateDocument != null && !_equalDocumentLog)
                        {
                            int onelog = 1;
                            // Import Section Head Families
                            LoadFamilyOverwriteExisting(BuiltInCategory.OST_SectionHeads);
                            // Import Callout Head Families
                            LoadFamilyOverwriteExisting(BuiltInCategory.OST_CalloutHeads);

                            // Import Schedules
                            DuplicateElementsAcrossDocuments(GetSchedulesToCopy());
                            // The project is regenerated between batches so each later batch is
                            // copied into an up-to-date document.
                            DocumentRefreshUtils.RegenerateDocument(_projectDoc);

                            // Import Legends
                            var copiedLegends = DuplicateElementsAcrossDocuments(GetLegendsToCopy());
                            // Copying legend contents needs the template-to-project legend map, so
                            // it runs only when at least one legend was actually duplicated.
                            if (copiedLegends != null && copiedLegends.Count > 0)
                            {
                                DocumentRefreshUtils.RegenerateDocument(_projectDoc);
                                DuplicateElementsAcrossViewsDocuments(copiedLegends);
                            }

                            DocumentRefreshUtils.RegenerateDocument(_projectDoc);

                            Dictionary<ElementId, ElementId> sectionCalloutTypesMap = new Dictionary<ElementId, ElementId>();
                            Dictionary<ElementId, ElementId> dictionary;
                            if (onelog != 0)
                            {
                                // Heads and callouts are copied before the section and detail view
                                // types. This lets the relinking step find project counterparts
                                // for the head and callout types that the view types point to.
                                var sectionViewHeadsMap = CopySectionHeads();
                                sectionCalloutTypesMap = CopySectionCallouts();
                                GetFillSectionHeadTypesMapping(sectionViewHeadsMap);
                                DocumentRefreshUtils.RegenerateDocument(_projectDoc);
                            }
                            // The returned map pairs template view types with their new project
                            // copies. It is then extended with project types that match a template
                            // type by family-and-type name.
                            dictionary = CopySectionTypes();
                            GetFillSectionViewTypesMapping(dictionary);
                            // The callout map from CopySectionCallouts is passed on and extended
                            // inside FixSectionViewTagParametersaa before it is used.
                            FixSectionViewTagParameters(dictionary, sectionCalloutTypesMap);

                            LoadFamilyOverwriteExisting(ElementUtils.CollectorUtils.GetTitleBlocksFamilySymbols(_templateDocument));
                            LoadFamilyOverwriteExisting(GetAllTagTypes(_templateDocument));
                            // Closing with false discards the template's in-memory state. The
                            // edits made during this run were already rolled back by their
                            // transactions.
                            _templateDocument.Close(false);
                        }
                    }
                    finally
                    {
                        // Runs even when a step throws, so the progress window does not stay open.
                        if (Progress.IsShown)
                        {
                            Progress.Hide(true);
                        }
                    }

                    if (_equalDocumentLog)
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageTemplateDocumentIsEqualToCurrentDocument"), MessageBoxIcon.Warning, true, false);
                    }
                }

                if (nulllog)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoTemplateDocumentDefined"), MessageBoxIcon.Warning, true, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Duplicates into the project the template's section and detail view types that the copy
        /// options let through. It returns the template-id to project-id map, or an empty map if
        /// anything throws.
        /// </summary>
        private Dictionary<ElementId, ElementId> CopySectionTypes()
        {
            var sectionTypes = ViewUtils.GetAllViewTypesDetailAndSection(_templateDocument, false);
            using (Transaction trans = new Transaction(_templateDocument, "Fix Callout/Section Tags"))
            {
                trans.Start();
                try
                {
                    foreach (var sectionType in sectionTypes)
                    {
                        // Both bubble references are cleared in the template first, so the copies
                        // arrive in the project without them. FixSectionViewTagParametersaa sets
                        // them afterwards from the head and callout maps.
                        sectionType.SetParameterValue(BuiltInParameter.ASSOCIATED_SECTION_BUBBLE_ID, ElementId.InvalidElementId);
                        sectionType.SetParameterValue(BuiltInParameter.ASSOCIATED_DETAIL_BUBBLE_ID, ElementId.InvalidElementId);
                    }
                    DocumentRefreshUtils.RegenerateDocument(_templateDocument);
                    var kop = DuplicateElementsAcrossDocuments(GetSectionViewTypesToCopy());
                    // The rollback restores the template's original bubble references, which the
                    // later fixing steps read from the template.
                    trans.RollBack();
                    return kop;
                }
                catch
                {
                }
            }
            return new Dictionary<ElementId, ElementId>();
        }

        /// <summary>
        /// Extends the map with project section head types by matching family-and-type names
        /// against the template. An existing key always wins. Example: the map holds {T5→P9}. P9
        /// matches T5, so it is skipped. P3 matches T7, so T7→P3 is added. The first unmatched
        /// type, P4, is added under InvalidElementId, and any later unmatched type is ignored.
        /// </summary>
        private void GetFillSectionHeadTypesMapping(Dictionary<ElementId, ElementId> sectionViewCopyMap)
        {
            try
            {
                var templateHead = ViewUtils.GetAllSectionHeadTypes(_templateDocument).Select(x => new { Element = x, FamilyAndType = x.GetFamilyAndTypeNameFromParameter() }).ToList();
                var allSectionHeadTypes = ViewUtils.GetAllSectionHeadTypes(_projectDoc).Select(x => new { Element = x, FamilyAndType = x.GetFamilyAndTypeNameFromParameter() }).ToList();
                foreach (var current in allSectionHeadTypes)
                {
                    var templateM = templateHead.Find(x => x.FamilyAndType == current.FamilyAndType);
                    ElementId key = ElementId.InvalidElementId;
                    if (templateM != null)
                    {
                        key = templateM.Element.Id;
                    }
                    if (!sectionViewCopyMap.ContainsKey(key))
                    {
                        sectionViewCopyMap.Add(key, current.Element.Id);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Follows the same matching rule as GetFillSectionHeadTypesMapping, applied to the callout
        /// types found by GetCalloutTypes in each document.
        /// </summary>
        private void GetFillSectionCalloutTypesMapping(Dictionary<ElementId, ElementId> sectionViewCopyMap)
        {
            try
            {
                var templateHead = GetCalloutTypes(_templateDocument).Select(x => new { Element = x, FamilyAndType = x.GetFamilyAndTypeNameFromParameter() }).ToList();
                var allSectionHeadTypes = GetCalloutTypes(_projectDoc).Select(x => new { Element = x, FamilyAndType = x.GetFamilyAndTypeNameFromParameter() }).ToList();
                foreach (var current in allSectionHeadTypes)
                {
                    var templateM = templateHead.Find(x => x.FamilyAndType == current.FamilyAndType);
                    ElementId key = ElementId.InvalidElementId;
                    if (templateM != null)
                    {
                        key = templateM.Element.Id;
                    }
                    if (!sectionViewCopyMap.ContainsKey(key))
                    {
                        sectionViewCopyMap.Add(key, current.Element.Id);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Collects the elements referenced by the detail bubble parameter of each section and
        /// detail view type in doc. Null lookups are dropped and duplicates are removed by id. If
        /// an exception occurs, the list gathered so far is returned without that filtering.
        /// </summary>
        private List<Element> GetCalloutTypes(Document doc)
        {
            List<Element> calloutsTypes = new List<Element>();
            try
            {
                var el = ViewUtils.GetAllViewTypesDetailAndSection(doc, false);
                foreach (var item in el)
                {
                    var calloutId = item.GetParameterValueAsElementId(BuiltInParameter.ASSOCIATED_DETAIL_BUBBLE_ID);
                    if (calloutId != ElementId.InvalidElementId)
                    {
                        Element callOut = ElementUtils.CollectorUtils.GetElement(doc, calloutId);
                        calloutsTypes.Add(callOut);
                    }
                }
                calloutsTypes = calloutsTypes.Where(x => x != null)
                    .DistinctByExt(x => x.Id)
                    .ToList();
            }
            catch
            {
            }
            return calloutsTypes;
        }

        /// <summary>
        /// Follows the same matching rule as the head mapping, applied to section and detail view
        /// types. Pairs that CopySectionTypes already added keep their copied project type.
        /// </summary>
        private void GetFillSectionViewTypesMapping(Dictionary<ElementId, ElementId> sectionViewCopyMap)
        {
            try
            {
                var templateSections = ViewUtils.GetAllViewTypesDetailAndSection(_templateDocument, false).Select(x => new { Element = x, FamilyAndType = x.GetFamilyAndTypeNameFromParameter() }).ToList();
                var allSections = ViewUtils.GetAllViewTypesDetailAndSection(_projectDoc, false).Select(x => new { Element = x, FamilyAndType = x.GetFamilyAndTypeNameFromParameter() }).ToList();
                foreach (var current in allSections)
                {
                    var templateM = templateSections.Find(x => x.FamilyAndType == current.FamilyAndType);
                    ElementId key = ElementId.InvalidElementId;
                    if (templateM != null)
                    {
                        key = templateM.Element.Id;
                    }
                    if (!sectionViewCopyMap.ContainsKey(key))
                    {
                        sectionViewCopyMap.Add(key, current.Element.Id);
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Renames every distinct family behind the project's types of category bic, giving each
        /// rename its own transaction.
        /// </summary>
        private void RenameFamiliesOfCategory(BuiltInCategory bic)
        {
            try
            {
                List<Family> uniqueFamilies = FamilyUtilities.ExtractUniqueFamilies(GetAllTypesOfCategory(_projectDoc, bic));
                foreach (var family in uniqueFamilies)
                {
                    using (Transaction trans = new Transaction(_projectDoc))
                    {
                        trans.Start("Rename");
                        try
                        {
                            var familyName = family.Name;
                            var newName = familyName + " renamed";
                            // The name is checked only against families in this list. For example,
                            // "Tag" becomes "Tag renamed", or "Tag renamed1" if "Tag renamed" is
                            // already taken by one of them.
                            while (uniqueFamilies.Any(x => x.Name == newName))
                            {
                                newName += "1";
                            }
                            family.Name = newName;
                        }
                        catch
                        {
                        }
                        // The transaction commits even when setting the name throws, which leaves
                        // that family's name as it was.
                        trans.Commit();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gathers the template's element types of one category and loads their families into the
        /// project.
        /// </summary>
        private void LoadFamilyOverwriteExisting(BuiltInCategory builtInCategory)
        {
            var types = GetAllTypesOfCategory(_templateDocument, builtInCategory);
            LoadFamilyOverwriteExisting(types);
        }

        /// <summary>
        /// Reduces the types to their distinct families and loads each family into the project
        /// document. If there are no families, nothing is loaded.
        /// </summary>
        private void LoadFamilyOverwriteExisting<T>(List<T> types) where T : Element
        {
            try
            {
                List<Family> uniqueFamilies = FamilyUtilities.ExtractUniqueFamilies(types);
                if (uniqueFamilies.Any())
                {
                    using (new Transaction(_projectDoc, "Load Family"))
                    {
                        foreach (var family in uniqueFamilies)
                        {
                            FamilyLoaderUtilities.LoadFamilyToOtherDocument(family, _projectDoc);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Relinks the copied view types to project head and callout types, then fixes the head and
        /// tail symbols on those types. It uses two separate transactions, in that order.
        /// </summary>
        private void FixSectionViewTagParameters(Dictionary<ElementId, ElementId> sectionViewCopyMap, Dictionary<ElementId, ElementId> sectionCalloutTypesMap)
        {
            try
            {
                // This runs first so that the project view types' bubble parameters already point
                // to project types when FixSectionTag and FixCalloutTag read them.
                FixSectionViewTagParametersaa(sectionViewCopyMap, sectionCalloutTypesMap);

                using (Transaction trans = new Transaction(_projectDoc, "Set section view head/tail parameters"))
                {
                    trans.Start();
                    // The pool is searched by name with Find, so when several types share a name,
                    // the first in order wins. The order is section heads, then callout heads,
                    // then the third category.
                    List<Element> headAndTailTypes = GetAllTypesOfCategory(_projectDoc, BuiltInCategory.OST_SectionHeads);
                    headAndTailTypes.AddRange(GetAllTypesOfCategory(_projectDoc, BuiltInCategory.OST_CalloutHeads));
                    headAndTailTypes.AddRange(GetAllTypesOfCategory(_projectDoc, (BuiltInCategory)(-2006020)));
                    foreach (var item in sectionViewCopyMap)
                    {
                        ElementId templateId = item.Key;
                        ElementId projectId = item.Value;
                        Element templateElement = ElementUtils.CollectorUtils.GetElement(_templateDocument, templateId);
                        Element projectElement = ElementUtils.CollectorUtils.GetElement(_projectDoc, projectId);
                        // Pairs whose template or project element cannot be found are skipped.
                        if (templateElement != null && projectElement != null)
                        {
                            FixSectionTag(templateElement, projectElement, headAndTailTypes);
                            FixCalloutTag(templateElement, projectElement, headAndTailTypes);
                        }
                    }
                    trans.Commit();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the section and detail bubble parameters of each project view type in the map to
        /// the project counterpart of the template's value.
        /// </summary>
        private void FixSectionViewTagParametersaa(Dictionary<ElementId, ElementId> sectionViewCopyMap, Dictionary<ElementId, ElementId> sectionCalloutTypesMap)
        {
            try
            {
                // The head map is rebuilt here from name matching alone, so it does not include
                // the pairs returned by CopySectionHeads.
                Dictionary<ElementId, ElementId> sectionViewHeadsMap = new Dictionary<ElementId, ElementId>();
                
                GetFillSectionHeadTypesMapping(sectionViewHeadsMap);
                GetFillSectionCalloutTypesMapping(sectionCalloutTypesMap);

                using (Transaction trans = new Transaction(_projectDoc, "Set section view head/tail parameters"))
                {
                    trans.Start();                    
                    foreach (var item in sectionViewCopyMap)
                    {
                        ElementId templateId = item.Key;
                        ElementId projectId = item.Value;
                        Element templateElement = ElementUtils.CollectorUtils.GetElement(_templateDocument, templateId);
                        Element projectElement = ElementUtils.CollectorUtils.GetElement(_projectDoc, projectId);
                        if (templateElement != null && projectElement != null)
                        {
                            var headS = templateElement.GetParameterValueAsElementId(BuiltInParameter.ASSOCIATED_SECTION_BUBBLE_ID);
                            // A cleared reference in the template is copied as cleared. A
                            // reference with no mapped project type leaves the project value as it
                            // is.
                            if (headS == ElementId.InvalidElementId)
                            {
                                projectElement.SetParameterValue(BuiltInParameter.ASSOCIATED_SECTION_BUBBLE_ID, ElementId.InvalidElementId);
                            }
                            else
                            {
                                if (sectionViewHeadsMap.ContainsKey(headS))
                                {
                                    projectElement.SetParameterValue(BuiltInParameter.ASSOCIATED_SECTION_BUBBLE_ID, sectionViewHeadsMap[headS]);
                                }
                            }

                            var headC = templateElement.GetParameterValueAsElementId(BuiltInParameter.ASSOCIATED_DETAIL_BUBBLE_ID);
                            if (headC == ElementId.InvalidElementId)
                            {
                                projectElement.SetParameterValue(BuiltInParameter.ASSOCIATED_DETAIL_BUBBLE_ID, ElementId.InvalidElementId);
                            }
                            else
                            {
                                if (sectionCalloutTypesMap.ContainsKey(headC))
                                {
                                    projectElement.SetParameterValue(BuiltInParameter.ASSOCIATED_DETAIL_BUBBLE_ID, sectionCalloutTypesMap[headC]);
                                }
                            }
                        }
                    }
                    trans.Commit();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies only when the template view type has a section bubble. It copies the head and
        /// tail symbol settings of that bubble type to the project bubble type, matching the
        /// symbols by name in headAndTailTypes.
        /// </summary>
        private void FixSectionTag(Element templateViewSection, Element projectViewSection, List<Element> headAndTailTypes)
        {
            if (templateViewSection.GetParameterValueAsElementId(BuiltInParameter.ASSOCIATED_SECTION_BUBBLE_ID) != ElementId.InvalidElementId)
            {
                Element projectView = ElementUtils.CollectorUtils.GetElement(_projectDoc, projectViewSection.GetParameterValueAsElementId(BuiltInParameter.ASSOCIATED_SECTION_BUBBLE_ID));
                Element templateView = ElementUtils.CollectorUtils.GetElement(_templateDocument, templateViewSection.GetParameterValueAsElementId(BuiltInParameter.ASSOCIATED_SECTION_BUBBLE_ID));
                if (projectView != null && templateView != null)
                {
                    // These values are the template's originals, because the clearing done in
                    // CopySectionHeads was rolled back.
                    Element templateHead = ElementUtils.CollectorUtils.GetElement(_templateDocument, templateView.GetParameterValueAsElementId(BuiltInParameter.SYMBOL_SHEET_NUMBER_PARAM));
                    Element templateTail = ElementUtils.CollectorUtils.GetElement(_templateDocument, templateView.GetParameterValueAsElementId(BuiltInParameter.SYMBOL_REFERENCE_NOTE_PARAM));
                    ElementId headTypeId = ElementId.InvalidElementId;
                    ElementId tailTypeId = ElementId.InvalidElementId;
                    if (templateHead != null)
                    {
                        Element headType = headAndTailTypes.Find(x => x.Name == templateHead.Name);
                        if (headType != null)
                        {
                            headTypeId = headType.Id;
                        }
                    }
                    if (templateTail != null)
                    {
                        Element tailType = headAndTailTypes.Find(x => x.Name == templateTail.Name);
                        if (tailType != null)
                        {
                            tailTypeId = tailType.Id;
                        }
                    }
                    // When no project type matches by name, InvalidElementId is written, which
                    // clears the project setting.
                    projectView.SetParameterValue(BuiltInParameter.SYMBOL_SHEET_NUMBER_PARAM, headTypeId);
                    projectView.SetParameterValue(BuiltInParameter.SYMBOL_REFERENCE_NOTE_PARAM, tailTypeId);
                    // The callout line setting is copied as a plain value from the template type.
                    templateView.CopyParameterValue(projectView, BuiltInParameter.SECTION_BASE_CALLOUT_LINE_INCLUDE);
                }
            }
        }

        /// <summary>
        /// The callout counterpart of FixSectionTag. It follows the detail bubble reference and
        /// transfers the symbol held in VIEWER_VOLUME_OF_INTEREST_CROP by name, along with the crop
        /// region visibility value.
        /// </summary>
        private void FixCalloutTag(Element templateViewSection, Element projectViewSection, List<Element> headAndTailTypes)
        {
            if (templateViewSection.GetParameterValueAsElementId(BuiltInParameter.ASSOCIATED_DETAIL_BUBBLE_ID) != ElementId.InvalidElementId)
            {
                Element projectView = ElementUtils.CollectorUtils.GetElement(_projectDoc, projectViewSection.GetParameterValueAsElementId(BuiltInParameter.ASSOCIATED_DETAIL_BUBBLE_ID));
                Element templateView = ElementUtils.CollectorUtils.GetElement(_templateDocument, templateViewSection.GetParameterValueAsElementId(BuiltInParameter.ASSOCIATED_DETAIL_BUBBLE_ID));
                if (projectView != null && templateView != null)
                {
                    Element templateHead = ElementUtils.CollectorUtils.GetElement(_templateDocument, templateView.GetParameterValueAsElementId(BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP));
                    ElementId current = ElementId.InvalidElementId;
                    if (templateHead != null)
                    {
                        Element element = headAndTailTypes.Find(x => x.Name == templateHead.Name);
                        if (element != null)
                        {
                            current = element.Id;
                        }
                    }
                    // InvalidElementId is written when no symbol matches by name, which clears the
                    // project setting.
                    projectView.SetParameterValue(BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP, current);
                    templateView.CopyParameterValue(projectView, BuiltInParameter.VIEWER_CROP_REGION_VISIBLE);
                }
            }
        }

        #region Get Elements Types To Copy
        /// <summary>
        /// Each Get...ToCopy helper lists the matching elements in both documents and returns the
        /// template ids that the copy options let through.
        /// </summary>
        private IEnumerable<ElementId> GetViewPortTypesToCopy()
        {
            return FilterOutAlreadyInProject(ElementUtils.ViewUtils.GetViewPortTypes(_templateDocument), ElementUtils.ViewUtils.GetViewPortTypes(_projectDoc));
        }

        private IEnumerable<ElementId> GetTitleBlockTypesToCopy()
        {
            return FilterOutAlreadyInProject(ElementUtils.CollectorUtils.GetTitleBlocksFamilySymbols(_templateDocument), ElementUtils.CollectorUtils.GetTitleBlocksFamilySymbols(_projectDoc));
        }

        private IEnumerable<ElementId> GetViewTemplatesToCopy()
        {
            return FilterOutAlreadyInProject(ElementUtils.ViewUtils.GetViewTemplatesInDocument(_templateDocument), ElementUtils.ViewUtils.GetViewTemplatesInDocument(_projectDoc));
        }

        private IEnumerable<ElementId> GetDraftingViewsToCopy()
        {
            return FilterOutAlreadyInProject(ElementUtils.ViewUtils.GetAllDraftingViews(_templateDocument), ElementUtils.ViewUtils.GetAllDraftingViews(_projectDoc));
        }

        private IEnumerable<ElementId> GetSectionViewTypesToCopy()
        {
            return FilterOutAlreadyInProject(ElementUtils.ViewUtils.GetAllViewTypesDetailAndSection(_templateDocument, false), ElementUtils.ViewUtils.GetAllViewTypesDetailAndSection(_projectDoc, false));
        }

        /// <summary>
        /// Duplicates the template's section head types that pass the copy options, with their two
        /// symbol references cleared, and returns the id map. It returns an empty map if anything
        /// throws.
        /// </summary>
        private Dictionary<ElementId, ElementId> CopySectionHeads()
        {
            var sectionHeadsTypes = ViewUtils.GetAllSectionHeadTypes(_templateDocument);
            using (Transaction trans = new Transaction(_templateDocument, "Fix Callout/Section Tags"))
            {
                trans.Start();
                try
                {
                    foreach (var sectionhEADType in sectionHeadsTypes)
                    {
                        sectionhEADType.SetParameterValue(BuiltInParameter.SYMBOL_SHEET_NUMBER_PARAM, ElementId.InvalidElementId);
                        sectionhEADType.SetParameterValue(BuiltInParameter.SYMBOL_REFERENCE_NOTE_PARAM, ElementId.InvalidElementId);
                    }
                    DocumentRefreshUtils.RegenerateDocument(_templateDocument);
                    var kop = DuplicateElementsAcrossDocuments(GetSectionHeadTypesToCopy());
                    // The rollback restores the symbol references in the template so that
                    // FixSectionTag can read them later.
                    trans.RollBack();
                    return kop;
                }
                catch
                {
                }
            }
            return new Dictionary<ElementId, ElementId>();
        }

        /// <summary>
        /// Works like CopySectionHeads for callout types, clearing only
        /// VIEWER_VOLUME_OF_INTEREST_CROP before the copy.
        /// </summary>
        private Dictionary<ElementId, ElementId> CopySectionCallouts()
        {
            var sectionHeadsTypes = GetCalloutTypes(_templateDocument);
            using (Transaction trans = new Transaction(_templateDocument, "Fix Callout/Section Tags"))
            {
                trans.Start();
                try
                {
                    foreach (var sectionhEADType in sectionHeadsTypes)
                    {
                        sectionhEADType.SetParameterValue(BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP, ElementId.InvalidElementId);
                    }
                    DocumentRefreshUtils.RegenerateDocument(_templateDocument);
                    var kop = DuplicateElementsAcrossDocuments(GetCalloutTypesToCopy());
                    trans.RollBack();
                    return kop;
                }
                catch
                {
                }
            }
            return new Dictionary<ElementId, ElementId>();
        }

        private IEnumerable<ElementId> GetSectionHeadTypesToCopy()
        {
            return FilterOutAlreadyInProject(ElementUtils.ViewUtils.GetAllSectionHeadTypes(_templateDocument), ElementUtils.ViewUtils.GetAllSectionHeadTypes(_projectDoc));
        }

        /// <summary>
        /// Callout types are found through the view types' detail bubble references, using the same
        /// lookup in both documents.
        /// </summary>
        private IEnumerable<ElementId> GetCalloutTypesToCopy()
        {
            return FilterOutAlreadyInProject(GetCalloutTypes(_templateDocument), GetCalloutTypes(_projectDoc));
        }

        private IEnumerable<ElementId> GetTextNoteTypesToCopy()
        {
            return FilterOutAlreadyInProject(ElementUtils.TextNoteUtils.GetAllTextNoteTypes(_templateDocument), ElementUtils.TextNoteUtils.GetAllTextNoteTypes(_projectDoc));
        }

        private IEnumerable<ElementId> GetLinearDiemnsionTypesToCopy()
        {
            return FilterOutAlreadyInProject(ElementUtils.DimensionUtils.GetLinearDimensionTypesInProject(_templateDocument), ElementUtils.DimensionUtils.GetLinearDimensionTypesInProject(_projectDoc));
        }

        private IEnumerable<ElementId> GetCategoryTypesToCopy(BuiltInCategory bic)
        {
            return FilterOutAlreadyInProject(GetAllTypesOfCategory(_templateDocument, bic), GetAllTypesOfCategory(_projectDoc, bic));
        }

        /// <summary>
        /// Only non-template views of type Legend are compared.
        /// </summary>
        private IEnumerable<ElementId> GetLegendsToCopy()
        {
            var templSchedules = ElementUtils.CollectorUtils.GetElementsOfClass(_templateDocument, typeof(View)).Cast<View>().Where(x => x.ViewType == ViewType.Legend && !x.IsTemplate).ToList();
            var projSchedules = ElementUtils.CollectorUtils.GetElementsOfClass(_projectDoc, typeof(View)).Cast<View>().Where(x => x.ViewType == ViewType.Legend && !x.IsTemplate).ToList();
            return FilterOutAlreadyInProject(templSchedules, projSchedules);
        }
        #endregion

        /// <summary>
        /// Fills each newly copied project legend with the view-specific elements of its template
        /// legend. The keys of dublicatedViewsMap are template view ids and the values are project
        /// view ids.
        /// </summary>
        private void DuplicateElementsAcrossViewsDocuments(Dictionary<ElementId, ElementId> dublicatedViewsMap)
        {
            try
            {
                foreach (var item in dublicatedViewsMap)
                {
                    // Each pair has its own try, so a failure on one legend does not stop the
                    // rest.
                    try
                    {
                        var newView = ElementUtils.CollectorUtils.GetElement(_templateDocument, item.Key) as View;
                        var oldView = ElementUtils.CollectorUtils.GetElement(_projectDoc, item.Value) as View;
                        if (oldView != null && newView != null)
                        {
                            List<Element> elementsOfViewViewSpecific = ElementUtils.CollectorUtils.GetElementsOfViewViewSpecific(newView);
                            bool hasViewSpecificElements = !CollectionUtils.IsNullOrEmptyIList(elementsOfViewViewSpecific);
                            if (hasViewSpecificElements)
                            {
                                // Elements of the category with that numeric id, and elements with
                                // no category, are removed before the copy.
                                elementsOfViewViewSpecific.RemoveAll((Element x) => x.Category != null && x.Category.Id.IntOrLong() == -2000055L);
                                elementsOfViewViewSpecific.RemoveAll((Element x) => x.Category == null);
                                hasViewSpecificElements = !CollectionUtils.IsNullOrEmptyIList(elementsOfViewViewSpecific);
                                if (hasViewSpecificElements)
                                {
                                    // Reference planes are left out and ids are made distinct
                                    // before copying.
                                    List<ElementId> list = (from x in elementsOfViewViewSpecific
                                                            where !(x is ReferencePlane)
                                                            select x into x
                                                            select x.Id).Distinct<ElementId>().ToList<ElementId>();
                                    // The ids share _alreadyCopied with
                                    // DuplicateElementsAcrossDocuments, so an element is copied at
                                    // most once per instance.
                                    list.RemoveAll(x => _alreadyCopied.Contains(x));
                                    _alreadyCopied.AddRange(list);
                                    TransfferBetweenProjects.DuplicateElementsAcrossViews(newView, list, oldView, true);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only schedules that are not tied to an assembly instance and are not templates are
        /// compared.
        /// </summary>
        private IEnumerable<ElementId> GetSchedulesToCopy()
        {
            var templSchedules = DuplicateViewUtils.GetSchedules(_templateDocument).Where(x => x.AssociatedAssemblyInstanceId == ElementId.InvalidElementId && !x.IsTemplate).ToList();
            var projSchedules = DuplicateViewUtils.GetSchedules(_projectDoc).Where(x => x.AssociatedAssemblyInstanceId == ElementId.InvalidElementId && !x.IsTemplate).ToList();
            return FilterOutAlreadyInProject(templSchedules, projSchedules);
        }      

        #region Filter Out Data

        /// <summary>
        /// Returns the ids of the elements that ApplyCopyOptions keeps. This needs _copyOptions,
        /// which CopyStandart sets.
        /// </summary>
        private IEnumerable<ElementId> FilterOutAlreadyInProject<T>(List<T> templateSchedules, List<T> projectSchedules) where T : Element
        {
            return _copyOptions.ApplyCopyOptions(templateSchedules, projectSchedules).Select(x => x.Id).ToList();
        }

        private static IEnumerable<T> FilterOutExistingNamesInCurrentProject<T>(IEnumerable<T> fromTemplate, IEnumerable<T> toDocument) where T : Element
        {
            try
            {
                return fromTemplate.Where(x => !toDocument.Any(y => y.Name == x.Name));
            }
            catch
            { }
            return fromTemplate;
        }


        #endregion

        /// <summary>
        /// Copies the given template ids into the project and returns a map from template id to new
        /// project id. It returns an empty map when nothing is left to copy or when the copy
        /// throws.
        /// </summary>
        private Dictionary<ElementId, ElementId> DuplicateElementsAcrossDocuments(IEnumerable<ElementId> copyElements)
        {
            var ids = new Dictionary<ElementId, ElementId>();
            try
            {
                List<ElementId> list = new List<ElementId>(copyElements.Distinct<ElementId>());
                // Ids copied earlier in this instance are removed. They are also recorded before
                // the copy runs, so they stay marked even if the copy throws, and they never
                // appear in a later returned map.
                list.RemoveAll(x => _alreadyCopied.Contains(x));
                _alreadyCopied.AddRange(list);
                if (list != null && list.Count > 0)
                {
                    var copied = TransfferBetweenProjects.DuplicateElementsAcrossDocuments(_templateDocument, list, _projectDoc, true);
                    // Ids are paired by position, and Zip stops at the shorter list. For example,
                    // [10, 11] with [501, 502] gives {10→501, 11→502}.
                    ids = list.Zip(copied).ToDictionary(x => x.First, x => x.Second);
                }
            }
            catch
            {
            }
            return ids;
        }

        private IEnumerable<ElementId> GetTagTypesToCopy()
        {
            return FilterOutAlreadyInProject(GetAllTagTypes(_templateDocument), GetAllTagTypes(_projectDoc));
        }

        /// <summary>
        /// Compares the results of GetAllAnotationTypes for both documents.
        /// </summary>
        private IEnumerable<ElementId> GetAnnotationTypesToCopy()
        {
            return FilterOutAlreadyInProject(GetAllAnotationTypes(_templateDocument), GetAllAnotationTypes(_projectDoc));
        }

        /// <summary>
        /// Returns every element type in doc's annotation categories. The name list built below
        /// does not change the returned list.
        /// </summary>
        public List<Element> GetAllAnotationTypes(Document doc)
        {
            List<Element> annotationTypes = CollectorUtils.GetElementsOfCategoriesWhereIsElementType(doc, CategoryUtils.GetAnnotationCategories(doc));
            var model = annotationTypes.FindAll(x => x.Name == "Detail Number");
            List<string> tagTypeNames = new List<string>();
            foreach (var type in annotationTypes)
            {
                tagTypeNames.Add(ElementInfoUtils.GetFamilyAndTypeName(type, false));
            }
            tagTypeNames = tagTypeNames.OrderBy(x => x).ToList();
            var distinctList = tagTypeNames.Distinct().ToList();
            return annotationTypes;
        }

        /// <summary>
        /// Keeps the annotation categories whose built-in category name ends in "Tags" or "Tag".
        /// For example, OST_DoorTags is kept and OST_SectionHeads is not. It then returns all
        /// element types in those categories.
        /// </summary>
        public List<Element> GetAllTagTypes(Document doc)
        {
            IEnumerable<Category> tagCategories = CategoryUtils.GetAnnotationCategories(doc)
                .Select(cat => new
                {
                    cat,
                    bic = CategoryUtils.GetBuiltInCategory(cat)
                })
                .Where(a => a.bic != BuiltInCategory.INVALID)
                .Select(a => new
                {
                    cat = a.cat,
                    categoryName = a.bic.ToString()
                })
                .Where(a => a.categoryName.EndsWith("Tags") || a.categoryName.EndsWith("Tag"))
                .Select(a => a.cat);
            return ElementUtils.CollectorUtils.GetElementsOfCategoriesWhereIsElementType(doc, tagCategories.ToList());
        }

        /// <summary>
        /// Returns the element types, not the instances, of the single category bic in doc.
        /// </summary>
        public List<Element> GetAllTypesOfCategory(Document doc, BuiltInCategory bic)
        {
            return ElementUtils.CollectorUtils.GetElementsOfCategoriesWhereIsElementType(doc, bic);
        }

        /// <summary>
        /// Ids of template elements already handed to a copy call. Nothing in this class clears the
        /// list, so it carries over between CopyStandart calls on the same instance.
        /// </summary>
        private List<ElementId> _alreadyCopied = new List<ElementId>();
    }
}
