/*
 * View model of the help window. It subscribes to three global events: help keys from hovered
 * controls, which reload PageSource; dialog positions, which move the window; and the sync button,
 * which downloads all items, saves their images locally and stores them as Help.xml. On
 * construction it builds the folder layout under the roaming application data folder and loads
 * Help.xml. Offline or online lookup is chosen from the loaded list's IsOfflineMode flag. Most
 * steps swallow exceptions, so a failure leaves the previous page or list in place.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using LanmeNo.HelpWindow.Events;
using LanmeNo.Utilities;
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using SerializationUtils = LanmeNo.Utilities.SerializationUtils;
using LanmeNo.Wpf.Common;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.HelpWindow.ToolTipModlessWindow
{
    public class TooltipModlessViewModel : ViewModelBaseWithUIValidation
    {
        #region Fields
        private string _pageSource;
        private double _actualWidth;
        private double _actualHeight;
        private double _top;
        private double _left;
        private Visibility _defaultPageVisibility;
        private bool _isOfflineModeEnabled;
        /// <summary>
        /// Static, so all instances share it. LoadFoldersStructure sets it before the constructor
        /// reads Help.xml.
        /// </summary>
        private static string _helpFilesPath;
        private string _imagesPath;
        private HelpItemsList _offlineItemsList;

        #endregion Fields

        private string _applicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        private string _toolsForRevitFolder = "Tools 4 Revit";
        private string _helpFilesFolder = "Help Files";
        private string _imagesFolder = "Images";

        public TooltipModlessViewModel()
        {
            EventAggregatorProvider.GetGlobalEventAggregator().GetEvent<UpdateToolTipHelpWindowEvent>().Subscribe(UpdateToolTipHelpWindowPayloadChanged);
            EventAggregatorProvider.GetGlobalEventAggregator().GetEvent<MainWindowLocationChangedEvent>().Subscribe(MainWindowLocationPayloadChanged);
            EventAggregatorProvider.GetGlobalEventAggregator().GetEvent<PressWindowsChromeSyncButtonEvent>().Subscribe(SyncButtonPressed);

            DefaultPageVisibility = Visibility.Visible;

            OfflineModeChangedCommand = new RelayCommand(OfflineModeChangedCommandExecute);
            SyncOfflineContentCommand = new RelayCommand(SyncOfflineContentCommandExecute);

            // Must run before Help.xml is loaded, because it sets the paths and creates the file
            // on first run.
            LoadFoldersStructure();

            // Loads the list saved by an earlier sync, or the empty placeholder written on first
            // run.
            _offlineItemsList = AppDomainUtils.ApplicationData.DeserializeXml(typeof(HelpItemsList), Path.Combine(_helpFilesPath, "Help.xml")) as HelpItemsList;
            // A list that was never synchronized has a null LastSyncDate, so offline mode starts
            // switched off.
            IsOfflineModeEnabled = OfflineItemsList.LastSyncDate != null;

            // A null key makes HelpProvider look up its fixed fallback key.
            _pageSource = IheplPageContent(null);
            OnPropertyChanged(nameof(PageSource));

        }
        public Visibility DefaultPageVisibility
        {
            get => _defaultPageVisibility;
            set => SetProperty(ref _defaultPageVisibility, value);
        }

        public HelpItemsList OfflineItemsList
        {
            get => _offlineItemsList;
            set => SetProperty(ref _offlineItemsList, value);
        }

        public bool IsOfflineModeEnabled
        {
            get => _isOfflineModeEnabled;
            set => SetProperty(ref _isOfflineModeEnabled, value);
        }

        public string PageSource
        {
            get => _pageSource;
            set => SetProperty(ref _pageSource, value);
        }

        public double ActualWidth
        {
            get => _actualWidth;
            set => SetProperty(ref _actualWidth, value);
        }
        public double ActualHeight
        {
            get => _actualHeight;
            set => SetProperty(ref _actualHeight, value);
        }

        public double Top
        {
            get => _top;
            set => SetProperty(ref _top, value);
        }

        public double Left
        {
            get => _left;
            set => SetProperty(ref _left, value);
        }

        public ICommand OfflineModeChangedCommand { get; set; }
        public ICommand SyncOfflineContentCommand { get; set; }

        private void UpdateToolTipHelpWindowPayloadChanged(UpdateToolTipHelpWindowPayload payload)
        {
            // Empty keys are ignored, so the current page stays as it is.
            if (!string.IsNullOrEmpty(payload.HelpKey))
            {
                _pageSource = IheplPageContent(payload.HelpKey);
                OnPropertyChanged(nameof(PageSource));
            }
        }

        private void MainWindowLocationPayloadChanged(MainWindowLocationChangedPayload payload)
        {
            Left = payload.Left;
            Top = payload.Top;
            OnPropertyChanged(nameof(Top));
            OnPropertyChanged(nameof(Left));
        }
        private void SyncButtonPressed()
        {
            SyncOfflineContentCommandExecute(null);
        }

        private string IheplPageContent(string key)
        {
            var helpProvider = new HelpProvider();
            // Keys from the Modify(Update) form reuse the other form's help. For example,
            // "Modify(Update)_Depth" becomes "SmartConnectionsConfiguration_Depth".
            if (!string.IsNullOrEmpty(key) && key.StartsWith("Modify(Update)_"))
                key = key.Replace("Modify(Update)_", "SmartConnectionsConfiguration_");

            // The mode comes from the stored list's flag, not from IsOfflineModeEnabled.
            if (OfflineItemsList.IsOfflineMode)
            {
                return helpProvider.GetHelpOfflinePageSource(OfflineItemsList, key, _helpFilesPath, Path.Combine(_imagesPath, "DefaultHelpPage.png"));
            }
            else
            {
                return helpProvider.GetHelpOnlinePageSource(key, Path.Combine(_imagesPath, "DefaultHelpPage.png"));
            }
        }

        private void OfflineModeChangedCommandExecute(object sender)
        {
            try
            {
                // Only a synchronized list is saved; before any sync this does nothing.
                if (OfflineItemsList.LastSyncDate != null)
                {
                    AppDomainUtils.ApplicationData.SerializeXml(OfflineItemsList,
                    Path.Combine(_helpFilesPath, "Help.xml"));
                }
            }
            catch 
            {

            }

        }

        private void SyncOfflineContentCommandExecute(object sender)
        {
            try
            {
                // If the download failed, Items is null and the loop throws. The catch below then
                // keeps the old list and mode.
                var liveData = new HelpProvider().GetHelpOnlineContent();
                foreach (var helpItem in liveData.Items)
                {
                    // Each item's HTML is rewritten to point at downloaded copies in the images
                    // folder.
                    var newText = new HelpProvider().ChangeToOfflineImages(helpItem.Content, _imagesPath);

                    helpItem.Content = newText;
                }

                liveData.IsOfflineMode = true;
                OfflineItemsList = liveData;
                IsOfflineModeEnabled = true;
                // Saving the synced list lets the next start load it and begin in offline mode.
                SerializationUtils.Serializer.SerializeXml(OfflineItemsList,Path.Combine(_helpFilesPath, "Help.xml" ));
            }
            catch 
            {

            }
        }

        /// <summary>
        /// Returns the path whether or not the folder could be created.
        /// </summary>
        private static string CreateFolderIfNotExist(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }
            catch (Exception)
            {

            }

            return path;
        }

        private void LoadFoldersStructure()
        {
            try
            {
                var toolsFolder = Path.Combine(_applicationDataFolder, _toolsForRevitFolder);
                CreateFolderIfNotExist(toolsFolder);

                _helpFilesPath = Path.Combine(toolsFolder, _helpFilesFolder);
                CreateFolderIfNotExist(_helpFilesPath);

                _imagesPath = Path.Combine(_helpFilesPath, _imagesFolder);
                CreateFolderIfNotExist(_imagesPath);

                // On first run an empty list with a null LastSyncDate is written, so later loads
                // always find a file.
                if (!File.Exists(Path.Combine(_helpFilesPath, "Help.xml")))
                {
                    AppDomainUtils.ApplicationData.SerializeXml(new HelpItemsList(){LastSyncDate = null},Path.Combine(_helpFilesPath, "Help.xml"));
                    IsOfflineModeEnabled = false;
                }

                // The default page image is copied once from the assembly's embedded resources
                // into the images folder.
                if (!File.Exists(Path.Combine(_imagesPath, "DefaultHelpPage.png")))
                {
                    using var inputStream = Assembly.GetExecutingAssembly()
                        .GetManifestResourceStream("LanmeNo.HelpWindow.Resources.DefaultHelpPage.png");  // Get the file from manifest resources
                    using var outputStream = new FileStream(Path.Combine(_imagesPath, "DefaultHelpPage.png"),
                        FileMode.Create, FileAccess.Write); // Get the full path in local file system

                    inputStream.CopyTo(outputStream);   // Copy file from manifest resources to the local file system
                }
            }
            catch (Exception)
            {

            }
        }
    }

}
