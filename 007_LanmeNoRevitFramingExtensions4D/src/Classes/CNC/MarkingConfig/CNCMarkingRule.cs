/*
 * Holds one group of marking rules for one kind of framing element, and turns each rule into a
 * text label for a Revit Element. Public rule properties are saved to XML, while the paired list
 * view models and the localized display name are kept out of it. The plain NamingRule generators
 * return an empty string when either the rule or the element is null. The NamingRuleByParameter
 * generators also take a DocumentContainer, swallow any exception and fall back to the caller's
 * default text when the result is blank. The static factories build default groups: each fills
 * RuleItems, copies them into Rules and attaches a TextPositionRule.
 */
using System;
using System.Linq;
using Ac.Mui;
using LanmeNo.BimCore.Models.NamingPartInfo;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using MessageBox = System.Windows.MessageBox;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

/// <summary>
///     Группа правил маркировки для конкретного типа элементов
/// </summary>
[Obsolete("For new items with marking rules use CNCMarkingRuleParameters")]
public class CNCMarkingRule
{
    //Параметры для каждого типа группы
    private ListViewItemSelectionViewModel<NamingPartParamInfo> _materialNamingRuleVM;

    #region Markings Properties

    /// <summary>
    /// Saved as an XML attribute; the factories put fixed English text here, such as "Plates", next
    /// to the localization key in NameMLCode.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute] public string Name { get; set; }

    /// <summary>
    /// Key that DisplayName passes to Localization.GetString; the factories use keys such as
    /// "globalCaptionStuds".
    /// </summary>
    [System.Xml.Serialization.XmlAttribute] public string NameMLCode { get; set; }

    /// <summary>
    /// Computed on every read from NameMLCode and marked XmlIgnore, so it is never written and
    /// needs no setter.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public string DisplayName
    {
        get
        {
            return Localization.GetString(NameMLCode);
        }
    }


    /// <summary>
    /// Each factory assigns one fixed literal, so every group built by the same factory carries the
    /// same value. CreateDefaultAnnotationConfiguration keeps its literal whatever name arguments
    /// it gets.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute] public string Guid { get; set; }

    /// <summary>
    /// Read by GenerateElementName; every factory in this class sets it, and only the sheathing
    /// factory changes its MarkingSide afterwards.
    /// </summary>
    public NamingRuleCommon CommonNamingRule { get; set; }

    /// <summary>
    /// Only CreateDefaultSidingsNamingConfiguration sets this; groups from the other factories
    /// leave it null.
    /// </summary>
    public SidingMarkingOnNailerConfig SidingMarkingOnNailerConfig { get; set; }

    // Правило наименования

    private NamingRule _markNamingRule;

    /// <summary>
    /// IsNullable makes XmlSerializer write a nil element for null, but writing is further gated by
    /// MarkNamingRuleSpecified below.
    /// </summary>
    [System.Xml.Serialization.XmlElement(IsNullable = true)]
    public NamingRule MarkNamingRule
    {
        get => _markNamingRule;
        set => _markNamingRule = value;
    }

    /// <summary>
    /// XmlSerializer reads a public bool named after a member plus "Specified" to decide whether to
    /// write that member. The mark rule is saved only while it is non-null and no
    /// MarkLabelNamingRule is set, so once a label rule exists the plain mark rule is left out of
    /// the XML.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore] public bool MarkNamingRuleSpecified => _markNamingRule != null && _markLabelNamingRule == null;

    /// <summary>
    /// Backing field for the parameter-based mark rule that GenerateMarkLabelName reads; it is
    /// written to XML through its public property.
    /// </summary>
    private NamingRuleByParameter _markLabelNamingRule;

    /// <summary>
    /// List selection state paired with the label rule; nothing in this class assigns it.
    /// </summary>
    private ListViewItemSelectionViewModel<NamingPartParamInfo> _markLabelNamingRuleVM;

    /// <summary>
    ///     Правило наименования, считанное по параметру
    /// </summary>
    public NamingRuleByParameter MarkLabelNamingRule
    {
        get => _markLabelNamingRule;
        set => _markLabelNamingRule = value;
    }

