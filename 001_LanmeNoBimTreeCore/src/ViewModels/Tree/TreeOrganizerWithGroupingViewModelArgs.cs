/*
 * Bundles five selections of groups and parameters into one argument object. The constructor
 * stores the given references as they are, without copying or null checks, so later changes to the
 * caller's lists show through these properties. Parameters may also be a lazy sequence that is
 * re-evaluated on each enumeration.
 */
namespace LanmeNo.BimTreeCore.ViewModels.Tree
{
    using System.Collections.Generic;
    using LanmeNo.BimCore.Models.Parameters;

    public class TreeOrganizerWithGroupingViewModelArgs
    {
        public List<string> SelectedGroups { get; set; }

        public List<IParamInfo> SelectedGroupingParameters { get; set; }

        public IEnumerable<IParamInfo> Parameters { get; set; }

        public List<IParamInfo> SelectedParameters { get; set; }

        public List<IParamInfo> CommonParameters { get; set; }

        public TreeOrganizerWithGroupingViewModelArgs(List<string> selectedGroups, List<IParamInfo> selectedGroupingParameters, IEnumerable<IParamInfo> parameters, List<IParamInfo> selectedParameters, List<IParamInfo> commonParameters)
        {
            SelectedGroups = selectedGroups;
            SelectedGroupingParameters = selectedGroupingParameters;
            Parameters = parameters;
            SelectedParameters = selectedParameters;
            CommonParameters = commonParameters;
        }
    }
}
