/*
 * Holds the common framing settings that apply across groups and exposes them to the settings
 * screens as rule parameters under the fixed group name "Common". CreateRuleParameters builds the
 * parameter list, and RidgeSettings is created on demand from InsertRidgeStuds.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class CommonSettingsBase : IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        private InsertRidgeStudsSettings _ridgeSettings;
        private bool _insertRidgeStuds;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        private bool _isVisible = true;
        private StudType _studsType = StudType.INVALID;

        public CommonSettingsBase()
        {

        }

        public bool InsertRidgeStuds
        {
            get
            {
                return _insertRidgeStuds;
            }
            set
            {
                _insertRidgeStuds = value;
            }
        }

        /// <summary>
        /// Always "Common"; the setter discards any value.
        /// </summary>
        [XmlIgnore]
        public string GroupName
        {
            get { return "Common"; }
            set { }
        }

        [XmlIgnore]
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }

            set
            {
                _isVisible = value;
            }
        }
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters 
        { 
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        /// <summary>
        /// Replaces the whole parameter list on each call, so any reference to the previous
        /// RuleParameters collection no longer sees new entries. The only entry is a material type
        /// with the single option Wood, and its caption is prefixed by groupIdent. Any exception is
        /// swallowed.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, string groupIdent)
        {
            try
            {
                _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();


                RuleParameterExtended rp_materialType = new RuleParameterExtended();
                rp_materialType.Name = "ruleMaterialType";
                rp_materialType.Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionMaterialType");
                rp_materialType.AddKeyValue("Wood", "Wood");
                rp_materialType.ValueString = "Wood";
                rp_materialType.SetDataType(typeof(string));
                _ruleParameters.Add(rp_materialType);
                // The entry is set hidden only after it has been added to the list.
                rp_materialType.IsVisible = false;

            }
            catch { }
        }

        

        public void UpdateFromRuleParameters(Document doc)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fixed tag; the setter ignores values.
        /// </summary>
        [XmlIgnore]
        public string TAG { get { return "CommonSettings"; } set { } }

        [XmlIgnore]
        public string DisplayName { get; set; }

        [XmlIgnore]
        public StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        }

        /// <summary>
        /// Created on first read from the current InsertRidgeStuds value; later changes to
        /// InsertRidgeStuds do not rebuild it. This property and InsertRidgeStuds are not marked
        /// XmlIgnore, so they are written with the settings, unlike the surrounding display
        /// members.
        /// </summary>
        public InsertRidgeStudsSettings RidgeSettings
        {
            get
            {
                if (_ridgeSettings == null)
                {
                    _ridgeSettings = new InsertRidgeStudsSettings(_insertRidgeStuds);
                }
                return _ridgeSettings;
            }
            set
            {
                _ridgeSettings = value;
            }
        }






    }
}
