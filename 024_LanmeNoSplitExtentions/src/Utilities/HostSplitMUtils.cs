/*
 * Works out which roof or floor hosts the user means, from the current selection or from a prompt,
 * and wraps each one in a HostSplitM model built with the given persistence schemas. An element
 * counts as selectable if its UniqueId is a stored HostInfo host GUID or the CreatedElementGUID of
 * one of that host's side panels. GetSelectedRoofs supplies the roof schemas and category to
 * GetMainHostOrPromptToSelectIncludindLinkedStoreOriginalSelectionData. That method reads every
 * HostInfo from the document, gets selection data from GetOrSelectHostObjectWithPersistance, and
 * maps each entry through ExtractOriginalHost. GetRoofAnalyzerOrPromptToSelectIncludindLinked
 * builds RoofAnalyzer objects on top of that chain, and most failures come back as null rather
 * than as exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Selection.SelectionFilters;
using LanmeNo.SplitExtentions.Persistance.Schemas;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Ac.Mui;
using LanmeNo.SplitExtentions;

namespace LanmeNo.SplitExtentions.Utilities
{
    /// <summary>
    /// Stateless static helpers; every method takes the DocumentContainer it works on, so nothing
    /// is kept between calls.
    /// </summary>
    public class HostSplitMUtils
    {
        /// <summary>
        /// Get selected roof or prompt to do so
        /// </summary>
        public static List<HostSplitM> GetOrPromptToSelectRoof(DocumentContainer docH, HostInfoPersistanceSchema infoPersistance, LayoutCurvePersistanceSchema curvePersistanceSchema, LayerType layerType)
        {
            // The returned hosts may come from linked documents, so each one carries a transform
            // that is later passed on as r.T.
            List<HostAndTransform> hosts = RoofUtilities.GetSelectedOrPromptIncludingLinked(docH.ActiveUiDocument);            
            if (!hosts.IsNullOrEmptyIList())
            {                
                List<HostSplitM> result = new List<HostSplitM>();                
                foreach (HostAndTransform r in hosts)
                {
                    // Only FootPrintRoof hosts are modelled; other roof kinds are skipped without
                    // notice, so the result can be an empty, non-null list.
                    if (r.Host is FootPrintRoof)
                    {
                        // No face info is passed, so the model is built for the whole roof on the
                        // requested layer.
                        HostSplitM m = RoofToPanelsSplit.CreateRoofHostSplitModel(docH, r.Host, null, infoPersistance, curvePersistanceSchema, r.T, layerType);
                        if (m != null)
                        {
                            result.Add(m);
                        }
                    }
                }
                return result;
            }
            // Null means nothing was selected or picked, which callers can tell apart from an
            // empty list of skipped roofs.
            return null;
        }

        /// <summary>
        /// Get or prompt to select the main host - this will be the host which persistance info contains - persistance info one that was stored in the shared parameter
        /// </summary>
        public static List<HostSplitMSelectionData> GetOrSelectHostObjectWithPersistance(DocumentContainer docH, List<HostInfo> hostInfos, BuiltInCategory hostCategory, string message, bool allowPreselected = true, List<string> exludedElementUids = null)
        {
            List<HostSplitMSelectionData> roofs = new List<HostSplitMSelectionData>();            
            List<Element> roofSelected = new List<Element>();
            // With allowPreselected false, roofSelected stays empty and the user is always
            // prompted.
            if (allowPreselected)
            {
                roofSelected = SelectionUtils.GetElementsFromSelection(docH.UiDoc, new List<long>() { (long)hostCategory });              
            }

            if (!roofSelected.IsEmptyIList())
            {
                // Drops every selected element that is neither a stored host nor a created side
                // panel. A preselection holding only unrelated elements therefore falls through to
                // the prompt.
                roofSelected.RemoveAll(sr => !hostInfos.Any(x => x.HostGuid == sr.UniqueId) && !hostInfos.Any(hI => hI.HostSides.Any(hs => hs.SidePanels.Any(sp => sp.CreatedElementGUID == sr.UniqueId))));    
            }            

            // The prompt runs only when no qualifying preselected element is left.
            if (roofSelected.Count == 0)
            {
                List<Document> docs = docH.UiDoc.Document.GetAllDocuments();
                // The filter checks every open document, including links, against the stored host
                // infos, and skips the UniqueIds in exludedElementUids.
                ISelectionFilter isF = new HasHostInfoOrSidePanePersistance(docs, LayerType.Undifiend, hostInfos, hostCategory, exludedElementUids);
                // PointOnElement picking gives a reference to a face, which the lookups below turn
                // into a planar face plus its owning host.
                Reference result = SelectionUtils.PromptUserToSelectAndGetReference(docH.UiDoc.Application, ObjectType.PointOnElement, isF, message);

                if (result != null)
                {
                    Transform trans = null;
                    HostObject hostObj = null;
                    PlanarFace selFace = null;

                    // Any category other than roofs goes through the floor lookup, and both
                    // lookups ask for the exterior layer.
                    if ((BuiltInCategory)hostCategory == BuiltInCategory.OST_Roofs)
                    {
                        selFace = RoofUtilities.GetFaceAndRoofByReference(docs, result, ElementUtils.LayerType.Exterior, out hostObj, out trans);
                    }
                    else
                    {
                        selFace = FloorUtils.GetFaceAndFloorByReference(docs, result, ElementUtils.LayerType.Exterior, out hostObj, out trans);                    
                    }
                    
                    // Guards against a pick whose host resolves to another category, for example a
                    // floor reached while roofs were requested; such picks add nothing.
                    if (hostObj != null && hostObj.Category != null && hostObj.Category.Id.IntOrLong() == (int)hostCategory)
                    {
                        roofs.Add(new HostSplitMSelectionData() { Host = hostObj, SelectedFace = selFace, Transform = trans });
                    }
                }
            }
            else
            {
                // Preselected elements get no face and no transform, so a preselected element in a
                // linked document has no transform attached.
                roofSelected.ForEach(r => 
                {
                    roofs.Add(new HostSplitMSelectionData() { Host = r as HostObject, SelectedFace = null, Transform = null });
                });                
            }
            // Always a list, possibly empty (cancelled prompt or rejected pick), never null.
            return roofs;
        }

        /// <summary>
        /// Get or prompt to select RoofAnalyzerModel with included linked ones
        /// </summary>
        public static List<RoofAnalyzer> GetRoofAnalyzerOrPromptToSelectIncludindLinked(UIApplication uiApp, bool showMessageIfOriginalRoofNotFound = false)
        {
            // Any exception in the chain is swallowed and reported as null.
            try
            {
                DocumentContainer docH = new DocumentContainer(uiApp);
                // Passing true makes each model carry
                // SelectedHostInUiWhichLeadedToFormingThisObject, which the loop below reads.
                List<HostSplitM> models = GetSelectedRoofs(docH, true, showMessageIfOriginalRoofNotFound);                
                if(!models.IsNullOrEmptyIList())            
                {                 
                    List<RoofAnalyzer> r = new List<RoofAnalyzer>();                                    
                    foreach (HostSplitM m in models)
                    {
                        // Forces the exterior layer on the main host model before the analyzer is
                        // built from it.
                        m.HostModel.Layer = LayerType.Exterior;
                        // The analyzer also receives the models of the elements the user actually
                        // picked, as plain objects.
                        r.Add(new RoofAnalyzer(m.HostModel, m.SelectedHostInUiWhichLeadedToFormingThisObject.Cast<object>().ToList()));
                    }
                    return r;
                }                                
            }
            catch { }
            return null;
        }
        
        /// <summary>
        /// Get or prompt to select main hosts with included additional data
        /// </summary>
        /// <param name="storeOriginalSelectionData">true if wanted to store original selection data within HostSplitM.SelectedHostInUiWhichLeadedToFormingThisObject</param>
        public static List<HostSplitM> GetSelectedRoofs(DocumentContainer docH, bool storeOriginalSelectionData = false, bool showMessageIfOriginalRoofNotFound = false)
        {
            // Fixes the roof-specific schemas, the exterior layer and the roof category, with a
            // localized prompt that falls back to the given English text.
            return GetMainHostOrPromptToSelectIncludindLinkedStoreOriginalSelectionData(docH, HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema(), LayoutCurvePersistanceSchema.CreatePanelingLayoutCurveDataSchema(), LayerType.Exterior, BuiltInCategory.OST_Roofs, Localization.GetString("messageSelectRoof", "Please select roof."), storeOriginalSelectionData, showMessageIfOriginalRoofNotFound);
        }

        /// <summary>
        /// Get or prompt to select hostObjects - roofs or floors - with included linked files. Store also original selection data into return object
        /// </summary>
        /// <param name="storeOriginalSelectionData">true if wanted to store original selection data within HostSplitM.SelectedHostInUiWhichLeadedToFormingThisObject</param>
        public static List<HostSplitM> GetMainHostOrPromptToSelectIncludindLinkedStoreOriginalSelectionData(DocumentContainer docH, HostInfoPersistanceSchema infoPersistance, LayoutCurvePersistanceSchema curvePersistanceSchema, LayerType layerType, BuiltInCategory hostCategory, string message, bool storeOriginalSelectionData = false, bool showMessageIfOriginalRoofNotFound = false)
        {
            try
            {                
                List<HostInfo> iList = infoPersistance.GetAll(docH.Doc);
                // allowPreselected is false here, so this path always prompts and every entry
                // carries the picked face and link transform.
                List<HostSplitMSelectionData> selectionData = HostSplitMUtils.GetOrSelectHostObjectWithPersistance(docH, iList, hostCategory, message, false);

                if (!selectionData.IsNullOrEmptyIList())
                {                    
                    List<HostSplitM> result = new List<HostSplitM>();                                           
                    foreach (HostSplitMSelectionData r in selectionData)
                    {
                        HostSplitM m = ExtractOriginalHost(docH, r, layerType, iList, infoPersistance, curvePersistanceSchema, storeOriginalSelectionData, showMessageIfOriginalRoofNotFound);
                        // One failed entry discards the whole batch: the caller gets null, not a
                        // partial list.
                        if (m == null) return null;                        
                        result.Add(m);
                    }                    
                    return result;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Maps a picked element to its main host. When the pick is a created side panel, the
        /// owning HostInfo is found and its HostGuid is resolved, possibly inside a link with its
        /// transform. Otherwise the picked element is the host. With storeOriginalSelectionData, a
        /// second model for the picked element itself is attached to the result.
        /// </summary>
        public static HostSplitM ExtractOriginalHost(DocumentContainer docH, HostSplitMSelectionData r, LayerType layerType, List<HostInfo> hostInfos, HostInfoPersistanceSchema infoPersistance, LayoutCurvePersistanceSchema curvePersistanceSchema, bool storeOriginalSelectionData, bool showMessageIfOriginalRoofNotFound = false)
        { 
            if (r != null)                         
            {                                                 
                HostObject hostObject = r.Host;
                // Keeps the clicked element while hostObject may be replaced by the panel's owning
                // host.
                HostObject roofSelected = r.Host;
                Transform transform = r.Transform;

                if (hostInfos.Any(hI => hI.HostSides.Any(hs => hs.SidePanels.Any(sp => sp.CreatedElementGUID == r.Host.UniqueId))))
                {                    

                    // Cleared so that the panel's own host and transform are not used if the
                    // owning host cannot be resolved.
                    hostObject = null;
                    transform = null;
                    HostInfo hostInfo = hostInfos.Find(hI => hI.HostSides.Any(hs => hs.SidePanels.Any(sp => sp.CreatedElementGUID == r.Host.UniqueId)));
                    if (hostInfo != null)                    
                    {
                        hostObject = docH.GetElement(hostInfo.HostGuid, out transform) as HostObject;
                    }
                }

                // When the message is disabled, a missing host still ends in null, only without
                // notice.
                if(hostObject == null && showMessageIfOriginalRoofNotFound)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageOriginalRoofNotFound"), System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return null;
                }

                if (hostObject != null)
                {                        
                    // The main host model uses no face info, the resolved transform and the
                    // requested layer.
                    HostSplitM m = HostSplitM.Create(docH, hostObject, null, infoPersistance, curvePersistanceSchema, transform, layerType);                    
                    if (m != null)
                    {
                        if (storeOriginalSelectionData)                        
                        {
                            // True when the user clicked the main host itself rather than one of
                            // its side panels.
                            bool isTopRoofOrFloor = r.Host.UniqueId == hostObject.UniqueId;
                            // Clicking the host directly needs a face to tell which side was hit,
                            // so an entry without one is rejected.
                            if (isTopRoofOrFloor && r.SelectedFace == null)
                            {
                                MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageSelectOnlyTopFaces"), System.Windows.Forms.MessageBoxIcon.Exclamation);
                                return null;
                            }

                            LayerType lt = layerType;
                            FaceInfo fi = null;
                            if (isTopRoofOrFloor)
                            {
                                // For a clicked host the layer is left Undifiend and the picked
                                // face, its reference and the picked transform are passed instead.
                                // The check below then requires the resulting model to report
                                // Exterior, so only top faces are accepted.
                                lt = LayerType.Undifiend;                                
                                fi = new FaceInfo(r.SelectedFace, r.SelectedFace.Reference, r.Host, r.Transform);
                            }                              
                            
                            // Uses the picked element and its own transform, not the resolved
                            // host, so a side-panel pick is modelled as the panel.
                            HostSplitM mr = HostSplitM.Create(docH, roofSelected, fi, infoPersistance, curvePersistanceSchema, r.Transform, lt);
                            m.SelectedHostInUiWhichLeadedToFormingThisObject = new List<HostSplitM>() { mr };
                             // Even after the model is stored, a clicked host whose face did not
                             // resolve to the exterior layer makes the whole result null.
                             if (isTopRoofOrFloor && mr.HostModel.Layer != LayerType.Exterior)
                            {
                                MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageSelectOnlyTopFaces"), System.Windows.Forms.MessageBoxIcon.Exclamation);
                                return null;
                            }
                        }
                        return m;
                    }                    
                }                                
            }
            return null;
        }
    }
}
