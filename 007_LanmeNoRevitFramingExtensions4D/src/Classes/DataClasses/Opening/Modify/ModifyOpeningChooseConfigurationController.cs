/*
 * The modify-opening window: the opening configurations of the opening's kind (window, door or
 * system opening, from its category, as DefaultFrameInfo picks them) under the frame's framing
 * configuration are offered in the window's configuration list, the one the opening was framed
 * with chosen first; choosing one binds it to the window for editing. Its manager is the
 * modify-opening one, so the window's own save leaves the configuration files alone. OK and Apply
 * (ModifyOpeningApplyManager) write the window's values into the chosen configuration, put it on
 * the opening as OpeningConfigurationApplyManager does (its defaults, then the configuration) and
 * run the caller's action, which rebuilds the opening(s). Written from its callers (OpeningModifyer,
 * MultipleOpeningModifier).
 */
using System;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify
{
    public class ModifyOpeningChooseConfigurationController
    {
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly BeamTypesCahce _beamCache;

        public ModifyOpeningChooseConfigurationController(FrameOpening fOpening, TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            _fOpening = fOpening;
            _frame = frame;
            _doc = doc;
            _beamCache = beamCache;
        }

        /// <summary>
        /// Shows the window modeless and returns it; onOkAction runs after the chosen configuration
        /// is on the opening.
        /// </summary>
        public MainWindow ShowModifyOpeningForm(Element selectedElement, Action onOkAction)
        {
            var openingType = GetOpeningType();
            var confData = _frame.GetFrameConfigurationData(_frame.CommonWallFrameInfo.GetFrameHost(_doc), openingType);
            var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            var window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
            window.OpeningConfData = confData;
            window.InitDocumentAndBeams(_doc, _beamCache, GLOBAL_SETTINGS.GlobalDetailsStatic);
            window.OpeningConfigOrJoinedOpeningConfigController = new FrameInfoOpeningConfigManagerModifyOpening(confData,
                _frame.DefaultFrameInfo as FrameConfigurationInfo, window, _doc, _fOpening.InitialConfigurationName, mt, _beamCache);

            var configs = FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>
                .GeRepository(FrameInfoOpeningConfig.GetPath(confData), _frame).Configurations
                .Select(x => x.Item).Where(x => x.OpeningType == openingType).ToList();
            window.cbConfigs.ItemsSource = configs;
            window.cbConfigs.SelectionChanged += (_, _) =>
            {
                var chosen = window.GetCurrentOpeningConfiguration();
                if (chosen != null)
                {
                    window.BindCurrentConfig(chosen, mt, confData.CT);
                }
            };
            window.cbConfigs.SelectedItem = configs.FirstOrDefault(x => x.ConfigurationName == _fOpening.InitialConfigurationName)
                                            ?? configs.FirstOrDefault();
            if (window.WPF != null)
            {
                window.WPF.CC = window.OpeningConfigOrJoinedOpeningConfigController;
            }
            window.SetTitle(Localization.GetString("globalCaptionModifyOpening", "Modify Opening"), _doc, _frame, _fOpening);

            new ModifyOpeningApplyManager(window, new UIDocument(_doc), OpeningOpeningJoinType.Invalid, openingType, () =>
            {
                ApplyChosenConfiguration(window);
                onOkAction?.Invoke();
            }).Show();
            return window;
        }

        /// <summary>
        /// Nothing is put on the opening when no configuration is chosen.
        /// </summary>
        private void ApplyChosenConfiguration(MainWindow window)
        {
            var config = window.GetCurrentOpeningConfiguration();
            if (config == null)
            {
                return;
            }
            window.WPF?.PersistOpeningFromModifyOpeningConfigs(_doc);
            FrameOpeningSettingsApplier.ApplyDefault(_fOpening, config, _doc, _frame);
            new OpeningSettingApplyer(_doc, _frame).Apply(_fOpening, config);
        }

        private WallOpeningType GetOpeningType()
        {
            var categoryId = _fOpening.OpeningInfo.GetOpening(_doc)?.Category?.Id.IntOrLong();
            if (categoryId == (long)BuiltInCategory.OST_Windows)
            {
                return WallOpeningType.Window;
            }
            return categoryId == (long)BuiltInCategory.OST_Doors ? WallOpeningType.Door : WallOpeningType.SystemOpening;
        }
    }
}
