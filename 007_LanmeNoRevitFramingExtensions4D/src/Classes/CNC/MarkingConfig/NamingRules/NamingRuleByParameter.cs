/*
 * Builds text names for Revit elements from an ordered list of naming parts, where each part's
 * value is wrapped in its prefix and suffix. Parts is the serialized list of part entries;
 * PartsWithParam is skipped by XML serialization, pairs parts with parameter info and is the only
 * list GenerateName reads. Until AssignNamingPartParamInfo fills PartsWithParam from Parts, or
 * picks a default part when Parts is empty, GenerateName returns its default.
 * InitNamigRulesViewModel and FillNamingPartsFromSelectedVm move the rule into a multiselect list
 * view model and back into Parts. Most methods swallow exceptions and return a default or partly
 * built result.
 */
using LanmeNo.BimCore.Models.NamingPartInfo;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.DTO;
using LanmeNo.Common.Model;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Serialization;
using static LanmeNo.Common.ValueProviders.Interfaces.IValueGeterAndSetter<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>;
using Element = Autodesk.Revit.DB.Element;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    public class NamingRuleByParameter
    {
        public TextPositionRule TextPositioningRule { get; set; } = new TextPositionRule();

        private List<NamingPart> _parts = new List<NamingPart>();

        /// <summary>
        /// Order of parameters in names
        /// </summary>
        public List<NamingPart> Parts
        {
            get
            {
                if (_parts == null)
                {
                    _parts = new List<NamingPart>();
                }
                return _parts;
            }
            set => _parts = value;
        }

        private List<NamingPartParamInfo> _partsWithParam = new List<NamingPartParamInfo>();
        /// <summary>
        /// Not persisted, so after loading this list stays empty until AssignNamingPartParamInfo
        /// adds entries; entries are appended and existing ones are kept.
        /// </summary>
        [XmlIgnore]
        public List<NamingPartParamInfo> PartsWithParam
        {
            get
            {
                if (_partsWithParam == null)
                {
                    _partsWithParam = new List<NamingPartParamInfo>();
                }
                return _partsWithParam;
            }
            set => _partsWithParam = value;
        }

        /// <summary>
        /// Joins Prefix + value + Suffix for each PartsWithParam entry in order and trims the
        /// result. For example, ("", "Beam", "-") followed by ("L", "12", "") gives "Beam-L12".
        /// Returns defaultName when the list is empty, when the trimmed text is empty or
        /// whitespace, or when an exception escapes the loop.
        /// </summary>
        public string GenerateName(Element element, DocumentContainer docH, string defaultName = "")
        {
            try
            {
                if (PartsWithParam.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (NamingPartParamInfo ruleParam in PartsWithParam)
                    {
                        // GetValueByNamingPart is called without a default, so a part whose value
                        // cannot be read adds "" and its prefix and suffix still appear in the
                        // name.
                        sb.Append(ruleParam.Prefix + GetValueByNamingPart(element, ruleParam, docH) + ruleParam.Suffix);
                    }

                    // Trimming removes spaces from the first prefix and the last suffix. A result
                    // made only of affixes that are spaces becomes empty and falls through to
                    // defaultName.
                    string res = sb.ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(res))
                    {
                        return res;
                    }
                }
            }
            catch (Exception)
            {
            }

            return defaultName;
        }

        /// <summary>
        /// Reads the part's value for the element through the part.P indexer and turns it into
        /// text. An Element value gives the provider's value or the element's Name, a Category
        /// value gives its Name, and any other value gives its ToString. Null, whitespace or an
        /// exception yields defaultName.
        /// </summary>
        public string GetValueByNamingPart(Element e, NamingPartParamInfo part, DocumentContainer docH, string defaultName = "")
        {
            try
            {
                string res = "";

                object param = part.P[e];

                try
                {
                    // When the element gives no value, it tries another source, but only if the
                    // element behind part.P.P belongs to the category with id -2003101. It then
                    // reads from that element when docH is null, or from the project information
                    // of docH.Doc otherwise. Any failure here is ignored and the original value is
                    // kept.
                    if (string.IsNullOrWhiteSpace(param?.ToString()))
                    {
                        Category category = part.P.P.Element.Category;

                        if (category?.Id.IntOrLong() == -2003101)
                        {
                            if (docH == null)
                            {
                                param = part.P[part.P.P.Element];
                            }
                            else
                            {
                                param = part.P[docH.Doc.ProjectInformation];
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                // For an Element value, the underlying provider is used only when it is an
                // IValueProvider<Element, object>. If the provider is of another type, or returns
                // null or whitespace, the element's Name is used instead.
                if (param is Element el)
                {
                    if (part.P.UnderlingElementParameterProvider is IValueProvider<Element, object> propProvider)
                    {
                        res = propProvider.Provide(el)?.ToString();
                    }

                    if (string.IsNullOrWhiteSpace(res))
                    {
                        res = el.Name;
                    }
                }
                else if (param is Category category)
                {
                    res = category.Name;
                }
                else
                {
                    res = param?.ToString();
                }

                if (!string.IsNullOrWhiteSpace(res))
                {
                    return res;
                }
            }
            catch (Exception)
            {
            }

            return defaultName;
        }

        /// <summary>
        /// Fills rule.PartsWithParam from paramInfos, creating the rule if it is null; nothing is
        /// added when paramInfos is null or empty. Saved Parts are matched by Guid to Uid. Without
        /// saved Parts, exactly one default part is chosen and added to both lists, using the first
        /// strategy that matches.
        /// </summary>
        public static NamingRuleByParameter AssignNamingPartParamInfo(
            NamingRuleByParameter rule,
            List<IParamInfo> paramInfos,
            List<string> defaultPartsIds,
            List<string> defaultNameOrContains = null,

            bool lookForMaterialParam = false
            )
        {
            try
            {
                if (rule == null)
                {
                    rule = new NamingRuleByParameter();
                }

                if (!CollectionUtils.IsNullOrEmptyIList(paramInfos))
                {
                    if (!CollectionUtils.IsNullOrEmptyIList(rule.Parts))
                    {
                        foreach (NamingPart part in rule.Parts)
                        {
                            // Parts with no matching parameter are skipped. They stay in Parts but
                            // get no PartsWithParam entry, so they add nothing to generated names.
                            IParamInfo paramInfo = paramInfos.Find(x => x.Uid == part.Guid);
                            if (paramInfo != null)
                            {
                                NamingPartParamInfo tempNP = new NamingPartParamInfo(paramInfo);
                                tempNP.Item = part;

                                rule.PartsWithParam.Add(tempNP);
                            }
                        }
                    }
                    else
                    {
                        if (!CollectionUtils.IsNullOrEmptyIList(defaultPartsIds))
                        {
                            // Ids are tried in list order, and the first id with a matching Uid
                            // wins and ends the method.
                            foreach (string defaultId in defaultPartsIds)
                            {
                                IParamInfo paramInfo = paramInfos.Find(x => x.Uid == defaultId);
                                if (paramInfo != null)
                                {
                                    NamingPartParamInfo tempNP = new NamingPartParamInfo(paramInfo);
                                    rule.PartsWithParam.Add(tempNP);
                                    rule.Parts.Add(tempNP.Item);

                                    return rule;
                                }
                            }
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(defaultNameOrContains))
                        {
                            foreach (string defaultName in defaultNameOrContains)
                            {
                                // Only the parameter name is lowercased and defaultName is
                                // compared as given, so only lowercase default names can match
                                // here.
                                IParamInfo paramInfo = paramInfos.Find(x => x.Name.ToLower() == defaultName);
                                if (paramInfo != null)
                                {
                                    NamingPartParamInfo tempNP = new NamingPartParamInfo(paramInfo);
                                    rule.PartsWithParam.Add(tempNP);
                                    rule.Parts.Add(tempNP.Item);

                                    return rule;
                                }
                            }

                            // Because this check is inside the defaultNameOrContains block, it
                            // runs only when that list is non-empty. It comes after exact name
                            // matches and before substring matches.
                            if (lookForMaterialParam)
                            {
                                try
                                {
                                    // Picks the first parameter whose value on its own source
                                    // element is a Material. An exception from any value read ends
                                    // this search silently and the method moves on to substring
                                    // matching.
                                    IParamInfo paramInfo = paramInfos.Find(pi => pi[pi.P.Element] is Material);
                                    if (paramInfo != null)
                                    {
                                        NamingPartParamInfo tempNP = new NamingPartParamInfo(paramInfo);
                                        rule.PartsWithParam.Add(tempNP);
                                        rule.Parts.Add(tempNP.Item);

                                        return rule;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }

                            foreach (string defaultName in defaultNameOrContains)
                            {
                                // Unlike the earlier pass, this one accepts a lowercased parameter
                                // name that contains the default name. For example, "frame
                                // material" contains "material".
                                IParamInfo paramInfo = paramInfos.Find(x => x.Name.ToLower().Contains(defaultName));
                                if (paramInfo != null)
                                {
                                    NamingPartParamInfo tempNP = new NamingPartParamInfo(paramInfo);
                                    rule.PartsWithParam.Add(tempNP);
                                    rule.Parts.Add(tempNP.Item);

                                    return rule;
                                }
                            }
                        }

                        // Reached only when no strategy matched. The outer check ensures
                        // paramInfos is non-empty, so the first entry becomes the single part.
                        if (CollectionUtils.IsNullOrEmptyIList(rule.Parts))
                        {
                            NamingPartParamInfo tempNP = new NamingPartParamInfo(paramInfos.FirstOrDefault());
                            rule.PartsWithParam.Add(tempNP);
                            rule.Parts.Add(tempNP.Item);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return rule;
        }

        /// <summary>
        /// Offers every parameter as a list item with Id Uid and label NameSource, each wrapping a
        /// new NamingPartParamInfo. Preselects the items that match saved Parts by Guid, or, when
        /// Parts is empty, items that match PartsWithParam by P.Uid. Returns null if building
        /// fails, for example when either argument is null.
        /// </summary>
        public static ListViewItemSelectionViewModel<NamingPartParamInfo> InitNamigRulesViewModel(NamingRuleByParameter namingRules, List<IParamInfo> namingPartsParameters)
        {
            ListViewItemSelectionViewModel<NamingPartParamInfo> res = null;

            try
            {
                List<DisplayModel<NamingPartParamInfo>> _availableNamingPartsDisplay = namingPartsParameters.
                                                                                       Select(x => new DisplayModel<NamingPartParamInfo>(x.Uid, x.NameSource, new NamingPartParamInfo(x)))
                                                                                       .ToList();


                List<DisplayModel<NamingPartParamInfo>> selectedNamingParts = new List<DisplayModel<NamingPartParamInfo>>();
                if (!CollectionUtils.IsNullOrEmptyIList(namingRules.Parts))
                {
                    foreach (NamingPart part in namingRules.Parts)
                    {
                        DisplayModel<NamingPartParamInfo> model = _availableNamingPartsDisplay.Find(x => x.Id == part.Guid);

                        if (model != null)
                        {
                            // Selected entries are the same objects as the available items, so
                            // writing the saved prefix and suffix here also changes the item shown
                            // in the full list.
                            model.Value.Prefix = part.Prefix;
                            model.Value.Suffix = part.Suffix;

                            selectedNamingParts.Add(model);
                        }
                    }
                }
                else if (!CollectionUtils.IsNullOrEmptyIList(namingRules.PartsWithParam))
                {
                    foreach (NamingPartParamInfo part in namingRules.PartsWithParam)
                    {
                        DisplayModel<NamingPartParamInfo> model = _availableNamingPartsDisplay.Find(x => x.Id == part.P.Uid);

                        if (model != null)
                        {
                            model.Value.Prefix = part.Prefix;
                            model.Value.Suffix = part.Suffix;

                            selectedNamingParts.Add(model);
                        }
                    }
                }



                // Multiselect is always on, so any number of parts can be chosen, and their order
                // gives the part order.
                res = new ListViewItemSelectionViewModel<NamingPartParamInfo>(
                    listItemsSource: _availableNamingPartsDisplay,
                    selectedItemsSource: selectedNamingParts,
                    allwaysMultiselect: true);
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Replaces namingRule.Parts with the Item of each selected entry, creating the rule if it
        /// is null. When namingPartsVm is null, Parts is left unchanged. PartsWithParam is not
        /// touched, so GenerateName keeps using its current entries.
        /// </summary>
        public static NamingRuleByParameter FillNamingPartsFromSelectedVm(ListViewItemSelectionViewModel<NamingPartParamInfo> namingPartsVm,
            NamingRuleByParameter namingRule)
        {
            try
            {
                if (namingRule == null)
                {
                    namingRule = new NamingRuleByParameter();
                }

                if (namingPartsVm != null)
                {
                    // Parts is cleared first so the result holds only the current selection, in
                    // selection order.
                    namingRule.Parts.Clear();
                    foreach (DisplayModel<LanmeNo.BimCore.Models.NamingPartInfo.NamingPartParamInfo> part in namingPartsVm.SelectedItems)
                    {
                        namingRule.Parts.Add(part.Value.Item);
                    }
                }
            }
            catch (Exception)
            {
            }

            return namingRule;
        }
    }
}