    /// <summary>
    /// XmlIgnore keeps this UI state out of the saved configuration, so it is null after loading
    /// until something outside this class sets it.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public ListViewItemSelectionViewModel<NamingPartParamInfo> MarkLabelNamingRuleVM
    {
        get => _markLabelNamingRuleVM;
        set => _markLabelNamingRuleVM = value;
    }

    // Правило наименования позиции
    private NamingRule _positionNamingRule;

    /// <summary>
    /// Read by GeneratePositionName. The plates, studs and siding factories fill it through
    /// CreateDefaultPositionRule, and the annotation, CLT and wooden-detail factories build the
    /// same content inline.
    /// </summary>
    [System.Xml.Serialization.XmlElement(IsNullable = true)]
    public NamingRule PositionNamingRule
    {
        get => _positionNamingRule;
        set => _positionNamingRule = value;
    }

    private NamingRuleByParameter _positionMarkNamingRule;

    /// <summary>
    /// Parameter-based position rule read by GeneratePositionMark; no factory here sets it, so new
    /// groups fall back to the caller's default text.
    /// </summary>
    public NamingRuleByParameter PositionMarkNamingRule
    {
        get => _positionMarkNamingRule;
        set => _positionMarkNamingRule = value;
    }
        
    private ListViewItemSelectionViewModel<NamingPartParamInfo> _positionMarkNamingRuleVM;

    /// <summary>
    /// View model for PositionMarkNamingRule, excluded from XML like the other view models.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public ListViewItemSelectionViewModel<NamingPartParamInfo> PositionMarkNamingRuleVM
    {
        get => _positionMarkNamingRuleVM;
        set => _positionMarkNamingRuleVM = value;
    }

    // Правило наименования позиции модулей
    public NamingRule ModuleMarkNamingRule { get; set; }

    // Правило наименования аннотаций
    public NamingRule AnnotationNamingRule { get; set; }

    // Правило наименования номера элемента
    public NamingRule ElementNumberNamingRule { get; set; }

    // Правило наименования группы
    public NamingRule GroupNamingRule { get; set; }

    /// <summary>
    /// Read by GenerateAssemblyNumberName; only the plates and studs factories set it, each to an
    /// empty generic rule.
    /// </summary>
    public NamingRule AssemblyNumberNamingRule { get; set; }

    // Для Material
    public NamingRuleByParameter MaterialNamingRule { get; set; }

    /// <summary>
    /// Exposes _materialNamingRuleVM, the field declared at the top of the class; it is excluded
    /// from XML.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore] public ListViewItemSelectionViewModel<NamingPartParamInfo> MaterialNamingRuleVM
    {
        get => _materialNamingRuleVM;
        set => _materialNamingRuleVM = value;
    }

    // Для Member Type
    public NamingRuleByParameter MemberTypeNamingRule { get; set; }
        
    private ListViewItemSelectionViewModel<NamingPartParamInfo> _memberTypeNamingRuleVM;

    /// <summary>
    /// Selection state for MemberTypeNamingRule, not persisted.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public ListViewItemSelectionViewModel<NamingPartParamInfo> MemberTypeNamingRuleVM
    {
        get => _memberTypeNamingRuleVM;
        set => _memberTypeNamingRuleVM = value;
    }

    // Для Member Type ID
    public NamingRuleByParameter MemberTypeIdNamingRule { get; set; }
        
    private ListViewItemSelectionViewModel<NamingPartParamInfo> _memberTypeIdNamingRuleVM;

    /// <summary>
    /// Selection state for MemberTypeIdNamingRule, not persisted.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public ListViewItemSelectionViewModel<NamingPartParamInfo> MemberTypeIdNamingRuleVM
    {
        get => _memberTypeIdNamingRuleVM;
        set => _memberTypeIdNamingRuleVM = value;
    }

    //Для Собрки по породе
    public NamingRuleByParameter MemberMaterialSpeciesNamingRule { get; set; }
    private ListViewItemSelectionViewModel<NamingPartParamInfo> _memberMaterialSpeciesNamingRuleVm;
        
