using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Utilities.WebUtils;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementUtils
{
    public static class DocumentUtils
    {
        public static string GetDocFileName(Autodesk.Revit.DB.Document document)
        {
            string documentNativeFileName = string.Empty;

            try
            {
                if (document.IsWorkshared)
                {
                    try
                    {
                        ModelPath centralModelPath = document.GetWorksharingCentralModelPath();
                        if (centralModelPath != null)
                        {
                            string centralServerName = ModelPathUtils.ConvertModelPathToUserVisiblePath(centralModelPath);

                            if (!string.IsNullOrWhiteSpace(centralServerName))
                            {
                                documentNativeFileName = System.IO.Path.GetFileName(centralServerName);
                            }
                        }
                    }
                    catch
                    {
                        documentNativeFileName = string.Empty;
                    }
                }
                else
                {
                    documentNativeFileName = System.IO.Path.GetFileName(document.PathName);
                }

                if (string.IsNullOrWhiteSpace(documentNativeFileName))
                {
                    documentNativeFileName = System.IO.Path.GetFileName(document.PathName);
                }
            }
            catch { }

            return documentNativeFileName;
        }

        /// <summary>
        /// Retrurns a documents's display units.
        /// </summary>
        /// <param name="doc">The active document</param>
        /// <returns></returns>
        public static DisplayUnit GetDocumentDisplayUnits(this Document doc)
        {
            return doc?.DisplayUnitSystem ?? default(DisplayUnit);
        }

        /// <summary>
        /// Check if selected element is from linked document
        /// </summary>
        /// <param name="element">Revit element</param>
        /// <param name="uiDocument">Active revit UI document</param>
        /// <returns></returns>
        public static bool IsElementLinked(Element element, UIDocument uiDocument)
        {
            try
            {
                return IsElementLinked(element, uiDocument.Document);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Check if document is linked to current document
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="projectDocument"></param>
        /// <returns></returns>
        public static bool IsDocumentLinked(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Document projectDocument)
        {
            try
            {
                if (doc != null && doc.PathName != projectDocument.PathName)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Check if selected element is from linked document
        /// </summary>
        /// <param name="element">Revit element</param>
        /// <param name="projectDocument">Project revit document</param>
        /// <returns></returns>
        public static bool IsElementLinked(this Element element, Autodesk.Revit.DB.Document projectDocument)
        {
            try
            {
                if (element?.Document != null && element.Document.PathName != projectDocument.PathName)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Check if document with the same name is loaded in revit
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="documentName"></param>
        /// <returns></returns>
        public static bool IsDocumentOpenedInRevit(Autodesk.Revit.DB.Document doc, string documentName)
        {
            try
            {
                if (doc != null)
                {
                    string titleWIthExtension = documentName + ".rfa";
                    foreach (Autodesk.Revit.DB.Document document in doc.Application.Documents)
                    {
                        if (document.Title == documentName || document.Title == titleWIthExtension)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Check if document with the same path is loaded in revit or open it if not
        /// </summary>
        /// <param name="documentPath"></param>
        /// <param name="application"></param>
        /// <param name="found"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Document FindOrOpenDocument(string documentPath, Autodesk.Revit.ApplicationServices.Application application, ref bool found)
        {
            try
            {
                foreach (Autodesk.Revit.DB.Document document in application.Documents)
                {
                    if (!string.IsNullOrWhiteSpace(document.PathName) && document.PathName == documentPath)
                    {
                        found = true;
                        return document;
                    }
                }
                return application.OpenDocumentFile(documentPath);
            }
            catch { }
            return null;
        }

        public static bool IsActiveUIDocument(this Autodesk.Revit.UI.UIApplication application, Autodesk.Revit.DB.Document document)
        {
            return document.PathName == application.ActiveUIDocument.Document.PathName;
        }

        /// <summary>
        /// Check if both documents have the same path. documentMain is targeted document.
        /// </summary>
        /// <param name="documentMain"></param>
        /// <param name="documentChild"></param>
        /// <returns></returns>
        public static bool IsActiveUIDocument(this Autodesk.Revit.DB.Document documentMain, Autodesk.Revit.DB.Document documentChild)
        {
            return documentChild.PathName == documentMain.PathName;
        }

        /// <summary>
        /// Get Revit Document bu document path name
        /// </summary>
        /// <param name="document"></param>
        /// <param name="documentPathName"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Document GetDocument(Autodesk.Revit.DB.Document document, string documentPathName)
        {
            foreach (var myDoc in GetAllDocuments(document))
            {
                if (myDoc.PathName == documentPathName)
                {
                    return myDoc;
                }
            }
            return null;
        }

        /// <summary>
        /// Get all linked documents instances in project
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static List<Autodesk.Revit.DB.Element> GetLinkedDocumentsInstances(this Autodesk.Revit.DB.Document document)
        {
            var elementCollector = new FilteredElementCollector(document)
                .OfCategory(BuiltInCategory.OST_RvtLinks)
                .OfClass(typeof(Autodesk.Revit.DB.Instance));
            return elementCollector.ToList();
        }

        /// <summary>
        /// Get all linked revit documents as dictionary. Dictionary keys are document names and values are list of document instances
        /// </summary>
        /// <param name="linkElements">Get elements using method GetLinkedDocumentsInstances()</param>
        /// <param name="currentDocument"></param>
        /// <returns></returns>
        public static Dictionary<string, List<Autodesk.Revit.DB.Instance>> GetLinkedDocumentsFromLinkElements(IList<Element> linkElements, Autodesk.Revit.DB.Document currentDocument)
        {
            var dictOfDocsInstances = new Dictionary<string, List<Autodesk.Revit.DB.Instance>>();

            if (linkElements != null)
            {
                foreach (Element elem in linkElements)
                {
                    if (elem != null && elem.Category != null && elem.Category.Id.IntOrLong() == (int)(BuiltInCategory.OST_RvtLinks))
                    {
                        var doc = elem as Autodesk.Revit.DB.Instance;
                        if (doc != null)
                        {
                            ElementId elementTypeId = doc.GetTypeId();
                            if (elementTypeId != null)
                            {
                                ElementType tp = CollectorUtils.GetElement(currentDocument, elementTypeId) as ElementType;

                                try
                                {
                                    if (!dictOfDocsInstances.ContainsKey(tp.Name))
                                    {
                                        dictOfDocsInstances.Add(tp.Name, new List<Instance>() { doc });
                                    }
                                    else
                                    {
                                        if (!dictOfDocsInstances[tp.Name].Any(x => x.Id == doc.Id))
                                        {
                                            dictOfDocsInstances[tp.Name].Add(doc);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
            }
            return dictOfDocsInstances;
        }

        /// <summary>
        /// Get & return current document and all documents which are linked to current one
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static List<Autodesk.Revit.DB.Document> GetAllDocuments(this Autodesk.Revit.DB.Document document)
        {
            var documents = GetLinkedDocuments(document);
            documents.Add(document);
            return documents;
        }

        /// <summary>
        /// Returns all linked and current document. Set current document first option
        /// </summary>
        /// <param name="document"></param>
        /// <param name="curentDocFirst"></param>
        /// <returns></returns>
        public static List<Autodesk.Revit.DB.Document> GetAllDocuments(Autodesk.Revit.DB.Document document, bool curentDocFirst)
        {
            var documents = GetLinkedDocuments(document);
            if (curentDocFirst)
            {
                documents.Insert(0, document);
            }
            else
            {
                documents.Add(document);
            }
            return documents;
        }

        /// <summary>
        /// Get linked documents by names. If element is else return empty list.
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static List<Autodesk.Revit.DB.Document> GetLinkedDocuments(this Autodesk.Revit.DB.Document document)
        {
            List<string> linkedDocNames = new List<string>();

            var elements = GetLinkedDocumentsInstances(document);

            foreach (Autodesk.Revit.DB.Instance lel in elements)
            {
                ElementId elementTypeId = lel.GetTypeId();
                if (elementTypeId != null)
                {
                    ElementType tp = CollectorUtils.GetElement(document, elementTypeId) as ElementType;
                    linkedDocNames.Add(tp.Name.ToLower());
                }
            }

            //get revit documents by linked documents
            List<Autodesk.Revit.DB.Document> linkedDocuments = new List<Autodesk.Revit.DB.Document>();
            foreach (Autodesk.Revit.DB.Document doc in document.Application.Documents)
            {
                var docTitle1 = doc.Title?.Replace(".rvt", "").ToLower(); //without extension name
                var docTitle2 = docTitle1 + ".rvt"; //adding extension

                if (linkedDocNames.Contains(doc.Title) || linkedDocNames.Contains(docTitle1) || linkedDocNames.Contains(docTitle2))
                {
                    linkedDocuments.Add(doc);
                }
            }
            return linkedDocuments;
        }

        /// <summary>
        /// Delete element by element and get list of ElementIds
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static ICollection<ElementId> DeleteElement(this Element element)
        {
            try
            {
                if (element != null)
                {
                    return DeleteElement(element.Document, element.Id);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Delete element by element and get list of ElementIds
        /// </summary>
        /// <param name="document"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        public static ICollection<ElementId> DeleteElement(this Autodesk.Revit.DB.Document document, Element element)
        {
            try
            {
                if (document != null && element != null)
                {
                    return DeleteElement(document, element.Id);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Delete element by element id and get list of ElementIds
        /// </summary>
        /// <param name="document"></param>
        /// <param name="elementId"></param>
        /// <returns></returns>
        public static ICollection<ElementId> DeleteElement(this Autodesk.Revit.DB.Document document, ElementId elementId)
        {
            try
            {
                if (document != null && elementId != null)
                {
                    return document.Delete(elementId);
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Delete elements using list of element ids and get list of ElementIds
        /// </summary>
        /// <param name="document"></param>
        /// <param name="elementIds"></param>
        /// <returns></returns>
        public static ICollection<ElementId> DeleteElement(Autodesk.Revit.DB.Document document, ICollection<ElementId> elementIds)
        {
            try
            {
                if (document != null && elementIds != null && elementIds.Count > 0)
                {
                    return document.Delete(elementIds);
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Delete multiple elements one by one so if element do not exists it will not affect process in general. Options when we delete in second where element was placeholder and use .Detach in previous operation
        /// </summary>
        /// <param name="document"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public static ICollection<ElementId> DeleteElement(Autodesk.Revit.DB.Document document, ElementSet elements)
        {
            try
            {
                if (document != null && elements != null && elements.Size > 0)
                {
                    List<ElementId> ids = new List<ElementId>();

                    foreach (Element element in elements)
                    {
                        if (element != null && element.Id != null && !ids.Contains(element.Id))
                        {
                            ids.Add(element.Id);
                        }
                    }

                    return DeleteElement(document, ids);
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Delete element by revit unique id and get list of ElementIds
        /// </summary>
        /// <param name="document"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static ICollection<ElementId> DeleteElement(Autodesk.Revit.DB.Document document, string uid)
        {
            try
            {
                Element element = CollectorUtils.GetElement(document, uid);
                if (element != null)
                {
                    return DeleteElement(element);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Delete element by revit id and get list of ElementIds
        /// </summary>
        /// <param name="document"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static ICollection<ElementId> DeleteElement(Autodesk.Revit.DB.Document document, long id)
        {
            try
            {
                Element element = CollectorUtils.GetElement(document, id);
                if (element != null)
                {
                    return DeleteElement(element);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Delete elements by list of elements Ids and get list of ElementIds.
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<ElementId> DeleteElements(List<ElementId> ids, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                List<ElementId> deletedIds = new List<ElementId>();
                foreach (ElementId id in ids)
                {
                    try
                    {
                        ICollection<ElementId> ids_deleted = DeleteElement(doc, id);
                        if (ids_deleted != null)
                        {
                            foreach (ElementId id_deleted in ids_deleted)
                            {
                                deletedIds.Add(id_deleted);
                            }
                        }
                    }
                    catch { }
                }
                return deletedIds;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Delete elements by list of elements Ids and get list of ElementIds.
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<ElementId> DeleteElements(ICollection<ElementId> ids, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                List<ElementId> deletedIds = new List<ElementId>();
                foreach (ElementId id in ids)
                {
                    try
                    {
                        ICollection<ElementId> ids_deleted = DeleteElement(doc, id);
                        if (ids_deleted != null)
                        {
                            foreach (ElementId id_deleted in ids_deleted)
                            {
                                deletedIds.Add(id_deleted);
                            }
                        }
                    }
                    catch { }
                }
                return deletedIds;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Delete elements using list of unique ids and get list of ElementIds
        /// </summary>
        /// <param name="document"></param>
        /// <param name="uids"></param>
        /// <returns></returns>
        public static List<ElementId> DeleteElements(Autodesk.Revit.DB.Document document, List<string> uids)
        {
            try
            {
                List<ElementId> deletedIds = new List<ElementId>();
                foreach (string uid in uids)
                {
                    try
                    {
                        ICollection<ElementId> ids_deleted = DeleteElement(document, uid);
                        if (ids_deleted != null)
                        {
                            foreach (ElementId id_deleted in ids_deleted)
                            {
                                deletedIds.Add(id_deleted);
                            }
                        }
                    }
                    catch { }
                }
                return deletedIds;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Delete elements from the list of element ids.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elements"></param>
        /// <param name="doc"></param>
        public static void Delete<T>(List<T> elements, Autodesk.Revit.DB.Document doc) where T : Autodesk.Revit.DB.Element
        {
            List<ElementId> ids = new List<ElementId>();
            foreach (T elem in elements)
            {
                Element element = elem as Element;
                if (element != null)
                {
                    ids.Add(element.Id);
                }
            }
            try
            {
                DeleteElement(doc, ids);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Delete elements from the list of element ids and got list of Ids which where deleted from model
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elements"></param>
        /// <param name="doc"></param>
        /// <returns>Returns list of deleted Ids</returns>
        /// <summary>Deletes the elements from the document; the document-first form of the same call.</summary>
        public static ICollection<ElementId> DeleteElements<T>(this Autodesk.Revit.DB.Document doc, IList<T> elements) where T : Autodesk.Revit.DB.Element
        {
            return DeleteElements(elements, doc);
        }

        public static ICollection<ElementId> DeleteElements<T>(this IList<T> elements, Autodesk.Revit.DB.Document doc) where T : Autodesk.Revit.DB.Element
        {
            List<ElementId> ids = new List<ElementId>();
            foreach (T elem in elements)
            {
                Element element = elem as Element;
                if (element != null)
                {
                    ids.Add(element.Id);
                }
            }
            try
            {
                return DeleteElement(doc, ids);
            }
            catch (Exception)
            {
            }
            return new List<ElementId>();
        }

        /// <summary>
        /// Delete elements one by one
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="doc"></param>
        public static void DeleteElementsOneByOne(List<Element> elements, Autodesk.Revit.DB.Document doc)
        {
            if (elements != null)
            {
                foreach (var id in elements)
                {
                    try
                    {
                        if (id != null && id.IsValidObject)
                        {
                            DeleteElement(doc, id);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Delete elements one by one
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="doc"></param>
        public static void DeleteElementsOneByOne(List<ElementId> elements, Autodesk.Revit.DB.Document doc)
        {
            if (elements != null)
            {
                foreach (var id in elements)
                {
                    try
                    {
                        DeleteElement(doc, id);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Delete elements from the list of element ids.
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="doc"></param>
        public static void DeleteElements(List<FamilyInstance> elements, Autodesk.Revit.DB.Document doc)
        {
            List<ElementId> ids = new List<ElementId>();
            foreach (FamilyInstance elem in elements)
            {
                try
                {
                    if (elem != null)
                    {
                        ids.Add(elem.Id);
                    }
                }
                catch { }
            }
            try
            {
                DeleteElement(doc, ids);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Open revit document from system path.
        /// </summary>
        /// <param name="application"></param>
        /// <param name="fullPathToRvt"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Document OpenDocument(Autodesk.Revit.ApplicationServices.Application application, string fullPathToRvt)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(fullPathToRvt) && application != null)
                {
                    return application.OpenDocumentFile(fullPathToRvt);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Compare if documents are equal by documents path
        /// </summary>
        /// <param name="firstDocument"></param>
        /// <param name="secondDocument"></param>
        /// <returns></returns>
        public static bool IsDocumentsEqual(this Autodesk.Revit.DB.Document firstDocument, Autodesk.Revit.DB.Document secondDocument)
        {
            try
            {
                if (firstDocument != null && secondDocument != null)
                {
                    return firstDocument.PathName == secondDocument.PathName;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Load family symbol in provided Revit document. ONLY WILL WORD IF YOU HAVE ES FROM FAMILY CREATED IN THAT DOCUMENT OTHERWISE IT WILL FAIL. Best way to do it is to create ES first and save ids in list. Then you can preform all regular operation on family. It is approximately 20 times faster because ES are created only once.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="familyPath"></param>
        /// <param name="familyTypeName"></param>
        /// <param name="familyLoadOptions"></param>
        /// <param name="selectedFamilySymbol"></param>
        /// <returns></returns>
        public static bool LoadFamilySymbol(Document doc, string familyPath, string familyTypeName, IFamilyLoadOptions familyLoadOptions, out FamilySymbol selectedFamilySymbol)
        {
            bool familyLoaded = false;

            selectedFamilySymbol = null;
            if (!InputOutputUtilities.FileExists(familyPath))
            {
                return familyLoaded;
            }

            try
            {
                familyLoaded = doc.LoadFamilySymbol(familyPath, familyTypeName, familyLoadOptions, out selectedFamilySymbol);
            }
            catch { }

            return familyLoaded;
        }

        /// <summary>
        /// Open and set opened document as active.
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="path">Sistem path or URL</param>
        /// <returns></returns>
        public static bool OpenAndActivateDocument(UIApplication uiApp, string path)
        {
            bool isOpened = false;
            string file = path;
            try
            {
                if (!InputOutputUtilities.FileExists(path))
                {
                    if (URLUtils.IsValidURL(path))
                    {
                        string fileName = URLUtils.LastPart(path);
                        file = InputOutputUtilities.GetTempPath() + fileName;
                        if (!URLUtils.DownloadFile(path, file))
                        {
                            return isOpened;
                        }
                    }
                    else
                    {
                        return isOpened;
                    }
                }
                uiApp.OpenAndActivateDocument(file);
                isOpened = true;

                if (file != path && InputOutputUtilities.FileExists(file))
                {
                    InputOutputUtilities.DeleteFile(file);
                }
            }
            catch
            {
                return isOpened;
            }
            return isOpened;
        }

        /// <summary>
        /// Takes current view on document and saves it in provided path
        /// </summary>
        /// <param name="document"></param>
        /// <param name="imagePath"></param>
        /// <param name="imageSize"></param>
        /// <returns></returns>
        public static bool SaveDocumentImage(Autodesk.Revit.DB.Document document, string imagePath, int imageSize)
        {
            ElementId viewId = GetValidPreviewViewId(document);
            string result = ViewUtils.SaveViewImg(document, viewId, imagePath, imageSize);
            if (string.IsNullOrEmpty(result))
            {
                return false;
            }
            string ext = System.IO.Path.GetExtension(imagePath);
            string sourceFilePath = string.IsNullOrEmpty(result) ? "" : imagePath.Replace(ext ?? "", result + ext);
            if (sourceFilePath != imagePath)
            {
                InputOutputUtilities.MoveFile(sourceFilePath, imagePath);
            }

            return true;
        }

        /// <summary>
        /// Get valid id of the view to preview
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static ElementId GetValidPreviewViewId(Document document)
        {
            var docPreviewSettings = document.GetDocumentPreviewSettings();

            var viewId = docPreviewSettings.PreviewViewId;
            if (!docPreviewSettings.IsViewIdValidForPreview(viewId))
            {
                viewId = ElementId.InvalidElementId;
            }

            if (viewId.Equals(ElementId.InvalidElementId))
            {
                viewId = new FilteredElementCollector(document)
                    .OfClass(typeof(View))
                    .Where(w => ((View)w).ViewType == ViewType.ThreeD && !((View)w).IsTemplate)
                    .Select(s => s.Id)
                    .FirstOrDefault() ?? ElementId.InvalidElementId;
            }

            if (viewId.Equals(ElementId.InvalidElementId))
            {
                viewId = new FilteredElementCollector(document)
                    .OfClass(typeof(View))
                    .Where(w => (((View)w).ViewType == ViewType.FloorPlan || ((View)w).ViewType == ViewType.EngineeringPlan || ((View)w).ViewType == ViewType.Elevation || ((View)w).ViewType == ViewType.Section) && !((View)w).IsTemplate)
                    .Select(s => s.Id)
                    .FirstOrDefault() ?? ElementId.InvalidElementId;
            }

            return viewId;
        }
    }
}
