/*
 * Configures and shows an element-modification form (MODIFY2_TEST) over the active Revit document,
 * either as a modeless window or as a modal dialog. The public entry points build a
 * Modless_MulticonfigurationController and a SortFilterController2, record whether the current
 * selection drives the form, and hand off to private overloads that copy this Runner's settings
 * onto the form and its element browser. In the modeless path the result of ShowDialogModless is
 * kept in CanShowForm, and the Idling handler later shows the form, registers an updater and runs
 * queued tasks. Once the form is hidden and no show is pending, the handler detaches itself and
 * unregisters the updater. The modal path registers the updater before ShowDialog, then
 * unregisters it, disposes the form and destroys the icon handle in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using System.Windows.Forms;
using Autodesk.Revit.UI.Events;
using LanmeNo.ElementExtentions;
using System.Drawing;
using System.Windows.Media.Imaging;
using LanmeNo.Wpf.Controls.Converters;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.BID.Controllers;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Utilities;
using System.Runtime.InteropServices;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls
{
    public class Runner
    {
        #region Properties
        /// <summary>
        /// Static, so one queue serves every Runner instance; the Idling handler of an active
        /// instance drains it one task per idle call.
        /// </summary>
        private static Queue<Action> _tasks = new Queue<Action>();
        /// <summary>
        /// Replacing the queue through this setter changes which object EnqueueTask and the Idling
        /// handler lock on.
        /// </summary>
        public static Queue<Action> Tasks
        {
            get {return _tasks;}
            set {_tasks = value;}
        }
        /// <summary>
        /// Takes the same lock as the dequeue in revitApp_Idling, so enqueuing from another thread
        /// cannot interleave with a task being taken and run.
        /// </summary>
        public static void EnqueueTask(Action task) {
            lock (_tasks) {
                _tasks.Enqueue(task);
            }
        }
        /// <summary>
        /// Frees the HICON that ModifyElementsModal creates with Bitmap.GetHicon; Icon.FromHandle
        /// does not take ownership of that handle.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr handle);
        /// <summary>
        /// Invoked only in the modal path, after all configuration and just before ShowDialog, so
        /// callers can make last changes to the form.
        /// </summary>
        public Action<MODIFY2_TEST> BeforeShowModal;
        /// <summary>
        /// Set by each show call and read by the Idling handler, which shows it and sets it to null
        /// when the modeless session ends.
        /// </summary>
        public MODIFY2_TEST modifyFormBimTreeModless;
        public bool enableMultipleCategories;
        /// <summary>
        /// When true, both private overloads hide the progress display before anything else.
        /// </summary>
        public bool HideProgress = true;
        /// <summary>
        /// When true, the form is widened and the multi-configuration controller gets the
        /// schedulable-field color refresh callback.
        /// </summary>
        public bool CheckForScheduleColumns;
        public List<ParameterInfo> FormDefaultParameters;
        public Dictionary<string, List<string>> FormDefaultGrouping;
        public Func<Element, bool> FilterElementFunction;
        public Action<ElementInfoCS> CollectAdditionalInfoForElement;
        public UIApplication uiApp;
        /// <summary>
        /// Used as the form's window title.
        /// </summary>
        string transactionName;
        public event DataGridViewCellFormattingEventHandler CellFormatting;
        public bool IncludeSharedParametersCreationMenuItem = true;
        /// <summary>
        /// Copy of uiApp kept so the Idling handler detaches from the same object it was attached
        /// to.
        /// </summary>
        private UIApplication revitApp;
        /// <summary>
        /// Holds the result of ShowDialogModless; the Idling handler reads it once to decide
        /// between showing the form and ending the session.
        /// </summary>
        private bool CanShowForm;
        /// <summary>
        /// Passed to ShowDialogModless by both paths; only the public overloads set it.
        /// </summary>
        public bool OnlySelected;

        #endregion
        #region Constructor and public methods
        public Runner(UIApplication uiApp, string transactionName) 
        {
            this.uiApp = uiApp;
            this.transactionName = transactionName;
        }
        #region ModifyManyElementsFromForm

        #region Modless Form

        /// <summary>
        /// Opens the modeless form limited to one built-in category: the enum value is cast to long
        /// and becomes the only entry of the category set. Afterwards several browser buttons are
        /// hidden, and any failure there is swallowed so the result from the form setup is still
        /// returned.
        /// </summary>
        public Result ModifyElementsModlessBIMView(MultiConfigurationController2 controllerMC, ElementInfoControlerModify2 menuController, string libraryPath, BuiltInCategory builtinCat)
        {
            // Replaces whatever sort/filter controller the caller's controllerMC already had.
            SortFilterController2 sortMenuController = new SortFilterController2("BID_MEMC02\\_SFS");
            controllerMC.SortFilterController = sortMenuController;
            // A non-empty Revit selection tells the sort/filter controller to work from the
            // selection.
            if (uiApp.ActiveUIDocument.Selection.GetElementIds().Count > 0)
                { sortMenuController.FromSelection = true;}
            HashSet<long> set = new HashSet<long>();
            set.Add((long)builtinCat);
            // Goes straight to the private overload, so the onlySelected check and the
            // OnlySelected update of the public overload are skipped and OnlySelected keeps its
            // current value.
            Result r = ModifyElementsModless(controllerMC, menuController, libraryPath, set);

            try
            {
                modifyFormBimTreeModless.elementBrowser.BidBrowser.buttonDrawTable.Visible = false;
                modifyFormBimTreeModless.elementBrowser.bidBrowser.ConfigureGroupingButton.AutoSize = false;
                // With AutoSize off, a zero size hides the grouping button while it stays in the
                // layout.
                modifyFormBimTreeModless.elementBrowser.bidBrowser.ConfigureGroupingButton.Size = new Size(0, 0);
                modifyFormBimTreeModless.elementBrowser.bidBrowser.GenericButton.Visible = false;
                modifyFormBimTreeModless.elementBrowser.bidBrowser.GenericButton1.Visible = false;

            }
            catch
            {
            }
            return r;
        }

        /// <summary>
        /// Stores libraryPath on the menu controller only when both are given, then builds a fresh
        /// controller pair. With nothing selected and onlySelected true, it shows a message and
        /// returns Cancelled before any form exists.
        /// </summary>
        public Result ModifyElementsModless(ElementInfoControlerModify2 menuController = null, string libraryPath = "",
            HashSet<long> categoryIds = null, bool onlySelected = false
            )
        {
            if (menuController != null && !string.IsNullOrEmpty(libraryPath))
                menuController.LibraryLocation = libraryPath;

            Modless_MulticonfigurationController controllerMC = new Modless_MulticonfigurationController("BID_MEMC02");
            if (CheckForScheduleColumns)
            {
                // The color controller calls back into OnSchedulableFieldColorCheckBoxChanged,
                // which works on modifyFormBimTreeModless; that form is created later in the
                // private overload.
                LanmeNo.Revit.Extentions.Migrate2013.Schedules.SchedulableFieldColorController colorController = new Migrate2013.Schedules.SchedulableFieldColorController(this.OnSchedulableFieldColorCheckBoxChanged);
                controllerMC._refreshControls = colorController.RefreshControls;
            }
            SortFilterController2 sortMenuController = new SortFilterController2("BID_MEMC02\\_SFS");
            controllerMC.SortFilterController = sortMenuController;
            if (uiApp.ActiveUIDocument.Selection.GetElementIds().Count > 0)
            { sortMenuController.FromSelection = true; }
            else if (onlySelected)
            {
                MessageBoxUtilities.ShowMessage("messagePleaseSelectOneElement", System.Windows.Forms.MessageBoxIcon.Information);
                return Autodesk.Revit.UI.Result.Cancelled;
            }
            // Set only after the selection check passes, so a cancelled call leaves the previous
            // value in place.
            OnlySelected = onlySelected;
            return ModifyElementsModless(controllerMC, menuController, libraryPath, categoryIds);
        }

        /// <summary>
        /// Copies the Runner's settings onto a new form and requests a modeless show. It returns
        /// Cancelled on every path, even when the form will appear, because the actual showing
        /// happens later in revitApp_Idling.
        /// </summary>
        Result ModifyElementsModless(MultiConfigurationController2 controllerMC = null, ElementInfoControlerModify2 menuController = null, string libraryPath = "", HashSet<long> categoryIds = null
            )
        {
            if (HideProgress)
                ProgressUtilities.Hide();

            // Without multi-category support, a selection spanning several categories stops the
            // command before the form is created.
            if (!enableMultipleCategories)
            {
                if (uiApp.ActiveUIDocument.IsMultipleCategoriesSelected())
                {
                    MessageBoxUtilities.ShowMessage("messageBoxMultipleCategoriesSelected", System.Windows.Forms.MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }
            }
            // Each call replaces the previous form reference; the Idling handler acts on whichever
            // form is current.
            modifyFormBimTreeModless = new MODIFY2_TEST();
            modifyFormBimTreeModless.CheckForScheduleColumns = CheckForScheduleColumns;
            modifyFormBimTreeModless.CategoryIds = categoryIds;
            modifyFormBimTreeModless.FilterElementFunction = FilterElementFunction;
            // A null setting leaves the form's own default in place.
            if (FormDefaultParameters != null)
                modifyFormBimTreeModless.FormDefaultParameters = FormDefaultParameters;

            if (this.FormDefaultGrouping != null)
                modifyFormBimTreeModless.FormDefaultGrouping = FormDefaultGrouping;

            // Each element-browser assignment is wrapped so a failure there does not stop setup;
            // the form-level value has already been set.
            try
            {
                modifyFormBimTreeModless.elementBrowser.FilterElementFunction = FilterElementFunction;
            }
            catch
            {
            }
            modifyFormBimTreeModless.CollectAdditionalInfoForElement = CollectAdditionalInfoForElement;
            try
            {
                modifyFormBimTreeModless.elementBrowser.CollectAdditionalInfoForElement = CollectAdditionalInfoForElement;
            }
            catch
            {
            }
            try
            {
                // Forwards this Runner's event subscribers to the browser as one delegate, only
                // when there is at least one.
                if (this.CellFormatting != null)
                    modifyFormBimTreeModless.elementBrowser.CellFormatting += this.CellFormatting;
            }
            catch
            {

            }
           
            // Adds 75 pixels to the width only, e.g. a form 800 wide becomes 875 with the height
            // unchanged.
            if (CheckForScheduleColumns)
                modifyFormBimTreeModless.Size = new Size(modifyFormBimTreeModless.Size.Width + 75, modifyFormBimTreeModless.Size.Height);
            
            modifyFormBimTreeModless.BidLibraryLocation = libraryPath;
            try
            {
                modifyFormBimTreeModless.elementBrowser.BidLibraryLocation = libraryPath;
            }
            catch
            {
            }
            // Falls back to a new Modify2BidCntroller when no menu controller is given.
            if (menuController == null)
            {
                Modify2BidCntroller controller = new Modify2BidCntroller();
                modifyFormBimTreeModless.FormController = controller;
            }
            else
                modifyFormBimTreeModless.FormController = menuController;

            if (controllerMC != null)
                modifyFormBimTreeModless.FormMultiConfigurationController = controllerMC;

            if (!enableMultipleCategories)
            {
                modifyFormBimTreeModless.DissablePickCategoriesButton(true);           
            }
            modifyFormBimTreeModless.Text = this.transactionName;
            modifyFormBimTreeModless.elementBrowser.MultiSelect = enableMultipleCategories;
            modifyFormBimTreeModless.elementBrowser.useCreateTableBySelectedParameters = true;
            modifyFormBimTreeModless.elementBrowser.IncludeSharedParametersCreationMenuItem = IncludeSharedParametersCreationMenuItem;
            modifyFormBimTreeModless.MinimizeFormOnAdjustView = true;
            // The returned flag decides below whether the Idling handler will show the form.
            bool showing = modifyFormBimTreeModless.ShowDialogModless(this.uiApp, "", OnlySelected);
            
            // Turns the adjust-view button into a refresh button, hides OK and gives Cancel the OK
            // caption; the two auto-size column styles let the remaining buttons take their
            // natural width.
            try
            {
                modifyFormBimTreeModless.buttonAdjustView.Visible = true;
                modifyFormBimTreeModless.buttonAdjustView.Text = Localization.GetString("globalCaptionRefresh");
                modifyFormBimTreeModless.buttonOK.Visible = false;

                modifyFormBimTreeModless.buttonCancel.Text = modifyFormBimTreeModless.buttonOK.Text;
                modifyFormBimTreeModless.tableLayoutPanel1.ColumnStyles[2] = new ColumnStyle(SizeType.AutoSize);
                modifyFormBimTreeModless.tableLayoutPanel1.ColumnStyles[1] = new ColumnStyle(SizeType.AutoSize);
                modifyFormBimTreeModless.elementBrowser.bidBrowser.initTransaction4Modless = true;
                
            }
            catch(Exception)
            {
            }
            this.revitApp = uiApp;
            // The form is shown from this handler on Revit's idle cycle rather than inside this
            // call.
            this.revitApp.Idling += new EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs>(revitApp_Idling);
            if (showing)
            {
                CanShowForm = true;
            }
            else
            {
                CanShowForm = false;                
            }
            return Result.Cancelled;
            
        }

        /// <summary>
        /// Creates a ModifyModlessTriger for the active add-in and document, hands it the form by
        /// reference, and registers it with the first scope available: the browser's selected
        /// categories if any, else the form's CategoryIds, else a call with no category arguments.
        /// Errors are swallowed.
        /// </summary>
        void RegisterUpdaterForModifyManyModlessForm()
        {
            if (uiApp != null)
            {
                try
                {
                    var modifyUpdater = new ModifyModlessTriger(uiApp.ActiveAddInId);
                    modifyUpdater._document = uiApp.ActiveUIDocument.Document;
                    modifyUpdater._uiApp = uiApp;
                    modifyUpdater.SetModifyForm(ref modifyFormBimTreeModless);
                    if (this.modifyFormBimTreeModless != null && this.modifyFormBimTreeModless.elementBrowser.selectedCategories != null && this.modifyFormBimTreeModless.elementBrowser.selectedCategories.Count > 0)
                        modifyUpdater.RegisterUpdater(modifyUpdater, this.modifyFormBimTreeModless.elementBrowser.selectedCategories.Values.ToList());
                    else if(this.modifyFormBimTreeModless!=null)
                        modifyUpdater.RegisterUpdater(modifyUpdater,null,this.modifyFormBimTreeModless.CategoryIds);
                    else
                        modifyUpdater.RegisterUpdater(modifyUpdater);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region Modify Form

        /// <summary>
        /// Same checks and controller setup as the modeless entry point, followed by the modal
        /// overload.
        /// </summary>
        public Result ModifyElementsModal(ElementInfoControlerModify2 menuController, string libraryPath = "",
            HashSet<long> categoryIds = null, bool onlySelected = false
            )
        {
            if (menuController != null && !string.IsNullOrEmpty(libraryPath))
                menuController.LibraryLocation = libraryPath;

            Modless_MulticonfigurationController controllerMC = new Modless_MulticonfigurationController("BID_MEMC02");
            if (CheckForScheduleColumns)
            {
                LanmeNo.Revit.Extentions.Migrate2013.Schedules.SchedulableFieldColorController colorController = new Migrate2013.Schedules.SchedulableFieldColorController(this.OnSchedulableFieldColorCheckBoxChanged);
                controllerMC._refreshControls = colorController.RefreshControls;
            }
            SortFilterController2 sortMenuController = new SortFilterController2("BID_MEMC02\\_SFS");
            controllerMC.SortFilterController = sortMenuController;
            if (uiApp.ActiveUIDocument.Selection.GetElementIds().Count > 0)
            { sortMenuController.FromSelection = true; }
            else if (onlySelected)
            {
                MessageBoxUtilities.ShowMessage("messagePleaseSelectOneElement", System.Windows.Forms.MessageBoxIcon.Information);
                return Autodesk.Revit.UI.Result.Cancelled;
            }
            OnlySelected = onlySelected;
            return ModifyElementsModal(controllerMC, menuController, libraryPath, categoryIds);
        }
        /// <summary>
        /// Configures the form as the modeless overload does, but reports a multi-category
        /// selection with a TaskDialog and finally shows the form with ShowDialog. Returns
        /// Succeeded on OK, Failed if ShowDialog throws, and Cancelled otherwise.
        /// </summary>
        Result ModifyElementsModal(MultiConfigurationController2 controllerMC = null, ElementInfoControlerModify2 menuController = null, string libraryPath = "", HashSet<long> categoryIds = null
            )
        {
            if (HideProgress)
                ProgressUtilities.Hide();

            if (!enableMultipleCategories)
            {
                if (uiApp.ActiveUIDocument.IsMultipleCategoriesSelected())
                {
                    Autodesk.Revit.UI.TaskDialog.Show("", MessageBoxUtilities.GetString("messageBoxMultipleCategoriesSelected"));
                    return Result.Cancelled;
                }
            }
            modifyFormBimTreeModless = new MODIFY2_TEST();
            modifyFormBimTreeModless.CheckForScheduleColumns = CheckForScheduleColumns;
            modifyFormBimTreeModless.CategoryIds = categoryIds;
            modifyFormBimTreeModless.FilterElementFunction = FilterElementFunction;
            if (FormDefaultParameters != null)
                modifyFormBimTreeModless.FormDefaultParameters = FormDefaultParameters;

            if (this.FormDefaultGrouping != null)
                modifyFormBimTreeModless.FormDefaultGrouping = FormDefaultGrouping;

            try
            {
                modifyFormBimTreeModless.elementBrowser.FilterElementFunction = FilterElementFunction;
            }
            catch
            {
            }
            modifyFormBimTreeModless.CollectAdditionalInfoForElement = CollectAdditionalInfoForElement;
            try
            {
                modifyFormBimTreeModless.elementBrowser.CollectAdditionalInfoForElement = CollectAdditionalInfoForElement;
            }
            catch
            {
            }
            try
            {
                if (this.CellFormatting != null)
                    modifyFormBimTreeModless.elementBrowser.CellFormatting += this.CellFormatting;
            }
            catch
            {

            }

            if (CheckForScheduleColumns)
                modifyFormBimTreeModless.Size = new Size(modifyFormBimTreeModless.Size.Width + 75, modifyFormBimTreeModless.Size.Height);

            modifyFormBimTreeModless.BidLibraryLocation = libraryPath;
            try
            {
                modifyFormBimTreeModless.elementBrowser.BidLibraryLocation = libraryPath;
            }
            catch
            {
            }
            if (menuController == null)
            {
                Modify2BidCntroller controller = new Modify2BidCntroller();
                modifyFormBimTreeModless.FormController = controller;
            }
            else
                modifyFormBimTreeModless.FormController = menuController;

            if (controllerMC != null)
                modifyFormBimTreeModless.FormMultiConfigurationController = controllerMC;

            if (!enableMultipleCategories)
            {
                modifyFormBimTreeModless.DissablePickCategoriesButton(true);
            }
            modifyFormBimTreeModless.Text = this.transactionName;
            modifyFormBimTreeModless.elementBrowser.MultiSelect = enableMultipleCategories;
            modifyFormBimTreeModless.elementBrowser.useCreateTableBySelectedParameters = true;
            modifyFormBimTreeModless.elementBrowser.IncludeSharedParametersCreationMenuItem = IncludeSharedParametersCreationMenuItem;
            modifyFormBimTreeModless.MinimizeFormOnAdjustView = true;
            // Its return value is ignored here; the dialog below is shown either way.
            modifyFormBimTreeModless.ShowDialogModless(this.uiApp, "", OnlySelected);

            try
            {
                modifyFormBimTreeModless.buttonAdjustView.Visible = true;
                modifyFormBimTreeModless.buttonAdjustView.Text = Localization.GetString("globalCaptionRefresh");
                modifyFormBimTreeModless.buttonOK.Visible = false;

                modifyFormBimTreeModless.buttonCancel.Text = modifyFormBimTreeModless.buttonOK.Text;
                // Unlike the modeless path, these two columns are collapsed to zero width.
                modifyFormBimTreeModless.tableLayoutPanel1.ColumnStyles[2] = new ColumnStyle(SizeType.Absolute, 0);
                modifyFormBimTreeModless.tableLayoutPanel1.ColumnStyles[1] = new ColumnStyle(SizeType.Absolute, 0);
                modifyFormBimTreeModless.elementBrowser.bidBrowser.initTransaction4Modless = true;

            }
            catch (Exception)
            {
            }
            if (this.BeforeShowModal != null)
                this.BeforeShowModal(modifyFormBimTreeModless);
            // The converter's output becomes the window icon; when it is not a BitmapImage, a 1x1
            // bitmap is used instead.
            BitmapImage iconImage = new MainWindowIconProvider().Convert(null, null, null, null) as BitmapImage;
            Bitmap iconBitmap = iconImage != null ? iconImage.ConvertBitmapImageToBitmap16() : new Bitmap(1,1);
            // The Icon wraps the HICON without owning it, so the bitmap can be disposed now while
            // the handle lives until DestroyIcon in finally.
            System.Drawing.Icon ResponderIcono = System.Drawing.Icon.FromHandle(iconBitmap.GetHicon());
            iconBitmap.Dispose();
            modifyFormBimTreeModless.Icon = ResponderIcono;

            // Registered before the dialog opens so model changes made during the modal session
            // reach the form.
            RegisterUpdaterForModifyManyModlessForm();
            try
            {
                // A FormWrapper is passed as the owner window of the dialog.
                if (modifyFormBimTreeModless.ShowDialog(new FormWrapper()) == DialogResult.OK)
                {
                    return Result.Succeeded;
                }
            }
            catch { return Result.Failed; }
            finally
            {
                // Runs on every exit, including the Succeeded return: the updater is unregistered,
                // the form disposed and the icon handle destroyed.
                ModifyModlessTriger.UnregisterUpdater(uiApp.ActiveAddInId);
                modifyFormBimTreeModless.Dispose();
                DestroyIcon(ResponderIcono.Handle);
            }
            return Result.Cancelled;
           
        }

        #endregion

        #endregion
        #endregion

        #region Revit Function Access

        /// <summary>
        /// While the form exists and is hidden, a pending show clears the flag, shows the form and
        /// registers the updater; with no show pending it drops the form, detaches this handler and
        /// unregisters the updater. Every call that finds a form reference also runs at most one
        /// queued task, including the call that ends the session.
        /// </summary>
        void revitApp_Idling(object sender, IdlingEventArgs e)
        {
           if (modifyFormBimTreeModless != null)
           {
                if (!modifyFormBimTreeModless.Visible)
                {
                    if (CanShowForm)
                    {
                        // Cleared first so the next idle call, with the form now visible, does not
                        // show it again.
                        CanShowForm = false;
                        modifyFormBimTreeModless.Show(new FormWrapper());
                        RegisterUpdaterForModifyManyModlessForm();
                    }
                    else
                    {
                        modifyFormBimTreeModless = null;
                        // Removing a newly created delegate works because delegate equality
                        // compares target and method.
                        this.revitApp.Idling -= new EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs>(revitApp_Idling);
                        if (uiApp != null)
                        {
                            try
                            {
                                ModifyModlessTriger.UnregisterUpdater(uiApp.ActiveAddInId);
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                try
                {
                    // The lock is held while the task runs, so EnqueueTask callers wait until it
                    // finishes. The task is removed before it runs, so one that throws is dropped,
                    // not retried.
                    lock (_tasks)
                    {
                        if (_tasks.Count > 0)
                            _tasks.Dequeue()();
                    }
                }
                catch
                {
                }
           }
        }


        #endregion

        #region Show SchedulableColor Column

        /// <summary>
        /// Adds or removes the browser's schedule cell-formatting handler and repaints the grid so
        /// the change shows at once; any failure, such as a null form, is ignored.
        /// </summary>
        public void OnSchedulableFieldColorCheckBoxChanged(bool isChecked)
        {
            try
            {
                if (isChecked)
                {
                    this.modifyFormBimTreeModless.elementBrowser.CellFormatting += this.modifyFormBimTreeModless.elementBrowser.DataGridView_CellFormattingSchedule;
                }
                else
                {
                    this.modifyFormBimTreeModless.elementBrowser.CellFormatting -= this.modifyFormBimTreeModless.elementBrowser.DataGridView_CellFormattingSchedule;
                }
                modifyFormBimTreeModless.elementBrowser.bidBrowser.DataGridView.Refresh();
            }
            catch
            {
            }
        }

        #endregion
    }
}
