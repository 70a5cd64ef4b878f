/*
 * Holds a CNC marking configuration, read from and written to XML, with one naming rule per name
 * category, and turns a Revit element into names through those rules. Each Generate method runs
 * its rule's GenerateName with the document container and an empty string, and swallows any
 * exception. Methods given a default name fall back to it when the result is blank; the position,
 * module-mark and annotation methods return an empty string instead. The view-model properties are
 * kept out of XML and serve only for binding. A static factory builds the default configuration.
 */
using LanmeNo.BimCore.Models.NamingPartInfo;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Wpf.Extensions.Base;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class CNCMarkingRuleByParameters : BindableBase
    {
        /// <summary>
        /// Name, NameMLCode and Guid are written as XML attributes; the rule objects below have no
        /// attribute and so are written as child elements.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string NameMLCode { get; set; }

        /// <summary>
        /// Computed on every read from NameMLCode and never persisted, so changing NameMLCode
        /// changes the displayed text without a separate notification.
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get
            {
                var ml_id = NameMLCode;

                return Ac.Mui.Localization.GetString(ml_id);
            }
        }

        [XmlAttribute]
        public string Guid { get; set; }

        /// <summary>
        /// The only rule of the common type; GenerateElementName uses it to build the element name.
        /// </summary>
        public NamingRuleByParameterCommon CommonNamingRule { get; set; }

        public NamingRuleByParameter FrameNamingRule { get; set; }

        public NamingRuleByParameter MarkNamingRule { get; set; }

        public NamingRuleByParameter ComponentNamingRule { get; set; }

        public NamingRuleByParameter MaterialNamingRule { get; set; }

        public NamingRuleByParameter PositionNamingRule { get; set; }

        public NamingRuleByParameter ModuleMarkNamingRule { get; set; }

        public NamingRuleByParameter AnnotationNamingRule { get; set; }

        /// <summary>
        /// Backing fields and their view models are marked XmlIgnore, so any selection state they
        /// hold is lost unless it is copied into the matching NamingRuleByParameter before saving.
        /// </summary>
        private ListViewItemSelectionViewModel<NamingPartParamInfo> _frameNamingRuleVM;

        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> FrameNamingRuleVM
        {
            get { return _frameNamingRuleVM; }
            set
            {
                // Assigns through the base class's SetProperty, as do the mark, component and
                // material setters, unlike the two member-type setters further down.
                SetProperty(ref _frameNamingRuleVM, value);
            }
        }

        private ListViewItemSelectionViewModel<NamingPartParamInfo> _markNamingRuleVM;
        
        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> MarkNamingRuleVM
        {
            get { return _markNamingRuleVM; }
            set
            {
                SetProperty(ref _markNamingRuleVM, value);
            }
        }

        private ListViewItemSelectionViewModel<NamingPartParamInfo> _componentNamingRuleVM;
        
        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> ComponentNamingRuleVM
        {
            get { return _componentNamingRuleVM; }
            set
            {
                SetProperty(ref _componentNamingRuleVM, value);
            }
        }

        private ListViewItemSelectionViewModel<NamingPartParamInfo> _materialNamingRuleVM;

        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> MaterialNamingRuleVM
        {
            get { return _materialNamingRuleVM; }
            set
            {
                SetProperty(ref _materialNamingRuleVM, value);
            }
        }

        /// <summary>
        /// Serialized like the other rules, but the factory below never sets it, so a default
        /// configuration leaves it null.
        /// </summary>
        public NamingRuleByParameter MemberTypeNamingRule { get; set; }

        private ListViewItemSelectionViewModel<NamingPartParamInfo> _memberTypeNamingRuleVM;

        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> MemberTypeNamingRuleVM
        {
            get { return _memberTypeNamingRuleVM; }
            set
            {
                // Plain field assignment with no SetProperty call, so a binding to this property
                // is not told of a new value.
                _memberTypeNamingRuleVM = value;
            }
        }

        public NamingRuleByParameter MemberTypeIdNamingRule { get; set; }

        private ListViewItemSelectionViewModel<NamingPartParamInfo> _memberTypeIdNamingRuleVM;

        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> MemberTypeIdNamingRuleVM
        {
            get { return _memberTypeIdNamingRuleVM; }
            set
            {
                // Same as the member-type setter: the field is replaced without going through
                // SetProperty.
                _memberTypeIdNamingRuleVM = value;
            }
        }

        /// <summary>
        /// Builds the element name from CommonNamingRule. A missing rule, a null element or an
        /// exception inside the rule all leave rstr empty, so defaultName is returned; for example,
        /// a rule that yields "  " also returns defaultName.
        /// </summary>
        public string GenerateElementName(Autodesk.Revit.DB.Element element, string defaultName, DocumentContainer docH)
        {
            var rstr = "";

            try
            {
                if (CommonNamingRule != null && element != null)
                {
                    // The empty string is passed as the last argument of every GenerateName call
                    // in this class.
                    rstr = CommonNamingRule.GenerateName(element, docH, "");
                }
            }
            catch (System.Exception)
            {

            }

            // IsNullOrWhiteSpace also catches a null result from GenerateName, so the caller gets
            // defaultName rather than null, unless defaultName is itself null.
            if (string.IsNullOrWhiteSpace(rstr))
            {
                rstr = defaultName;
            }

            return rstr;
        }

        /// <summary>
        /// Same pattern as GenerateElementName but driven by FrameNamingRule.
        /// </summary>
        public string GenerateFrameName(Autodesk.Revit.DB.Element element, string defaultName, DocumentContainer docH)
        {
            var rstr = "";

            try
            {
                if (FrameNamingRule != null && element != null)
                {
                    rstr = FrameNamingRule.GenerateName(element, docH, "");
                }
            }
            catch (System.Exception)
            {

            }

            if (string.IsNullOrWhiteSpace(rstr))
            {
                rstr = defaultName;
            }

            return rstr;
        }

        /// <summary>
        /// Same fallback pattern, driven by MarkNamingRule.
        /// </summary>
        public string GenerateMarkName(Autodesk.Revit.DB.Element element, string defaultName, DocumentContainer docH)
        {
            var rstr = "";

            try
            {
                if (MarkNamingRule != null && element != null)
                {
                    rstr = MarkNamingRule.GenerateName(element, docH, "");
                }
            }
            catch (System.Exception)
            {

            }

            if (string.IsNullOrWhiteSpace(rstr))
            {
                rstr = defaultName;
            }

            return rstr;
        }

        /// <summary>
        /// Same fallback pattern, driven by ComponentNamingRule.
        /// </summary>
        public string GenerateComponentName(Autodesk.Revit.DB.Element element, string defaultName, DocumentContainer docH)
        {
            var rstr = "";

            try
            {
                if (ComponentNamingRule != null && element != null)
                {
                    rstr = ComponentNamingRule.GenerateName(element, docH, "");
                }
            }
            catch (System.Exception)
            {

            }

            if (string.IsNullOrWhiteSpace(rstr))
            {
                rstr = defaultName;
            }

            return rstr;
        }

        /// <summary>
        /// 生成构件材料名称
        /// </summary>
        public string GenerateMaterialName(Autodesk.Revit.DB.Element element, string defaultName, DocumentContainer docH)
        {
            var rstr = "";

            try
            {
                // Follows the same pattern as the other defaulted methods: MaterialNamingRule
                // result, or defaultName when that result is blank or the rule fails.
                if (MaterialNamingRule != null && element != null)
                {
                    rstr = MaterialNamingRule.GenerateName(element, docH, "");
                }
            }
            catch (System.Exception)
            {

            }

            if (string.IsNullOrWhiteSpace(rstr))
            {
                rstr = defaultName;
            }

            return rstr;
        }

        /// <summary>
        /// Takes no default. A missing rule, a null element or an exception yields an empty string.
        /// </summary>
        public string GeneratePositionName(Autodesk.Revit.DB.Element element, DocumentContainer docH)
        {
            try
            {
                if (PositionNamingRule != null && element != null)
                {
                    // The rule's result is returned unchanged, so a null or whitespace result
                    // reaches the caller as is, unlike the methods that take a default.
                    return PositionNamingRule.GenerateName(element, docH, "");
                }
            }
            catch (System.Exception)
            {

            }

            return "";
        }

        /// <summary>
        /// Same no-default behaviour as GeneratePositionName, driven by ModuleMarkNamingRule.
        /// </summary>
        public string GenerateModuleMarkName(Autodesk.Revit.DB.Element element, DocumentContainer docH)
        {
            try
            {
                if (ModuleMarkNamingRule != null && element != null)
                {
                    return ModuleMarkNamingRule.GenerateName(element, docH, "");
                }
            }
            catch (System.Exception)
            {

            }

            return "";
        }

        /// <summary>
        /// Same no-default behaviour, driven by AnnotationNamingRule.
        /// </summary>
        public string GenerateAnnotation(Autodesk.Revit.DB.Element element, DocumentContainer docH)
        {
            try
            {
                if (AnnotationNamingRule != null && element != null)
                {
                    return AnnotationNamingRule.GenerateName(element, docH, "");
                }
            }
            catch (System.Exception)
            {

            }

            return "";
        }

        /// <summary>
        /// Fallback pattern over MemberTypeNamingRule. On a configuration from the factory that
        /// rule is null, so this always returns defaultName until a rule is assigned.
        /// </summary>
        public string GenerateMemberTypeName(Autodesk.Revit.DB.Element element, string defaultName, DocumentContainer docH)
        {
            var rstr = "";

            try
            {
                if (MemberTypeNamingRule != null && element != null)
                {
                    rstr = MemberTypeNamingRule.GenerateName(element, docH, "");
                }
            }
            catch (System.Exception)
            {

            }

            if (string.IsNullOrWhiteSpace(rstr))
            {
                rstr = defaultName;
            }

            return rstr;
        }

        /// <summary>
        /// Every call creates new rule objects, each with its own new TextPositionRule, so
        /// configurations never share a rule. Guid, Name and NameMLCode are fixed literals, so
        /// every default configuration carries the same Guid. MemberTypeNamingRule,
        /// MemberTypeIdNamingRule and all view-model properties are left null.
        /// </summary>
        public static CNCMarkingRuleByParameters CreateDefaultFrameNamigConfiguration()
        {
            return new CNCMarkingRuleByParameters()
            {
                Guid = "5C2AAB46-DE3E-4C1A-BA32-4524DD973229",
                NameMLCode = "globalCaptionFrame",
                Name = "Frame",
                CommonNamingRule = new NamingRuleByParameterCommon()
                {
                    TextPositioningRule = new TextPositionRule()
                },
                MarkNamingRule = new NamingRuleByParameter()
                {
                    TextPositioningRule = new TextPositionRule()
                },
                FrameNamingRule = new NamingRuleByParameter()
                {
                    TextPositioningRule = new TextPositionRule()
                },
                ComponentNamingRule = new NamingRuleByParameter()
                {
                    TextPositioningRule = new TextPositionRule()
                },
                MaterialNamingRule = new NamingRuleByParameter()
                {
                    TextPositioningRule = new TextPositionRule()
                },
                PositionNamingRule = new NamingRuleByParameter()
                {
                    TextPositioningRule = new TextPositionRule()
                },
                ModuleMarkNamingRule = new NamingRuleByParameter()
                {
                    TextPositioningRule = new TextPositionRule()
                },
                AnnotationNamingRule = new NamingRuleByParameter()
                {
                    TextPositioningRule = new TextPositionRule()
                },
            };
        }
    }
}
