/*
 * Replaces the type of the selected family instances through a category browser dialog.
 * ReplaceTypeForSelection checks the current selection, or asks the user to pick one instance if
 * nothing is selected, and hands the list to ReplaceElements. InitalizeReplaceElementForm sets up
 * the dialog based on the first instance's category. For the two special category ids it wires
 * controller callbacks to the dialog's OK button. For any other category it prepares a plain type
 * change, which ReplaceElements then applies itself with ChangeTypeId. A progress window is shown
 * while data is prepared and is hidden before any dialog or message appears.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.Common;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions;
using FamilyInstanceFilter = LanmeNo.ElementUtils.SelectionFilter.FamilyInstanceFilter;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.Revit.Extentions.Utilities;
using System.Windows.Forms;
using LanmeNo.Utilities.AppDomainUtils;
using Ac.Mui;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.Extentions.BID.ReplaceType
{
    public class ReplaceType
    {
        public static Result ReplaceTypeForSelection(UIApplication uiApp)
        {
            List<FamilyInstance> famInsts = new();
            var selection = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
            // A single selected element that is not a family instance, or that cannot have a type
            // assigned, cancels the whole command with a warning. No partial list is processed.
            foreach (Element elem in selection)
            {
                if (elem is FamilyInstance)
                {
                    FamilyInstance famInst = elem as FamilyInstance;
                    if (famInst.CanHaveTypeAssigned())
                    {
                        famInsts.Add(famInst);
                    }
                    else
                    {
                        MessageBoxUtilities.ShowMessage(
                            "messageFamilyInstanceCantHaveTypeAssigned",
                            MessageBoxIcon.Warning
                        );
                        return Result.Cancelled;
                    }
                }
                else
                {
                    MessageBoxUtilities.ShowMessage(
                        "messageSelectOnlyFamilyInstances",
                        MessageBoxIcon.Warning
                    );
                    return Result.Cancelled;
                }
            }

            // An empty selection falls back to an interactive pick limited by
            // FamilyInstanceFilter. A null result leaves the list empty, and the command is
            // cancelled.
            if (famInsts.Count == 0)
            {
                Element pickedElement = SelectionUtils.PromptUserToSelectInModel(
                    uiApp.ActiveUIDocument,
                    ObjectType.Element,
                    new FamilyInstanceFilter(),
                    Localization.GetString("messageSelectFamilyInstance"),
                    true
                );
                if (pickedElement != null)
                {
                    famInsts.Add((pickedElement as FamilyInstance));
                }
            }

            if (famInsts.Count > 0)
            {
                return ReplaceElements(famInsts, uiApp);
            }
            else
            {
                return Result.Cancelled;
            }
        }

        /// <summary>
        /// Returns Cancelled when the dialog is not confirmed or a type check fails, and Failed
        /// when the type change throws. Otherwise it returns Succeeded, including when no type was
        /// selected. It also returns Succeeded for the window and door branches, whose work is done
        /// by the OK callbacks wired up during initialisation.
        /// </summary>
        private static Result ReplaceElements(List<FamilyInstance> famInstances, UIApplication uiApp)
        {
            Progress.Show(ConfigAppDomain.GetComponentDisplayName(), true, false);
            Progress.SetComment(Localization.GetString("globalCaptionProceedingData"));

            using CategoryBrowserForm catBrowserForm = new CategoryBrowserForm(null);
            // The returned flag is true only for the two category ids handled with their own
            // controllers. It decides both the default caption and whether this method performs
            // the type change itself.
            bool catBrowserIslet = InitalizeReplaceElementForm(
                famInstances,
                uiApp,
                catBrowserForm
            );
            if (!catBrowserIslet)
            {
                catBrowserForm.Text = Localization.GetString("menuItemReplaceElements");
            }
            // The progress window is hidden before the modal dialog opens, so it does not stay on
            // screen while the user chooses.
            if (Progress.IsShown)
                Progress.Hide();
            if (catBrowserForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    if (catBrowserForm.SelectedElementId != null)
                    {
                        // Only the plain type-change branch applies the new type here. The window
                        // and door branches rely on the callbacks registered on the dialog's OK
                        // button.
                        if (!(catBrowserIslet))
                        {
                            Progress.Show(Localization.GetString("globalCaptionProceedingData"), true, false);
                            // Every instance is checked against the chosen type before any is
                            // changed. One invalid instance therefore cancels the whole change
                            // rather than leaving a mixed result.
                            if (!famInstances.TrueForAll(f => f.IsValidType(catBrowserForm.SelectedElementId)))
                            {
                                if (Progress.IsShown)
                                    Progress.Hide();
                                MessageBoxUtilities.ShowMessage(
                                    "messageFamilyInstanceCantHaveTypeAssigned",
                                    MessageBoxIcon.Warning
                                );
                                return Result.Cancelled;
                            }
                            foreach (FamilyInstance fInstance in famInstances)
                            {
                                fInstance.ChangeTypeId(catBrowserForm.SelectedElementId);
                            }
                            if (Progress.IsShown)
                                Progress.Hide();
                        }
                    }
                }
                catch
                {
                    if (Progress.IsShown)
                        Progress.Hide();
                    return Result.Failed;
                }
                return Result.Succeeded;
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Reads famInstances[0] without a count check, so callers must pass a non-empty list.
        /// ReplaceElements is reached only after ReplaceTypeForSelection has confirmed a count
        /// above zero. The branch is chosen by the first instance's category alone, so a mixed list
        /// follows whichever category comes first.
        /// </summary>
        private static bool InitalizeReplaceElementForm(
            List<FamilyInstance> famInstances,
            UIApplication uiApp,
            CategoryBrowserForm catBrowserForm
        )
        {
            bool isElementSetted = false;
            if (famInstances[0].Category.Id.IntOrLong() == -2000014) //-2000014 Window
            {
                isElementSetted = true;
                var elementIds = GeneralUtils.GetElementIds(famInstances);
                ElementId catId = ElementIdWrapper.Create(-2000014L);
                System.Windows.Forms.Form formWindow = new System.Windows.Forms.Form();
                // When isAllSelectedSkylights holds for the ids, the dialog is limited to families
                // whose FAMILY_HOSTING_BEHAVIOR integer equals the value in roofHosted. The other
                // branch excludes exactly those families, so the two lists never overlap.
                if (SelectionUtils.isAllSelectedSkylights(elementIds, uiApp))
                {
                    CategoryBrowserController skylightBrowserController =
                        new CategoryBrowserController();
                    skylightBrowserController.Initialize(uiApp, catId, elementIds, formWindow);
                    // The controller is initialised before its methods are registered. The
                    // registered callbacks carry out the replacement when the dialog's OK button
                    // is pressed, and they react to the keep-old-dimensions checkbox.
                    catBrowserForm.buttonOkCallBack(
                        skylightBrowserController.replaceWithSkylightCall
                    );
                    catBrowserForm.cbKeepOldDimensionsCallBack(
                        skylightBrowserController.cbKeepOldDimensionsCheckedChanged
                    );
                    // The same controller instance that owns the callbacks is passed to the form,
                    // so both share its state for this dialog.
                    catBrowserForm.Initialize(
                        uiApp,
                        catId,
                        elementIds,
                        formWindow,
                        skylightBrowserController
                    );
                    int roofHosted = 4;
                    catBrowserForm.IncludeOnlyCategoryFamilyHavingBuiltinParameter(
                        catId,
                        BuiltInParameter.FAMILY_HOSTING_BEHAVIOR,
                        StorageType.Integer,
                        roofHosted
                    );
                }
                else
                {
                    CategoryBrowserController windowBrowserController =
                        new CategoryBrowserController();
                    windowBrowserController.Initialize(uiApp, catId, elementIds, formWindow);
                    catBrowserForm.buttonOkCallBack(windowBrowserController.replaceWithWindowCall);
                    catBrowserForm.cbKeepOldDimensionsCallBack(
                        windowBrowserController.cbKeepOldDimensionsCheckedChanged
                    );
                    catBrowserForm.Initialize(
                        uiApp,
                        catId,
                        elementIds,
                        formWindow,
                        windowBrowserController
                    );
                    // Only this non-skylight path turns on type-name configuration. The skylight
                    // path leaves that button as the form sets it by default.
                    catBrowserForm.buttonTypeNameConfigurationVisible(true);
                    int roofHosted = 4;
                    catBrowserForm.ExcludeCategoryFamilyHavingBuiltinParameter(
                        catId,
                        BuiltInParameter.FAMILY_HOSTING_BEHAVIOR,
                        StorageType.Integer,
                        roofHosted
                    );
                }
                catBrowserForm.SetFormCaption(Localization.GetString("menuItemReplaceWindow"));
            }
            else if (famInstances[0].Category.Id.IntOrLong() == -2000023) //-2000023 Door
            {
                isElementSetted = true;
                var elementIds = GeneralUtils.GetElementIds(famInstances);
                System.Windows.Forms.Form formDoor = new System.Windows.Forms.Form();
                CategoryBrowserController doorBrowserController = new CategoryBrowserController();
                doorBrowserController.Initialize(
                    uiApp,
                    famInstances[0].Category.Id,
                    elementIds,
                    formDoor
                );
                catBrowserForm.buttonOkCallBack(doorBrowserController.replaceWithDoorCall);
                catBrowserForm.cbKeepOldDimensionsCallBack(
                    doorBrowserController.cbKeepOldDimensionsCheckedChanged
                );
                catBrowserForm.Initialize(
                    uiApp,
                    famInstances[0].Category.Id,
                    elementIds,
                    formDoor,
                    doorBrowserController
                );
                catBrowserForm.ShowKeepOldDimensionsCheckBox(true);
                catBrowserForm.buttonTypeNameConfigurationVisible(true);
                catBrowserForm.SetFormCaption(Localization.GetString("menuItemReplaceDoor"));
            }
            else
            {
                isElementSetted = false;
                catBrowserForm.ShowKeepOldDimensionsCheckBox(false);
                catBrowserForm.buttonEditFamilySetVisible(false);
                catBrowserForm.buttonCloseVisible(true);
                catBrowserForm.buttonOkVisible(true);
                catBrowserForm.InitializeForTypeChange(
                    uiApp,
                    famInstances[0].Category.Id,
                    null
                );
            }
            return isElementSetted;
        }
    }
}
