/*
 * Holds the automatic answers used when framing meets a host that is already framed or is missing
 * a link or other data. It moves these answers to and from a collection of RuleParameterExtended
 * entries for editing. CreateRuleParameters appends one boolean and two string pick-list
 * parameters built from the current property values. UpdateFromRuleParameters reads them back
 * under the same name strings, so the names in both methods must stay identical.
 * AutoSolvePropertyChanged locks the two pick lists while the boolean is off, and
 * ResolveAlreadyFramed and ResolveMissingData turn the stored choices into results for callers.
 */
using System;
using System.Text;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public class ResolveFramingQuestionsOptions
    {
        public bool AutoResolveQuestions { get; set; }
        public FrameHostAlreadyFramedResolveOptions AlreadyFramedResolveType { get; set; }
        public FrameLinkOrOtherDataIsMissingResolveOptions MissingLinkOrOtherDataResolveType { get; set; }
        #region init
        public ResolveFramingQuestionsOptions()
        {

        }
        /// <summary>
        /// Appends three parameters to the given collection in a fixed order and then syncs their
        /// read-only state, so the collection is changed in place.
        /// </summary>
        public void CreateRuleParameters(ObservableCollectionEx<RuleParameterExtended> typeParametersSkipFramingProblems)
        {

            RuleParameterExtended parSolveFrameProblemsAutomatically = RuleParameterExtended.CreateBooleanParameter("rpSolveFrameProblemsAutomatically",
                FramingLocalizationUtils.GetString("globalCaptionSolveFrameProblemsAutomatically"),
                AutoResolveQuestions,
                true,
                null);

            RuleParameterExtended resolveTypeAlreadyFramed = new RuleParameterExtended()
            {
                Name = "rpFrameHostAlreadyFramedResolveOption",
                Caption = FramingLocalizationUtils.GetString("globalCaptionHostAlreadyFramedResolveType")
            };
            // Each enum member becomes one entry whose key is the member name and whose shown text
            // is its description, so ValueString below must hold a member name and not a
            // description.
            foreach (FrameHostAlreadyFramedResolveOptions type in Enum.GetValues(typeof(FrameHostAlreadyFramedResolveOptions)))
            {
                resolveTypeAlreadyFramed.AddKeyValue(Enum.GetName(typeof(FrameHostAlreadyFramedResolveOptions), type), EnumHellper.GetDescription(type), "");
            }
            resolveTypeAlreadyFramed.SetDataType(typeof(string));
            // Selects the current choice by member name, for example Update is stored as "Update".
            resolveTypeAlreadyFramed.ValueString = Enum.GetName(typeof(FrameHostAlreadyFramedResolveOptions), AlreadyFramedResolveType);


            RuleParameterExtended resolveTypeMissingData = new RuleParameterExtended()
            {
                Name = "rpMissingLinkOrOtherDataResolveOption",
                Caption = FramingLocalizationUtils.GetString("globalCaptionConfigurationOrOtherDataMisingResolveType")
            };
            foreach (FrameLinkOrOtherDataIsMissingResolveOptions type in Enum.GetValues(typeof(FrameLinkOrOtherDataIsMissingResolveOptions)))
            {
                resolveTypeMissingData.AddKeyValue(Enum.GetName(typeof(FrameLinkOrOtherDataIsMissingResolveOptions), type), EnumHellper.GetDescription(type), "");
            }
            resolveTypeMissingData.SetDataType(typeof(string));
            resolveTypeMissingData.ValueString = Enum.GetName(typeof(FrameLinkOrOtherDataIsMissingResolveOptions), MissingLinkOrOtherDataResolveType);

            typeParametersSkipFramingProblems.Add(parSolveFrameProblemsAutomatically);
            typeParametersSkipFramingProblems.Add(resolveTypeAlreadyFramed);
            typeParametersSkipFramingProblems.Add(resolveTypeMissingData);

            // Called once right after adding, so the pick lists start locked or unlocked to match
            // the initial AutoResolveQuestions value.
            AutoSolvePropertyChanged(typeParametersSkipFramingProblems);
        }
        /// <summary>
        /// Reads the three values back by the names used in CreateRuleParameters, and each Update
        /// call is passed the current value along with the name.
        /// </summary>
        public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> allParameters)
        {
            AutoResolveQuestions = allParameters.UpdateBoolean("rpSolveFrameProblemsAutomatically", AutoResolveQuestions);

            AlreadyFramedResolveType = allParameters.UpdateEnum<FrameHostAlreadyFramedResolveOptions>("rpFrameHostAlreadyFramedResolveOption", AlreadyFramedResolveType);

            MissingLinkOrOtherDataResolveType = allParameters.UpdateEnum<FrameLinkOrOtherDataIsMissingResolveOptions>("rpMissingLinkOrOtherDataResolveOption", MissingLinkOrOtherDataResolveType);
        }
        #endregion
        public static void AutoSolvePropertyChanged(ObservableCollectionEx<RuleParameterExtended> parameters)
        {
            // The null-conditional lookup means a null collection or a missing boolean parameter
            // leaves everything unchanged, and each pick list is also optional.
            var par_rpSolveFrameProblemsAutomatically = parameters?.FindParameter("rpSolveFrameProblemsAutomatically");
            if (par_rpSolveFrameProblemsAutomatically != null)
            {
                var resolveTypeAlreadyFramed = parameters.FindParameter("rpFrameHostAlreadyFramedResolveOption");
                var resolveTypeMissingData = parameters.FindParameter("rpMissingLinkOrOtherDataResolveOption");
                // The pick lists are editable only while automatic solving is on: true gives
                // ReadOnly false, and false gives ReadOnly true.
                var value = par_rpSolveFrameProblemsAutomatically.GetValueBoolean();
                if (resolveTypeAlreadyFramed != null)
                    resolveTypeAlreadyFramed.ReadOnly = !value;
                if (resolveTypeMissingData != null)
                    resolveTypeMissingData.ReadOnly = !value;
            }
        }
        /// <summary>
        /// Only the auto-resolve flag counts here; the two chosen options do not affect the answer.
        /// </summary>
        public bool HasResolutions()
        {
            return AutoResolveQuestions;
        }

        public Actions.FrameAction ResolveAlreadyFramed()
        {
            switch (AlreadyFramedResolveType)
            {
                case FrameHostAlreadyFramedResolveOptions.Skip:
                    return Actions.FrameAction.Skip;
                case FrameHostAlreadyFramedResolveOptions.Delete:
                    return Actions.FrameAction.DeleteAndReframe;
                case FrameHostAlreadyFramedResolveOptions.Update:
                    return Actions.FrameAction.Update;
            }
            // Any enum value not listed in the switch falls back to Skip.
            return Actions.FrameAction.Skip;
        }
        public bool ResolveMissingData()
        {
            // Only Cancel gives false, and every other option yields true.
            if (MissingLinkOrOtherDataResolveType == FrameLinkOrOtherDataIsMissingResolveOptions.Cancel)
                return false;
            return true;
        }


    }
}
