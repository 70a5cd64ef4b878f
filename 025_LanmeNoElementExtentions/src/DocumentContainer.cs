/*
 * Wraps a UIApplication so that commands have one place for the active document, selection,
 * related documents and transaction state. Document properties read through _uiApp's active UI
 * document on each access. _allDocumentsInfo is filled once in the constructor from the current
 * project and, optionally, its links; FilterAllDocuments or InitForCurrentDocumentOnly can narrow
 * it later. One Transaction, TransactionGroup and SubTransaction are held at a time: the Start
 * methods refuse while one is already started, and the Commit methods end it and clear the field.
 * Most operations swallow exceptions and report failure through false, null or empty strings.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.Extensions;
using LanmeNo.LoggingUtility;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace LanmeNo.ElementExtentions
{
	public class DocumentContainer
	{
		private UIApplication _uiApp;

		protected Transaction _tr;

		protected TransactionGroup _transactionGroup;

		private SubTransaction _subTr;

		private List<DocumentInfo> _allDocumentsInfo = new List<DocumentInfo>();

		public Dictionary<string, Transaction> OtherTransactions;

		public Dictionary<string, Transaction> OtherSubTransactions;

		public Document _currendProjectDocument;

		public Transaction Transaction
		{
			get
			{
				return _tr;
			}
			set
			{
				_tr = value;
			}
		}

		public TransactionGroup TransactionGroup
		{
			get
			{
				return _transactionGroup;
			}
			set
			{
				_transactionGroup = value;
			}
		}

		public SubTransaction SubTransaction => _subTr;

		public UIApplication UiApp
		{
			get
			{
				return _uiApp;
			}
			set
			{
				_uiApp = value;
			}
		}

		/// <summary>
		/// The getter resolves to the active UI document's document whenever a UIApplication is
		/// set, and to null otherwise; the setter only writes _currendProjectDocument.
		/// </summary>
		public Document CurrentProjectDocument
		{
			get
			{
				if (_uiApp != null)
				{
					return _uiApp.ActiveUIDocument.Document;
				}
				return null;
			}
			set
			{
				_currendProjectDocument = value;
			}
		}

		public Document Doc
		{
			get
			{
				if (_uiApp != null)
				{
					return _uiApp.ActiveUIDocument.Document;
				}
				return null;
			}
			set
			{
				_currendProjectDocument = value;
			}
		}

		public bool isFamilyDocument
		{
			get
			{
				if (_uiApp != null)
				{
					return _uiApp.ActiveUIDocument.Document.IsFamilyDocument;
				}
				return false;
			}
		}

		public UIDocument ActiveUiDocument
		{
			get
			{
				if (_uiApp != null)
				{
					return _uiApp.ActiveUIDocument;
				}
				return null;
			}
		}

		/// <summary>
		/// Needs a UIApplication. Falls back to the active graphical view when ActiveView is null.
		/// </summary>
		public View ActiveView => ActiveUiDocument.ActiveView ?? ActiveUiDocument.ActiveGraphicalView;

		public UIDocument UiDoc
		{
			get
			{
				if (_uiApp != null)
				{
					return _uiApp.ActiveUIDocument;
				}
				return null;
			}
		}

		/// <summary>
		/// SelectedElementIds serves only as a null check for a missing UIApplication; the elements
		/// are fetched separately through SelectionUtils.
		/// </summary>
		public List<Element> SelectedElements
		{
			get
			{
				if (SelectedElementIds != null)
				{
					return SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
				}
				return null;
			}
		}

		public List<ElementId> SelectedElementIds
		{
			get
			{
				if (_uiApp == null)
				{
					return null;
				}
				return _uiApp.ActiveUIDocument.Selection.GetElementIds().ToList();
			}
		}

		public Autodesk.Revit.Creation.Application AppCreate
		{
			get
			{
				if (_uiApp != null)
				{
					return _uiApp.Application.Create;
				}
				return null;
			}
		}

		/// <summary>
		/// Documents come in the same order as the entries in _allDocumentsInfo.
		/// </summary>
		public List<Document> AllDocuments => _allDocumentsInfo.Select((DocumentInfo x) => x.Doc).ToList();

		public List<DocumentInfo> AllDocumentsInfo
		{
			get
			{
				return _allDocumentsInfo;
			}
			set
			{
				_allDocumentsInfo = value;
			}
		}

		/// <summary>
		/// The entry with no link instance is treated as the host project; if several exist, the
		/// first is returned.
		/// </summary>
		public DocumentInfo CurrentProjectDocumentInfo => _allDocumentsInfo.Find((DocumentInfo x) => x.LinkDocInst == null);

		public List<DocumentInfo> CurrentProjectDocumentInfos => (from x in _allDocumentsInfo
			where x.LinkDocInst == null
			select x).Select((DocumentInfo y) => y).ToList();

		public List<DocumentInfo> LinkedDocumentsInfo => (from x in _allDocumentsInfo
			where x.LinkDocInst != null
			select x).Select((DocumentInfo y) => y).ToList();

		public List<Document> LinkedDocuments => (from x in _allDocumentsInfo
			where x.LinkDocInst != null
			select x).Select((DocumentInfo y) => y.Doc).ToList();

		public ProjectInfo ProjectInformation
		{
			get
			{
				if (CurrentProjectDocument != null && CurrentProjectDocument.ProjectInformation != null)
				{
					return CurrentProjectDocument.ProjectInformation;
				}
				return null;
			}
		}

		public string ProjectInformationName
		{
			get
			{
				if (CurrentProjectDocument != null && CurrentProjectDocument.ProjectInformation != null && !string.IsNullOrWhiteSpace(CurrentProjectDocument.ProjectInformation.Name))
				{
					return CurrentProjectDocument.ProjectInformation.Name;
				}
				return string.Empty;
			}
		}

		public string CurrentProjectPath
		{
			get
			{
				if (CurrentProjectDocument != null)
				{
					return CurrentProjectDocument.PathName;
				}
				return string.Empty;
			}
		}

		public string CurrentProjectDirectory
		{
			get
			{
				if (CurrentProjectDocument != null)
				{
					return InputOutputUtilities.GetFileDirectoryPath(CurrentProjectDocument.PathName);
				}
				return string.Empty;
			}
		}

		public string CurrentProjectFileName
		{
			get
			{
				if (CurrentProjectDocument != null)
				{
					return InputOutputUtilities.GetFileName(CurrentProjectDocument.PathName);
				}
				return string.Empty;
			}
		}

		public string CurrentProjectFileNameWithoutExtension
		{
			get
			{
				if (CurrentProjectDocument != null)
				{
					return InputOutputUtilities.GetFileNameWithoutExtension(CurrentProjectDocument.PathName);
				}
				return string.Empty;
			}
		}

		public string GetProjectNumber()
		{
			return ProjectInfoUtils.GetProjectNumber(CurrentProjectDocument);
		}

		/// <summary>
		/// Falls back to IMPERIAL when there is no current document.
		/// </summary>
		public DisplayUnit DisplayUnitSystem
		{
			get
			{
				if (CurrentProjectDocument == null)
				{
					return DisplayUnit.IMPERIAL;
				}
				return CurrentProjectDocument.DisplayUnitSystem;
			}
		}

		public double ShortCurveTolerance => Doc.Application.ShortCurveTolerance;

		/// <summary>
		/// The UIApplication is stored first because InitAllDocuments reads CurrentProjectDocument
		/// through it; both flags are handed on to DocumentInfo.GetAllDocumentsInformation.
		/// </summary>
		public DocumentContainer(UIApplication cmD, bool includeCopyPastedLinInstances = false, bool includeCurrentDoc = true)
		{
			InitMainData(cmD);
			InitAllDocuments(includeCopyPastedLinInstances, includeCurrentDoc);
		}

		/// <summary>
		/// Keeps the entry whose path equals the active document's path, plus entries whose
		/// RevitLinkInstance has a loaded link document with a path listed exactly in
		/// suitableLinkedDocPaths. A null array keeps only the host, and unloaded links are always
		/// dropped.
		/// </summary>
		public void FilterAllDocuments(string[] suitableLinkedDocPaths)
		{
			if (suitableLinkedDocPaths == null)
			{
				suitableLinkedDocPaths = new string[0];
			}
			_allDocumentsInfo = (from x in _allDocumentsInfo
				where _uiApp.ActiveUIDocument.Document.PathName == x.Doc.PathName || (x.LinkDocInst is RevitLinkInstance rLink && rLink.GetLinkDocument() != null && suitableLinkedDocPaths.Any((string y) => y == rLink.GetLinkDocument().PathName))
				select x).ToList();
		}

		/// <summary>
		/// Builds the full list first, then removes every link entry, leaving only entries with no
		/// link instance.
		/// </summary>
		public static DocumentContainer InitForCurrentDocumentOnly(UIApplication cmD)
		{
			DocumentContainer documentContainer = new DocumentContainer(cmD);
			documentContainer.AllDocumentsInfo.RemoveAll((DocumentInfo x) => x.LinkDocInst != null);
			return documentContainer;
		}

		private void InitMainData(UIApplication cmD)
		{
			_uiApp = cmD;
		}

		private void InitAllDocuments(bool includeCopyPastedLinInstances, bool includeCurrentDoc = true)
		{
			_allDocumentsInfo = DocumentInfo.GetAllDocumentsInformation(CurrentProjectDocument, includeCopyPastedLinInstances, false, includeCurrentDoc);
		}

		public Element GetElement(long id)
		{
			return CollectorUtils.GetElement(AllDocuments, id);
		}

		/// <summary>
		/// An element counts as linked when its document path differs from the current project's.
		/// Any exception, such as no current document, yields false, and two unsaved documents with
		/// equal empty paths compare as the same.
		/// </summary>
		public bool IsElementLinked(Element element)
		{
			try
			{
				if (element != null && element.Document != null && element.Document.PathName != CurrentProjectDocument.PathName)
				{
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Unlike IsElementLinked, a failed comparison (null doc or no current project) returns
		/// true.
		/// </summary>
		public bool DocumentIsCurrentDocument(Document doc)
		{
			try
			{
				if (doc.PathName != CurrentProjectDocument.PathName)
				{
					return false;
				}
			}
			catch
			{
			}
			return true;
		}

		/// <summary>
		/// Tries three keys in order and returns the first hit: non-blank path, then non-blank
		/// title, then project information unique id together with version guid. Returns null if
		/// nothing matches or an error occurs, and logs the error.
		/// </summary>
		public DocumentInfo FindDocumentInfo(Document doc)
		{
			DocumentInfo result = null;
			try
			{
				if (!string.IsNullOrWhiteSpace(doc.PathName))
				{
					result = AllDocumentsInfo.Find((DocumentInfo docInfo) => docInfo.Doc.PathName == doc.PathName);
					if (result != null)
					{
						return result;
					}
				}
				if (!string.IsNullOrWhiteSpace(doc.Title))
				{
					result = AllDocumentsInfo.Find((DocumentInfo docInfo) => docInfo.Doc.Title == doc.Title);
					if (result != null)
					{
						return result;
					}
				}
				string uid = doc.ProjectInformation?.UniqueId;
				string versionGuid = doc.ProjectInformation?.VersionGuid.ToString();
				if (!string.IsNullOrWhiteSpace(uid) && !string.IsNullOrWhiteSpace(versionGuid))
				{
					result = AllDocumentsInfo.Find((DocumentInfo docInfo) => docInfo.ProjectInformationUid == uid && docInfo.ProjectVersionUid == versionGuid);
				}
			}
			catch (System.Exception ex)
			{
				Logger.WriteLine("Unexpected error during document info search", ex);
			}
			return result;
		}

		/// <summary>
		/// Reports whether ProjectInformation can be read; both null and an exception give false,
		/// and showMessage is not used.
		/// </summary>
		public static bool IsProjectInformationAccesibile(Document document, bool showMessage)
		{
			try
			{
				if (document.ProjectInformation == null)
				{
					return false;
				}
				return true;
			}
			catch (System.Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// Returns false without changes when the held transaction is already started; otherwise it
		/// replaces _tr with a new transaction on doc or on the current project. A supplied
		/// preprocessor is installed with clear-after-rollback. Any exception, including a failed
		/// Start, yields false.
		/// </summary>
		public virtual bool StartTransaction(string transactionName, IFailuresPreprocessor failuresPreprocessor = null, Document doc = null)
		{
			try
			{
				if (_tr != null && _tr.GetStatus() == TransactionStatus.Started)
				{
					return false;
				}
				if (doc != null)
				{
					_tr = new Transaction(doc);
				}
				else
				{
					_tr = new Transaction(CurrentProjectDocument);
				}
				if (failuresPreprocessor != null)
				{
					FailureHandlingOptions failureHandlingOptions = _tr.GetFailureHandlingOptions();
					failureHandlingOptions.SetFailuresPreprocessor(failuresPreprocessor);
					failureHandlingOptions.SetClearAfterRollback(clearAfterRollback: true);
					_tr.SetFailureHandlingOptions(failureHandlingOptions);
				}
				_tr.Start(transactionName);
				return true;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// An already started group is kept and nothing new is started; errors are swallowed.
		/// </summary>
		public virtual void StartTransactionGroup(string transactionGroupName)
		{
			try
			{
				if (_transactionGroup != null && _transactionGroup.GetStatus() == TransactionStatus.Started)
				{
					return;
				}
				_transactionGroup = new TransactionGroup(CurrentProjectDocument);
				_transactionGroup.Start(transactionGroupName);
			}
			catch
			{
			}
		}

		/// <summary>
		/// With rollBack false, Assimilate merges the group's committed transactions into one undo
		/// entry; with true, they are all rolled back. Does nothing unless the group is started.
		/// </summary>
		public void CommitTransactionGroup(bool rollBack)
		{
			try
			{
				if (_transactionGroup != null && _transactionGroup.GetStatus() == TransactionStatus.Started)
				{
					if (!rollBack)
					{
						_transactionGroup.Assimilate();
					}
					else
					{
						_transactionGroup.RollBack();
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Acts only on a started transaction. The field is cleared either way, and dispose only
		/// decides whether Dispose is called first.
		/// </summary>
		public void CommitTransaction(bool rollBack = false, bool dispose = false)
		{
			try
			{
				if (_tr != null && _tr.GetStatus() == TransactionStatus.Started)
				{
					if (!rollBack)
					{
						_tr.Commit();
					}
					else
					{
						_tr.RollBack();
					}
					if (dispose)
					{
						_tr.Dispose();
						_tr = null;
					}
					else
					{
						_tr = null;
					}
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Same guard as StartTransaction. Revit only starts a sub-transaction inside an open
		/// transaction on that document, so otherwise Start throws and false is returned.
		/// </summary>
		public bool StartSubTransaction(Document doc = null)
		{
			try
			{
				if (_subTr != null && _subTr.GetStatus() == TransactionStatus.Started)
				{
					return false;
				}
				if (doc != null)
				{
					_subTr = new SubTransaction(doc);
				}
				else
				{
					_subTr = new SubTransaction(CurrentProjectDocument);
				}
				_subTr.Start();
				return true;
			}
			catch
			{
			}
			return false;
		}

		public void CommitSubTransaction(bool rollBack = false, bool dispose = false)
		{
			try
			{
				if (_subTr != null && _subTr.GetStatus() == TransactionStatus.Started)
				{
					if (!rollBack)
					{
						_subTr.Commit();
					}
					else
					{
						_subTr.RollBack();
					}
					if (dispose)
					{
						_subTr.Dispose();
						_subTr = null;
					}
					else
					{
						_subTr = null;
					}
				}
			}
			catch
			{
			}
		}

		public void ConfirmSubTransaction(bool dispose = false)
		{
			CommitSubTransaction(rollBack: false, dispose);
		}

		public void RollBackSubTransaction(bool dispose = false)
		{
			CommitSubTransaction(rollBack: true, dispose);
		}

		public void RegenerateDocument()
		{
			try
			{
				DocumentRefreshUtils.RegenerateDocument(CurrentProjectDocument);
			}
			catch
			{
			}
		}

		public void RegenerateWithRefreshActiveView()
		{
			try
			{
				DocumentRefreshUtils.RegenerateWithRefreshActiveView(CurrentProjectDocument);
			}
			catch
			{
			}
		}

		public void RefreshActiveView()
		{
			try
			{
				DocumentRefreshUtils.RefreshActiveView(ActiveUiDocument);
			}
			catch
			{
			}
		}

		public void ClearSelection()
		{
			try
			{
				SelectionUtils.ClearSelection(ActiveUiDocument);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Treats the string as a unique id and searches only the active UI document.
		/// </summary>
		public Element GetElement(string guid)
		{
			return UiDoc.Document.GetElement(guid);
		}

		/// <summary>
		/// Searches the current document first, then each entry in order. linkedT gets the link
		/// instance's transform when the match comes from a link, and stays null for the host or
		/// when nothing is found.
		/// </summary>
		public Element GetElement(string guid, out Transform linkedT)
		{
			linkedT = null;
			Element element = CollectorUtils.GetElement(Doc, guid);
			if (element == null)
			{
				foreach (DocumentInfo item in AllDocumentsInfo)
				{
					element = CollectorUtils.GetElement(item.Doc, guid);
					if (element != null)
					{
						if (item.LinkDocInst == null)
						{
							break;
						}
						linkedT = item.LinkDocInst.GetTransform();
						break;
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Resolves each id as a BuiltInCategory, taking it from the first document that knows it,
		/// and returns the categories sorted by name. For ids [A, A, B], A is added, the second A
		/// is skipped as already present and B is added, giving two categories.
		/// </summary>
		public List<Category> CollectCategories(List<long> categoriesIds)
		{
			List<Category> list = new List<Category>();
			foreach (long id in categoriesIds)
			{
				if (!list.All((Category c) => LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(c.Id) != id))
				{
					continue;
				}
				foreach (Document allDocument in AllDocuments)
				{
					Category category = Category.GetCategory(allDocument, (BuiltInCategory)id);
					if (category != null)
					{
						list.Add(category);
						break;
					}
				}
				// Stops early once every input id has a category; with duplicate ids the count
				// never reaches the input count, so the loop runs to the end.
				if (list.Count == categoriesIds.Count)
				{
					break;
				}
			}
			list = list.OrderBy((Category x) => x.Name).ToList();
			return list;
		}
	}
}
