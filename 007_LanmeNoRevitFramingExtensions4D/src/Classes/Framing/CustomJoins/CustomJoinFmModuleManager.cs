/*
 * Writes the module ("FM Module ...") parameters onto the members a custom join placed. The
 * members come in the order of the join's items, each item placing its count of them; the items
 * marked PreAssembled form the module: their members get the module's type (the join's
 * configuration name), its mark and the preassembled flag. The other members keep the mark only.
 * Written from FrameModulesExporter, FrameEndsFMModuleWriter and OpeningsFmModuleWriter.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomJoinFmModuleManager
    {
        public const string FmModuleMarkParameterName = "FM Module Mark";
        public const string FmModuleTypeParameterName = "FM Module Type";
        public const string FmModulePreassembledParameterName = "FM Module Preassembled";

        private readonly CustomConnectionBase _customConnection;

        public CustomJoinFmModuleManager(CustomConnectionBase customConnection)
        {
            _customConnection = customConnection;
        }

        /// <summary>
        /// The join's configuration name, or empty when there is no join.
        /// </summary>
        public static string GetCustomJoinFmModuleType(CustomConnectionBase customConnection)
        {
            return customConnection?.Definition?.ConfigurationName ?? "";
        }

        /// <summary>
        /// The members placed by the join's preassembled items.
        /// </summary>
        public List<T> GetPreassembledElements<T>(List<FamilyInstance> beams) where T : Element
        {
            return GetMembersByPreassembled(beams).Where(x => x.Value).Select(x => x.Key).OfType<T>().ToList();
        }

        public void SetFmModuleParameters(IEnumerable<FamilyInstance> beams, string fmModuleMark)
        {
            SetFmModuleParameters(beams, null, fmModuleMark);
        }

        /// <summary>
        /// The attached members (nogging bays at the join's side) join the module when every member
        /// of the join is preassembled; otherwise they get no module.
        /// </summary>
        public void SetFmModuleParameters(IEnumerable<FamilyInstance> beams, List<FamilyInstance> attachedElements, string fmModuleMark)
        {
            var fmModuleType = GetCustomJoinFmModuleType(_customConnection);
            var members = GetMembersByPreassembled(beams);
            foreach (var member in members)
            {
                SetFmModuleParameters(member.Key, member.Value ? fmModuleType : "", fmModuleMark);
                SetPreassembledParameter(member.Key, member.Value);
            }

            if (attachedElements == null)
                return;
            var allPreassembled = members.Count > 0 && members.All(x => x.Value);
            foreach (var attached in attachedElements)
            {
                SetFmModuleParameters(attached, allPreassembled ? fmModuleType : "", allPreassembled ? fmModuleMark : "");
                SetPreassembledParameter(attached, allPreassembled);
            }
        }

        public static void SetPreassembledParameter(Element element, bool isPreassembled)
        {
            if (element != null)
                ParameterUtilsAc.SetParameterValue(element, FmModulePreassembledParameterName, isPreassembled ? 1 : 0);
        }

        public static void SetPreassembledParameter<T>(IEnumerable<T> elements, bool isPreassembled) where T : Element
        {
            if (elements == null)
                return;
            foreach (var element in elements)
                SetPreassembledParameter(element, isPreassembled);
        }

        internal static void SetFmModuleParameters(Element element, string fmModuleType, string fmModuleMark)
        {
            if (element == null)
                return;
            ParameterUtilsAc.SetParameterValue(element, FmModuleTypeParameterName, fmModuleType ?? "");
            ParameterUtilsAc.SetParameterValue(element, FmModuleMarkParameterName, fmModuleMark ?? "");
        }

        /// <summary>
        /// Pairs each member with whether the item that placed it is preassembled: the members are
        /// taken item by item, each item its count. Members beyond the items' counts are not
        /// preassembled.
        /// </summary>
        private List<KeyValuePair<FamilyInstance, bool>> GetMembersByPreassembled(IEnumerable<FamilyInstance> beams)
        {
            var result = new List<KeyValuePair<FamilyInstance, bool>>();
            if (beams == null)
                return result;
            var flags = new List<bool>();
            foreach (var item in _customConnection?.Definition?.Items ?? Enumerable.Empty<CustomJoinItemWithType>())
            {
                var count = item?.JoinItemDefinition?.Count ?? 0;
                for (var i = 0; i < count; i++)
                    flags.Add(item.JoinItemDefinition.PreAssembled);
            }

            var index = 0;
            foreach (var beam in beams)
            {
                if (beam != null)
                    result.Add(new KeyValuePair<FamilyInstance, bool>(beam, index < flags.Count && flags[index]));
                index++;
            }
            return result;
        }
    }
}
