/*
 * Lets the user pick element types of type T from the template document and copies the chosen ones
 * into the current document. PromptToTransfer finds the template, lists its types of T, shows them
 * in a multi-select dialog and hands the selection to the copier created in the constructor. Every
 * path that copies nothing returns Cancelled, including a missing template, a cancelled dialog and
 * an empty choice.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartAssemblies;
using LanmeNo.Common.UI;
using LanmeNo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.Transfer
{
    public class TransferWallFloorRoofTypes<T> where T : Element
    {
        private Document _currentDocument;

        /// <summary>
        /// Set to WallFloorRoofTypesCopier in the constructor; it performs the actual copy.
        /// </summary>
        private IElementTransfer<T> _elementTransfer;

        private string _title;

        public TransferWallFloorRoofTypes(Document currentDocument, string title)
        {
            _currentDocument = currentDocument;

            _title = title;

            _elementTransfer = new WallFloorRoofTypesCopier<T>();
        }

        public Result PromptToTransfer()
        {
            Document template = SheetTemplateDecorator.GetTemplateDocument(_currentDocument);

            if (template != null)
            {
                // If the template is the current document there is nothing to transfer from, so
                // the user is warned and nothing is copied.
                if (DocumentUtils.IsDocumentsEqual(template, _currentDocument))
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageCurrentDocumentIsTemplate"),
                                                     System.Windows.Forms.MessageBoxIcon.Exclamation);

                    return Result.Cancelled;
                }

                var toDocumentsWallFloorRoofTypes = new FilteredElementCollector(template).OfClass(typeof(T)).Cast<T>();

                // Only basic wall types are offered, which leaves curtain and stacked wall types
                // in the template out. The as cast succeeds because T is WallType here and
                // IEnumerable is covariant; the filtered sequence is then cast back to
                // IEnumerable<T>.
                if (typeof(T) == typeof(WallType))
                {
                    toDocumentsWallFloorRoofTypes = (IEnumerable<T>)(toDocumentsWallFloorRoofTypes as IEnumerable<WallType>)
                                                    .Where(wt => wt.Kind == WallKind.Basic);
                }

                List<T> selectedTypes = toDocumentsWallFloorRoofTypes.ToList();

                selectedTypes = PromptUserToSelectTypes(selectedTypes);

                // A cancelled dialog and an OK with nothing ticked both produce an empty list, and
                // both end in Cancelled below.
                if (selectedTypes.Any())
                {
                    _elementTransfer.Transfer(template, _currentDocument, selectedTypes);

                    return Result.Succeeded;
                }
            }
            else
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoTemplateDocumentDefined"), System.Windows.Forms.MessageBoxIcon.Exclamation);

            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Every type starts ticked. The ticked items are returned only when the dialog is closed
        /// through OkCommand, which sets DialogResult to true; any other close returns an empty
        /// list.
        /// </summary>
        private List<T> PromptUserToSelectTypes(List<T> wallFloorRoofTypes)
        {
            MultiSelectModelBase<T> viewModel = new MultiSelectModelBase<T>
                                                {
                Items = new MultiSelectItemsWithColumnCaptions<T>
                        {
                            DisplayColumnCaption = FramingLocalizationUtils.GetString("globalCaptionBasicWallType", ""),
                            SelectColumnCaption = FramingLocalizationUtils.GetString("globalCaptionTransfer", "")
                        }
                                                };

            // Each row wraps the element itself, so the returned selection holds the same element
            // objects taken from the template.
            viewModel.Items.Items =
                wallFloorRoofTypes.Select(wt => new MultiSelectItemModel<T>(true, GetDisplayName(wt), wt)).ToList();

            MultiSelectOkCancelWindow view = new MultiSelectOkCancelWindow();

            viewModel.OkCommand = new RelayCommand(x =>
            {
                view.DialogResult = true;

                view.Close();
            });

            viewModel.CancelCommand = new RelayCommand(x =>
            {
                view.DialogResult = false;

                view.Close();
            });

            view.DataContext = viewModel;

            view.DataContext = viewModel;

            view.Width = 400d;

            view.Height = 550d;

            view.Title = _title;

            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(view, "TransferWallTypesWindowSettings.xml", true, true);

            if (view.ShowDialog() == true)
            {
                return viewModel.Items.Items.Where(x => x.IsSelected).Select(x => x.Item).ToList();
            }

            return new List<T>();
        }

        private string GetDisplayName(T wt)
        {
            return wt.Name;
        }

        private Document GetTemplateDocument()
        {
            Document template = SheetTemplateDecorator.GetTemplateDocument(_currentDocument);

            if (template != null)
            {
                if (!DocumentUtils.IsDocumentsEqual(template, _currentDocument))
                {
                    return template;
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageCurrentDocumentIsTemplate"),
                                                     System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }

            return null;
        }
    }
}
