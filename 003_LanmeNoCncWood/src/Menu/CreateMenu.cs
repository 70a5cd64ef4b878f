/*
 * Builds the add-in's ribbon entry: a panel titled after the configured saw type, holding one
 * drop-down button whose items depend on what that saw type supports. Create reads the static
 * Core.SawType, and Core.Material for one type, to pick the panel label and to decide which
 * command groups to add. It then passes the panel to MenuCreator.Create and attaches contextual
 * help afterwards, because that step reads mainButton.CreatedButton. SetBitmapForMainButton picks
 * the button image and adds an update badge when the version check reports a newer build. That
 * check runs only when InitializedFromRevitStartUp is set.
 */
using LanmeNo.CncWood.Commands;
using LanmeNo.CncWood.Utils;
using Ac.ExtensionsApp;
using Autodesk.Revit.UI;
using System.Drawing;
using LanmeNo.Common;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.MenuBuilder;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.AppVerCheckUtils;
using CncTypeExtensions = LanmeNo.CncWood.Utils.CncTypeExtensions;

namespace LanmeNo.CncWood.Menu
{
    /// <summary>
    /// Static-only builder; its public static fields are process-wide state that Create reads on
    /// each call.
    /// </summary>
    class CreateMenu
    {
        /// <summary>
        /// StartUp.OnStartup sets this to true before calling Create; while it is false, Create
        /// skips the version check and the button never gets the update badge.
        /// </summary>
        public static bool InitializedFromRevitStartUp = false;
        public static bool IncludeExportOne = true;
        /// <summary>
        /// Builds the panel and drop-down for the current saw type and hands them to MenuCreator.
        /// For the LT product it returns at once, so no ribbon entry is added there.
        /// </summary>
        public static void Create(UIControlledApplication application)
        {
            if (application.ControlledApplication.Product == Autodesk.Revit.ApplicationServices.ProductType.LT)
                return;
            // Language is set before any GetString call below, since every command label is looked
            // up through Ac.Mui.Localization.
            Ac.Mui.Localization.Language = LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
            // Every Command below is given this assembly path together with its class's full name.
            var fullLocName = System.Reflection.Assembly.GetExecutingAssembly().Location;
            Panel settingsTab;
            // Default label; each following if replaces it when SawType matches, so an unmatched
            // saw type keeps the default. The checks are separate ifs rather than else-ifs, but
            // each tests a different enum value, so at most one of them applies.
            string mainTabLabel = "Hundegger BVX";
            if(Core.SawType == CncType.RandekSPL728)
                mainTabLabel = "Randek SPL728";
            if (Core.SawType == CncType.WeinmannBTLx)
                mainTabLabel = "WEINMANN BTLx";
            // For this saw type the label also depends on Core.Material: Steel gives the metal
            // variant and any other material gives the plain label.
            if (Core.SawType == CncType.WeinmannWup)
            {
                if (Core.Material == Autodesk.Revit.DB.Structure.StructuralMaterialType.Steel)
                    mainTabLabel = "WEINMANN WUP Metal";
                else
                    mainTabLabel = "WEINMANN WUP";
            }
            if(Core.SawType == CncType.RandekCdt4)
                mainTabLabel = "Randek CDT4";
            if(Core.SawType == CncType.WeinmannBtl)
                mainTabLabel = "WEINMANN BTL";
            if (Core.SawType == CncType.WeinmannBtlClt)
                mainTabLabel = "WEINMANN BTL CLT";
            if(Core.SawType == CncType.HundeggerPan)
                mainTabLabel = "Hundegger BVX2 Paneling";
            if (Core.SawType == CncType.HundeggerWup)
                mainTabLabel = "Hundegger BVX2";
            if (Core.SawType == CncType.EasyFrame)
                mainTabLabel = "EasyFrame";
            // LormeNix
            if (Core.SawType == CncType.LormeNixSawHouse)
                mainTabLabel = "LormeNix EHX";
            if (Core.SawType == CncType.SpidaSaw)
                mainTabLabel = "Spida SSF";
            if (Core.SawType == CncType.EasyFrameEzx)
                mainTabLabel = "EasyFrame EZX";
            // The panel is keyed by the component's definition id and gets the label chosen above.
            settingsTab = new Panel(CurrentPackage.Component.Definition.Id, mainTabLabel);

            // Stays false unless the version check runs, so a menu built outside Revit startup
            // always shows the plain image.
            bool packageUpdateRequired = false;
            if (InitializedFromRevitStartUp)
            {
                // Passed by ref to the version check; its value is not read afterwards in this
                // method.
                var noLicenceMessage = "";
                var desiredDownloadFolder = "";
                // If the AppShortName lookup throws, the exception is swallowed and the check
                // still runs with desiredDownloadFolder as assigned above.
                try
                {
                    desiredDownloadFolder = CurrentPackage.Component.Parameters.GetValue("AppShortName");
                }
                catch
                {
                }
                // Given the folder, the package id and the package's major, minor and build
                // numbers; in this method its result only affects the button image.
                packageUpdateRequired = VersionCheck.IsUpdateRequiredForCurrentBuild(desiredDownloadFolder,
                        ref noLicenceMessage, CurrentPackage.Package.Definition.Id, CurrentPackage.Package.VersionMinor,
                        CurrentPackage.Package.Definition.VersionMajor, CurrentPackage.Package.VersionBuild);
            }

            // The only top-level control; every command below goes into its Items, so the
            // drop-down order equals the order of the Add calls.
            var mainButton = new DropDownButton(CurrentPackage.Component.Definition.Id, "CNC Exporter");
            // The image is assigned here, before the button is added to the panel and before
            // MenuCreator.Create runs.
            SetBitmapForMainButton(mainButton, packageUpdateRequired);



            settingsTab.Items.Add(mainButton);

            // The two configuration commands are added for every saw type. Each Command uses the
            // class's full name as id and target, and the class's short name as the localization
            // key for its label.
            Command cConfigureConfigurationPaths = new Command(typeof(cConfigureConfigurationPaths).FullName,
                Ac.Mui.Localization.GetString("cConfigureConfigurationPaths"), fullLocName,
                typeof(cConfigureConfigurationPaths).FullName);
            mainButton.Items.Add(cConfigureConfigurationPaths);
            mainButton.Items.Add(new Separator());

            Command cConfigureExportParameters = new Command(typeof(cConfigureExportParameters).FullName,
                Ac.Mui.Localization.GetString("cConfigureExportParameters"), fullLocName, typeof(cConfigureExportParameters).FullName);
            mainButton.Items.Add(cConfigureExportParameters);
            mainButton.Items.Add(new Separator());

            // From here on, each group is gated by a CncTypeExtensions check on SawType and ends
            // with its own Separator, so a skipped group leaves no empty divider.
            if (CncTypeExtensions.AdvancedConfigurationAvailable(Core.SawType))
            {
                Command cAdvancedConfiguration = new Command(typeof(cAdvancedConfiguration).FullName,
                    Ac.Mui.Localization.GetString("cAdvancedConfiguration"), fullLocName, typeof(cAdvancedConfiguration).FullName);
                mainButton.Items.Add(cAdvancedConfiguration);
                mainButton.Items.Add(new Separator());
            }

            if (CncTypeExtensions.ExportOneBeamAvailable(Core.SawType))
            {
                Command cExportBeam = new Command(typeof(cExportBeam).FullName, Ac.Mui.Localization.GetString("cExportBeam"), fullLocName,
                typeof(cExportBeam).FullName);
                mainButton.Items.Add(cExportBeam);
                mainButton.Items.Add(new Separator());
            }

            // Single-panel and host-wide panel exports come as a pair under one gate, each
            // followed by a separator.
            if (CncTypeExtensions.ExportClPanelsAvailible(Core.SawType))
            {
                Command cExportCltPanel = new Command(typeof(cExportCltPanel).FullName,
                    Ac.Mui.Localization.GetString("cExportCltPanel"), fullLocName, typeof(cExportCltPanel).FullName);
                mainButton.Items.Add(cExportCltPanel);
                mainButton.Items.Add(new Separator());

                Command cExportHostCltPanels = new Command(typeof(cExportHostCltPanels).FullName,
                    Ac.Mui.Localization.GetString("cExportHostCltPanels"), fullLocName, typeof(cExportHostCltPanels).FullName);
                mainButton.Items.Add(cExportHostCltPanels);
                mainButton.Items.Add(new Separator());
            }

            // These two host exports share one trailing separator.
            if (CncTypeExtensions.ExportHostSheathingsAndPanels(Core.SawType))
            {
                Command cExportHostSheetingPanels = new Command(typeof(cExportHostSheetingPanels).FullName,
                    Ac.Mui.Localization.GetString("cExportHostSheetingPanels"), fullLocName, typeof(cExportHostSheetingPanels).FullName);

                mainButton.Items.Add(cExportHostSheetingPanels);

                Command cExportHostPanelingPanels = new Command(typeof(cExportHostPanelingPanels).FullName,
                    Ac.Mui.Localization.GetString("cExportHostPanelingPanels"), fullLocName, typeof(cExportHostPanelingPanels).FullName);

                mainButton.Items.Add(cExportHostPanelingPanels);
                mainButton.Items.Add(new Separator());
            }

            // The wall, floor and roof groups follow one pattern: a per-element export, a bulk
            // export added unless SawType is the type excluded in the inner check, then one
            // separator.
            if (CncTypeExtensions.ExportWallsAvailable(Core.SawType))
            {
                Command cExportWallBeams = new Command(typeof(cExportWallBeams).FullName,
                    Ac.Mui.Localization.GetString("cExportWallBeams"), fullLocName, typeof(cExportWallBeams).FullName);

                mainButton.Items.Add(cExportWallBeams);

                // Only the bulk entry is dropped for this saw type; the per-element wall export
                // stays.
                if (Core.SawType != CncType.RandekCdt4)
                {
                    Command cExportAllWalls = new Command(typeof(cExportAllWalls).FullName,
                        Ac.Mui.Localization.GetString("cExportAllWalls"), fullLocName, typeof(cExportAllWalls).FullName);

                    mainButton.Items.Add(cExportAllWalls);
                }

                mainButton.Items.Add(new Separator());
            }

            if (CncTypeExtensions.ExportFloorsAvailable(Core.SawType))
            {
                Command cExportFloorBeams = new Command(typeof(cExportFloorBeams).FullName,
                    Ac.Mui.Localization.GetString("cExportFloorBeams"), fullLocName, typeof(cExportFloorBeams).FullName);

                mainButton.Items.Add(cExportFloorBeams);

                // Same exclusion as for walls; the floor group keeps its per-element export.
                if (Core.SawType != CncType.RandekCdt4)
                {
                    Command cExportAllFloors = new Command(typeof(cExportAllFloors).FullName,
                        Ac.Mui.Localization.GetString("cExportAllFloors"), fullLocName, typeof(cExportAllFloors).FullName);

                    mainButton.Items.Add(cExportAllFloors);
                }

                mainButton.Items.Add(new Separator());
            }

            if (CncTypeExtensions.ExportRoofsAvailable(Core.SawType))
            {
                Command cExportRoofBeams = new Command(typeof(cExportRoofBeams).FullName,
                    Ac.Mui.Localization.GetString("cExportRoofBeams"), fullLocName, typeof(cExportRoofBeams).FullName);

                mainButton.Items.Add(cExportRoofBeams);

                // Same exclusion again for roofs.
                if (Core.SawType != CncType.RandekCdt4)
                {
                    Command cExportAllRoofs = new Command(typeof(cExportAllRoofs).FullName,
                        Ac.Mui.Localization.GetString("cExportAllRoofs"), fullLocName, typeof(cExportAllRoofs).FullName);

                    mainButton.Items.Add(cExportAllRoofs);
                }

                mainButton.Items.Add(new Separator());
            }

            if (CncTypeExtensions.ExportTrussesAvailable(Core.SawType))
            {
                Command cExportTrussBeams = new Command(typeof(cExportTrussBeams).FullName,
                    Ac.Mui.Localization.GetString("cExportTrussBeams"), fullLocName, typeof(cExportTrussBeams).FullName);

                mainButton.Items.Add(cExportTrussBeams);

                // Trusses drop the bulk entry for two saw types, one more than the wall, floor and
                // roof groups.
                if (Core.SawType != CncType.WeinmannWup && Core.SawType != CncType.RandekCdt4)
                {
                    Command cExportAllTrusses = new Command(typeof(cExportAllTrusses).FullName,
                        Ac.Mui.Localization.GetString("cExportAllTrusses"), fullLocName, typeof(cExportAllTrusses).FullName);

                    mainButton.Items.Add(cExportAllTrusses);
                }

                mainButton.Items.Add(new Separator());
            }


            // Schedule-driven beam export, gated on its own so a saw type can have it without the
            // panel schedule export below.
            if (CncTypeExtensions.ExportExportScheduleBeamsAvailable(Core.SawType))
            {
                Command cExportScheduleBeams = new Command(typeof(cExportScheduleBeams).FullName,
                    Ac.Mui.Localization.GetString("cExportScheduleBeams"), fullLocName, typeof(cExportScheduleBeams).FullName);

                mainButton.Items.Add(cExportScheduleBeams);

                mainButton.Items.Add(new Separator());
            }

            // Schedule-driven panel export, with its own gate and separator.
            if (CncTypeExtensions.ExportExportSchedulePanelsAvailable(Core.SawType))
            {
                Command cExportSchedulePanels = new Command(typeof(cExportSchedulePanels).FullName,
                    Ac.Mui.Localization.GetString("cExportSchedulePanels"), fullLocName, typeof(cExportSchedulePanels).FullName);

                mainButton.Items.Add(cExportSchedulePanels);

                mainButton.Items.Add(new Separator());
            }


            // All three schedule frame exports, for walls, floors and roofs, share one gate and
            // one separator.
            if (CncTypeExtensions.ExportScheduleFramesAvailable(Core.SawType))
            {

                Command cExportScheduleWallFrames = new Command(typeof(cExportScheduleWallFrames).FullName, Ac.Mui.Localization.GetString("cExportScheduleWallFrames"), fullLocName,
                typeof(cExportScheduleWallFrames).FullName);
                mainButton.Items.Add(cExportScheduleWallFrames);

                Command cExportScheduleFloorFrames = new Command(typeof(cExportScheduleFloorFrames).FullName, Ac.Mui.Localization.GetString("cExportScheduleFloorFrames"), fullLocName,
                typeof(cExportScheduleFloorFrames).FullName);
                mainButton.Items.Add(cExportScheduleFloorFrames);

                Command cExportScheduleRoofFrames = new Command(typeof(cExportScheduleRoofFrames).FullName, Ac.Mui.Localization.GetString("cExportScheduleRoofFrames"), fullLocName,
                typeof(cExportScheduleRoofFrames).FullName);
                mainButton.Items.Add(cExportScheduleRoofFrames);

                mainButton.Items.Add(new Separator());

            }


            // Nailing-line generation is a single entry with its own gate.
            if (CncTypeExtensions.GenerateNailingLinesAvailable(Core.SawType))
            {
                Command cGenerateSheathingNailingLines = new Command(typeof(cGenerateSheathingNailingLines).FullName, Ac.Mui.Localization.GetString("cGenerateSheathingNailingLines"), fullLocName,
                typeof(cGenerateSheathingNailingLines).FullName);
                mainButton.Items.Add(cGenerateSheathingNailingLines);

                mainButton.Items.Add(new Separator());

            }

            // Help and About are always added last and, unlike the other commands, carry a 16x16
            // icon. No separator follows them, so the list ends without a divider.
            var cEHelp = new Command(typeof(cEHelp).FullName,
                Ac.Mui.Localization.GetString("cEHelp"), fullLocName, typeof(cEHelp).FullName,
                Properties.Resources.icon_16x16_help);
            mainButton.Items.Add(cEHelp);

            var cAbout = new Command(typeof(cAbout).FullName,
                Ac.Mui.Localization.GetString("cAbout"), fullLocName, typeof(cAbout).FullName,
                Properties.Resources.icon_16x16_about1);
            mainButton.Items.Add(cAbout);

            // Hands the finished panel to MenuCreator together with the tab names read from the
            // package and component parameters.
            MenuCreator.Create(application, settingsTab, CurrentPackage.Package.Parameters.GetValue("RibbonTabName"), CurrentPackage.Component.Parameters.GetValue("RibbonTabName"));
            // Help is attached only after MenuCreator.Create because it reads
            // mainButton.CreatedButton; any exception here is swallowed and the menu remains
            // without contextual help.
            try
            {
                ContextualHelp help = new ContextualHelp(ContextualHelpType.Url, Commands.cEHelp.GetHelpURL());
                mainButton.CreatedButton.SetContextualHelp(help);

                // The same help object is set on every drop-down item, so each entry points to the
                // same URL as the button.
                foreach (var item in mainButton.CreatedButton.GetItems())
                {
                    item.SetContextualHelp(help);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the built-in cnc32/cnc16 images and replaces the large image when the component
        /// names an image file that exists next to the assembly. When update is true, it also draws
        /// the recommended-update badge onto the chosen large image.
        /// </summary>
        internal static void SetBitmapForMainButton(DropDownButton mainButton, bool update)
        {
            mainButton.LargeImage = Properties.Resources.cnc32;
            mainButton.SmallImage = Properties.Resources.cnc16;

            // Any failure while reading the parameter or loading the file leaves the built-in
            // images in place.
            try
            {
                string executingLocation = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly()
                  .Location);
                var imageFileName = CurrentPackage.Component.Parameters.GetValue("ImageFileName");

                // A null parameter skips the override; a name with no file on disk also keeps the
                // defaults.
                if (imageFileName != null)
                {
                    // A relative name resolves against the assembly's folder, e.g. folder D with
                    // name x.png gives D\x.png; a rooted name is used as given, since Path.Combine
                    // then ignores the folder.
                    string imageFile = System.IO.Path.Combine(executingLocation, imageFileName);
                    if (System.IO.File.Exists(imageFile))
                    {
                        // Only LargeImage is replaced; the small image stays the built-in cnc16.
                        System.Drawing.Bitmap bm = new System.Drawing.Bitmap(imageFile);

                        mainButton.LargeImage = bm;
                    }
                }
            }
            catch
            {

            }

            // The badge goes onto whichever large image was chosen above, so a custom image gets
            // it too.
            if (update)
            {
                // If drawing the badge throws, the exception is swallowed and the button keeps the
                // image set above.
                try
                {
                    // Copied into a local because AddUpdateImage takes the image by ref; the
                    // result is wrapped in a new Bitmap before it is assigned back.
                    Image img = mainButton.LargeImage;
                    ImageUtils.AddUpdateImage(ref img, Properties.Resources.recommendedupdate32);
                    mainButton.LargeImage = new Bitmap(img);
                }
                catch
                {
                }
            }
        }
    }
}
