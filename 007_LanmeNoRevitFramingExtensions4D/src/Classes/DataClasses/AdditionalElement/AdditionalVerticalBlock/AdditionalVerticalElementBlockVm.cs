/*
 * A view model that shows an additional vertical block's lock settings and count as rule
 * parameters in the custom join editor, on top of the base join parameters.
 * CreateCustomJoinRuleParameters adds the block's own parameters before the base ones and
 * subscribes to their changes. UpdateCustomJoinParameters reads them back into the block's
 * settings and then lets the base class write its part. A change to the lock rule notifies the
 * owner through a callback and is passed on to VerAdditionalElementVM.RuleLockToChanged.
 */
using System;
using System.ComponentModel;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public class AdditionalVerticalElementBlockVm : CustomJoinVmBase
    {
        private readonly AdditionalVerticalInfo _block;
        /// <summary>
        /// Called with true when the lock rule becomes FromSelectedExternal and with false for any
        /// other value.
        /// </summary>
        private readonly Action<bool> _lockToElementSettingChanged;

        private readonly AdditionalElementType _additionalElementType;

        /// <summary>
        /// The base class receives block.Settings.Block, so the join editor works on the block's
        /// own connection object.
        /// </summary>
        public AdditionalVerticalElementBlockVm(AdditionalVerticalInfo block, AdditionalElementType additionalElementType,
            StudType studType, bool extendEndsEnabed, bool isInstanceConfiguration, TypesFilter typesFilter, Autodesk.Revit.DB.Document doc,
            Action<bool> lockToElementSettingChanged,  bool isLeft, IEventAggregator eventAggregator) :
            base(block.Settings.Block, extendEndsEnabed, studType, isInstanceConfiguration,
                typesFilter, doc, isLeft, eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs())
        {
            _additionalElementType = additionalElementType;
            _lockToElementSettingChanged = lockToElementSettingChanged;

            _block = block;
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionAdditionalVerticalBlock");
            GroupName = "AdditionalVerticalBlock";
        }

        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
        {
            
            // For SupportStudVertical the direction and lock-to parameters are not added; only
            // offset, spacing and the number rule come before the base parameters.
            if (_additionalElementType !=  AdditionalElementType.SupportStudVertical)
            {
                RuleParameters.Add(VerAdditionalElementVM.CreateDirectionFromSelectedParameter(_block.Settings.LockToElementSettings.DirectionFromSelected));
                RuleParameters.Add(VerAdditionalElementVM.CreateLockToParameter(_block.Settings.LockToElementSettings.LockDirectionForm));
            }
            
            RuleParameters.Add(VerAdditionalElementVM.CreateOffsetParameter(_doc, _block.Settings.LockToElementSettings.Offset));
            RuleParameters.Add(VerAdditionalElementVM.CreateSpacingParameter(_doc, _block.Settings.LockToElementSettings.Spacing));
            RuleParameters.Add(VerAdditionalElementVM.CreateNumberRule(_block.Number));
            // Set to a T join before the base class builds its parameters, matching the T identity
            // that GetDefaultSettings gives the block.
            _connectionType = WallJoinType.T;
            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
            // The lambda given with the wrapped handler detaches that same handler from the items
            // collection when it is invoked.
            _block.Settings.Block.Definition.Items.PropertyChanged += EventHandlerUtils.MakeWeakSpecial
                <PropertyChangedEventHandler>(PropertyChangedMy, h =>
                {
                    _block.Settings.Block.Definition.Items.PropertyChanged -= h;
                });
            // Item changes and rule parameter changes both go to PropertyChangedMy, which acts
            // only on the visible ruleLockTo parameter.
            RuleParameters.PropertyChanged += PropertyChangedMy;
        }

        /// <summary>
        /// Reads each rule parameter by name, passing the current setting as the second argument,
        /// and then calls the base update so the join items are written after the lock settings.
        /// </summary>
        public override void UpdateCustomJoinParameters()
        {
            _block.Settings.LockToElementSettings.DirectionFromSelected = RuleParameters.UpdateEnum< InsertDirection>("ruleInsertFromDirection", _block.Settings.LockToElementSettings.DirectionFromSelected);

            _block.Settings.LockToElementSettings.LockDirectionForm = GetLockDirectionFormValue();
            _block.Settings.LockToElementSettings.Offset = RuleParameters.UpdateDoubleLength("ruleOffset", _doc, _block.Settings.LockToElementSettings.Offset);
            _block.Settings.LockToElementSettings.DistanceFromLock = RuleParameters.UpdateDoubleLength("ruleDistanceFromLocked", _doc, _block.Settings.LockToElementSettings.DistanceFromLock);
            _block.Settings.LockToElementSettings.Spacing = RuleParameters.UpdateDoubleLength("ruleSpacing", _doc, _block.Settings.LockToElementSettings.Spacing);
            _block.Number = RuleParameters.UpdateInt("numberRule", _block.Number);
            base.UpdateCustomJoinParameters();
        }

        private MeasureDirection GetLockDirectionFormValue()
        {
            return RuleParameters.UpdateEnum("ruleLockTo", _block.Settings.LockToElementSettings.LockDirectionForm);
        }
        
        /// <summary>
        /// For example, switching the visible ruleLockTo parameter to FromSelectedExternal calls
        /// the callback with true, and then RuleLockToChanged receives the new value so it can
        /// adjust the other parameters. Exceptions are swallowed so a failing handler does not
        /// break the editor.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (sender is RuleParameterExtended &&
                    (sender as RuleParameterExtended).Name == "ruleLockTo" && (sender as RuleParameterExtended).IsVisible)
                {
                    var value = GetLockDirectionFormValue();
                    if (_lockToElementSettingChanged != null)
                    {
                        bool extendEmds = value == MeasureDirection.FromSelectedExternal;
                        _lockToElementSettingChanged.Invoke(extendEmds);
                    }

                    VerAdditionalElementVM.RuleLockToChanged(RuleParameters, value);
                }
            }
            catch
            {
                // ignored
            }
        }
        public override string DisplayName
        {
            get => FramingLocalizationUtils.GetString("globalCaptionAdditionalVerticalBlock");
        }

        public static StudType GetStudType()
        {
            return StudType.VerAdditionalElementStud;
        }
    }
}
