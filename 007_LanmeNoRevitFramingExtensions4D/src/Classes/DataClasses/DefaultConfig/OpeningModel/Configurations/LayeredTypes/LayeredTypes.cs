/*
 * Ordered list of serialized framing types for one opening part, exposed through Types so it can
 * be serialized. An item's position maps to a 1-based index, which is used both in rule parameter
 * names and by GetRotate.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parameters;
using System.Windows.Media.TextFormatting;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public class LayeredTypes<T> where T : SerializedType
    {
        private List<T> types = new List<T>();

        public List<T> Types
        {
            get { return types; }
            set { types = value; }
        }

        /// <summary>
        /// Gives items consecutive indices starting at index; for example, a start of 1 with three
        /// items updates them as 1, 2 and 3. A null Types list does nothing. An exception stops the
        /// loop, so later items keep their old values.
        /// </summary>
        internal void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, Document doc, int index = 1)
        {
            try
            {
                if (Types != null)
                {
                    foreach (T type in Types)
                    {
                        type.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);
                        index++;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The index is 1-based, so index 1 reads Types[0]. An index of 0, an index past the end or
        /// a null list returns false.
        /// </summary>
        public bool GetRotate(int index)
        {
            try
            {
                return Types[index - 1].Rotate180;
            }
            catch
            {

            }
            return false;
        }

    }
}
