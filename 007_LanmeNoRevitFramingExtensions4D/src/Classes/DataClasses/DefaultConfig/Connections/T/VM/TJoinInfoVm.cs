/*
 * View model for T-connection settings: it builds editable rule parameters from a configuration
 * and writes their values back. One CreateRuleParameters path starts from a per-wall-type T
 * configuration and uses the default wall frame's T join type. The other starts from a single
 * join's info and uses its own join type and frame. Both paths call Init before adding side stud
 * offset, block and link-to-wall parameters, and pass each of these the result of
 * IsBlockingAndDistance for the join type. When the ruleTJoinType parameter changes,
 * PropertyChangedMy recomputes that result and updates the visibility of the side stud offset and
 * blocking parameters to match.
 */
using System;
using System.Text;
using Ac.Mui;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Repository.Repositories.Interfaces;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using Structure = Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM
{
    public class TJoinInfoVm : RotatableConnectionBaseVM
    {
        public TJoinInfoVm(TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator)
            : base(typesFilter, extendEndsEnabled, eventAggregator)
        {
            GroupName = "T Connections";
            StudsType = StudType.TJoinStud;
        }
        public void CreateRuleParameters(TConnectionConfigAndSelectedWallTypes tConnection, TConnectionConfigAndSelectedWallTypesVm wallTypesVm, DefaultFrameInfo dfi, Document doc2,
            BeamTypesCahce beamCache2, ConfigurationType ct2, IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> availableWallTypesRepo)
        {
            var w = dfi.DefaultWallFrame;
            var structuralMaterialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            // Init runs before any parameter is added here, including the wall-type mapping added
            // just below.
            Init(doc2, beamCache2, ct2, tConnection.TConfiguration, structuralMaterialType, WallJoinType.T);

            // The default entry gets no wall-type mapping parameter, since PickConfig falls back
            // to it when no mapping matches.
            if (!tConnection.IsDefault)
                RuleParameters.Add(new RuleParameterExtended() { Name = "TConnectionWallTypeMapping", ValueObject = wallTypesVm });

            var ret = TJoinConfigurationBase.IsBlockingAndDistance(w.TJoinType);
            CreateSideStudOffsetRuleParameters(Localization.GetString("globalCaptionSideStudOffset"), ret);
            CreateBlockRuleParameters(ret, false);
            // No frame info is passed here, unlike the join-based path, which passes the frame's
            // DefaultFrameInfo.
            CreateLinkToWallRuleParameters(null, false, true);

        }

        public string Validate(RuleParameterExtended rp)
        {
            string error = null;
            // A result of 0 replaces whatever message ValidateDouble set with the positive-number
            // message; any other result returns ValidateDouble's own out error, which may be null.
            if (RulePameterextendedValidator.ValidateDouble(rp, dpi, out error) == 0)
                error = Localization.GetString("messageEnterPossitiveNumericValue");

            return error;
        }

        /// <summary>
        /// Writes the parameter values back in the order link-to-wall, side stud offset, then
        /// blocks.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            UpdateLinkToWallRuleParameters();
            UpdateSideStudOffsetRuleParameters();
            UpdateBlockRuleParameters();
        }

        /// <summary>
        /// Does the same three updates as the parameterless overload; neither argument is read.
        /// </summary>
        public void UpdateFromRuleParameters(TJoinInfo tJoinInfooo, Document doc)
        {

            UpdateLinkToWallRuleParameters();
            UpdateSideStudOffsetRuleParameters();
            UpdateBlockRuleParameters();
        }
        internal void CreateRuleParameters(TJoinInfo tJoinInfooo, Document doc2, TotalFrame frame,
            BeamTypesCahce beamCache2, ConfigurationType ct2)
        {
            var structuralMaterialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            // Unlike the per-wall-type path, Init gets an extra true argument here.
            Init(doc2, beamCache2, ct2, tJoinInfooo.ConnectionConfig, structuralMaterialType, WallJoinType.T, true);
            var ret = TJoinConfigurationBase.IsBlockingAndDistance(tJoinInfooo.JoinType);
            CreateSideStudOffsetRuleParameters(Localization.GetString("globalCaptionSideStudOffset"), ret);
            CreateBlockRuleParameters(ret, false);
            CreateLinkToWallRuleParameters(frame.DefaultFrameInfo, false, true);
        }

        public override void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var rp = sender as RuleParameterExtended;
            if (rp != null)
            {
                try
                {
                    // The base handler runs first, so general changes apply before the T-specific
                    // visibility updates.
                    base.PropertyChangedMy(sender, e);
                    if (rp.Name == "ruleTJoinType")
                    {
                        // If the value string is not a TJoinType name, Enum.Parse throws, the
                        // empty catch swallows it, and visibility stays as it was.
                        var ret = TJoinConfigurationBase.IsBlockingAndDistance((TJoinType)Enum.Parse(typeof(TJoinType), rp.GetValueString()));
                        SetSideStudOffsetRuleParametersVisibility(ret, FrameEndType._0Y0X0Z);
                        SetBlockingRuleParametersVisibility(ret);
                    } 
                }
                catch { }
            }
        }
    }
}
