/*
 * Keeps the ordered serialized types of a layered element, updates each from rule parameters by
 * its position, and reads a type's rotation by that same 1-based position.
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
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public class LayeredTypes
    {

        private List<SerializedType> types = new List<SerializedType>();

        public List<SerializedType> Types
        {
            get { return types; }
            set { types = value; }
        }

        /// <summary>
        /// Types get 1-based positions, so the first type is updated with index 1; an exception
        /// stops the loop and is swallowed, leaving later types unchanged.
        /// </summary>
        internal void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, Document doc)
        {
            try
            {
                if (Types != null)
                {
                    int index = 1;
                    foreach (SerializedType type in Types)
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
        /// index is 1-based, matching UpdateFromRuleParameters: index 1 reads Types[0]. Zero, an
        /// index past the end or a null Types lands in the catch and returns false.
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
