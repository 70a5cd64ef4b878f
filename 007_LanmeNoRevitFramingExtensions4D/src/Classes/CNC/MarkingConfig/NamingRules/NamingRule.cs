/*
 * A CNC marking rule that names a member from naming parts (part name, part number, module mark):
 * each part that has a value on the element gives its prefix, value and suffix, in the rule's order.
 * RuleItems is the rule as the configuration window edits it; Rules holds the same parts as they
 * are written to and read from the configuration file.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    public class NamingRule
    {
        [XmlIgnore]
        public TrulyObservableCollection<INamingItem> RuleItems { get; set; } = new TrulyObservableCollection<INamingItem>();

        [XmlArrayItem(typeof(CNCPartNameNI))]
        [XmlArrayItem(typeof(CNCPartNumberNI))]
        [XmlArrayItem(typeof(FmModuleMarkNI))]
        public List<dynamic> Rules { get; set; } = new List<dynamic>();

        public TextPositionRule TextPositioningRule { get; set; } = new TextPositionRule();

        public string GenerateName(Element element)
        {
            var items = RuleItems != null && RuleItems.Count > 0 ? RuleItems.ToList() : (Rules ?? new List<dynamic>()).OfType<INamingItem>().ToList();
            var name = new StringBuilder();
            foreach (var item in items.Where(item => !item.IsValueEmpty(element)))
            {
                name.Append(item.Prefix + item.GetValue(element) + item.Suffix);
            }
            return name.ToString();
        }
    }
}