    /// <summary>
    /// Selection state for MemberMaterialSpeciesNamingRule, not persisted.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public ListViewItemSelectionViewModel<NamingPartParamInfo> MemberMaterialSpeciesNamingRuleVM
    {
        get => _memberMaterialSpeciesNamingRuleVm;
        set => _memberMaterialSpeciesNamingRuleVm = value;
    }

    #endregion

    #region Name Generation

    /// <summary>
    /// Returns "" when the common rule or the element is null. Unlike the parameter-based
    /// generators, any exception from GenerateName is passed to the caller here.
    /// </summary>
    public string GenerateElementName(Element element)
    {
        if (CommonNamingRule != null && element != null)
        {
            return CommonNamingRule.GenerateName(element);
        }
        return "";
    }


    /// <summary>
    /// Same null handling as GenerateElementName, using the plain MarkNamingRule.
    /// </summary>
    [Obsolete("Should be replaced by GenerateMarkLabelName with ParamInfo")]
    public string GenerateMarkName(Element element)
    {
        if (MarkNamingRule != null && element != null)
        {
            return MarkNamingRule.GenerateName(element);
        }
        return "";
    }
        
    /// <summary>
    /// Asks MarkLabelNamingRule for a value, passing "" as its third argument. It returns
    /// defaultName if the rule or element is null, if the rule throws, or if the result is empty or
    /// whitespace. For example, a rule result of "  " yields defaultName, and a result of "P_3" is
    /// returned as is. A null defaultName can therefore produce a null result.
    /// </summary>
    public string GenerateMarkLabelName(Element element, string defaultName, DocumentContainer docH)
    {
        string containerParameterName = "";

        // Any exception is caught and discarded, which leaves the local at "" so that the fallback
        // below applies.
        try
        {
            if (MarkLabelNamingRule != null && element != null)
            {
                containerParameterName = MarkLabelNamingRule.GenerateName(element, docH, "");
            }
        }
        catch (Exception)
        {
        }

        // IsNullOrWhiteSpace also catches a null returned by the rule, not just blank text.
        if (string.IsNullOrWhiteSpace(containerParameterName))
        {
            containerParameterName = defaultName;
        }

        return containerParameterName;
    }

    /// <summary>
    /// Returns "" when the position rule or the element is null; groups from the sheathing factory
    /// have no position rule, so they always get "".
    /// </summary>
    public string GeneratePositionName(Element element)
    {
        if (PositionNamingRule != null && element != null)
        {
            return PositionNamingRule.GenerateName(element);
        }
        return "";
    }

    /// <summary>
    /// Follows the same try, then fall back to defaultName pattern as GenerateMarkLabelName, using
    /// PositionMarkNamingRule.
    /// </summary>
    public string GeneratePositionMark(Element element, string defaultName, DocumentContainer docH)
    {
        string containerParameterName = "";

        try
        {
            if (PositionMarkNamingRule != null && element != null)
            {
                containerParameterName = PositionMarkNamingRule.GenerateName(element, docH, "");
            }
        }
        catch (Exception)
        {
        }

        if (string.IsNullOrWhiteSpace(containerParameterName))
        {
            containerParameterName = defaultName;
        }

        return containerParameterName;
    }

    /// <summary>
    /// Returns "" for a null rule or element; every factory sets a module mark rule built from a
    /// single FmModuleMarkNI item.
    /// </summary>
    public string GenerateModuleMarkName(Element element)
    {
        if (ModuleMarkNamingRule != null && element != null)
        {
            return ModuleMarkNamingRule.GenerateName(element);
        }
        return "";
    }

    /// <summary>
    /// Returns "" for a null rule or element; the sheathing, annotation, CLT and wooden-detail
    /// factories leave this rule null.
    /// </summary>
    public string GenerateAnnotation(Element element)
    {
        if (AnnotationNamingRule != null && element != null)
        {
            return AnnotationNamingRule.GenerateName(element);
        }
        return "";
    }

    /// <summary>
    /// Only the plates and studs factories set this rule, and its item list is empty.
    /// </summary>
    public string GenerateElementNumberName(Element element)
    {
        if (ElementNumberNamingRule != null && element != null)
        {
            return ElementNumberNamingRule.GenerateName(element);
        }
        return "";
    }

