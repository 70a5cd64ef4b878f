/*
 * Opens the frame-type override settings in a modal window for manual testing against the current
 * Revit document, and saves the result to Override.xml in application data. TestUi first gets a
 * model from GetTestModel. That method reloads the saved XML and runs its types and levels through
 * their FindAndUpdateType calls. If nothing usable is saved, it builds a default model with one
 * top-stud override and one vertical-stud override. The model is wrapped in
 * FrameTypesOverrideSettingsVm and shown in a TemplateWindowHost whose templates come from a
 * merged resource dictionary. After the window closes, the model's types and level names are
 * refreshed and the same instance is written back to the file.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using LanmeNo.Common.Persistance;
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;
using LevelType = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel.LevelType;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
    public class Test
    {
        /// <summary>
        /// Document read for levels and framing symbols, and passed to the view model and to every
        /// type and level update.
        /// </summary>
        private readonly Document _doc;

        public Test(Document doc)
        {
            _doc = doc;
        }

        public void TestUi()
        {
            // The same instance is serialized after the window closes, so the file receives
            // whatever state this object holds at that point.
            var overrides = GetTestModel();
            var vm = new FrameTypesOverrideSettingsVm(overrides, _doc, null);
            // Width and MinWidth are both 1000, so the window cannot be narrowed below its opening
            // width.
            var window = new TemplateWindowHost{DataContext = vm, Width = 1000, MinWidth = 1000, Height = 700};
            // Merged before ShowDialog so the template resources are already present while the
            // window is shown.
            SetTemplateDictionaries(window);
            // ShowDialog blocks until the window closes, and its result is ignored, so the refresh
            // and save below run on every close.
            window.ShowDialog();
            overrides.GetAllTypes().ForEachExt(t => t.UpdateTypeInfo(_doc, false, false));
            overrides.GetAllLevels().ForEachExt(l => l.RefreshName(_doc));
            // Uses the same file name that GetTestModel reads, so the next run starts from the
            // state saved here.
            AppDomainUtils.ApplicationData.SerializeXml(overrides, "Override.xml");
        }

        private FrameTypesOverrideSettings GetTestModel()
        {
            // A result that is null or is not a FrameTypesOverrideSettings leaves model null,
            // which falls through to the default model below.
            var model = AppDomainUtils.ApplicationData.DeserializeXml(typeof(FrameTypesOverrideSettings), "Override.xml") as FrameTypesOverrideSettings;
            if(model != null)
            {
                // One TypesChecker is shared by every type in the loaded model, each checked
                // against the global beams cache and the current structural material type.
                var tc = new TypesChecker(new TypesFilter());
                model.GetAllTypes().ForEachExt(t =>
                {
                    tc.FindAndUpdateType(t, GLOBAL_SETTINGS.GlobalBeamsCache,  GLOBAL_STATE.GetCurrentStructuralMaterialType());
                });

                model.GetAllLevels().ForEachExt(l =>
                {
                    l.FindAndUpdateType(_doc);
                });

                return model;
                
            }
            // With no structural framing symbols, symbol is null, and with no levels, level and
            // levelLast are null; both default overrides use this same symbol.
            var symbol = _doc.GetFamilySymbolsOfCategory(BuiltInCategory.OST_StructuralFraming).FirstOrDefault() as FamilySymbol;
            var levels = _doc.GetAllLevels(); 
            var level = levels.FirstOrDefault();
            // With a single level, level and levelLast are the same element, so the vertical range
            // starts and ends at that level.
            var levelLast = levels.LastOrDefault();
            return new FrameTypesOverrideSettings
                {
                    Horizontal = new FrameElementTypeOverridesGroup<PersistableElement>
                    {
                        Overrides = new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>
                        {
                            new FrameElementTypeOverrides<PersistableElement>
                            {
                                FrameElementType = StudType.TopStud,
                                Overrides = new ObservableCollection<TypeAndPrecondition<PersistableElement>>
                                {
                                    new TypeAndPrecondition<PersistableElement>
                                    {
                                        // The top-stud range runs from the first level up to the
                                        // LevelType.MostTop marker rather than to a concrete
                                        // level.
                                        Preconditions = new RangeItem<PersistableElement>
                                        {
                                            From = new PersistableElement(level), 
                                            To = LevelType.MostTop.GetPersistableElementRepresentation()
                                        },
                                        Type = new SerializedTypeByDepth(symbol)
                                    }
                                }
                            }
                        }
                    },
                    Vertical = new FrameElementTypeOverridesGroup<PersistableElement>
                    {
                        Overrides = new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>
                        {
                            new FrameElementTypeOverrides<PersistableElement>
                            {
                                FrameElementType = StudType.VerticalStud,
                                Overrides = new ObservableCollection<TypeAndPrecondition<PersistableElement>>
                                {
                                    new TypeAndPrecondition<PersistableElement>
                                    {
                                        // The vertical-stud range is bounded by the first and last
                                        // levels in the order that GetAllLevels returns them.
                                        Preconditions = new RangeItem<PersistableElement>
                                        {
                                            From = new PersistableElement(level), 
                                            To = new PersistableElement(levelLast), 
                                        },
                                        Type = new SerializedTypeByDepth(symbol)
                                    }
                                }
                            }
                        }
                    },
                };
        }

        private void SetTemplateDictionaries(TemplateWindowHost window)
        {
            // Pack URI to FrameOverrideTemplates.xaml inside this assembly, resolved either as
            // relative or absolute.
            var resources = new ResourceDictionary
            {
                Source = new Uri(@"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\Classes\DataClasses\DefaultConfig\Types\TypesOverride\View\FrameOverrideTemplates.xaml", UriKind.RelativeOrAbsolute)
            };
            window.Resources.MergedDictionaries.Add(resources);
        }
    }
}
