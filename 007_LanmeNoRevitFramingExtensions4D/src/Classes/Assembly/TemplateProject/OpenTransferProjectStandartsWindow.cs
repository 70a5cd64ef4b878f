/*
 * Opens the configured template project next to the current project and brings the current project
 * back to the front. It then posts Revit's Transfer Project Standards command and drives that
 * dialog through UI automation on a background thread. Open runs on the Revit API thread and must
 * return before the posted command can run, so the dialog is waited for on a separate thread. The
 * template path is read from configuration twice: once to open the file and once to pick it in the
 * dialog.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using TestStack.White;
using TestStack.White.UIItems;
using TestStack.White.UIItems.Finders;
using TestStack.White.UIItems.ListBoxItems;
using TestStack.White.UIItems.WindowItems;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject
{
    public class OpenTransferProjectStandartsWindow
    {
        /// <summary>
        /// Any exception, including one from opening either document, is caught and shown as an
        /// error message, so nothing reaches the calling command. A null uiApp does nothing.
        /// </summary>
        public static void Open(UIApplication uiApp)
        {
            try
            {
                if (uiApp != null)
                {
                    string templateProjectLocation = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();

                    if (!string.IsNullOrWhiteSpace(templateProjectLocation))
                    {
                        Document currentCdDocument = uiApp.ActiveUIDocument.Document;

                        // An unsaved project has no path, and OpenAndActivateDocument below
                        // reopens the current project by its path. So the command stops here,
                        // before the template is opened.
                        if (string.IsNullOrWhiteSpace(currentCdDocument.PathName))
                        {
                            MessageBoxUtilities.ShowMessage1(Localization.GetString("messageProjectFileIsNotSaved"),
                                                             System.Windows.Forms.MessageBoxIcon.Exclamation);

                            return;
                        }

                        // In this configuration the document is opened through the application
                        // without being made active; otherwise the UI opens and activates it.
                        if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                        {
                            uiApp.Application.OpenDocumentFile(templateProjectLocation);
                        }
                        else
                        {
                            uiApp.OpenAndActivateDocument(templateProjectLocation);
                        }

                        // Opening the current project again after the template makes it the active
                        // document again, so the posted command works on it rather than on the
                        // template.
                        OpenAndActivateDocument(uiApp, currentCdDocument);

                        RevitCommandId commandTransferStandarts = RevitCommandId.LookupPostableCommandId(PostableCommand.TransferProjectStandards);

                        if (uiApp.CanPostCommand(commandTransferStandarts))
                        {
                            // PostCommand only queues the command, which runs after this method
                            // returns. The dialog therefore cannot exist yet, and the thread
                            // started below waits for it.
                            uiApp.PostCommand(commandTransferStandarts);

                            System.Threading.Thread windowChecker = new System.Threading.Thread(WaitForTransferStandartsWindow);

                            windowChecker.Start();
                        }
                    }
                    else
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoTemplateDocumentDefined"), System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Cloud models are reopened through their cloud model path with default options, with
        /// false passed as the UI overload's third argument. Local models are reopened through
        /// PathName. The same configuration check as in Open chooses between opening without
        /// activation and opening with activation.
        /// </summary>
        public static void OpenAndActivateDocument(UIApplication uiApp, Document doc)
        {
            if (doc.IsModelInCloud)
            {
                if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                {
                    uiApp.Application.OpenDocumentFile(doc.GetCloudModelPath(), new OpenOptions());
                }
                else
                {
                    uiApp.OpenAndActivateDocument(doc.GetCloudModelPath(), new OpenOptions(), false);
                }

                return;
            }

            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                uiApp.Application.OpenDocumentFile(doc.PathName);
            }
            else
            {
                uiApp.OpenAndActivateDocument(doc.PathName);
            }
        }

        /// <summary>
        /// Polls at most 20 times, sleeping 500 ms before each look, so it gives up after about 10
        /// seconds. Each pass attaches to the current process and checks top-level windows, then
        /// each one's modal windows, for the title Transfer Project Standards. Exceptions inside a
        /// pass are ignored and the loop goes on. windowWasHandled is set before the controls are
        /// touched, so a failure after the dialog is found ends the loop without another try.
        /// </summary>
        private static void WaitForTransferStandartsWindow()
        {
            try
            {
                int tryAgainCount = 0;

                bool windowWasHandled = false;

                while (!windowWasHandled && tryAgainCount++ < 20)
                {
                    try
                    {
                        System.Threading.Thread.Sleep(500);

                        TestStack.White.Application app = TestStack.White.Application.Attach(Process.GetCurrentProcess());

                        Window formWindow = null;

                        foreach (Window window in app.GetWindows())
                        {
                            if (window.Title == "Transfer Project Standards")
                            {
                                formWindow = window;

                                break;
                            }
                            else
                            {
                                var mod = window.ModalWindows();

                                foreach (var modWindow in mod)
                                {
                                    if (modWindow.Title == "Transfer Project Standards")
                                    {
                                        formWindow = modWindow;

                                        break;
                                    }
                                }
                            }
                        }

                        if (formWindow != null)
                        {
                            windowWasHandled = true;

                            TestStack.White.UIItems.Button chboxButton = formWindow.Get<TestStack.White.UIItems.Button>(SearchCriteria.ByAutomationId("2222"));

                            TestStack.White.UIItems.ListBoxItems.ComboBox buttonCombo = formWindow.Get<TestStack.White.UIItems.ListBoxItems.ComboBox>(SearchCriteria.ByAutomationId("2412"));

                            if (buttonCombo != null)
                            {
                                string templateProjectLocation = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();

                                // Only the file name is compared with the combo items: a
                                // configured path such as C:\Templates\Std.rvt matches an item
                                // whose text is Std.rvt. If no item matches, the combo is left as
                                // it is.
                                string templateProjectName = Path.GetFileName(templateProjectLocation);

                                if (buttonCombo.Items.ToList().Any(x => x.Text == templateProjectName))
                                {
                                    buttonCombo.SetValue(templateProjectName);
                                }
                            }

                            // The button with automation id 2222 is clicked whether or not the
                            // combo was found or changed.
                            chboxButton.Click();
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
    }
}