    /// <summary>
    /// Only the plates and studs factories set this rule, again with an empty item list.
    /// </summary>
    public string GenerateGroupName(Element element)
    {
        if (GroupNamingRule != null && element != null)
        {
            return GroupNamingRule.GenerateName(element);
        }
        return "";
    }

    /// <summary>
    /// Null rule or element gives ""; the siding, sheathing, annotation, CLT and wooden-detail
    /// groups get "" here.
    /// </summary>
    public string GenerateAssemblyNumberName(Element element)
    {
        if (AssemblyNumberNamingRule != null && element != null)
        {
            return AssemblyNumberNamingRule.GenerateName(element);
        }
        return "";
    }

    /// <summary>
    /// Factories create MaterialNamingRule with only a TextPositionRule. What that empty rule
    /// yields is decided by NamingRuleByParameter, and a blank or failed result becomes
    /// defaultName.
    /// </summary>
    public string GenerateMaterialName(Element element, string defaultName, DocumentContainer docH)
    {
        string generatedMaterial = "";
        try
        {
            if (MaterialNamingRule != null && element != null)
            {
                generatedMaterial = MaterialNamingRule.GenerateName(element, docH, "");
            }
        }
        catch (Exception)
        {
        }

        if (string.IsNullOrWhiteSpace(generatedMaterial))
        {
            generatedMaterial = defaultName;
        }

        return generatedMaterial;
    }

    /// <summary>
    /// Same fallback pattern as GenerateMaterialName, reading MemberTypeNamingRule; no factory sets
    /// that rule, so new groups return defaultName.
    /// </summary>
    public string GenerateMemberTypeName(Element element, string defaultName, DocumentContainer docH)
    {
        string generatedMaterial = "";
        try
        {
            if (MemberTypeNamingRule != null && element != null)
            {
                generatedMaterial = MemberTypeNamingRule.GenerateName(element, docH, "");
            }
        }
        catch (Exception)
        {
        }

        if (string.IsNullOrWhiteSpace(generatedMaterial))
        {
            generatedMaterial = defaultName;
        }

        return generatedMaterial;
    }

    /// <summary>
    /// Same fallback pattern, reading MemberTypeIdNamingRule; it is also unset by the factories.
    /// </summary>
    public string GenerateMemberTypeIdName(Element element, string defaultName, DocumentContainer docH)
    {
        string generatedMaterial = "";
        try
        {
            if (MemberTypeIdNamingRule != null && element != null)
            {
                generatedMaterial = MemberTypeIdNamingRule.GenerateName(element, docH, "");
            }
        }
        catch (Exception)
        {
        }

        if (string.IsNullOrWhiteSpace(generatedMaterial))
        {
            generatedMaterial = defaultName;
        }

        return generatedMaterial;
    }

    /// <summary>
    /// Same fallback pattern, reading MemberMaterialSpeciesNamingRule; it is also unset by the
    /// factories.
    /// </summary>
    public string GenerateSpeciesName(Element element, string defaultName, DocumentContainer docH)
    {
        string generatedMaterial = "";
        try
        {
            if (MemberMaterialSpeciesNamingRule != null && element != null)
            {
                generatedMaterial = MemberMaterialSpeciesNamingRule.GenerateName(element, docH, "");
            }
        }
        catch (Exception)
        {
        }

        if (string.IsNullOrWhiteSpace(generatedMaterial))
        {
            generatedMaterial = defaultName;
        }

        return generatedMaterial;
    }


    #endregion

