/*
 * Base view model for a configurable component: it keeps a list of rule parameters shown on a
 * configuration form and passes their property changes on to the owner. The constructor stores the
 * types filter and hands the element predicate to the base class. Init must run next. It stores
 * the document, beam cache and configuration type, and it creates RuleParameters, which stays null
 * until then. AddEmptyRule needs that list, so it must follow Init. Changes raised by the list
 * reach PropertyChangedMy, which forwards them to PropertyChangedHandler.
 */
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class ComponentWithTypeVM :
        RuleParameterProviderBase
    {
        ///<summary>Group ident for building configuration form</summary>
        public static string GroupIdent = "    ";
        ///<summary>Format length without unit for errors calculation and validation inside @RP</summary>
        protected static string LengthFormat = "";


        protected Document dpi;

        protected BeamTypesCahce GlobalBeams = new BeamTypesCahce();

        protected ConfigurationType ct = ConfigurationType.NONE;

        protected ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        protected TypesFilter _typesFilter;

        #region Config Data

        public ComponentWithTypeVM(
            TypesFilter typesFilter, WeakFunc<string, bool> elementBelongsPredicate) : base(elementBelongsPredicate)
        {
            _typesFilter = typesFilter;
        }

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        /// <summary>
        /// Derived classes can override this. When PropertyChangedHandler is null, the change is
        /// dropped.
        /// </summary>
        public virtual void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChangedHandler != null)
            {
                PropertyChangedHandler(sender, e);
            }
        }

        #endregion Config Data

        #region Init

        /// <summary>
        /// This replaces any earlier RuleParameters list with a new empty one, so parameters added
        /// before a second Init are lost.
        /// </summary>
        protected void Init(Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            dpi = doc;
            GlobalBeams = beamCache;
            this.ct = ct;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            // In the weak-event mode, the wrapper gets a lambda that removes it from
            // _ruleParameters.PropertyChanged. The lambda refers to the field, so it works on the
            // list created just above.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                RuleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                    PropertyChangedMy, h => { _ruleParameters.PropertyChanged -= h; }));
            }
            else
            {
                RuleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }
        }

        #endregion Init

        /// <summary>
        /// Adds a spacer row: a Label-typed parameter named GroupName plus "ruleEmpty", with an
        /// empty caption and a blank value. It throws if Init has not created RuleParameters.
        /// </summary>
        protected void AddEmptyRule()
        {
            var emptyParam = new RuleParameterExtended
            {
                Name = GroupName + "ruleEmpty",
                Caption = ""
            };
            emptyParam.SetDataType(typeof(System.Windows.Controls.Label));
            emptyParam.ValueString = "  ";
            RuleParameters.Add(emptyParam);
        }

    }
}
