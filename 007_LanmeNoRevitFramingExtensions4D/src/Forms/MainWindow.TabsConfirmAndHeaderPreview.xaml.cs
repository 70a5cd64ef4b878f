/*
 * Handles the settings window's tab switching, preview images, confirm and close handling, and 3D
 * header preview. Focus or selection changes on a tab control go through TabSelectionChanged. For
 * a nogging view model it shows a type preview image; for a tab item it calls InitRanges, which
 * stamps opening, bearing and join kinds onto every range set of CurrentConfiguration and picks
 * CurrentRanges by the tab's tag. The OK button persists the mark config, the configuration
 * controllers and the config manager in a fixed order, and closes only if every save succeeded;
 * closing persists defaults again. GetBeamsByConfig stacks HelixToolkit boxes upward from a fixed
 * center to picture a header type, using DrawHeaderX for rows of upright beams.
 */
using LanmeNo.CommonControls;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using HelixToolkit.Wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace LanmeNo.Revit.FramingExtensions4D.Forms;

public partial class MainWindow : Window, INotifyPropertyChanged, IBindCondigurationToFramingWindow, IComponentConnector
{
    private void InitRanges(string tabTag)
    {
        // Without a loaded configuration there is nothing to stamp or select, so CurrentRanges and
        // CurrentRangesName keep their previous values.
        if (CurrentConfiguration == null)
        {
            return;
        }

        // Every call rewrites the kind markers on all ten range sets, whichever tab was chosen.
        // Each set therefore always carries its opening type and bearing type, however the
        // configuration was loaded. Any exception stops the remaining steps silently.
        try
        {
            CurrentConfiguration.WindowOpeningsRanges.BearingWalls.OpeningType = WallOpeningType.Window;
            CurrentConfiguration.WindowOpeningsRanges.NonBearingWalls.OpeningType = WallOpeningType.Window;
            CurrentConfiguration.WindowOpeningsRanges.BearingWalls.BearingType = BearingType.Bearing;
            CurrentConfiguration.WindowOpeningsRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

            CurrentConfiguration.DoorOpeningsRanges.BearingWalls.OpeningType = WallOpeningType.Door;
            CurrentConfiguration.DoorOpeningsRanges.NonBearingWalls.OpeningType = WallOpeningType.Door;
            CurrentConfiguration.DoorOpeningsRanges.BearingWalls.BearingType = BearingType.Bearing;
            CurrentConfiguration.DoorOpeningsRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

            CurrentConfiguration.SystemOpeningsRanges.BearingWalls.OpeningType = WallOpeningType.SystemOpening;
            CurrentConfiguration.SystemOpeningsRanges.NonBearingWalls.OpeningType = WallOpeningType.SystemOpening;
            CurrentConfiguration.SystemOpeningsRanges.BearingWalls.BearingType = BearingType.Bearing;
            CurrentConfiguration.SystemOpeningsRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

            // Join range sets also record an opening type: window-window joins count as Window,
            // door-window joins as Door. The join kind is kept separately in
            // OpeningToOpeningJoinType.
            CurrentConfiguration.WindowWindowJoinRanges.BearingWalls.OpeningType = WallOpeningType.Window;
            CurrentConfiguration.WindowWindowJoinRanges.NonBearingWalls.OpeningType = WallOpeningType.Window;
            CurrentConfiguration.WindowWindowJoinRanges.BearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.WindowToWindow;
            CurrentConfiguration.WindowWindowJoinRanges.NonBearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.WindowToWindow;
            CurrentConfiguration.WindowWindowJoinRanges.BearingWalls.BearingType = BearingType.Bearing;
            CurrentConfiguration.WindowWindowJoinRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

            CurrentConfiguration.DoorWindowJoinRanges.BearingWalls.OpeningType = WallOpeningType.Door;
            CurrentConfiguration.DoorWindowJoinRanges.NonBearingWalls.OpeningType = WallOpeningType.Door;
            CurrentConfiguration.DoorWindowJoinRanges.BearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;
            CurrentConfiguration.DoorWindowJoinRanges.NonBearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;
            CurrentConfiguration.DoorWindowJoinRanges.BearingWalls.BearingType = BearingType.Bearing;
            CurrentConfiguration.DoorWindowJoinRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

            // The caption is set before the tag is matched. A tag that fits none of the five
            // branches still changes CurrentRangesName but leaves CurrentRanges on the previous
            // tab's set.
            CurrentRangesName = OpeningVmConstants.GetOpeningTabCaption(tabTag);
            if (tabTag == "WindowFraming")
            {
                CurrentRanges = CurrentConfiguration.WindowOpeningsRanges;
            }

            if (tabTag == "DoorFraming")
            {
                CurrentRanges = CurrentConfiguration.DoorOpeningsRanges;
            }

            if (tabTag == "OpeningFraming")
            {
                CurrentRanges = CurrentConfiguration.SystemOpeningsRanges;
            }

            if (tabTag == "WindowWindowJoin")
            {
                CurrentRanges = CurrentConfiguration.WindowWindowJoinRanges;
            }

            if (tabTag == "DoorWindowJoin")
            {
                CurrentRanges = CurrentConfiguration.DoorWindowJoinRanges;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Focus events pass the sender itself, so a tab control that gains focus re-runs the same
    /// selection logic as a real selection change.
    /// </summary>
    private void tc_GotFocus(object sender, RoutedEventArgs e)
    {
        if (e != null)
        {
            TabSelectionChanged(sender);
        }
    }

    /// <summary>
    /// SelectionChanged bubbles up from nested selectors such as grids or combo boxes, so e.Source
    /// may not be a tab control. TabSelectionChanged ignores such sources. Marking the event
    /// handled keeps it from reaching outer tab controls as well.
    /// </summary>
    private void tc_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e != null)
        {
            TabSelectionChanged(e.Source);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Depending on the tab control's content, SelectedValue is either a NoggingInfoVM or a
    /// TabItem. The first shows a type preview; the second switches the active range set.
    /// </summary>
    private void TabSelectionChanged(object source)
    {
        try
        {
            // In the smart assemblies tool, tab changes neither toggle the preview nor switch
            // ranges.
            if (GLOBAL_SETTINGS.IsSmartAssembliesTool)
            {
                return;
            }

            if (source is TabControl)
            {
                object selectedValue = (source as TabControl).SelectedValue;
                if (selectedValue != null)
                {
                    // The preview is hidden on every selection. It comes back only for a nogging
                    // item whose "ruleParG" parameter exists and is visible.
                    ImageTypePreviewVisible = false;
                    if (selectedValue is NoggingInfoVM)
                    {
                        try
                        {
                            NoggingInfoVM opening = selectedValue as NoggingInfoVM;
                            try
                            {
                                RuleParameterExtended ruleParameterExtended = opening.RuleParameters.FindParameter("ruleParG");
                                if (ruleParameterExtended != null && ruleParameterExtended.IsVisible)
                                {
                                    ImageTypePreviewVisible = true;
                                    // WPF builds the preview image from the selected item's rule
                                    // parameters, so the image always matches the nogging item
                                    // just selected.
                                    WPF.SetTypePreviewImage(opening.RuleParameters);
                                }
                            }
                            catch
                            {
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (selectedValue is TabItem)
                    {
                        TabItem tabItem = selectedValue as TabItem;
                        if (tabItem.Tag != null)
                        {
                            try
                            {
                                // The cast assumes the Tag holds a string. Any other Tag type
                                // throws, the exception is caught, and the ranges stay as they
                                // were.
                                string nameTabItem = (string)tabItem.Tag;
                                InitRanges(nameTabItem);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The bitmap named by imageName is looked up in the add-in's resources. If none is found, the
    /// opening-framing preview named in WPF.TreeInfo is tried instead. The image found is converted
    /// to a WPF ImageSource through a PNG memory stream and stored in ImageFromForm. The method
    /// returns true only when one of the two lookups succeeded.
    /// </summary>
    public bool SetImage(string imageName)
    {
        System.Drawing.Image image = null;
        System.Resources.ResourceManager rm = LanmeNo.Revit.FramingExtensions4D.Properties.Resources.ResourceManager;
        // GetObject returns null for an unknown resource name, and that null is what sends control
        // to the fallback branch below.
        image = (System.Drawing.Image)rm.GetObject(imageName);
        try
        {
            if (image != null)
            {
                Stream imageStream = new MemoryStream();
                // System.Drawing images cannot be bound in WPF directly, so the image is
                // re-encoded as PNG and decoded by ImageSourceConverter.
                image.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
                imageStream.Position = 0;
                ImageFromForm = new ImageSourceConverter().ConvertFrom(imageStream) as ImageSource;
                return true;
            }

            try
            {
                // The fallback needs both WPF and its TreeInfo; if either is null, the method
                // returns false.
                if (WPF != null && WPF.TreeInfo != null)
                {
                    image = (System.Drawing.Image)rm.GetObject(WPF.TreeInfo.OpeningFraming.PreviewResourceImage);
                    if (image != null)
                    {
                        Stream imageStream2 = new MemoryStream();
                        image.Save(imageStream2, System.Drawing.Imaging.ImageFormat.Png);
                        imageStream2.Position = 0;
                        ImageFromForm = new ImageSourceConverter().ConvertFrom(imageStream2) as ImageSource;
                        return true;
                    }
                }
            }
            catch
            {
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Save steps run in a fixed order: model update, mark config, default configuration name and
    /// controller save, opening controller save, then config manager. The window closes with a true
    /// result only if the config manager's checks passed. Any exception skips the rest, and the
    /// window stays open.
    /// </summary>
    public void buttonOK_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            try
            {
                // When no ConfigManager exists, WPF writes its state into the project document
                // first. A failure here is ignored so that the saves below still run.
                if (ConfigManager == null)
                {
                    WPF.UpdateModel(ProjectDocument);
                }
            }
            catch
            {
            }

            PersistMark();
            if (_ConfigController != null)
            {
                // Only the multi-configuration controllers record which configuration is the
                // default in the project document before saving.
                if (_ConfigController is MultiConfigController || _ConfigController is DetailsMultiConfigController)
                {
                    DefaultConfigurationName defaultInfo = DefaultConfigurationName.GetConfig();
                    defaultInfo.ConfigurationName = _ConfigController.DefaultConfig;
                    defaultInfo.Persist(ProjectDocument, "");

                    btSave_Click(null, null);
                }
            }

            // The modify-opening manager is excluded, so its changes are not written by this
            // button.
            if (OpeningConfigOrJoinedOpeningConfigController != null && !(OpeningConfigOrJoinedOpeningConfigController is FrameInfoOpeningConfigManagerModifyOpening))
            {
                OpeningConfigOrJoinedOpeningConfigController.btSave_Click(null, null);
            }

            bool isAllPersistedOK = true;
            if (_configManager != null)
            {
                // For smart assemblies, the dynamic update settings are always written. The
                // configuration itself is saved only if the assembly view items can be told apart
                // for the current configuration name. Otherwise the flag below keeps the window
                // open.
                if (_configManager.IsSmartAssemblies)
                {
                    _configManager.DynamicUpateSettings.Pesisit();
                    if ((_configManager.GetCurentConfig() as DefaultWorkShopmanager).AssemblyViewsConfig.IsAllItemsUniquelyComparable(ProjectDocument, CurrentConfigName))
                    {
                        _configManager.btSave_Click(null, null);
                        _configManager.PersistDefault();
                    }
                    else
                    {
                        isAllPersistedOK = false;
                    }
                }
                else
                {
                    _configManager.btSave_Click(null, null);
                    _configManager.PersistDefault();
                }
            }

            if (isAllPersistedOK)
            {
                SetDialogResult(true);
                Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// DialogOrModlessResult is set first because WPF throws when DialogResult is set on a window
    /// not opened with ShowDialog. The catch then lets a modeless window still report its result
    /// through DialogOrModlessResult.
    /// </summary>
    private void SetDialogResult(bool result)
    {
        try
        {
            DialogOrModlessResult = result;
            base.DialogResult = result;
        }
        catch
        {
        }
    }

    /// <summary>
    /// The mark configuration is optional; when it is null, nothing is written.
    /// </summary>
    private void PersistMark()
    {
        try
        {
            if (_markConf != null)
            {
                _markConf.Persist();
            }
        }
        catch
        {
        }
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
        // Cancel saves nothing here itself, but closing still runs Window_Closed, which persists
        // defaults, column sizes and the mark config.
        SetDialogResult(result: false);
        Close();
    }

    private void TextBox_GotFocus(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Each column is renamed from the property's DisplayName when it has one. Internal properties
    /// are then dropped by setting e.Cancel, which keeps the column out of the grid.
    /// </summary>
    private void dataGrid1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
    {
        try
        {
            string headerName = GetPropertyDisplayName(e.PropertyDescriptor);
            if (!string.IsNullOrEmpty(headerName))
            {
                e.Column.Header = headerName;
            }

            if (e.PropertyName == "IsVisible" || e.PropertyName == "FrameHostLinkFramingType")
            {
                e.Cancel = true;
            }

            // The wood grade column is kept only when the wood tool is active.
            if (e.PropertyName == "FmWoodGrade" && !GLOBAL_STATE.IsWoodTool())
            {
                e.Cancel = true;
            }

            // These two properties end with e.Cancel set, so they are not added to the grid even
            // though their column is styled first.
            if (e.PropertyName == "FramingLayer" || e.PropertyName == "Framing")
            {
                e.Column.IsReadOnly = true;
                e.Column.CellStyle = new Style(typeof(DataGridCell));
                e.Column.CellStyle.Setters.Add(new Setter(Control.ForegroundProperty, Brushes.DimGray));
                e.Cancel = true;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Both PropertyDescriptor and PropertyInfo are accepted. A display name is returned only when
    /// the attribute is present and is not the shared Default instance; in every other case,
    /// including null or another descriptor type, the result is null.
    /// </summary>
    public static string GetPropertyDisplayName(object descriptor)
    {
        if (descriptor is PropertyDescriptor pd)
        {
            if (pd.Attributes[typeof(DisplayNameAttribute)] is DisplayNameAttribute displayNameAttibute && displayNameAttibute != DisplayNameAttribute.Default)
            {
                return displayNameAttibute.DisplayName;
            }
        }
        else if (descriptor is PropertyInfo pi)
        {
            // With inherit set to true, a DisplayName declared on an overridden base property is
            // found as well; the first non-default one wins.
            object[] attributes = pi.GetCustomAttributes(typeof(DisplayNameAttribute), inherit: true);
            foreach (object a in attributes)
            {
                if (a is DisplayNameAttribute displayNameAttibute2 && displayNameAttibute2 != DisplayNameAttribute.Default)
                {
                    return displayNameAttibute2.DisplayName;
                }
            }
        }

        return null;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        BoxVisual3D r = new BoxVisual3D();
    }

    /// <summary>
    /// Each save sits in its own try block, so one failure does not stop the others. After OK, this
    /// runs as well, so those settings are written a second time.
    /// </summary>
    private void Window_Closed(object sender, CancelEventArgs e)
    {
        try
        {
            if (_configManager != null)
            {
                _configManager.PersistDefault();
            }
        }
        catch
        {
        }

        try
        {
            if (ColumnSizes != null)
            {
                // Column widths are written to "WorkshopColumnSizes.xml" whenever a ColumnSizes
                // object exists, whether the window was confirmed or cancelled.
                ColumnSizes.Pesisit("WorkshopColumnSizes.xml");
            }
        }
        catch
        {
        }

        try
        {
            _markConf.Persist();
        }
        catch
        {
        }

        try
        {
            // The default configuration name is stored on close except for the details-multi and
            // modification controllers. Under the OK button, only the multi controllers store it.
            if (_ConfigController != null && !(_ConfigController is DetailsMultiConfigController) && !(_ConfigController is ModificationConfigController))
            {
                DefaultConfigurationName defaultInfo = DefaultConfigurationName.GetConfig();
                defaultInfo.ConfigurationName = _ConfigController.DefaultConfig;
                defaultInfo.Persist(ProjectDocument, "");
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Units are the preview's own. The opening top is at z = 100, and each beam is 150 long in X,
    /// 5 (B) thick and 12 (H) deep, with a 0.2 gap (OFFSET). The list always starts with default
    /// lights. Header rows are stacked upward: first upright beams, then flat beams, then a second
    /// upright set and a second flat set, with counts and side taken from the header type.
    /// </summary>
    public List<Visual3D> GetBeamsByConfig(OpeningHeaderType headerType, bool drawWindow)
    {
        List<Visual3D> beam3D = new List<Visual3D>();
        beam3D.Add(new DefaultLights());
        double LENGTH = 150.0;
        double B = 5.0;
        double H = 12.0;
        double OFFSET = 0.2;
        Point3D CENTER = new Point3D(0.0, 0.0, 100.0);
        Point3D _currentCENTER = CENTER;
        // The single & evaluates both operands, but the result equals &&: the wall and studs are
        // drawn only for wall frames when drawWindow is true.
        if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame & drawWindow)
        {
            // A translucent-looking pane for the opening, 97.5 high and centered at z = 52.5, so
            // it spans z 3.75 to 101.25.
            BoxVisual3D benam = new BoxVisual3D
            {
                Width = 0.5,
                Height = CENTER.Z - B / 2.0,
                Length = LENGTH,
                Center = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z / 2.0 + B / 2.0),
                Fill = Brushes.LightSkyBlue
            };

            beam3D.Add(benam);

            //right
            BoxVisual3D benam2 = new BoxVisual3D
            {
                Width = 2.0,
                Height = CENTER.Z,
                Length = 2.0,
                Center = new Point3D(_currentCENTER.X + LENGTH / 2.0, _currentCENTER.Y, _currentCENTER.Z / 2.0 + B / 2.0),
                Fill = Brushes.SaddleBrown
            };
            beam3D.Add(benam2);

            //left
            BoxVisual3D benam3 = new BoxVisual3D
            {
                Width = 2.0,
                Height = CENTER.Z,
                Length = 2.0,
                Center = new Point3D(_currentCENTER.X - LENGTH / 2.0, _currentCENTER.Y, _currentCENTER.Z / 2.0 + B / 2.0),
                Fill = Brushes.SaddleBrown
            };
            beam3D.Add(benam3);

            // The bottom plate is centered at z = 3.5 and spans 2.5 to 4.5. The top plate, next,
            // is centered at 101.5 and spans 100.5 to 102.5, just over the opening top.
            BoxVisual3D benam4 = new BoxVisual3D
            {
                Width = 2.0,
                Height = 2.0,
                Length = LENGTH,
                Center = new Point3D(_currentCENTER.X, _currentCENTER.Y, B / 2.0 + 1.0),
                Fill = Brushes.SaddleBrown
            };
            beam3D.Add(benam4);
            BoxVisual3D benam5 = new BoxVisual3D
            {
                Width = 2.0,
                Height = 2.0,
                Length = LENGTH,
                Center = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + 1.5),
                Fill = Brushes.SaddleBrown
            };
            beam3D.Add(benam5);
        }

        try
        {
            SolidColorBrush beamColorBrush = GetBeamColorBrush();

            FrameSide headerXSide = FrameSide.Undefined;
            // DrawHeaderX moves the center up by B/2 + H/2 + OFFSET = 8.7 when it draws anything.
            // From 100, upright beams are centered at 108.7 and span 102.7 to 114.7.
            int countX = OpeningHeaderTypeUtils.GetCountAndSindeInXDirectionFirst(headerType, out headerXSide);
            _currentCENTER = DrawHeaderX(beam3D, LENGTH, B, H, OFFSET, _currentCENTER, headerXSide, countX);
            if (countX > 0)
            {
                // This lowers the running center to the upright top minus B/2: 108.7 + 3.5 =
                // 112.2. The flat-beam loop then adds B + OFFSET = 5.2, so its first beam sits at
                // 117.4 and spans 114.9 to 119.9, leaving the 0.2 gap.
                _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + H / 2.0 - B / 2.0);
            }

            int countY = OpeningHeaderTypeUtils.GetCountInYDirectionFirst(headerType);
            for (int i = 0; i < countY; i++)
            {
                // Flat beams are H wide in Y and B high in Z. Each is placed 5.2 above the
                // previous center, which becomes the new running center. With no upright beams
                // below, the first is at 105.2.
                BoxVisual3D benam6 = new BoxVisual3D
                {
                    Width = H,
                    Height = B,
                    Length = LENGTH,
                    Center = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + (B + OFFSET))
                };
                _currentCENTER = benam6.Center;
                benam6.Fill = beamColorBrush;
                beam3D.Add(benam6);
                LinesVisual3D line = new LinesVisual3D();
            }

            int countXXX = OpeningHeaderTypeUtils.GetCountAndSindeInXDirectionSecond(headerType, out headerXSide);
            _currentCENTER = DrawHeaderX(beam3D, LENGTH, B, H, OFFSET, _currentCENTER, headerXSide, countXXX);
            if (countXXX > 0)
            {
                // After a second upright set, the center rises by H/2 and then by B/2 + OFFSET, a
                // total of 8.7, so the next flat beam's first box sits 0.2 above the uprights'
                // top.
                _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + H / 2.0);
                _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + B / 2.0 + OFFSET);
            }
            else if (countX > 0)
            {
                // With only the first upright set, the center goes up 4.2 from 112.2 to 116.4. The
                // thinner 3-high beam set below then spans 114.9 to 117.9, 0.2 above the uprights.
                _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + B / 2.0 + 1.7);
            }

            int countYY = OpeningHeaderTypeUtils.GetCountInYDirectionSecond(headerType);
            if (countX > 0)
            {
                // Second-stage flat beams become 3 thick whenever a first upright set exists. This
                // change comes after the second DrawHeaderX call, so that call still uses B = 5.
                B = 3.0;
            }

            for (int j = 0; j < countYY; j++)
            {
                // The first beam of this set uses the running center as is, because the steps
                // above already placed it; later beams step up by B + OFFSET.
                if (j != 0)
                {
                    _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + (B + OFFSET));
                }

                BoxVisual3D benam7 = new BoxVisual3D
                {
                    Width = H,
                    Height = B,
                    Length = LENGTH,
                    Center = _currentCENTER
                };
                benam7.Fill = beamColorBrush;
                beam3D.Add(benam7);
            }
        }
        catch
        {
        }

        return beam3D;
    }

    /// <summary>
    /// Steel tools draw beams in slate gray; every other tool uses sandy brown.
    /// </summary>
    private static SolidColorBrush GetBeamColorBrush()
    {
        SolidColorBrush beamColorBrush = Brushes.SandyBrown;
        if (GLOBAL_STATE.IsSteelTool())
        {
            beamColorBrush = Brushes.LightSlateGray;
        }

        return beamColorBrush;
    }

    /// <summary>
    /// Draws countInXDirection upright boxes (B wide in Y, H high in Z) at one height. When count
    /// &gt; 0, it returns the center raised by B/2 + H/2 + OFFSET, or lowered by that amount for a
    /// sill. Beam positions vary only in Y, so the returned center stays on the centerline, and a
    /// count of zero returns the input center unchanged.
    /// </summary>
    private static Point3D DrawHeaderX(List<Visual3D> beam3D, double _LENGTH, double _B, double _H, double _OFFSET, Point3D _currentCENTER, FrameSide side, int countInXDirection, bool isSill = false)
    {
        if (countInXDirection > 0)
        {
            _currentCENTER = ((!isSill) ? new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + (_B / 2.0 + _H / 2.0) + _OFFSET) : new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z - (_B / 2.0 + _H / 2.0 + _OFFSET)));
        }

        Point3D newCenterX = _currentCENTER;
        for (int i = 0; i < countInXDirection; i++)
        {
            switch (side)
            {
                case FrameSide.Left:
                    // Left packs beams from the negative Y face: Y = -(3.5 - 5.2·i), giving -3.5,
                    // 1.7, 6.9 for i = 0, 1, 2, one beam thickness plus the gap apart. Right
                    // mirrors this.
                    newCenterX = new Point3D(_currentCENTER.X, _currentCENTER.Y - (_H / 2.0 - _B / 2.0 - _B * i - i * _OFFSET), _currentCENTER.Z);
                    break;
                case FrameSide.Right:
                    newCenterX = new Point3D(_currentCENTER.X, _currentCENTER.Y + (_H / 2.0 - _B / 2.0 - _B * i - i * _OFFSET), _currentCENTER.Z);
                    break;
                case FrameSide.Sided:
                    // With more than two beams, the two outer beams move out to ±1.7·3.5 = ±5.95,
                    // and every further beam sits on the centerline. With one or two, they sit at
                    // +3.5 and -3.5, flush with the flat beams' faces.
                    if (countInXDirection > 2)
                    {
                        if (i == 0)
                        {
                            newCenterX = new Point3D(_currentCENTER.X, _currentCENTER.Y + 1.7 * (_H / 2.0 - _B / 2.0), _currentCENTER.Z);
                        }
                        else if (i == 1)
                        {
                            newCenterX = new Point3D(_currentCENTER.X, _currentCENTER.Y - 1.7 * (_H / 2.0 - _B / 2.0), _currentCENTER.Z);
                        }
                        else
                        {
                            newCenterX = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z);
                        }
                    }
                    else if (i == 0)
                    {
                        newCenterX = new Point3D(_currentCENTER.X, _currentCENTER.Y + (_H / 2.0 - _B / 2.0), _currentCENTER.Z);
                    }
                    else
                    {
                        newCenterX = new Point3D(_currentCENTER.X, _currentCENTER.Y - (_H / 2.0 - _B / 2.0), _currentCENTER.Z);
                    }
                    break;
                case FrameSide.Center:
                    // Center places the first two beams at ±2.5, touching each other at the
                    // centerline. Any later beam reuses the last computed position.
                    if (i == 0)
                    {
                        newCenterX = new Point3D(_currentCENTER.X, _currentCENTER.Y + _B / 2.0, _currentCENTER.Z);
                    }
                    else if (i == 1)
                    {
                        newCenterX = new Point3D(_currentCENTER.X, _currentCENTER.Y - _B / 2.0, _currentCENTER.Z);
                    }
                    break;
            }

            BoxVisual3D benam = new BoxVisual3D
            {
                Width = _B,
                Height = _H,
                Length = _LENGTH,
                Center = new Point3D(newCenterX.X, newCenterX.Y, newCenterX.Z),
                Fill = GetBeamColorBrush()
            };

            beam3D.Add(benam);
        }

        return _currentCENTER;
    }
}
