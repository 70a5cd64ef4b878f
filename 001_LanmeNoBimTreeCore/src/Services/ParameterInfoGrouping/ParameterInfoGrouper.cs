/*
 * Builds display models for a grouped parameter list: one method makes the group headers, the
 * other tags each parameter with the ids of the groups it belongs to. The ids line up across both,
 * a parameter's BiPgId plus the Common and SelectedOnly names of ParameterCustomGroup.
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.Model;
using Ac.Mui;

namespace LanmeNo.BimTreeCore.Services.ParameterInfoGrouping
{
    public class ParameterInfoGrouper
    {
        public List<DisplayModel> CollectParameterGroupsVms(IEnumerable<IParamInfo> parameters)
        {
            var paramGroupVmList = new List<DisplayModel>();
            // The two custom groups always come first, ahead of any group found in the parameters.
            paramGroupVmList.Add(new DisplayModel(ParameterCustomGroup.Common.ToString(),
                Localization.GetString("globalCaptionCommon", "Common")));
            paramGroupVmList.Add(new DisplayModel(ParameterCustomGroup.SelectedOnly.ToString(),
                Localization.GetString("globalCaptionSelectedParameters", "Selected Parameters")));

            // Keeps one header per BiPgId in first-seen order; later parameters with the same id
            // never change the caption taken from the first one's Group.
            HashSet<string> existedIds = new HashSet<string>();
            foreach (var parameter in parameters)
            {
                if (!existedIds.Contains(parameter.BiPgId))
                {
                    existedIds.Add(parameter.BiPgId);
                    paramGroupVmList.Add(new DisplayModel(parameter.BiPgId, parameter.Group));
                }
            }

            return paramGroupVmList;
        }

        public List<DisplayModel<IParamInfo>> CollectParamInfoWithGroupingViewModels(IEnumerable<IParamInfo> allParameters, List<IParamInfo> commonParameters, List<IParamInfo> selectedParameters)
        {
            List<DisplayModel<IParamInfo>> result = new List<DisplayModel<IParamInfo>>();
            // Any exception ends the loop and the models built so far are returned.
            try
            {
                foreach (var parameter in allParameters)
                {
                    var paramGroupedMode = new DisplayModel<IParamInfo>(parameter.Uid, parameter.NameSource, parameter);
                    paramGroupedMode.IncludedInGroupIds.Add(parameter.BiPgId);

                    // Contains scans each list per parameter and matches through the parameter
                    // type's Equals.
                    if (commonParameters.Contains(parameter))
                    {
                        paramGroupedMode.IncludedInGroupIds.Add(ParameterCustomGroup.Common.ToString());
                    }

                    if (selectedParameters.Contains(parameter))
                    {
                        paramGroupedMode.IncludedInGroupIds.Add(ParameterCustomGroup.SelectedOnly.ToString());
                    }

                    result.Add(paramGroupedMode);
                }
            }
            catch (System.Exception ex)
            {
            }

            return result;
        }
    }
}