    /// <summary>
    /// Builds the plates group. It sets every plain NamingRule property and the material rule, but
    /// none of the other parameter-based rules. Because MarkLabelNamingRule stays null,
    /// MarkNamingRuleSpecified is true and the mark rule is saved.
    /// </summary>
    public static CNCMarkingRule CreateDefaultPlatesNamigConfiguration()
    {
        var rule = new CNCMarkingRule();
        rule.Guid = "E4534AE5-CEF6-4702-91F6-BAE880285610";
        rule.NameMLCode = "globalCaptionPlates";
        rule.Name = $"Plates";
        rule.CommonNamingRule = CreateDefaultCommonNamingRule();

        rule.MarkNamingRule = new NamingRule();
        // Part name with a "_" suffix comes first, then the part number. The common rule built by
        // CreateDefaultCommonNamingRule uses the reverse order.
        rule.MarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>
        {
            new CNCPartNameNI {Suffix = "_"},
            new CNCPartNumberNI()
        };
        // ToList makes a separate list at this moment, so items added to RuleItems later do not
        // show up in Rules unless it is rebuilt.
        rule.MarkNamingRule.Rules = rule.MarkNamingRule.RuleItems.Cast<dynamic>().ToList();
        rule.MarkNamingRule.TextPositioningRule = new TextPositionRule();


        // Built inline with the same single FmModuleMarkNI item that
        // CreateDefaultModuleMarkingRules produces.
        rule.ModuleMarkNamingRule = new NamingRule();
        rule.ModuleMarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>
        {
            new FmModuleMarkNI()
        };
        rule.ModuleMarkNamingRule.Rules = rule.ModuleMarkNamingRule.RuleItems.Cast<dynamic>().ToList();
        rule.ModuleMarkNamingRule.TextPositioningRule = new TextPositionRule();

        rule.PositionNamingRule = CreateDefaultPositionRule();
        rule.AnnotationNamingRule = CreateDefaultAnnotationRules();
        rule.ElementNumberNamingRule = CreateDefaultElementNumberRules();
        rule.GroupNamingRule = CreateDefaultGroupRules();
        rule.AssemblyNumberNamingRule = CreateDefaultAssemblyNumberNumberRules();
        // Only the text positioning is set, so the material rule starts with no parameter chosen.
        rule.MaterialNamingRule = new NamingRuleByParameter()
        {
            TextPositioningRule = new TextPositionRule()
        };
        return rule;
    }

    /// <summary>
    /// Builds the studs group, which matches the plates group except that the module mark rule
    /// comes from CreateDefaultModuleMarkingRules.
    /// </summary>
    public static CNCMarkingRule CreateDefaultStudsNamigConfiguration()
    {
        var rule = new CNCMarkingRule();
        rule.Guid = "BC87CDD1-6AFD-4021-88CC-0558E51C8E68";
        rule.NameMLCode = "globalCaptionStuds";
        rule.Name = $"Studs";
        rule.CommonNamingRule = CreateDefaultCommonNamingRule();

        rule.MarkNamingRule = new NamingRule();
        rule.MarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>
        {
            new CNCPartNameNI {Suffix = "_"},
            new CNCPartNumberNI()
        };
        rule.MarkNamingRule.Rules = rule.MarkNamingRule.RuleItems.Cast<dynamic>().ToList();
        rule.MarkNamingRule.TextPositioningRule = new TextPositionRule();

        rule.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();
        rule.PositionNamingRule = CreateDefaultPositionRule();
        rule.AnnotationNamingRule = CreateDefaultAnnotationRules();
        rule.ElementNumberNamingRule = CreateDefaultElementNumberRules();
        rule.GroupNamingRule = CreateDefaultGroupRules();
        rule.AssemblyNumberNamingRule = CreateDefaultAssemblyNumberNumberRules();
        rule.MaterialNamingRule = new NamingRuleByParameter()
        {
            TextPositioningRule = new TextPositionRule()
        };
        return rule;
    }

    /// <summary>
    /// Builds the siding group: it adds a default nailer marking config but no element number,
    /// group or assembly number rules, so those generators return "".
    /// </summary>
    public static CNCMarkingRule CreateDefaultSidingsNamingConfiguration()
    {
        var rule = new CNCMarkingRule();
        rule.Guid = "0b2ac936-e20d-4d1a-acbc-c46e6594467b";
        rule.NameMLCode = "globalCaptionSiding";
        rule.Name = $"Siding";
        rule.CommonNamingRule = CreateDefaultCommonNamingRule();

        rule.SidingMarkingOnNailerConfig = SidingMarkingOnNailerConfig.InitDefault();
        rule.MarkNamingRule = new NamingRule();
        rule.MarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>
        {
            new CNCPartNameNI {Suffix = "_"},
            new CNCPartNumberNI()
        };
        rule.MarkNamingRule.Rules = rule.MarkNamingRule.RuleItems.Cast<dynamic>().ToList();
        rule.MarkNamingRule.TextPositioningRule = new TextPositionRule();

        rule.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();
        rule.PositionNamingRule = CreateDefaultPositionRule();
        rule.AnnotationNamingRule = CreateDefaultAnnotationRules();
        rule.MaterialNamingRule = new NamingRuleByParameter()
        {
            TextPositioningRule = new TextPositionRule()
        };
        return rule;
    }

