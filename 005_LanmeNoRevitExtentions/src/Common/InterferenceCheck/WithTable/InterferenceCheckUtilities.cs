/*
 * Finds which elements physically clash with selected elements that sit in rooms or spaces, and
 * shows the results in a grid that stays current. InitializeInterferenceCheck gathers the elements
 * to check, from the current selection or by prompting the user. InvokeInterferenceCheck builds a
 * per-space cache of candidate element ids and runs each element through the pluggable run
 * manager. EliminateRedundantInterferenceElements and GenerateTables then shape the result into
 * DataTables, and ShowInterferenceCheckData opens the form. Once that form is closed, an Idling
 * handler reopens it modelessly and registers an updater, and the updater's refresh callback
 * repeats the whole check on the surviving elements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ac.Mui;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using FamilyInstanceFilter = LanmeNo.ElementUtils.SelectionFilter.FamilyInstanceFilter;
using LanmeNo.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;
using LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable.TrigerUpdater;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable;

/// <summary>
/// Keeps the state of one interference run; the public dictionaries and tables can be set from
/// outside, as CallbackfRefresh does on a fresh instance.
/// </summary>
public class InterferenceCheckUtilities
{
	private UIApplication _uiApp;

	/// <summary>
	/// Elements to be checked; filled by the extraction helpers, by the fill manager or through
	/// SetSelectedFamilyInstance.
	/// </summary>
	private List<Element> _selectedFamilyInstances;

	/// <summary>
	/// Maps an element id to the id of its spatial element; GenerateTables writes Key as the
	/// element and Value as the spatial element.
	/// </summary>
	public Dictionary<long, long> elementSpaceDictionary;

	/// <summary>
	/// Cache from a spatial element id to the ids of instance-level, view-independent elements
	/// whose bounding boxes touch that spatial element's bounding box.
	/// </summary>
	public Dictionary<long, List<ElementId>> spaceElementsDictionary;

	/// <summary>
	/// Checked element mapped to the elements it clashes with; InvokeInterferenceCheck adds only
	/// entries whose lists are non-empty.
	/// </summary>
	private Dictionary<Element, List<Element>> _elementIntersectionDictionary;

	/// <summary>
	/// Set after the modal dialog returns, so that the next Idling event reopens the form
	/// modelessly instead of tearing it down.
	/// </summary>
	private bool CanShowForm;

	private UIApplication revitApp;

	/// <summary>
	/// Category ids of the selected elements, used when selection works by space; it is filled
	/// lazily and reused unless ForSearchInSpatialElementUseSelectedElementsCategories forces a
	/// refill.
	/// </summary>
	public List<long> spatialElementCategories;

	/// <summary>
	/// Spatial element id mapped to category id, then to the selected elements of that category in
	/// that spatial element.
	/// </summary>
	public Dictionary<long, Dictionary<long, List<Element>>> spatialCategoryElements;

	private MODIFY2_TEST modifyForm;

	public IInterferenceRun InterferenceRunManager;

	public IInterferenceElementFillManager fillManager;

	public DataTable ElementRelations;

	public DataTable AditionalInfo;

	/// <summary>
	/// Status-bar text shown while the user is asked to pick an element.
	/// </summary>
	public string statusPrompt = Localization.GetString("messagePleaseSelectElementInSpace");

	public bool ForSearchInSpatialElementUseSelectedElementsCategories = true;

	/// <summary>
	/// Minimum radius for the cylinder that RunInterferenceCheckForSelectedSprinkler builds, in
	/// internal units; InvokeInterferenceCheck may overwrite it.
	/// </summary>
	public double DefaultRadius = UnitsToApiConversionExtensionMethods.DUT_MILLIMETERS_ToApi(500.0);

	/// <summary>
	/// Used by the Idling handler to bring Revit windows back to the front after the form closes.
	/// </summary>
	[DllImport("user32.dll")]
	private static extern bool SetForegroundWindow(IntPtr hWnd);

	public List<Element> GetSelectedFamilyInstance => _selectedFamilyInstances;

	public Dictionary<Element, List<Element>> GetElementIntersectionDictionary
	{
		get
		{
			return _elementIntersectionDictionary;
		}
		set
		{
			_elementIntersectionDictionary = value;
		}
	}

	public List<Element> SetSelectedFamilyInstance
	{
		set
		{
			_selectedFamilyInstances = value;
		}
	}

	public InterferenceCheckUtilities(UIApplication uiApp)
	{
		_uiApp = uiApp;
	}

	/// <summary>
	/// Sets up the run: it uses defaults for any filter or manager left null, then fills
	/// _selectedFamilyInstances from the current selection. While the list stays empty it prompts
	/// the user to pick elements. The fill manager has to be assigned before extraction, because
	/// the in-space path calls it. The canceled flag reports whether the user aborted the prompt.
	/// </summary>
	public void InitializeInterferenceCheck(ref bool canceled, ISelectionFilter filter = null, bool useSelectionBySpace = false, IInterferenceElementFillManager selectedElementFillManager = null, IInterferenceRun interferenceRunManager = null)
	{
		if (filter == null)
		{
			filter = new FamilyInstanceFilter();
		}
		if (selectedElementFillManager == null)
		{
			fillManager = new StandartInterferenceElementFillManager();
		}
		else
		{
			fillManager = selectedElementFillManager;
		}
		if (interferenceRunManager == null)
		{
			InterferenceRunManager = new FamilyInstnaceInterferenceRun();
		}
		else
		{
			InterferenceRunManager = interferenceRunManager;
		}
		// The list is recreated on every call, so elements from an earlier run never carry over.
		canceled = false;
		_selectedFamilyInstances = new List<Element>();
		if (_uiApp.ActiveUIDocument.Selection.GetElementIds().Count > 0)
		{
			if (!useSelectionBySpace)
			{
				// By default, selected elements are kept only if they pass the filter and lie in a
				// room or space; the other branch expands the selection to elements found inside
				// the selected elements' spaces.
				ExtractSelectedElementsWhichHasRoomSpace(filter);
			}
			else
			{
				ExtractSelectedElementsInRoomSpace(filter);
			}
		}
		// The loop ends when elements were gathered, when the prompt was canceled, or after any
		// single successful pick, even if extraction from that pick produced nothing.
		while (_selectedFamilyInstances.Count == 0)
		{
			canceled = false;
			Element element = SelectionUtils.PromptUserToSelectInModel(_uiApp, ObjectType.Element, filter, statusPrompt, ref canceled);
			if (element != null)
			{
				// A pick counts only if either a space or a room is found for the element.
				Space space = ElementInfoCS.GetSpace(element, null, false);
				Room room = SpatialElementUtils.GetRoom(element);
				if (space != null || room != null)
				{
					// The picked element becomes the selection, so the same extraction routines as
					// the preselected case can read it.
					SelectionUtils.SelectElement(_uiApp.ActiveUIDocument, element, true);
					if (_uiApp.ActiveUIDocument.Selection.GetElementIds().Count <= 0)
					{
						break;
					}
					if (!useSelectionBySpace)
					{
						ExtractSelectedElementsWhichHasRoomSpace(filter);
					}
					else
					{
						ExtractSelectedElementsInRoomSpace(filter);
					}
					break;
				}
				// A pick without a room or space asks OK or Cancel: OK repeats the prompt and
				// Cancel ends the loop with nothing selected.
				if (MessageBox.Show(Localization.GetString("messageSpaceRoomNotFoundForInterference"), Localization.GetString("commandInterferenceCheck"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
				{
					continue;
				}
				break;
			}
			// A null pick without cancellation simply prompts again.
			if (canceled)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Runs the run manager once for each gathered element and stores non-empty results in
	/// _elementIntersectionDictionary, replacing any earlier result. It shows a progress bar for
	/// the duration and does nothing when there is nothing to check.
	/// </summary>
	public void InvokeInterferenceCheck()
	{
		if (_selectedFamilyInstances == null || _selectedFamilyInstances.Count <= 0)
		{
			return;
		}
		try
		{
			// For documents that display metric units the radius becomes 2.0 internal units; if
			// reading the units throws, the current value is kept.
			if (_uiApp != null && _uiApp.ActiveUIDocument.Document.DisplayUnitSystem == DisplayUnit.METRIC)
			{
				DefaultRadius = 2.0;
			}
		}
		catch
		{
		}
		Progress.Show(Localization.GetString("commandInterferenceCheck"), true, false);
		_elementIntersectionDictionary = new Dictionary<Element, List<Element>>();
		int instanceNumber = 1;
		// Fills the per-space candidate cache first, because both run-manager calls below receive
		// it.
		FillSpaceElementsDictionary();
		foreach (Element selectedFamilyInstance in _selectedFamilyInstances)
		{
			if (selectedFamilyInstance != null && selectedFamilyInstance.Category != null && selectedFamilyInstance.Category.Id != null)
			{
				// The counter advances for skipped elements too, so the status matches the
				// element's position in the list.
				Progress.SetStatus(instanceNumber + "/" + _selectedFamilyInstances.Count + " " + selectedFamilyInstance.Name + " ID : " + selectedFamilyInstance.Id.IntOrLong());
				List<Element> intersectingElements = null;
				// Elements in this one category id are routed to the radius-based run; all others
				// use the solid-based run.
				if (selectedFamilyInstance.Category.Id.IntOrLong() == -2008099)
				{
					InterferenceRunManager.RunInterferenceCheckForSelectedSprinkler(selectedFamilyInstance, ref intersectingElements, DefaultRadius, elementSpaceDictionary, spaceElementsDictionary);
				}
				else
				{
					InterferenceRunManager.RunInterferenceCheckForElement(selectedFamilyInstance, ref intersectingElements, elementSpaceDictionary, spaceElementsDictionary);
				}
				if (intersectingElements != null && intersectingElements.Count > 0)
				{
					_elementIntersectionDictionary.Add(selectedFamilyInstance, intersectingElements);
				}
			}
			instanceNumber++;
		}
		Progress.Hide(true);
	}

	/// <summary>
	/// Fills spaceElementsDictionary with one entry per distinct spatial element in
	/// elementSpaceDictionary. elementSpaceDictionary has to be assigned first, because the loop
	/// reads it without a null check. Entries that already exist are kept, so each spatial element
	/// is queried at most once for each instance.
	/// </summary>
	private void FillSpaceElementsDictionary()
	{
		if (spaceElementsDictionary == null)
		{
			spaceElementsDictionary = new Dictionary<long, List<ElementId>>();
		}
		foreach (KeyValuePair<long, long> item in elementSpaceDictionary)
		{
			if (spaceElementsDictionary.ContainsKey(item.Value))
			{
				continue;
			}
			try
			{
				// Any failure, such as an id that no longer resolves, skips only this entry
				// because of the empty catch.
				if (CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, item.Value) is SpatialElement spatialElement)
				{
					BoundingBoxXYZ boundingBox = spatialElement.get_BoundingBox(null);
					if (boundingBox == null)
					{
						continue;
					}
					Outline outline = new Outline(boundingBox.Min, boundingBox.Max);
					if (outline != null)
					{
						BoundingBoxIntersectsFilter boundingBoxFilter = new BoundingBoxIntersectsFilter(outline);
						if (boundingBoxFilter != null)
						{
							// Candidates are chosen by bounding box only: instance elements, not
							// types, and not view-specific elements; finer solid checks happen in
							// the run manager.
							ICollection<ElementId> collection = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).WherePasses(boundingBoxFilter).WhereElementIsNotElementType().WhereElementIsViewIndependent()
								.ToElementIds();
							if (collection != null && collection.Count > 0)
							{
								// Spatial elements with no bounding box or no hits get no entry,
								// so a later lookup for them finds nothing.
								spaceElementsDictionary.Add(item.Value, collection.ToList());
							}
						}
					}
				}
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// Removes entries that describe the same clash from another side. Each entry's key id plus its
	/// intersecting ids are sorted and compared with every other entry. With onlyOneWithAnother
	/// true, only pairs match: A→[B] and B→[A] both give [A,B]. A is visited first and marks B, and
	/// B is then skipped as already marked, so only A stays. With it false, any two entries with
	/// identical sorted id sets match. Which entry survives depends on dictionary order.
	/// </summary>
	public void EliminateRedundantInterferenceElements(bool onlyOneWithAnother = true)
	{
		if (_elementIntersectionDictionary == null || _elementIntersectionDictionary.Count <= 0)
		{
			return;
		}
		// Removals are collected here and applied after the loops, since the dictionary cannot
		// change while it is being enumerated.
		HashSet<Element> duplicateKeys = new HashSet<Element>();
		foreach (KeyValuePair<Element, List<Element>> entry in _elementIntersectionDictionary)
		{
			try
			{
				// Keys already marked as duplicates are not used as a reference; this keeps the
				// first member of each matching group.
				if (entry.Key.Id == null || duplicateKeys.Contains(entry.Key) || entry.Value == null)
				{
					continue;
				}
				List<long> ids = new List<long>();
				ids.Add(entry.Key.Id.IntOrLong());
				foreach (Element intersectingElement in entry.Value)
				{
					ids.Add(intersectingElement.Id.IntOrLong());
				}
				if (ids == null || ids.Count <= 0)
				{
					continue;
				}
				ids = (from k in ids
					orderby k
					select k).ToList();
				foreach (KeyValuePair<Element, List<Element>> otherEntry in _elementIntersectionDictionary)
				{
					try
					{
						// Compared by id value rather than reference, so an entry is never matched
						// against itself.
						if (otherEntry.Key.Id == null || otherEntry.Key.Id.IntOrLong() == entry.Key.Id.IntOrLong() || otherEntry.Value == null)
						{
							continue;
						}
						List<long> otherIds = new List<long>();
						otherIds.Add(otherEntry.Key.Id.IntOrLong());
						foreach (Element otherIntersectingElement in otherEntry.Value)
						{
							otherIds.Add(otherIntersectingElement.Id.IntOrLong());
						}
						if (otherIds == null || otherIds.Count <= 0)
						{
							continue;
						}
						otherIds = (from k in otherIds
							orderby k
							select k).ToList();
						if (!onlyOneWithAnother)
						{
							if (ids.SequenceEqual(otherIds) && !duplicateKeys.Contains(otherEntry.Key))
							{
								duplicateKeys.Add(otherEntry.Key);
							}
						}
						else if (ids.Count == 2 && otherIds.Count == 2 && ids.SequenceEqual(otherIds) && !duplicateKeys.Contains(otherEntry.Key))
						{
							duplicateKeys.Add(otherEntry.Key);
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
		if (duplicateKeys == null || duplicateKeys.Count <= 0)
		{
			return;
		}
		foreach (Element duplicateKey in duplicateKeys)
		{
			if (_elementIntersectionDictionary.ContainsKey(duplicateKey))
			{
				_elementIntersectionDictionary.Remove(duplicateKey);
			}
		}
	}

	/// <summary>
	/// Opens the results form modally. Idling is subscribed first, so that when the dialog closes
	/// the handler can reopen the form modelessly (CanShowForm is set afterwards). When
	/// createTransaction is true, a transaction wraps the dialog and is committed only if it is
	/// still started when the dialog returns. With no results it only shows a message.
	/// </summary>
	public void ShowInterferenceCheckData(bool createTransaction = false)
	{
		if (_elementIntersectionDictionary != null && _elementIntersectionDictionary.Count > 0 && _uiApp != null)
		{
			using Transaction transaction = createTransaction ? new Transaction(_uiApp.ActiveUIDocument.Document) : null;
			if (createTransaction)
			{
				transaction.Start(Localization.GetString("commandInterferenceCheck"));
			}
			modifyForm = new MODIFY2_TEST();
			int num = 0;
			modifyForm.Text = Localization.GetString("commandInterferenceCheck");
			modifyForm.Name = "InterferenceCheckForm";
			// num stays 0, so the pick-categories button is always disabled here.
			if (num == 0)
			{
				modifyForm.DissablePickCategoriesButton(true);
			}
			revitApp = _uiApp;
			// The handler stays subscribed until revitApp_Idling removes it after the modeless
			// form has closed.
			revitApp.Idling += revitApp_Idling;
			if (modifyForm != null && modifyForm.elementBrowser != null && modifyForm.elementBrowser.bidBrowser != null && modifyForm.elementBrowser.bidBrowser.buttonConfigureGrouping != null)
			{
				try
				{
					modifyForm.buttonAdjustView.Visible = false;
					modifyForm.elementBrowser.bidBrowser.SelectAllRowsAfterTreeViewSelectionChanged = true;
				}
				catch
				{
				}
			}
			modifyForm._createAdditionalMenuForDataReader = false;
			modifyForm.MinimizeFormOnAdjustView = true;
			modifyForm.RefreshActiveViewAfterFormIsActivated = true;
			Modify2CommonCommandsForInterference formController = new Modify2CommonCommandsForInterference();
			modifyForm.FormController = formController;
			Modless_MulticonfigurationController modless_MulticonfigurationController = new Modless_MulticonfigurationController("I_MC");
			// The sort and filter controller is nested under the multi-configuration controller's
			// key.
			SortFilterController2 sortFilterController = new SortFilterController2("I_MC\\_ISF");
			modless_MulticonfigurationController.SortFilterController = sortFilterController;
			// With a selection present, the sort and filter controller is told not to take its
			// elements from the selection.
			if (_uiApp.ActiveUIDocument.Selection.GetElementIds().Count > 0)
			{
				sortFilterController.FromSelection = false;
			}
			if (modless_MulticonfigurationController != null)
			{
				modifyForm.FormMultiConfigurationController = modless_MulticonfigurationController;
			}
			// Blocks until the form closes; the dictionaries, the run manager and both tables are
			// handed over so that the form can display results and rerun checks.
			modifyForm.ShowDialog(_uiApp, _elementIntersectionDictionary, elementSpaceDictionary, InterferenceRunManager, "InterferenceCheck_SelectedParameters.xml", ElementRelations, AditionalInfo);
			if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
			{
				transaction.Commit();
			}
			CanShowForm = true;
		}
		else
		{
			MessageBox.Show(Localization.GetString("messageNoInterference"), Localization.GetString("commandInterferenceCheck"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}

	/// <summary>
	/// A two-stage state machine driven by Idling. After the modal dialog closes, CanShowForm is
	/// true: the handler clears it, registers the updater and shows the form modelessly. Once that
	/// modeless form is no longer visible, it brings Revit to the front, drops the form,
	/// unsubscribes itself and unregisters the updater. It does nothing while the form is visible
	/// or already gone.
	/// </summary>
	private void revitApp_Idling(object sender, IdlingEventArgs e)
	{
		if (modifyForm == null || modifyForm.Visible)
		{
			return;
		}
		if (CanShowForm)
		{
			CanShowForm = false;
			// The updater is registered before the form is shown, so changes made while it is open
			// trigger CallbackfRefresh.
			RegisterUpdater();
			modifyForm.Show(new FormWrapper());
			try
			{
				modifyForm.elementBrowser.bidBrowser.dataGridView.SelectAll();
			}
			catch
			{
			}
			return;
		}
		// Every process named Revit is brought to the foreground; failures on single processes are
		// ignored.
		Process[] processesByName = Process.GetProcessesByName("Revit");
		if (processesByName != null && processesByName.Count() > 0)
		{
			Process[] array = processesByName;
			foreach (Process process in array)
			{
				try
				{
					SetForegroundWindow(process.MainWindowHandle);
				}
				catch
				{
				}
			}
		}
		modifyForm = null;
		revitApp.Idling -= revitApp_Idling;
		if (_uiApp == null)
		{
			return;
		}
		try
		{
			InterferenceCheckUpdater.UnregisterUpdater(_uiApp.ActiveAddInId);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Registers an InterferenceCheckUpdater that watches the ids of every checked element and
	/// every element it clashes with, with CallbackfRefresh as its callback. It does nothing
	/// without results. Ids that throw on access are skipped one by one, and any other failure
	/// abandons the registration silently.
	/// </summary>
	private void RegisterUpdater()
	{
		if (_uiApp == null || _elementIntersectionDictionary == null || _elementIntersectionDictionary.Count <= 0)
		{
			return;
		}
		try
		{
			List<ElementId> list = new List<ElementId>();
			foreach (KeyValuePair<Element, List<Element>> item in _elementIntersectionDictionary)
			{
				try
				{
					list.Add(item.Key.Id);
				}
				catch
				{
				}
				if (item.Value == null || item.Value.Count <= 0)
				{
					continue;
				}
				foreach (Element intersectingElement in item.Value)
				{
					try
					{
						list.Add(intersectingElement.Id);
					}
					catch
					{
					}
				}
			}
			EventHandler callbackRefresh = CallbackfRefresh;
			InterferenceCheckUpdater interferenceCheckUpdater = new InterferenceCheckUpdater(_uiApp.ActiveAddInId)
			{
				_document = _uiApp.ActiveUIDocument.Document,
				elementIds = list
			};
			// The instance registration comes first, then the callback is assigned, then the
			// static registration for the add-in id; unregistration happens in revitApp_Idling.
			interferenceCheckUpdater.RegisterUpdater(interferenceCheckUpdater);
			interferenceCheckUpdater.callbackRefresh = callbackRefresh;
			InterferenceCheckUpdater.RegisterUpdater(_uiApp.ActiveAddInId);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Called by the updater after model changes while the modeless form is open. It rebuilds the
	/// list of checked elements from the form's dictionary, plus the main elements that are not
	/// already keys. An element whose Id access throws is treated as gone. A fresh
	/// InterferenceCheckUtilities then reruns the check with the form's run manager, and the form's
	/// tree is rebuilt from the new results or cleared when there are none.
	/// </summary>
	protected virtual void CallbackfRefresh(object sender, EventArgs e)
	{
		if (modifyForm == null || !modifyForm.Visible)
		{
			return;
		}
		try
		{
			if (modifyForm.elementBrowser.bidBrowser.ElementsDictionary == null || modifyForm.elementBrowser.bidBrowser.ElementsDictionary.Count <= 0)
			{
				return;
			}
			List<Element> list = new List<Element>(modifyForm.elementBrowser.bidBrowser.ElementsDictionary.Count);
			foreach (KeyValuePair<Element, List<Element>> item in modifyForm.elementBrowser.bidBrowser.ElementsDictionary)
			{
				if (item.Key == null)
				{
					continue;
				}
				bool isItemExists = true;
				try
				{
					_ = item.Key.Id;
				}
				catch
				{
					isItemExists = false;
				}
				if (isItemExists)
				{
					list.Add(item.Key);
				}
			}
			if (modifyForm.elementBrowser.bidBrowser.mainInterferenceCheckElements != null && modifyForm.elementBrowser.bidBrowser.mainInterferenceCheckElements.Count > 0)
			{
				foreach (KeyValuePair<long, Element> mainInterferenceCheckElement in modifyForm.elementBrowser.bidBrowser.mainInterferenceCheckElements)
				{
					bool isItemExists2 = true;
					try
					{
						// A main element that is already a key was added in the first loop; the
						// flag stops it being added twice.
						if (modifyForm.elementBrowser.bidBrowser.ElementsDictionary.ContainsKey(mainInterferenceCheckElement.Value))
						{
							isItemExists2 = false;
						}
						_ = mainInterferenceCheckElement.Value.Id;
					}
					catch
					{
						isItemExists2 = false;
					}
					if (isItemExists2)
					{
						list.Add(mainInterferenceCheckElement.Value);
					}
				}
			}
			// With no surviving elements the grid is emptied rather than rerun.
			if (list == null || list.Count <= 0)
			{
				modifyForm.elementBrowser.bidBrowser.ElementsDictionary.Clear();
				modifyForm.elementBrowser.RegenerateTreeInterferenceWithTable(false);
				return;
			}
			Dictionary<long, long> dictionary = modifyForm.elementBrowser.bidBrowser.elementSpaceDictionary;
			// Space assignments are refreshed before the rerun, since edits may have moved
			// elements between spaces.
			Modify2CommonCommandsForInterference.UpdateSpaceDependenceOfElemenets(ref dictionary, modifyForm.elementBrowser.uiApp);
			// A separate instance is used, so this form's state and cache are not altered; it
			// starts with its own DefaultRadius and an empty space cache.
			InterferenceCheckUtilities interferenceCheckUtilities = new InterferenceCheckUtilities(modifyForm.elementBrowser.uiApp);
			interferenceCheckUtilities.SetSelectedFamilyInstance = list;
			interferenceCheckUtilities.InterferenceRunManager = modifyForm.elementBrowser.bidBrowser.InterferenceRunManagerTable;
			interferenceCheckUtilities.elementSpaceDictionary = dictionary;
			interferenceCheckUtilities.InvokeInterferenceCheck();
			// Duplicate pairs are removed with the default pair-only rule before the tables are
			// generated.
			interferenceCheckUtilities.EliminateRedundantInterferenceElements();
			if (interferenceCheckUtilities.GetElementIntersectionDictionary != null && interferenceCheckUtilities.GetElementIntersectionDictionary.Count > 0)
			{
				interferenceCheckUtilities.GenerateTables();
				modifyForm.elementBrowser.bidBrowser.elementSpaceDictionary = dictionary;
				modifyForm.elementBrowser.bidBrowser.ElementsDictionary = interferenceCheckUtilities.GetElementIntersectionDictionary;
				modifyForm.elementBrowser.bidBrowser.ElementRelations = interferenceCheckUtilities.ElementRelations;
				modifyForm.elementBrowser.bidBrowser.AdditionalInfo = interferenceCheckUtilities.AditionalInfo;
				modifyForm.elementBrowser.RegenerateTreeInterferenceWithTable(false);
			}
			else
			{
				modifyForm.elementBrowser.bidBrowser.ElementsDictionary.Clear();
				modifyForm.elementBrowser.RegenerateTreeInterferenceWithTable(false);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Collects elements that intersect any solid of a family instance. Candidates are limited to
	/// elements whose bounding boxes touch the bounding box of the instance's space, or its room if
	/// the space has none. The instance and its host are excluded. Results are appended to
	/// intersectingElements, created only on the first hit, so the list stays null when nothing is
	/// found. Any failure ends the search silently.
	/// </summary>
	public void RunInterferenceCheckForSelectedElement(Element element, ref List<Element> intersectingElements)
	{
		HashSet<long> hashSet = new HashSet<long>();
		try
		{
			if (element == null || !(element is FamilyInstance))
			{
				return;
			}
			if (element is FamilyInstance familyInstance)
			{
				Space space = ElementInfoCS.GetSpace(familyInstance, null, false);
				Room room = SpatialElementUtils.GetRoom(familyInstance);
				if (space != null || room != null)
				{
					BoundingBoxXYZ boundingBoxXYZ = null;
					// The space's bounding box is preferred; the room's is used only when there is
					// no space or it has no box.
					if (space != null)
					{
						boundingBoxXYZ = space.get_BoundingBox(null);
					}
					if (boundingBoxXYZ == null && room != null)
					{
						boundingBoxXYZ = room.get_BoundingBox(null);
					}
					if (boundingBoxXYZ != null)
					{
						Outline outline = new Outline(boundingBoxXYZ.Min, boundingBoxXYZ.Max);
						if (outline != null)
						{
							BoundingBoxIntersectsFilter boundingBoxFilter = new BoundingBoxIntersectsFilter(outline);
							if (boundingBoxFilter != null)
							{
								ICollection<ElementId> collection = new FilteredElementCollector(familyInstance.Document).WherePasses(boundingBoxFilter).WhereElementIsNotElementType().WhereElementIsViewIndependent()
									.ToElementIds();
								if (collection != null && collection.Count > 0)
								{
									List<Solid> solids = SolidUtilities.GetSolids(familyInstance, false);
									if (solids != null && solids.Count > 0)
									{
										ElementInfoCS elementInfoCS = null;
										try
										{
											elementInfoCS = ElementInfoCS.GetHostData(familyInstance);
										}
										catch
										{
										}
										foreach (Solid item in solids)
										{
											if (item == null)
											{
												continue;
											}
											// A new collector is made for each solid because
											// filters added to a collector accumulate; reusing one
											// would require a hit on every solid at once.
											FilteredElementCollector filteredElementCollector = new FilteredElementCollector(familyInstance.Document, collection);
											List<ElementId> list = new List<ElementId>();
											if (elementInfoCS != null && elementInfoCS.HostElement != null && elementInfoCS.HostElement.Id != null)
											{
												list.Add(elementInfoCS.HostElement.Id);
											}
											list.Add(familyInstance.Id);
											// Host and instance are excluded, so an element never
											// clashes with itself or with what it is hosted on.
											filteredElementCollector.Excluding(list);
											ElementIntersectsSolidFilter solidFilter = new ElementIntersectsSolidFilter(item);
											IList<Element> foundElements = filteredElementCollector.WherePasses(solidFilter).ToElements();
											if (foundElements == null || foundElements.Count <= 0)
											{
												continue;
											}
											if (intersectingElements == null)
											{
												intersectingElements = new List<Element>();
											}
											foreach (Element foundElement in foundElements)
											{
												try
												{
													// The id set removes duplicates across solids, so an
													// element hit by several solids is listed once.
													if (foundElement != null && foundElement.Id != null && !hashSet.Contains(foundElement.Id.IntOrLong()))
													{
														intersectingElements.Add(foundElement);
														hashSet.Add(foundElement.Id.IntOrLong());
													}
												}
												catch
												{
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Checks a point-located family instance against a vertical cylinder instead of its own
	/// geometry. Candidates are chosen the same way as in RunInterferenceCheckForSelectedElement.
	/// The cylinder is centred on the location point and sized from the element's bounding box,
	/// with defaultRadius as a lower limit on the radius. Results are deduplicated and appended as
	/// in that method, and the instance and its host are excluded.
	/// </summary>
	public void RunInterferenceCheckForSelectedSprinkler(Element element, ref List<Element> intersectingElements, double defaultRadius)
	{
		HashSet<long> hashSet = new HashSet<long>();
		try
		{
			if (element == null || !(element is FamilyInstance) || element.Location == null || !(element.Location is LocationPoint))
			{
				return;
			}
			BoundingBoxXYZ boundingBoxXYZ = element.get_BoundingBox(null);
			if (boundingBoxXYZ == null)
			{
				return;
			}
			if (element is FamilyInstance familyInstance)
			{
				Transform transform = familyInstance.GetTransform();
				// The instance's Z basis is required because it gives the extrusion direction.
				if (transform == null || transform.BasisZ == null)
				{
					return;
				}
				Space space = ElementInfoCS.GetSpace(familyInstance, null, false);
				Room room = SpatialElementUtils.GetRoom(familyInstance);
				if (space != null || room != null)
				{
					BoundingBoxXYZ boundingBoxXYZ2 = null;
					if (space != null)
					{
						boundingBoxXYZ2 = space.get_BoundingBox(null);
					}
					if (boundingBoxXYZ2 == null && room != null)
					{
						boundingBoxXYZ2 = room.get_BoundingBox(null);
					}
					if (boundingBoxXYZ2 != null)
					{
						Outline outline = new Outline(boundingBoxXYZ2.Min, boundingBoxXYZ2.Max);
						if (outline != null)
						{
							BoundingBoxIntersectsFilter boundingBoxFilter = new BoundingBoxIntersectsFilter(outline);
							if (boundingBoxFilter != null)
							{
								ICollection<ElementId> collection = new FilteredElementCollector(familyInstance.Document).WherePasses(boundingBoxFilter).WhereElementIsNotElementType().WhereElementIsViewIndependent()
									.ToElementIds();
								if (collection != null && collection.Count > 0)
								{
									XYZ point = (element.Location as LocationPoint).Point;
									XYZ min = boundingBoxXYZ.Min;
									XYZ max = boundingBoxXYZ.Max;
									// Radius is half the horizontal diagonal of the element's box:
									// min (0,0,0) and max (3,4,1) give diagonal 5 and radius 2.5,
									// which stays 2.5 when defaultRadius is 2.0.
									double radius = new XYZ(max.X, max.Y, min.Z).DistanceTo(min);
									radius /= 2.0;
									if (radius < defaultRadius)
									{
										radius = defaultRadius;
									}
									// Height is the vertical extent of the element's box, which is
									// 1 in the example above.
									double height = new XYZ(min.X, min.Y, max.Z).DistanceTo(min);
									CurveLoop curveLoop = new CurveLoop();
									_ = familyInstance.Document.Application;
									// Two half arcs in the XY plane, from 0 to π and from π to 2π,
									// form the closed circle that a CurveLoop needs; one full arc
									// cannot be extruded as a loop.
									Arc arc = CurveUtils.NewArc(point, radius, 0.0, Math.PI, XYZ.BasisX, XYZ.BasisY);
									Arc arc2 = CurveUtils.NewArc(point, radius, Math.PI, 2.0 * Math.PI, XYZ.BasisX, XYZ.BasisY);
									curveLoop.Append(arc);
									curveLoop.Append(arc2);
									// The circle is extruded from the location point along the
									// instance's Z basis.
									Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { curveLoop }, transform.BasisZ, height);
									FilteredElementCollector filteredElementCollector = new FilteredElementCollector(familyInstance.Document, collection);
									List<ElementId> list = new List<ElementId>();
									try
									{
										ElementInfoCS hostData = ElementInfoCS.GetHostData(familyInstance);
										if (hostData != null && hostData.HostElement != null && hostData.HostElement.Id != null)
										{
											list.Add(hostData.HostElement.Id);
										}
									}
									catch
									{
									}
									list.Add(familyInstance.Id);
									filteredElementCollector.Excluding(list);
									ElementIntersectsSolidFilter solidFilter = new ElementIntersectsSolidFilter(solid);
									IList<Element> foundElements = filteredElementCollector.WherePasses(solidFilter).ToElements();
									if (foundElements != null && foundElements.Count > 0)
									{
										if (intersectingElements == null)
										{
											intersectingElements = new List<Element>();
										}
										foreach (Element item in foundElements)
										{
											try
											{
												if (item != null && item.Id != null && item.Id.IntOrLong() != element.Id.IntOrLong() && !hashSet.Contains(item.Id.IntOrLong()))
												{
													intersectingElements.Add(item);
													hashSet.Add(item.Id.IntOrLong());
												}
											}
											catch
											{
											}
										}
									}
									// The collector, filter and solid are disposed only on the
									// normal path; when an exception occurs, that is left to the
									// finalizers.
									filteredElementCollector.Dispose();
									solidFilter.Dispose();
									solid.Dispose();
								}
							}
						}
					}
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Adds each selected element that passes the filter and has a room or space to
	/// _selectedFamilyInstances; with a null filter it adds nothing.
	/// </summary>
	private void ExtractSelectedElementsWhichHasRoomSpace(ISelectionFilter filter)
	{
		if (filter == null)
		{
			return;
		}
		foreach (Element item in SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument))
		{
			if (filter.AllowElement(item))
			{
				Space space = ElementInfoCS.GetSpace(item, null, false);
				Room room = SpatialElementUtils.GetRoom(item);
				if (space != null || room != null)
				{
					_selectedFamilyInstances.Add(item);
				}
			}
		}
	}

	/// <summary>
	/// Builds the list by space: it groups the selection by spatial element, then lets the fill
	/// manager choose elements from those spatial elements. The two steps must run in this order,
	/// since the second reads the groups that the first builds.
	/// </summary>
	private void ExtractSelectedElementsInRoomSpace(ISelectionFilter filter)
	{
		Dictionary<long, List<Element>> spatialElementSelectedElementsList = null;
		Dictionary<long, SpatialElement> spatialElementsDictionary = null;
		FillInitialInformationOfSpacesAndNumberOfElementsInEachSpace(ref spatialElementSelectedElementsList, ref spatialElementsDictionary, filter);
		FillSelectedElemensListBySeletionInSpace(spatialElementSelectedElementsList, spatialElementsDictionary);
	}

	private void FillSelectedElemensListBySeletionInSpace(Dictionary<long, List<Element>> spatialElementSelectedElementsList, Dictionary<long, SpatialElement> spatialElementsDictionary)
	{
		if (spatialElementSelectedElementsList == null || spatialElementSelectedElementsList.Count <= 0)
		{
			return;
		}
		// When selected categories are not forced, categories already supplied in
		// spatialElementCategories are kept, and the list is derived only when it is empty.
		if (ForSearchInSpatialElementUseSelectedElementsCategories)
		{
			FillSpatialElementCategoriesList(spatialElementSelectedElementsList);
		}
		else
		{
			if (spatialElementCategories == null || (spatialElementCategories != null && spatialElementCategories.Count == 0))
			{
				FillSpatialElementCategoriesList(spatialElementSelectedElementsList);
			}
		}
		// The fill manager writes through ref into both the element list and
		// elementSpaceDictionary.
		fillManager.FillSpatialElementCategoriesList(spatialCategoryElements, spatialElementsDictionary, ref _selectedFamilyInstances, ref elementSpaceDictionary, _uiApp.ActiveUIDocument.Document);
	}

	/// <summary>
	/// Groups filtered selected elements by the id of the spatial element they belong to and
	/// records each spatial element once. Both dictionaries stay null when no element passes the
	/// filter, and elements with no spatial element are skipped.
	/// </summary>
	private void FillInitialInformationOfSpacesAndNumberOfElementsInEachSpace(ref Dictionary<long, List<Element>> spatialElementSelectedElementsList, ref Dictionary<long, SpatialElement> spatialElementsDictionary, ISelectionFilter filter)
	{
		foreach (Element item in SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument))
		{
			if (filter == null || !filter.AllowElement(item))
			{
				continue;
			}
			if (spatialElementSelectedElementsList == null)
			{
				spatialElementSelectedElementsList = new Dictionary<long, List<Element>>();
				spatialElementsDictionary = new Dictionary<long, SpatialElement>();
			}
			SpatialElement spatialElement = ElementInfoCS.GetSpatialElement(item, false);
			if (spatialElement != null)
			{
				if (spatialElementSelectedElementsList.ContainsKey(spatialElement.Id.IntOrLong()))
				{
					spatialElementSelectedElementsList[spatialElement.Id.IntOrLong()].Add(item);
					continue;
				}
				spatialElementSelectedElementsList.Add(spatialElement.Id.IntOrLong(), new List<Element>() { item });
				spatialElementsDictionary.Add(spatialElement.Id.IntOrLong(), spatialElement);
			}
		}
	}

	/// <summary>
	/// Records the distinct category ids of the grouped elements and indexes those elements by
	/// spatial element and category. Both collections are created on first use and appended to
	/// rather than reset, so repeated calls add to earlier contents.
	/// </summary>
	private void FillSpatialElementCategoriesList(Dictionary<long, List<Element>> spatialElementSelectedElementsList)
	{
		foreach (KeyValuePair<long, List<Element>> item in spatialElementSelectedElementsList)
		{
			if (item.Value == null || item.Value.Count <= 0)
			{
				continue;
			}
			foreach (Element selectedElement in item.Value)
			{
				if (selectedElement == null || selectedElement.Category == null || selectedElement.Category.Id == null)
				{
					continue;
				}
				if (spatialElementCategories == null)
				{
					spatialElementCategories = new List<long>();
					spatialCategoryElements = new Dictionary<long, Dictionary<long, List<Element>>>();
				}
				// The spatial element is looked up again for each element rather than taken from
				// the group key.
				SpatialElement spatialElement = ElementInfoCS.GetSpatialElement(selectedElement, false);
				if (spatialElement == null)
				{
					continue;
				}
				if (!spatialElementCategories.Contains(selectedElement.Category.Id.IntOrLong()))
				{
					spatialElementCategories.Add(selectedElement.Category.Id.IntOrLong());
				}
				try
				{
					if (!spatialCategoryElements.ContainsKey(spatialElement.Id.IntOrLong()))
					{
						spatialCategoryElements.Add(spatialElement.Id.IntOrLong(), new Dictionary<long, List<Element>>());
					}
					if (!spatialCategoryElements[spatialElement.Id.IntOrLong()].ContainsKey(selectedElement.Category.Id.IntOrLong()))
					{
						spatialCategoryElements[spatialElement.Id.IntOrLong()].Add(selectedElement.Category.Id.IntOrLong(), new List<Element>());
					}
					spatialCategoryElements[spatialElement.Id.IntOrLong()][selectedElement.Category.Id.IntOrLong()].Add(selectedElement);
				}
				catch
				{
				}
			}
		}
	}

	/// <summary>
	/// Builds the two tables handed to the form. ElementRelations has one row per checked element
	/// and clashing element pair, both given by UniqueId. AditionalInfo has one row per
	/// elementSpaceDictionary entry whose element still resolves in the document, pairing its
	/// UniqueId with its spatial element id. Nothing is built when there are no results.
	/// </summary>
	public void GenerateTables()
	{
		if (_elementIntersectionDictionary == null || _elementIntersectionDictionary.Count <= 0)
		{
			return;
		}
		ElementRelations = new DataTable();
		try
		{
			ElementRelations.Columns.Add("ElementID");
			ElementRelations.Columns.Add("JoinsToElementID");
			foreach (KeyValuePair<Element, List<Element>> item in _elementIntersectionDictionary)
			{
				if (item.Key != null && item.Value != null && item.Value.Count > 0)
				{
					foreach (Element intersectingElement in item.Value)
					{
						// Rows are added per pair, so an element with three clashes yields three
						// rows under the same ElementID.
						ElementRelations.Rows.Add(item.Key.UniqueId, intersectingElement.UniqueId);
					}
				}
			}
		}
		catch
		{
		}
		AditionalInfo = new DataTable();
		AditionalInfo.Columns.Add("UNIQUE_ID", typeof(string));
		AditionalInfo.Columns.Add("SpatialElementId", typeof(int));
		// elementSpaceDictionary must be set here as well, since it is read without a null check.
		foreach (KeyValuePair<long, long> elementSpace in elementSpaceDictionary)
		{
			Element element = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elementSpace.Key);
			if (element != null)
			{
				AditionalInfo.Rows.Add(element.UniqueId, elementSpace.Value);
			}
		}
	}
}
