/*
 * Collects the Revit documents open in the session into DocumentInfo records, covering the host
 * document and the documents loaded through link instances, and converts points and vectors
 * between a link's own coordinates and the host's. Link instances are taken from the host and
 * keyed by their lowercased type name. Those keys are matched against each open document's title,
 * with or without ".rvt", to pair a document with the instance that places it. The resulting lists
 * are then searched by path name, title or instance UniqueId. Most methods log or swallow
 * exceptions and return null, an empty list or the unchanged input, so callers must check results.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions.DocumentExt;
using LanmeNo.Geometry;
using System;
using System.Collections.Generic;
using LanmeNo.LoggingUtility;
using System.Linq;

namespace LanmeNo.ElementExtentions
{
    /// <summary>
    /// Snapshot of one document together with the link instance that places it in the host. A null
    /// LinkDocInst marks the host itself. When a link is placed more than once, several records can
    /// share the same Doc and differ only in LinkDocInst.
    /// </summary>
    public class DocumentInfo
    {
        /// <summary>
        /// A fresh GUID is generated for each construction and is not derived from the document, so
        /// two records for the same document never share a UID.
        /// </summary>
        public string UID {  get; set; } = Guid.NewGuid().ToString();
        public DocumentInfo Parent { get; private set; }
        public string DocTitle { get; private set; }
        public Document Doc { get; private set; }
        public Instance LinkDocInst { get; private set; }
        public string ProjectLevelIfcUid { get; private set; }
        public string ProjectInformationUid { get; private set; }
        public string ProjectVersionUid { get; private set; }

        /// <summary>
        /// Pass null as the instance for the host document. The two ProjectInformation ids use
        /// null-conditional access, so both stay null when the document has no ProjectInformation,
        /// while DocTitle and ProjectLevelIfcUid are always read.
        /// </summary>
        public DocumentInfo(Document document, Instance instance)
        {
            Doc = document;
            LinkDocInst = instance;
            DocTitle = document.Title;
            ProjectLevelIfcUid = DocumentInfoExtensions.GetProjectLevelGuid(document);
            ProjectInformationUid = Doc.ProjectInformation?.UniqueId;
            ProjectVersionUid = Doc.ProjectInformation?.VersionGuid.ToString();
        }

        /// <summary>
        /// The order of the result depends on currentDocFirst: host first then links, or links then
        /// host. Setting includeCurrentDoc to false returns links only. Any exception is logged and
        /// null is returned instead of a partial list.
        /// </summary>
        public static List<DocumentInfo> GetAllDocumentsInformation(Document document, bool includeCopyPastedLinkInstances = false,bool currentDocFirst = false, bool includeCurrentDoc = true)
        {
            try
            {
                List<DocumentInfo> docs = new List<DocumentInfo>();
                if (includeCurrentDoc && currentDocFirst)
                {
                    docs.Add(new DocumentInfo(document, null));
                };
                
                    // With copy-pasted links included, one record is made per placed instance.
                    // Otherwise only the first instance of each link type is kept.
                    if (!includeCopyPastedLinkInstances)
                    {
                        docs.AddRange(GetLinkedDocumentsInformation(document));
                    }
                    else
                    {
                        docs.AddRange(GetLinkedDocumentsInformationIncludeCopyPastedLinks(document));
                    }
                
                if (includeCurrentDoc && !currentDocFirst)
                {
                    docs.Add(new DocumentInfo(document, null)); 
                }
                return docs;
            }
            catch (Exception ex)
            {
                Logger.WriteLine("Gathering documents information unexpected error", ex);
                
            }
            return null;
        }

        /// <summary>
        /// The list returned by the link gathering is used directly, and the host record is
        /// appended last. On any exception the error is logged and null is returned.
        /// </summary>
        public static List<DocumentInfo> GetAllDocumentsInformation(Document document, bool includeCopyPastedLinkInstances = false)
        {
            try
            {
                List<DocumentInfo> docs = new List<DocumentInfo>();
                if (!includeCopyPastedLinkInstances)
                {
                    docs = GetLinkedDocumentsInformation(document);
                }
                else
                {
                    docs = GetLinkedDocumentsInformationIncludeCopyPastedLinks(document);
                }
                docs.Add(new DocumentInfo(document, null));
                return docs;
            }
            catch (Exception ex)
            {
                Logger.WriteLine("Gathering documents information unexpected error", ex);
                
            }
            return null;
        }

        /// <summary>
        /// The point is first read in the element's own document. If the element's document matches
        /// a link record by PathName, the point is moved into host coordinates through that
        /// instance's transform. With a null list, no match, or any exception, the untransformed
        /// point is returned.
        /// </summary>
        public static XYZ GetLocationPointPoint(Element element, List<DocumentInfo> linkedDocumentInformation)
        {
            XYZ point = LocationUtils.GetLocationPointPoint(element);
            try
            {
                if (linkedDocumentInformation != null)
                {
                    DocumentInfo docInfo = GetLinkedDocument(linkedDocumentInformation, element);
                    if (docInfo != null)
                    {
                       point = docInfo.LinkDocInst.GetTransform().OfPoint(point);
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
            return point;
        }

        /// <summary>
        /// Maps a host-coordinate point into the link's own coordinates with the inverse instance
        /// transform. For example, if the instance is only translated by (10,0,0), the host point
        /// (12,0,0) becomes (2,0,0). The host record returns its input unchanged, and an exception
        /// yields null.
        /// </summary>
        public XYZ OfPointInInstance(XYZ point)
        {
            try
            {
                if (LinkDocInst == null) return point;
                return LinkDocInst.GetTransform().Inverse.OfPoint(point);
            }
            catch (Exception ex)
            {
                
            }
            return null;
        }
        /// <summary>
        /// Inverse of the instance transform applied as a vector. Translation is ignored, so only
        /// rotation of the link affects the result.
        /// </summary>
        public XYZ OfVectorInInstance(XYZ vector)
        {
            try
            {
                if (LinkDocInst == null) return vector;
                return LinkDocInst.GetTransform().Inverse.OfVector(vector);
            }
            catch (Exception ex)
            {
                
            }
            return null;
        }
        /// <summary>
        /// Link-to-host mapping by default. With inverse set to true it gives the same result as
        /// OfPointInInstance. The host record returns its input unchanged, and an exception yields
        /// null.
        /// </summary>
        public XYZ OfPointInMainDocument(XYZ point, bool inverse = false)
        {
            try
            {
                if (LinkDocInst == null) return point;
                if (inverse)
                    return LinkDocInst.GetTransform().Inverse.OfPoint(point);
                else
                    return LinkDocInst.GetTransform().OfPoint(point);
            }
            catch (Exception ex)
            {
                
            }
            return null;
        }
        /// <summary>
        /// Rotates a link-space direction into the host. The translation part of the transform has
        /// no effect on vectors.
        /// </summary>
        public XYZ OfVectorInMainDocument(XYZ vector)
        {
            try
            {
                if (LinkDocInst == null) return vector;
                return LinkDocInst.GetTransform().OfVector(vector);
            }
            catch (Exception ex)
            {
                
            }
            return null;
        }

        /// <summary>
        /// Returns the first record that has an instance and whose Doc.PathName equals the given
        /// document's PathName. The host record is skipped. When a link is placed several times,
        /// only the earliest matching instance in the list is found. Null input or no match returns
        /// null.
        /// </summary>
        public static DocumentInfo GetLinkedDocument(List<DocumentInfo> linkedDocuments, Document doc)
        {
            try
            {
                if (linkedDocuments == null)
                    return null;

                if (doc == null)
                    return null;

                foreach (var linkedDocumentInformation in linkedDocuments)
                {
                    if (linkedDocumentInformation.LinkDocInst != null)
                    {
                        if (linkedDocumentInformation.Doc.PathName == doc.PathName)
                        {
                            return linkedDocumentInformation;
                        }
                    }
                }
            
            }
            catch (Exception ex)
            {
                
            }

            return null;
        }
        /// <summary>
        /// The element's Document is read outside any try block, so a null element throws here.
        /// </summary>
        public static DocumentInfo GetLinkedDocument(List<DocumentInfo> linkedDocuments, Element element)
        {
            return GetLinkedDocument(linkedDocuments, element.Document);
        }

        /// <summary>
        /// Builds a map from lowercased link type name to a single instance. The first instance
        /// seen for a name wins, and later placements of the same link are dropped.
        /// </summary>
        public static List<DocumentInfo> GetLinkedDocumentsInformation(Document document)
        {
            Dictionary<string, Instance> linkInstances = new Dictionary<string, Instance>();
            List <Element> insts = DocumentUtils.GetLinkedDocumentsInstances(document);
            foreach (var elLink in insts)
            {
                Instance linkInstance = (Instance)elLink;
                ElementId ttypeId = elLink.GetTypeId();
                if (ttypeId != null)
                {
                    // If the type is not an ElementType, linkType is null, and reading its Name
                    // throws inside the try block below, which silently skips that instance.
                    ElementType linkType = CollectorUtils.GetElement(document, ttypeId) as ElementType;
                    try
                    {
                        //possible exceptions ,because we cannot follow links that 
                        //are not pinned or are not selected in manage links dialog, throws sometimes
                        if (!linkInstances.ContainsKey(linkType.Name.ToLower()))
                        {
                            linkInstances.Add(linkType.Name.ToLower(), linkInstance);
                        }
                    }
                    catch (Exception ex)
                    {
                        
                    }
                }
            }
            return GetLinkedDocumentsInformation(document, linkInstances);
            
        }

        /// <summary>
        /// Same gathering as above, but it keeps every placed instance of each link type, so a link
        /// placed twice produces two DocumentInfo records downstream.
        /// </summary>
        public static List<DocumentInfo> GetLinkedDocumentsInformationIncludeCopyPastedLinks(Document document)
        {
            Dictionary<string, List<Instance>> linkInstances = new Dictionary<string, List<Instance>>();
            foreach (var elLink in DocumentUtils.GetLinkedDocumentsInstances(document))
            {
                Instance linkInstance = (Instance)elLink;
                ElementId ttypeId = elLink.GetTypeId();
                if (ttypeId != null)
                {
                    ElementType linkType = CollectorUtils.GetElement(document, ttypeId) as ElementType;
                    try
                    {
                        //possible exceptions ,because we cannot follow links that 
                        //are not pinned or are not selected in manage links dialog, throws sometimes
                        if (!linkInstances.ContainsKey(linkType.Name.ToLower()))
                        {
                            linkInstances.Add(linkType.Name.ToLower(),new List<Instance> { linkInstance });
                        }
                        else
                        {
                            //if copy pasted cannot track after revit open doc again
                            if (!linkInstances[linkType.Name.ToLower()].Any(x=>x.Id == linkInstance.Id))
                            {
                                linkInstances[linkType.Name.ToLower()].Add(linkInstance);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        
                    }
                }
            }
            return GetLinkedDocumentsInformation(document, linkInstances);
            
        }


        /// <summary>
        /// Walks every document open in the application, not only the host's links, and keeps those
        /// whose title matches a key. For example, a title of "Structure" matches the key
        /// "structure" or "structure.rvt". The plain-title key is preferred when both exist. Each
        /// document gives at most one record here.
        /// </summary>
        public static List<DocumentInfo> GetLinkedDocumentsInformation(Document document, Dictionary<string,Instance> linkedInstances)
        {
            List<DocumentInfo> linkDocuments = new List<DocumentInfo>();
           
                foreach (Document doc in document.Application.Documents)
                {
                //linked instance name is not the same with actual revit document or view model document 
                //differs with the extension .rvt.At this point there could be many instances for a doc,but
                //compared with the type name and formated for the document name
                if (linkedInstances.ContainsKey(doc.Title.ToLower()) || linkedInstances.ContainsKey(doc.Title.ToLower()+".rvt"))
                    {
                        linkDocuments.Add(new DocumentInfo(doc, linkedInstances.ContainsKey(doc.Title.ToLower()) ? linkedInstances[doc.Title.ToLower()]:
                                                                                                                   linkedInstances[doc.Title.ToLower() + ".rvt"]));
                    }
                }
           
            return linkDocuments;
        }

        /// <summary>
        /// Gives one record per instance listed under the matching key, so one document can appear
        /// several times with different instances.
        /// </summary>
        public static List<DocumentInfo> GetLinkedDocumentsInformation(Document document, Dictionary<string,List<Instance>> linkedInstances)
        {
            List<DocumentInfo> linkDocuments = new List<DocumentInfo>();
            
                foreach (Document doc in document.Application.Documents)
                {
                    if (linkedInstances.ContainsKey(doc.Title.ToLower()) ||
                        linkedInstances.ContainsKey(doc.Title.ToLower() + ".rvt"))
                    {
                        foreach (var inst in linkedInstances.ContainsKey(doc.Title.ToLower()) ? linkedInstances[doc.Title.ToLower()] : 
                                                                                                linkedInstances[doc.Title.ToLower() + ".rvt"])
                        {                        
                            linkDocuments.Add(new DocumentInfo(doc, inst));
                        }                    
                    }
                }
            
            return linkDocuments;
        }

        /// <summary>
        /// Rebuilds link records for currentDoc and returns the instance of the first record whose
        /// document PathName equals elementDoc's. It returns null when nothing matches, and also
        /// after a logged exception.
        /// </summary>
        public static Instance GetDocumentInstance(Document currentDoc,Document elementDoc)
        {
            try
            {
                List <DocumentInfo> linkedDocuments = GetLinkedDocumentsInformation(currentDoc, DocumentUtils.GetLinkedDocumentsFromLinkElements(DocumentUtils.GetLinkedDocumentsInstances(currentDoc),currentDoc));
                if (linkedDocuments != null && linkedDocuments.Count > 0)
                {
                    List<DocumentInfo> corrdocuments = GetLinkedDocumentEPP(linkedDocuments, elementDoc);
                    if (corrdocuments != null && corrdocuments.Count > 0)
                    {
                        return corrdocuments[0].LinkDocInst;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine("Resolving linked document instance unexpected error", ex);
            }
            return null;
        }

        /// <summary>
        /// Finds the document that the given instance loads by rebuilding the single-instance map
        /// for the instance's own document and comparing UniqueIds. Because that map keeps one
        /// instance per link type, a second placement of the same link is not found, and null is
        /// returned.
        /// </summary>
        public static Document GetLinkedDocument(Instance inst)
        {
            try
            {
                List<DocumentInfo> linkedDocuments = GetLinkedDocumentsInformation(inst.Document);
                string uid = inst.UniqueId;
                foreach (var linkedD in linkedDocuments)
                {
                    if (linkedD.LinkDocInst.UniqueId == uid)
                    {
                        return linkedD.Doc;
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
            return null;
        }
            
        /// <summary>
        /// Returns every record with an instance whose Doc.PathName matches, so one entry is
        /// returned per placement. The early null return happens only when both arguments are null.
        /// If only one is null, the loop throws and the catch returns an empty list.
        /// </summary>
        public static List<DocumentInfo> GetLinkedDocumentEPP(List<DocumentInfo> linkedDocuments, Document elementDocument)
        {
            List<DocumentInfo> linkedDocs = new List<DocumentInfo>();
            try
            {
                if (linkedDocuments == null && elementDocument == null)
                    return null;

                foreach (var linkedDocumentInformation in linkedDocuments)
                {
                    if (linkedDocumentInformation.LinkDocInst != null)
                    {
                        if (linkedDocumentInformation.Doc.PathName == elementDocument.PathName)
                        {
                            linkedDocs.Add(linkedDocumentInformation);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                
            }

            return linkedDocs;
        }
        /// <summary>
        /// A null element throws here, since its Document is read outside any try block.
        /// </summary>
        public static List<DocumentInfo> GetLinkedDocumentEPP(List<DocumentInfo> linkedDocuments, Element element)
        {
            return GetLinkedDocumentEPP(linkedDocuments, element.Document);
        }

        /// <summary>
        /// Matches on the link instance's UniqueId rather than on the document, so it picks out one
        /// specific placement. The host record is skipped, and no match returns null.
        /// </summary>
        public static DocumentInfo GetLinkedDocument(List<DocumentInfo> linkedDocuments, string instanceUniqueId)
        {
            try
            {
                if (linkedDocuments == null)
                    return null;

                foreach (var linkedDocumentInformation in linkedDocuments)
                {
                    if (linkedDocumentInformation.LinkDocInst != null)
                    {
                        if (linkedDocumentInformation.LinkDocInst != null)
                        {
                            if (linkedDocumentInformation.LinkDocInst.UniqueId == instanceUniqueId)
                            {
                                return linkedDocumentInformation;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                
            }

            return null;
        }

        /// <summary>
        /// Rewrites the point in place from host coordinates into the coordinates of the first link
        /// whose title matches linkedDocument's title, ignoring case. The host is excluded from the
        /// search. When nothing matches, or the transform or its origin is null, the point is left
        /// unchanged.
        /// </summary>
        public static void TransformPointToLinkedDocument(Document doc, Document linkedDocument, ref XYZ point)
        {
            try { 
                List<DocumentInfo> docsInfo = null;
                try
                {
                    docsInfo = GetAllDocumentsInformation(doc, false,true,false);
                }
                catch 
                {
                    docsInfo = null;
                }
            
                if (docsInfo != null && linkedDocument!= null && linkedDocument.Title != null)
                {
                    foreach (DocumentInfo docInfo in docsInfo)
                    {
                        if (docInfo.Doc != null && docInfo.LinkDocInst != null && linkedDocument.Title.ToLower() == docInfo.DocTitle.ToLower())
                        {
                            var trans = docInfo.LinkDocInst.GetTransform();
                            if (trans == null || trans.Origin == null)
                                break;

                            // The inverse transform is applied because the point starts in host
                            // space and must end in the link's space.
                            point = trans.Inverse.OfPoint(point);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine("Transforming point to linked document unexpected error", ex);

            }
        }

        /// <summary>
        /// Returns true when this record's own Doc, which may be a link rather than the host,
        /// contains a view with the given id. The check scans every view in that document. On an
        /// exception the error is logged and false is returned.
        /// </summary>
        public bool ValidForView(ElementId viewId)
        {
            try
            {
                //using filter element collector with view skips database lock while trying to collect views
                FilteredElementCollector docViews = new FilteredElementCollector(Doc).OfClass(typeof(View));
                return docViews.Any(view => view.Id == viewId);
            }
            catch(Exception e)
            {
                Logger.WriteLine("Document check for view unexpected error", e);
            }
            return false;
        }
    }
}