    /// <summary>
    /// The caller supplies both the localization key and the plain name; the Guid stays the fixed
    /// literal.
    /// </summary>
    public static CNCMarkingRule CreateDefaultAnnotationConfiguration(string rulesNameMlCode, string rulesName)
    {
        var rule = new CNCMarkingRule();
        rule.Guid = "824B4EC4-6BDA-47CF-8C56-761D798A988E";
        rule.NameMLCode = rulesNameMlCode;
        rule.Name = $"{rulesName}";
        rule.CommonNamingRule = CreateDefaultCommonNamingRule();

        rule.MarkNamingRule = CreateDefaultMarkNamingRule();
        rule.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();

        rule.PositionNamingRule = new NamingRule();
        rule.PositionNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>
        {
            new CNCPartNumberNI()
        };
        rule.PositionNamingRule.Rules = rule.PositionNamingRule.RuleItems.Cast<dynamic>().ToList();
        rule.PositionNamingRule.TextPositioningRule = new TextPositionRule();
        // The position rule here uses VerySmall text, the same as CreateDefaultPositionRule, but
        // it is built inline.
        rule.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;
        rule.MaterialNamingRule = new NamingRuleByParameter()
        {
            TextPositioningRule = new TextPositionRule()
        };

        return rule;
    }

    /// <summary>
    /// Builds the CLT panel group with mark, module mark, position and material rules only.
    /// </summary>
    public static CNCMarkingRule CreateDefaultCltPanelsNamigConfiguration()
    {
        var rule = new CNCMarkingRule();
        rule.Guid = "D2CD9EAF-D58A-4E70-9C4C-F3C14693397E";
        rule.NameMLCode = "globalCaptionCltPanels";
        rule.Name = $"CLT Panels";
        rule.CommonNamingRule = CreateDefaultCommonNamingRule();

        rule.MarkNamingRule = CreateDefaultMarkNamingRule();
        rule.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();

        rule.PositionNamingRule = new NamingRule();
        rule.PositionNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>
        {
            new CNCPartNumberNI()
        };
        rule.PositionNamingRule.Rules = rule.PositionNamingRule.RuleItems.Cast<dynamic>().ToList();
        rule.PositionNamingRule.TextPositioningRule = new TextPositionRule();
        rule.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;
        rule.MaterialNamingRule = new NamingRuleByParameter()
        {
            TextPositioningRule = new TextPositionRule()
        };

        return rule;
    }

    /// <summary>
    /// Builds the sheathing group, the only factory that changes the common rule after creating it;
    /// it sets no position rule.
    /// </summary>
    public static CNCMarkingRule CreateDefaultSheathingNamigConfiguration()
    {
        var rule = new CNCMarkingRule();
        rule.Guid = "C8E21C2B-F222-414E-8B15-69C74D7BA88A";
        rule.NameMLCode = "globalCaptionSheathing";
        rule.Name = $"Sheathing";
        rule.CommonNamingRule = CreateDefaultCommonNamingRule();
        // Applies to this group's own common rule object, because CreateDefaultCommonNamingRule
        // returns a new instance on every call.
        rule.CommonNamingRule.MarkingSide = LayoutMarkingSideEnum.Inner;
        rule.MarkNamingRule = CreateDefaultMarkNamingRule();
        rule.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();
        rule.MaterialNamingRule = new NamingRuleByParameter()
        {
            TextPositioningRule = new TextPositionRule()
        };

        return rule;
    }

