/*
 * Wires element-browser menu items to commands that fill a parameter of the selected elements with
 * calculated elevations, coordinates or framing location marks, and to dialogs that replace
 * windows, doors or curtain wall items. Each click handler passes its work to
 * TaskExecutor.ExecuteTaskModalOrModless, and the task method forwards a code or enum value to one
 * shared worker. Each worker follows the same order: read the parameter name, category and
 * elements from the browser grid, start a modeless transaction, widen the element list if needed,
 * write the values, refresh the browser, and commit in a finally block. The file also holds
 * visibility checks for the replace menus and a filter that syncs the browser selection with the
 * Revit selection. Two small IWin32Window classes wrap a native window handle.
 */
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.Revit.Extentions.Utilities;
using static LanmeNo.Utilities.CollectionUtils;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementExtentions;
using System.Diagnostics;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
    {
        /// <summary>
        /// Shows or hides the seven coordinate menu items together. Each field is null-checked, so
        /// an item not created in the current menu is skipped instead of throwing.
        /// </summary>
        private void SetRecalculateSharedCoordinatesMenu(bool visible)
        {
            if (menuItemCalculateCoordinates != null)
            {
                menuItemCalculateCoordinates.Visible = visible;
            }

            if (menuItemCalculateCoordinatesSharedByStartPoint != null)
            {
                menuItemCalculateCoordinatesSharedByStartPoint.Visible = visible;
            }

            if (menuItemCalculateCoordinatesSharedByMiddlePoint != null)
            {
                menuItemCalculateCoordinatesSharedByMiddlePoint.Visible = visible;
            }

            if (menuItemCalculateCoordinatesSharedByEndPoint != null)
            {
                menuItemCalculateCoordinatesSharedByEndPoint.Visible = visible;
            }

            if (menuItemCalculateCoordinatesProjectByStartPoint != null)
            {
                menuItemCalculateCoordinatesProjectByStartPoint.Visible = visible;
            }

            if (menuItemCalculateCoordinatesProjectByMiddlePoint != null)
            {
                menuItemCalculateCoordinatesProjectByMiddlePoint.Visible = visible;
            }

            if (menuItemCalculateCoordinatesProjectByEndPoint != null)
            {
                menuItemCalculateCoordinatesProjectByEndPoint.Visible = visible;
            }
        }

        /// <summary>
        /// Shows or hides the five elevation items listed here in one call, skipping any item whose
        /// field is null.
        /// </summary>
        private void SetCalculateElevationsMenu(bool visible)
        {
            if (menuItemCalculateElevations != null)
            {
                menuItemCalculateElevations.Visible = visible;
            }

            if (menuItemCalculateElevationsProjectTop != null)
            {
                menuItemCalculateElevationsProjectTop.Visible = visible;
            }

            if (menuItemCalculateElevationsProjectBottom != null)
            {
                menuItemCalculateElevationsProjectBottom.Visible = visible;
            }

            if (menuItemCalculateElevationsSharedTop != null)
            {
                menuItemCalculateElevationsSharedTop.Visible = visible;
            }

            if (menuItemCalculateElevationsSharedBottom != null)
            {
                menuItemCalculateElevationsSharedBottom.Visible = visible;
            }
        }

        /// <summary>
        /// The click handler does no work itself. It wraps the matching ClickTask method in a
        /// lambda for TaskExecutor.ExecuteTaskModalOrModless, and every other click handler in this
        /// file uses the same pattern.
        /// </summary>
        private void menuItemCalculateElevationsProjectTop_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsProjectTop_ClickTask(sender, e);
            });
        }

        /// <summary>
        /// Each elevation task method passes one short code: PT, PB, LT, LB, T or B. Only
        /// CalculateElevations.CalculateElevationss interprets the code; RecalculateElevations just
        /// passes it along.
        /// </summary>
        private void menuItemCalculateElevationsProjectTop_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("PT");

        }

        private void menuItemCalculateElevationsProjectBottom_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsProjectBottom_ClickTask(sender, e);
            });
        }

        private void menuItemCalculateElevationsProjectBottom_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("PB");

        }

        private void menuItemCalculateElevationsLevelTop_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsLevelTop_ClickTask(sender, e);
            });
        }

        private void menuItemCalculateElevationsLevelTop_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("LT");

        }

        private void menuItemCalculateElevationsLevelBottom_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsLevelBottom_ClickTask(sender, e);
            });
        }

        private void menuItemCalculateElevationsLevelBottom_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("LB");

        }

        private void menuItemCalculateElevationsSharedTop_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsSharedTop_ClickTask(sender, e);
            });
        }

        private void menuItemCalculateElevationsSharedTop_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("T");

        }

        private void menuItemCalculateElevationsSharedBottom_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsSharedBottom_ClickTask(sender, e);
            });
        }

        private void menuItemCalculateElevationsSharedBottom_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("B");

        }

        /// <summary>
        /// Reads the parameter name and elements from the browser grid, asking for a Length-typed
        /// parameter. It then writes elevations computed for the given code and refreshes the
        /// browser column. If the grid helper returns false, it returns without starting a
        /// transaction.
        /// </summary>
        public virtual void RecalculateElevations(string code)
        {
            string markName = null;
            List<Element> selectedElements = null;
            DataGridView dataGridViewSelected = _elementBrowser.bidBrowser.DataGridView;

            bool isAllCategories = false;

            Category selectedElementsCagetory = null;

            if (
                CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(
                    out isAllCategories,
                    ref selectedElementsCagetory,
                    ref markName,
                    ref selectedElements,
                    ref dataGridViewSelected,
                    _uiApp.ActiveUIDocument.Document,
                    SpecTypeId.Length,
                    true,
                    false
                    )
                )
            {

                // The transaction is started inside the try, so the finally commits it on success,
                // on an exception and on the early return below.
                try
                {

                    StartTransactionForModeless(Localization.GetString("menuItemCalculateElevations"));

                    // When the grid covers all categories, the name read from the grid is replaced
                    // by the one InstaceTextParametersGetter.GetParameter returns for the
                    // category, asked with an empty string and SpecTypeId.Length.
                    if (isAllCategories)
                    {
                        markName = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, selectedElementsCagetory, "", SpecTypeId.Length); 
                    }

                    // A null or blank name ends the command here. The finally still runs
                    // CommitModelessTransaction(false), so the transaction started above is
                    // closed.
                    if (string.IsNullOrWhiteSpace(markName))
                    {
                        return;
                    }

                    // The element list is widened in two steps, in this order. An empty list
                    // becomes the browser's selected elements of the category. A list of exactly
                    // one, including one produced by the first step, becomes every element of that
                    // category. Example: a grid selection of 1 element processes the whole
                    // category, while a selection of 3 processes only those 3. Both steps use
                    // selectedElementsCagetory.Id, so a null category throws here, and the catch
                    // below shows that as a message.
                    if (selectedElements.Count == 0)
                    {
                        selectedElements = _elementBrowser.GetSelectedElementsCategory(selectedElementsCagetory.Id.IntOrLong());
                    }

                    if (selectedElements.Count == 1)
                    {
                        selectedElements = _elementBrowser.GetAllElementsAsElementsForCategory(selectedElementsCagetory.Id.IntOrLong());
                    }

                  

                    // CalculateElevationss receives the code, the element list, the target
                    // parameter name and the application, plus the fixed flag and null arguments
                    // shown. It writes the values inside the open transaction.
                    CalculateElevations.CalculateElevationss(code, selectedElements, markName, _uiApp, true, null, false, false, null);


                    // The refresh order matters for the grid. First the parameter is added to the
                    // browser's full parameter list if it is missing. Next it is added to the
                    // selected parameters. Then RefreshDataLIGHT reloads data for that one
                    // parameter.
                    _elementBrowser.AddToAllParametersIfNeeded(markName, selectedElements);

                    _elementBrowser.AddToSelectedParameters(markName);

                    _elementBrowser.RefreshDataLIGHT(markName, null, true, true);
                }
                catch (Exception ex)
                {
                    // Any exception is shown in an error box titled with the localized menu
                    // caption. It does not propagate, and the finally below still commits.
                    MessageBox.Show(ex.Message, Localization.GetString("menuItemCalculateElevations"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    CommitModelessTransaction(false);
                }

            }
        }

        /// <summary>
        /// The six coordinate handlers differ only in the CurveCalculationtype value passed to
        /// CalculateCoordinates: shared or project, each with a start, middle or end point.
        /// </summary>
        private void menuItemCalculateCoordinatesSharedByStartPoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateCoordinatesSharedByStartPoint_ClickTask(sender, e);
            });
        }

        private void menuItemCalculateCoordinatesSharedByStartPoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.SharedStartPoint);
        }

        private void menuItemCalculateCoordinatesSharedByMiddlePoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateCoordinatesSharedByMiddlePoint_ClickTask(sender, e);
            });
        }

        private void menuItemCalculateCoordinatesSharedByMiddlePoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.SharedMiddlePoint);
        }

        private void menuItemCalculateCoordinatesSharedByEndPoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateCoordinatesSharedByEndPoint_ClickTask(sender, e);
            });
        }

        private void menuItemCalculateCoordinatesSharedByEndPoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.SharedEndPoint);
        }

        private void menuItemCalculateCoordinatesProjectByStartPoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateCoordinatesProjectByStartPoint_ClickTask(sender, e);
            });
        }

        private void menuItemCalculateCoordinatesProjectByStartPoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.ProjectStartPoint);
        }

        private void menuItemCalculateCoordinatesProjectByMiddlePoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateCoordinatesProjectByMiddlePoint_ClickTask(sender, e);
            });
        }

        private void menuItemCalculateCoordinatesProjectByMiddlePoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.ProjectMiddlePoint);
        }

        private void menuItemCalculateCoordinatesProjectByEndPoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateCoordinatesProjectByEndPoint_ClickTask(sender, e);
            });
        }

        private void menuItemCalculateCoordinatesProjectByEndPoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.ProjectEndPoint);
        }

        /// <summary>
        /// The three framing handlers differ only in the StructuralFramingGrids.LocationMarkType
        /// passed to SetFramingLocationMarkClick: start, plain or end.
        /// </summary>
        private void menuItemSetFramingLocationMarkStart_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemSetFramingLocationMarkStart_ClickTask(sender, e);
            });
        }

        private void menuItemSetFramingLocationMarkStart_ClickTask(object sender, EventArgs e)
        {
            SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType.StartLocationMark);
        }

        private void menuItemSetFramingLocationMark_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemSetFramingLocationMark_ClickTask(sender, e);
            });
        }

        private void menuItemSetFramingLocationMark_ClickTask(object sender, EventArgs e)
        {
            SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType.LocationMark);

        }

        private void menuItemSetFramingLocationMarkEnd_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemSetFramingLocationMarkEnd_ClickTask(sender, e);
            });
        }

        private void menuItemSetFramingLocationMarkEnd_ClickTask(object sender, EventArgs e)
        {
            SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType.EndLocationMark);
        }

        /// <summary>
        /// Follows the same steps as RecalculateElevations. The difference is that it calls the
        /// grid helper with StorageType.String and no trailing flags. It also asks for a text
        /// parameter in the all-categories case, and it hands the writing to
        /// StructuralFramingGrids.
        /// </summary>
        private void SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType locationMarkType)
        {
            string markName = null;
            List<Element> selectedElements = null;
            DataGridView dataGridViewSelected = _elementBrowser.bidBrowser.DataGridView;
            bool isAllCategories = false;

            Category selectedElementsCagetory = null;


            if (
                CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(
                    out isAllCategories,
                    ref selectedElementsCagetory,
                    ref markName,
                    ref selectedElements,
                    ref dataGridViewSelected,
                    _uiApp.ActiveUIDocument.Document,
                    StorageType.String
                    )
                )
            {

                try
                {

                    // Started inside the try for the same reason as in RecalculateElevations: the
                    // finally closes the transaction on every path, including the blank-name
                    // return.
                    StartTransactionForModeless(Localization.GetString("menuItemSetFramingLocationMark"));

                    if (isAllCategories)
                    {
                        markName = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, selectedElementsCagetory, "", SpecTypeId.String.Text);
                    }

                    if (string.IsNullOrWhiteSpace(markName))
                    {
                        return;
                    }

                    // Widens the list the same way as for elevations. An empty list becomes the
                    // browser's selected elements of the category, and then a single element
                    // becomes the whole category.
                    if (selectedElements.Count == 0)
                    {
                        selectedElements = _elementBrowser.GetSelectedElementsCategory(selectedElementsCagetory.Id.IntOrLong());
                    }
                    if (selectedElements.Count == 1)
                    {
                        selectedElements = _elementBrowser.GetAllElementsAsElementsForCategory(selectedElementsCagetory.Id.IntOrLong());
                    }

                    // Set
                    var structuralFramingGrids = new StructuralFramingGrids(_uiApp);
                    // The full list and the parameter name go to SetLocationMarks with the mark
                    // type and false. Which elements actually receive a value is decided there.
                    structuralFramingGrids.SetLocationMarks(selectedElements, markName, locationMarkType, false);

                    // Refresh

                    _elementBrowser.AddToAllParametersIfNeeded(markName, selectedElements);

                    _elementBrowser.AddToSelectedParameters(markName);

                    _elementBrowser.RefreshDataLIGHT(markName, null, true, true);

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Localization.GetString("menuItemSetFramingLocationMark"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    CommitModelessTransaction(false);
                }

            }
        }

        /// <summary>
        /// Fills a text parameter with a coordinate string for the chosen curve point. Unlike the
        /// other two workers, it loops over the elements itself and sets each parameter directly.
        /// </summary>
        private void CalculateCoordinates(CurveCalculationtype pointType)
        {
            string markName = null;
            List<Element> selectedElements = null;
            DataGridView dataGridViewSelected = _elementBrowser.bidBrowser.DataGridView;
            bool isAllCategories = false;

            Category selectedElementsCagetory = null;

            if (
                CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(
                    out isAllCategories,
                    ref selectedElementsCagetory,
                    ref markName,
                    ref selectedElements,
                    ref dataGridViewSelected,
                    _uiApp.ActiveUIDocument.Document,
                    StorageType.String
                    )
                )
            {

                try
                {

                    // Opened inside the try, so the finally commits it whether the loop finishes,
                    // throws or returns early on a blank name.
                    StartTransactionForModeless(Localization.GetString("menuItemCalculateCoordinates"));

                    if (isAllCategories)
                    {
                        markName = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, selectedElementsCagetory, "", SpecTypeId.String.Text);
                    }

                    if (string.IsNullOrWhiteSpace(markName))
                    {
                        return;
                    }

                    // Widens the list with the same two steps as the other workers: empty becomes
                    // the selection of the category, and one element becomes the whole category.
                    if (selectedElements.Count == 0)
                    {
                        selectedElements = _elementBrowser.GetSelectedElementsCategory(selectedElementsCagetory.Id.IntOrLong());
                    }
                    if (selectedElements.Count == 1)
                    {
                        selectedElements = _elementBrowser.GetAllElementsAsElementsForCategory(selectedElementsCagetory.Id.IntOrLong());
                    }


                    // One CalculateCoordinates instance is created per command and reused for
                    // every element in the loop.
                    var calculateCoordinates = new CalculateCoordinates(_uiApp, true);

                    foreach (Element element in selectedElements)
                    {
                        // The parameter is looked up on each element by name. Elements without it
                        // are skipped silently. So are elements where a parameter of that name is
                        // not of Text data type, so they keep their old value.
                        var param = ParameterUtilsAc.GetParameter(element, markName);

                        if (param != null)
                        {
                            if (param.Definition.GetDataType() == SpecTypeId.String.Text)
                            {

                                // CalculateCoordinatess returns the finished string for the
                                // element and point type, and that string is written unchanged
                                // with Parameter.Set.
                                string markValue = calculateCoordinates.CalculateCoordinatess(element, pointType);

                                param.Set(markValue);
                            }
                        }


                    }


                    // refresh
                    {
                        // Before the refresh, CreateSharedParametersNew is called with an empty
                        // definition dictionary, the tools4RevitSharedFile path from
                        // InstaceTextParametersGetter, an empty string and the flags shown.
                        var sharedParameters = new Dictionary<string, LanmeNo.Revit.Extentions.Utilities.SharedParameters.Definition>();

                        SharedParameters.CreateSharedParametersNew(_uiApp.ActiveUIDocument.Document,
                            InstaceTextParametersGetter.tools4RevitSharedFile, "", sharedParameters, false, true, false);

                        // The same three-step browser refresh as in the other workers: add the
                        // parameter to the full list if needed, mark it selected, then reload only
                        // that column.
                        _elementBrowser.AddToAllParametersIfNeeded(markName, selectedElements);

                        _elementBrowser.AddToSelectedParameters(markName);

                        _elementBrowser.RefreshDataLIGHT(markName, null, true, true);
                    }



                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Localization.GetString("menuItemCalculateCoordinates"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    CommitModelessTransaction(false);
                }

            }
        }



        /// <summary>
        /// Opens the replace dialog for windows through the same TaskExecutor wrapper as the other
        /// menu commands.
        /// </summary>
        private void ReplaceWindowClick(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                ReplaceWindowClickTask(sender, e);
            });
        }

        /// <summary>
        /// Builds and shows a category browser dialog for the Windows category. The dialog is
        /// configured one way when every selected element is a skylight and another way otherwise.
        /// </summary>
        private void ReplaceWindowClickTask(object sender, EventArgs e)
        {
            // The ids come from the browser's own selection, not from the Revit selection.
            List<long> selectedElementIds = GeneralUtils.GetElementIds(_elementBrowser.GetSelectedElements());

            ElementId categoryId = ElementIdWrapper.Create((long)BuiltInCategory.OST_Windows);

            // A blank WinForms Form is created and passed to both the controller and the browser
            // form. It is disposed together with the dialog after ShowDialog returns.
            var form = new System.Windows.Forms.Form();
            CategoryBrowserForm browserForm = new CategoryBrowserForm(null);

            // Skylight branch: OK is bound to replaceWithSkylightCall. The family list is then
            // limited to families that have FAMILY_ROOF_BASED_OPENING, read as an integer, with
            // the value 4 passed below. Callbacks are registered before browserForm.Initialize,
            // and the controller is initialized before the form.
            if (SelectionUtils.isAllSelectedSkylights(selectedElementIds, _elementBrowser.uiApp) == true)
            {
                CategoryBrowserController browserController = new CategoryBrowserController();
                browserController.Initialize(_elementBrowser.uiApp, categoryId, selectedElementIds, form);
                browserForm.buttonOkCallBack(browserController.replaceWithSkylightCall);
                browserForm.cbKeepOldDimensionsCallBack(browserController.cbKeepOldDimensionsCheckedChanged);

                browserForm.Initialize(_elementBrowser.uiApp, categoryId, selectedElementIds, form, browserController);
                int windowsToSkylightsFlag = 4;
                browserForm.IncludeOnlyCategoryFamilyHavingBuiltinParameter
                (categoryId, BuiltInParameter.FAMILY_ROOF_BASED_OPENING, StorageType.Integer, windowsToSkylightsFlag); 
            }
            else
            {
                // Window branch: OK is bound to replaceWithWindowCall, and the type-name
                // configuration button is shown. The same parameter and value are used to exclude
                // families instead of including them, so the two branches offer complementary
                // family lists.
                CategoryBrowserController browserController = new CategoryBrowserController();
                browserController.Initialize(_elementBrowser.uiApp, categoryId, selectedElementIds, form);
                browserForm.buttonOkCallBack(browserController.replaceWithWindowCall);
                browserForm.cbKeepOldDimensionsCallBack(browserController.cbKeepOldDimensionsCheckedChanged);

                browserForm.Initialize(_elementBrowser.uiApp, categoryId, selectedElementIds, form, browserController);
                browserForm.buttonTypeNameConfigurationVisible(true);
                int winToWindowFlag = 4;
                browserForm.ExcludeCategoryFamilyHavingBuiltinParameter
                (categoryId, BuiltInParameter.FAMILY_ROOF_BASED_OPENING, StorageType.Integer, winToWindowFlag);
            }

            // ShowDialog blocks until the user closes the dialog. Only then are the browser form
            // and the blank owner form disposed.
            browserForm.SetFormCaption(Localization.GetString("menuItemReplaceWindow"));
            browserForm.ShowDialog();
            browserForm.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// Decides whether the Replace Window command should be offered. First, any non-null
        /// element from a document other than the active UI document returns false. Example: three
        /// windows in the active document, none of them skylights, gives true. A mix of skylights
        /// and ordinary windows gives false. A window with a door gives false.
        /// </summary>
        public bool SetReplaceWindowVisible(List<Autodesk.Revit.DB.Element> selectedElements, UIApplication uiApp)
        {

            int numWindow = 0;
            int numSelectedElements = selectedElements.Count;
            foreach (Autodesk.Revit.DB.Element selectedElement in selectedElements)
            {
                if (selectedElement != null && (DocumentUtils.IsActiveUIDocument(uiApp, selectedElement.Document) == false))
                    return false;
            }

            // The main path applies only to a non-empty list where every element is non-null and
            // in the Windows category. Within that path, a mix of at least one skylight and one
            // ordinary window hides the command, and anything else shows it.
            if (selectedElements.Count > 0 && selectedElements.All(x => x != null && x.Category != null && x.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows))
            {
                List<long> selectedElementIds = GeneralUtils.GetElementIds(selectedElements);
                if (SelectionUtils.isAtLeastOneSkylightAndOneWindow(selectedElementIds, _uiApp) == true)
                {
                    return false;
                }

                SelectionUtils.isAllSelectedSkylights(selectedElementIds, _uiApp);
                return true;
            }
            // Reached only when the list is empty or holds an element that is not a non-null
            // window. An element with no category returns false at once. The final count
            // comparison requires every element to be a window and at least one to exist, so an
            // empty list returns false.
            foreach (Autodesk.Revit.DB.Element selectedElement in selectedElements)
            {

                if (selectedElement.Category == null)
                {
                    return false;
                }
                if ((selectedElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows))
                {
                    numWindow++;
                }
            }
            if ((numWindow == numSelectedElements) && (numWindow != 0))
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// Returns true only when the list is non-empty, every element belongs to the active UI
        /// document and every element is in the Doors category. Example: two doors gives true, a
        /// door and a wall gives false, and an empty list gives false because numDoor stays 0.
        /// </summary>
        public bool SetReplaceDoorVisible(List<Autodesk.Revit.DB.Element> selectedElements, UIApplication uiApp)
        {

            int numSelectedElements = selectedElements.Count;
            int numDoor = 0;
            foreach (Autodesk.Revit.DB.Element selectedElement in selectedElements)
            {
                if (DocumentUtils.IsActiveUIDocument(uiApp, selectedElement.Document) == false)
                    return false;
                if (selectedElement.Category == null)
                {
                    return false;
                }
                if ((selectedElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors))
                {
                    numDoor++;
                }
            }
            if ((numDoor == numSelectedElements) && (numDoor != 0))
            {
                return true;
            }
            return false;
        }

        private void ReplaceDoorClick(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                ReplaceDoorClickTask(sender, e);
            });
        }

        /// <summary>
        /// Opens the same category browser for doors and binds OK to replaceWithDoorCall. It also
        /// shows the keep-old-dimensions check box and the type-name configuration button.
        /// </summary>
        private void ReplaceDoorClickTask(object sender, EventArgs e)
        {

            var selectedElements = _elementBrowser.GetSelectedElements();

            // Elements without a Location are dropped before the ids are collected. This list is
            // the browser's own selection, so removing items here affects whatever
            // GetSelectedElements returned.
            selectedElements.RemoveAll(x => x.Location == null);

            List<long> selectedElementIds = GeneralUtils.GetElementIds(selectedElements);

            ElementId categoryId = ElementIdWrapper.Create((long)BuiltInCategory.OST_Doors);

            var form = new System.Windows.Forms.Form();

            CategoryBrowserForm browserForm = new CategoryBrowserForm(null);
            CategoryBrowserController browserController = new CategoryBrowserController();
            browserController.Initialize(_uiApp, categoryId, selectedElementIds, form);
            browserForm.buttonOkCallBack(browserController.replaceWithDoorCall);
            browserForm.cbKeepOldDimensionsCallBack(browserController.cbKeepOldDimensionsCheckedChanged);

            browserForm.Initialize(_uiApp, categoryId, selectedElementIds, form, browserController);
            browserForm.ShowKeepOldDimensionsCheckBox(true);
            browserForm.buttonTypeNameConfigurationVisible(true);
            browserForm.SetFormCaption(Localization.GetString("menuItemReplaceDoor"));
            browserForm.ShowDialog();
            browserForm.Dispose();
            form.Dispose();

        }

        private void ReplaceCurtainWallClick(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                ReplaceCurtainWallClickTask(sender, e);
            });
        }

        /// <summary>
        /// Sets up the dialog for the Windows category like the window branch above. It binds OK to
        /// replaceCurtainWallWithWindowCall, excludes the families matched by
        /// FAMILY_ROOF_BASED_OPENING with the value 4, and shows the keep-old-dimensions check box.
        /// </summary>
        private void ReplaceCurtainWallClickTask(object sender, EventArgs e)
        {
            List<long> selectedElementIds = GeneralUtils.GetElementIds(_elementBrowser.GetSelectedElements());

            ElementId categoryId = ElementIdWrapper.Create((long)BuiltInCategory.OST_Windows);
            var form = new System.Windows.Forms.Form();

            CategoryBrowserForm browserForm = new CategoryBrowserForm(null);
            CategoryBrowserController browserController = new CategoryBrowserController();
            browserController.Initialize(_uiApp, categoryId, selectedElementIds, form);
            browserForm.buttonOkCallBack(browserController.replaceCurtainWallWithWindowCall);
            browserForm.cbKeepOldDimensionsCallBack(browserController.cbKeepOldDimensionsCheckedChanged);
            browserForm.Initialize(_uiApp, categoryId, selectedElementIds, form, browserController);
            int reflectCurtainWindowFlag = 4;
            browserForm.ExcludeCategoryFamilyHavingBuiltinParameter
                (categoryId, BuiltInParameter.FAMILY_ROOF_BASED_OPENING, StorageType.Integer, reflectCurtainWindowFlag);
            browserForm.ShowKeepOldDimensionsCheckBox(true);
            browserForm.buttonTypeNameConfigurationVisible(true);
            browserForm.SetFormCaption(Localization.GetString("menuItemReplaceCurtainWallWithWindow"));
            browserForm.ShowDialog();
            browserForm.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// Rebuilds the browser's selected set from the given elements. With no argument, it uses
        /// the Revit selection limited to the browser's categories. It then redraws the grid for
        /// the root tree node.
        /// </summary>
        public void FilterSelectedElements(List<Element> es = null)
        {
            TreeNode treeNode = null;
            // An empty tree makes the indexer throw. The catch swallows that, and the null check
            // below ends the method.
            try
            {
                treeNode = _elementBrowser.bidBrowser.treeView.Nodes[0];
            }
            catch { }

            if (treeNode == null)
            {
                return;
            }

            var allEl = _elementBrowser._allElements;

            // The selected set is replaced before the element list is checked. So when nothing is
            // found below, the browser selection ends up empty, and the method returns without
            // redrawing the grid.
            _elementBrowser.selectedElements = new HashSet<ElementInfoCS>();

            // A null or empty argument falls back to the current Revit selection filtered by the
            // browser's categories.
            if (es.IsNullOrEmptyIList())
            {
                es = GetSelectedElementsOfBrowserCategories();
            }


            if (es.IsNullOrEmptyIList())
            {
                return;
            }

            foreach (var e in es)
            {
                // Each element is wrapped in an ElementInfoCS only to get its FullId, which is
                // matched against the browser's _allElements. An element is added only when
                // exactly one browser entry matches. Example: an element the browser does not
                // list, or one listed twice, is skipped.
                ElementInfoCS ei = new ElementInfoCS(e, true);

                var founds = allEl.Where(item => item.FullId == ei.FullId).ToList();

                if (founds.Count == 1)
                {
                    ElementInfoCS foundItem = founds.FirstOrDefault();

                    _elementBrowser.selectedElements.Add(foundItem);
                }
            }


            // The redraw order matters: fill a temporary table for the root node, show it, then
            // run the tree after-select handler with null arguments so the dependent views follow
            // the new selection.
            DataTable tmpTable = _elementBrowser.bidBrowser.GetTmpTable();


            _elementBrowser.bidBrowser.ViewGridRows(tmpTable, treeNode);

            _elementBrowser.bidBrowser.ShowTmpTable(tmpTable);

            _elementBrowser.bidBrowser_TreeAfterSelect(null, null);


        }

       /// <summary>
       /// Returns the current Revit selection minus elements with no category or with a category id
       /// that is not a key of the browser's categories. The list from GetSelectionElements is
       /// changed in place.
       /// </summary>
       public List<Element> GetSelectedElementsOfBrowserCategories()
        {
            List<Element> allElements = SelectionUtils.GetSelectionElements(_elementBrowser.uiApp.ActiveUIDocument);
            var categories = _elementBrowser.GetAllElementsCategories();

            bool isElementRemoved = true;
            // Removing from a list inside its own foreach invalidates the enumerator. So each pass
            // removes at most one element, then breaks and restarts the scan until a full pass
            // removes nothing. Example: a selection of wall, door and a no-category element, with
            // only doors accepted. The first pass removes the wall, the second removes the
            // no-category element, and the third finds nothing and returns the door.
            while (isElementRemoved)
            {
                isElementRemoved = false;
                foreach (var element in allElements)
                {
                    bool isCategoryAccepted = false;
                    foreach (var kv in categories)
                    {
                        if (element.Category != null && kv.Key == element.Category.Id.IntOrLong())
                        {
                            isCategoryAccepted = true;
                            break;
                        }
                    }

                    if (!isCategoryAccepted)
                    {
                        allElements.Remove(element);
                        isElementRemoved = true;
                        break;
                    }
                }
            }

            return allElements;
        }
    }

  
}


namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls
{
    /// <summary>
    /// An IWin32Window that exposes a fixed native handle, so it can be passed as the owner of a
    /// WinForms dialog. The handle is taken once, at construction, and never changes.
    /// </summary>
    public class FormWrapper : IWin32Window
    {
        IntPtr _hwnd;
        public FormWrapper(IntPtr RevitWindowHandle)
        {
            _hwnd = RevitWindowHandle;
        }

        /// <summary>
        /// Uses the current process's MainWindowHandle, which in .NET is IntPtr.Zero when the
        /// process has no main window.
        /// </summary>
        public FormWrapper()
        {
            _hwnd = GetRevitHandle();
        }

        public IntPtr GetRevitHandle()
        {
            return Process.GetCurrentProcess().MainWindowHandle;
        }
        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }

    /// <summary>
    /// The same IWin32Window wrapper as FormWrapper, but it only accepts an explicit handle and
    /// never looks one up itself.
    /// </summary>
    public class FormWindowHandler : IWin32Window
    {
        IntPtr _hwnd;
        public FormWindowHandler(IntPtr hwnd)
        {
            _hwnd = hwnd;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }

}
