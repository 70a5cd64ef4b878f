/*
 * Holds the text-note settings wrapper that a details panel binds to. When the configuration
 * changes, it fills the wrapper's text-note type and tag type lists from two repositories. It then
 * passes each current selection through LoadDimensionDisplayModels together with its repository
 * and the freshly filled list, and stores the result back as the selection.
 */
using LanmeNo.Common.Model;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes
{
    public class MainTextNoteSettingsViewModel : ViewModelBaseForDetails
    {
        private MainTextNoteSettingsWrapper _textNoteSettings;
        private IGetRepositoryWithMaybe<DisplayModel> _textNoteTypesRepository;
        private IGetRepositoryWithMaybe<DisplayModel> _tagTypeRepository;


        /// <summary>
        /// Assigning a new wrapper raises a property change, so bindings switch to the new settings
        /// object before its lists are filled.
        /// </summary>
        public MainTextNoteSettingsWrapper TextNoteSettings
        {
            get
            {
                return _textNoteSettings;
            }
            set
            {
                _textNoteSettings = value;
                OnPropertyChanged(nameof(TextNoteSettings));
            }
        }


        public MainTextNoteSettingsViewModel(

            IGetRepositoryWithMaybe<DisplayModel> textNoteTypesRepository,
            IGetRepositoryWithMaybe<DisplayModel> tagTypesRepository

            )
        {
            _tagTypeRepository = tagTypesRepository;
            _textNoteTypesRepository = textNoteTypesRepository;

            Initialize();
        }

        private void Initialize()
        {
        }
        /// <summary>
        /// After the first assignment, TextNoteSettings and generalTextNoteSettings are the same
        /// object. The lists must be filled before the selections are resolved, because
        /// LoadDimensionDisplayModels receives the lists just loaded.
        /// </summary>
        public void ConfigurationChanged(MainTextNoteSettingsWrapper generalTextNoteSettings)
        {
            TextNoteSettings = generalTextNoteSettings;
            // The repositories are queried again on every call, so each configuration change
            // reloads both type lists.
            TextNoteSettings.TextNoteSettings.TextNoteTypes = _textNoteTypesRepository.Get();
            TextNoteSettings.TextNoteSettings.TagTypes = _tagTypeRepository.Get();
            generalTextNoteSettings.TextNoteSettings.TextNoteType = LoadDimensionDisplayModels(_textNoteTypesRepository, generalTextNoteSettings.TextNoteSettings.TextNoteTypes, generalTextNoteSettings.TextNoteSettings.TextNoteType);
            generalTextNoteSettings.TextNoteSettings.TagType = LoadDimensionDisplayModels(_tagTypeRepository, generalTextNoteSettings.TextNoteSettings.TagTypes, generalTextNoteSettings.TextNoteSettings.TagType);

        }
    }
}