    /// <summary>
    /// Builds the wooden-detail group, with the same rule set as the CLT group.
    /// </summary>
    public static CNCMarkingRule CreateDefaultWoodenDetailsNamigConfiguration()
    {
        var rule = new CNCMarkingRule();
        rule.Guid = "37F3D3CB-4527-4E25-957B-E880FC0FC505";
        rule.NameMLCode = "globalCaptionWoodenDetails";
        rule.Name = $"Wooden Details";
        rule.CommonNamingRule = CreateDefaultCommonNamingRule();

        rule.MarkNamingRule = CreateDefaultMarkNamingRule();
        rule.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();

        rule.PositionNamingRule = new NamingRule();
        rule.PositionNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>
        {
            new CNCPartNumberNI()
        };
        rule.PositionNamingRule.Rules = rule.PositionNamingRule.RuleItems.Cast<dynamic>().ToList();
        rule.PositionNamingRule.TextPositioningRule = new TextPositionRule();
        rule.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;
        rule.MaterialNamingRule = new NamingRuleByParameter()
        {
            TextPositioningRule = new TextPositionRule()
        };

        return rule;
    }

    #region Common

    /// <summary>
    /// Returns a new mark rule on each call with part name plus "_" and part number, so callers can
    /// change the result without affecting other groups.
    /// </summary>
    public static NamingRule CreateDefaultMarkNamingRule()
    {
        var result = new NamingRule()
        {
            RuleItems = new TrulyObservableCollection<INamingItem>
            {
                new CNCPartNameNI {Suffix = "_"},
                new CNCPartNumberNI()
            }
        };
        result.Rules = result.RuleItems.Cast<dynamic>().ToList();
        result.TextPositioningRule = new TextPositionRule();
        return result;
    }

    /// <summary>
    /// Returns a new rule containing only the module mark item, with default text positioning.
    /// </summary>
    public static NamingRule CreateDefaultModuleMarkingRules()
    {
        var result = new NamingRule()
        {
            RuleItems = new TrulyObservableCollection<INamingItem>
            {
                new FmModuleMarkNI()
            }
        };
        result.Rules = result.RuleItems.Cast<dynamic>().ToList();
        result.TextPositioningRule = new TextPositionRule();
        return result;
    }

    /// <summary>
    /// This and the next three factories all delegate to CreateDefaultGenericNamingRule, so each
    /// returns its own empty rule with VerySmall text.
    /// </summary>
    public static NamingRule CreateDefaultAnnotationRules()
    {
        return CreateDefaultGenericNamingRule();
    }

    public static NamingRule CreateDefaultElementNumberRules()
    {
        return CreateDefaultGenericNamingRule();
    }

    public static NamingRule CreateDefaultGroupRules()
    {
        return CreateDefaultGenericNamingRule();
    }
        
    public static NamingRule CreateDefaultAssemblyNumberNumberRules()
    {
        return CreateDefaultGenericNamingRule();
    }

    /// <summary>
    /// Returns a new rule holding just the part number, with VerySmall text.
    /// </summary>
    public static NamingRule CreateDefaultPositionRule()
    {
        var result = new NamingRule()
        {
            RuleItems = new TrulyObservableCollection<INamingItem>
            {
                new CNCPartNumberNI()
            }
        };
        result.Rules = result.RuleItems.Cast<dynamic>().ToList();
        result.TextPositioningRule = new TextPositionRule();
        result.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;
        return result;
    }

    /// <summary>
    /// The common rule puts the part number first with a "_" suffix, then the part name.
    /// </summary>
    private static NamingRuleCommon CreateDefaultCommonNamingRule()
    {
        var result = new NamingRuleCommon()
        {
            RuleItems = new TrulyObservableCollection<INamingItem>
            {
                new CNCPartNumberNI() {Suffix = "_"},
                new CNCPartNameNI()
            }
        };
        result.Rules = result.RuleItems.Cast<dynamic>().ToList();
        result.TextPositioningRule = new TextPositionRule();
        return result;
    }

    /// <summary>
    /// Starts with no naming items, so both RuleItems and the Rules copy are empty lists; only the
    /// font size is set.
    /// </summary>
    private static NamingRule CreateDefaultGenericNamingRule()
    {
        var result = new NamingRule()
        {
            RuleItems = new TrulyObservableCollection<INamingItem>
            {
            }
        };
        result.Rules = result.RuleItems.Cast<dynamic>().ToList();
        result.TextPositioningRule = new TextPositionRule();
        result.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;
        return result;
    }

    #endregion
}
