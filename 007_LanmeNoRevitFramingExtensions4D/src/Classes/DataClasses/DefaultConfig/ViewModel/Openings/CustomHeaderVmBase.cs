/*
 * A view model for an opening's header, sill or top-support header member in the framing
 * configuration. Its stud type picks the group name and caption, and for sills and headers it adds
 * an "Additional Parameters" group. That group holds two parameters taken from the opening's
 * RuleParametersB: rotate by rule and skylight-like. CreateCustomJoinRuleParameters fills the
 * shared _additionalParameters collection. UpdateCustomJoinParameters later reads those same
 * entries back into the opening info object, so it must run after creation.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
	public class CustomHeaderVmBase : CustomJoinVmBase
	{
		/// <summary>
		/// Opening settings object that is both the source of the additional parameters and the
		/// target that UpdateCustomJoinParameters writes back into.
		/// </summary>
		private readonly DefaultOpeningFrameInfoBase _openingInfo;
		/// <summary>
		/// Filled only by CreateCustomJoinRuleParameters, and only for sill or header stud types.
		/// It also serves as the ValueObject of the visible parameter group, so the UI shows
		/// whatever is added here.
		/// </summary>
		private readonly ObservableCollectionEx<RuleParameterExtended> _additionalParameters = new ObservableCollectionEx<RuleParameterExtended>();

		public CustomHeaderVmBase(LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.CustomConnectionBase customConnection, bool extendEndsIsEnabled, StudType studType, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, DefaultOpeningFrameInfoBase openingInfo, IEventAggregator eventAggregator)
		: base(customConnection, extendEndsIsEnabled, studType, isInstanceConfiguration, typesFilter, doc, false, eventAggregator, KingSimpleAndCustomVm.GetOpeningElementBelongs(), FrameOpeningType.StandardOpening, LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinType.F, false)
		{
			this._openingInfo = openingInfo;
			// Stud types other than these three keep whatever GroupName and DisplayName the base
			// constructor set.
			if (this.StudsType == StudType.HeaderStud)
			{
				this.GroupName = "Header";
				this.DisplayName = FramingLocalizationUtils.GetString("globalCaptionHeader");
			}
			if (this.StudsType == StudType.SillStud)
			{
				this.GroupName = "Sill";
				this.DisplayName = FramingLocalizationUtils.GetString("globalCaptionSill");
			}
			if (this.StudsType == StudType.TopSupportHeaderStud)
			{
				this.GroupName = "SupportHeaderStud";
				this.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopSupport");
			}
		}

		/// <summary>
		/// Adds the additional group before the base parameters are created. Any exception in the
		/// sill or header branch is swallowed and the base call still runs, which may leave the
		/// group partly filled.
		/// </summary>
		public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
		{
			try
			{
				if (this.StudsType == StudType.SillStud)
				{
					RuleParameterExtended sillParametersGroup = new RuleParameterExtended
					{
						ToolTipDescription = "Black",
						Name = "additionalParametersGroup",
						Caption = "Additional Parameters",
						ValueObject = this._additionalParameters
					};
					base.RuleParameters.Add(sillParametersGroup);
					this._additionalParameters.Add(this._openingInfo.RuleParametersB.FindParameter("openingSillRotateByRule"));
					this._additionalParameters.Add(this._openingInfo.RuleParametersB.FindParameter("openingSillIsSkylightLikeRule"));
					// All returns true on an empty sequence, so the group is hidden when nothing
					// was collected or when every collected parameter is itself hidden.
					if (!this._additionalParameters.Any() || this._additionalParameters.All((RuleParameterExtended x) => !x.IsVisible))
					{
						sillParametersGroup.IsVisible = false;
					}
				}
				if (this.StudsType == StudType.HeaderStud)
				{
					// Unlike the sill group, this group starts visible only when
					// GLOBAL_STATE.IsFloorRoof() is true.
					RuleParameterExtended headerParametersGroup = new RuleParameterExtended
					{
						IsVisible = GLOBAL_STATE.IsFloorRoof(),
						ToolTipDescription = "Black",
						Name = "additionalParametersGroup",
						Caption = "Additional Parameters",
						ValueObject = this._additionalParameters
					};
					base.RuleParameters.Add(headerParametersGroup);
					this._additionalParameters.Add(this._openingInfo.RuleParametersB.FindParameter("openingHeaderRotateByRule"));
					this._additionalParameters.Add(this._openingInfo.RuleParametersB.FindParameter("openingHeaderIsSkylightLikeRule"));
					if (headerParametersGroup.IsVisible && !this._additionalParameters.Any() || this._additionalParameters.All((RuleParameterExtended x) => !x.IsVisible))
					{
						headerParametersGroup.IsVisible = false;
					}
				}
			}
			catch
			{
				
			}
			// The base is always asked for read-only parameters (true), whatever isReadOnly value
			// the caller passed.
			base.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);
		}

		public override void UpdateCustomJoinParameters()
		{
			try
			{
				// Depends on the parameters collected in CreateCustomJoinRuleParameters for the
				// same stud type. The "RotateByRule" entries land in the RotateBySlope properties.
				if (this.StudsType == StudType.SillStud)
				{
					this._openingInfo.SillIsSkylightLike = this._additionalParameters.FindParameter("openingSillIsSkylightLikeRule").GetValueBoolean();
					this._openingInfo.SillRotateBySlope = this._additionalParameters.FindParameter("openingSillRotateByRule").GetValueBoolean();
				}
				if (this.StudsType == StudType.HeaderStud)
				{
					this._openingInfo.HeaderIsSkylightLike = this._additionalParameters.FindParameter("openingHeaderIsSkylightLikeRule").GetValueBoolean();
					this._openingInfo.HeaderRotateBySlope = this._additionalParameters.FindParameter("openingHeaderRotateByRule").GetValueBoolean();
				}
			}
			catch
			{
				
			}
			base.UpdateCustomJoinParameters();
		}
	}
}
