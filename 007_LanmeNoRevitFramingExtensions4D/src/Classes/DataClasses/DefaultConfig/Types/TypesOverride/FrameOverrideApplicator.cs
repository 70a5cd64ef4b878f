/*
 * Builds framing configurations for one host by applying the type overrides whose level-range
 * preconditions match the host's level. The frame entry makes a deep copy and returns the edited
 * copy, while the opening entry edits the passed object in place. Both walk the horizontal group
 * and then the vertical group, test each entry's level range in Passes against the host level
 * captured at construction, and give matching types to an ApplyOverride overload that rewrites the
 * configuration's blocks. Both public apply methods swallow every exception, so callers get either
 * the original configuration or a partly edited one.
 */
#region

using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using DoubleUtilities = LanmeNo.Utilities.DoubleUtilities;
using LanmeNo.Common.Persistance;
using LevelType = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel.LevelType;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
    public class FrameOverrideApplicator
    {
        private readonly Element _host;
        private readonly LevelEvaluator _levelEvaluator;
        private readonly Level _hostLevel;
        private readonly FrameTypesOverrideSettings _overrides;

        public FrameOverrideApplicator(Element host, LevelEvaluator levelEvaluator, FrameTypesOverrideSettings overrides)
        {
            _overrides = overrides;
            _host = host;
            _levelEvaluator = levelEvaluator;
            // Read once here; every Passes call compares against this level's elevation.
            _hostLevel = host.GetLevel();
        }

        public FrameConfigurationInfo ApplyOverrides(FrameConfigurationInfo framingConfiguration)
        {
            try
            {
                // When the overrides are null or inactive, the input object is returned as is and
                // no copy is made.
                if (_overrides?.Active == true)
                {
                    // Working on an XML deep copy leaves the caller's configuration unchanged;
                    // only the returned copy carries the overrides.
                    var copied = ObjectCopier.CloneXML(framingConfiguration);

                    // The three use-for-all flags are switched off only on the copy, so the
                    // original keeps its settings.
                    copied.DefaultCommonFramingSettings.UseForAllFramingElementsStud =
                        copied.DefaultCommonFramingSettings.UseForAllFramingElements =
                            copied.DefaultCommonFramingSettings.UseForAllFramingElementsPlate = false;
                    // Horizontal overrides run before vertical ones, so where both reach the same
                    // blocks the vertical type is set last. If the copy is not a DefaultFrameInfo,
                    // the cast throws and the catch returns the original.
                    ApplyOverrides((DefaultFrameInfo)copied, _overrides.Horizontal, FrameTypesOverrideSettingsVm.GetHorizontal());
                    ApplyOverrides((DefaultFrameInfo)copied, _overrides.Vertical, FrameTypesOverrideSettingsVm.GetVertical());
                    return copied;
                }
            }
            catch
            {
                // Any failure here, including a failed clone or cast, returns the unmodified
                // input.
                return framingConfiguration;
            }


            return framingConfiguration;
        }

        /// <summary>
        /// Walks one override group, considering only an active group and its active entries, and
        /// applies each type whose precondition range passes. With ByMemberType the type goes to
        /// the entry's own frame element type. Otherwise the same type is pushed to every type in
        /// globalElementTypes. Later passing entries are applied after earlier ones to the same
        /// blocks.
        /// </summary>
        private void ApplyOverrides(DefaultFrameInfo framingConfiguration, FrameElementTypeOverridesGroup<PersistableElement> overridesGroup,
            IEnumerable<StudType> globalElementTypes)
        {
            try
            {
                if (overridesGroup?.Active == true && overridesGroup.Overrides != null)
                {
                    // The Where clause drops null and inactive entries, so the Active check below
                    // is always true here.
                    foreach (var frameElementTypeOverrides in overridesGroup.Overrides.Where(x => x?.Active == true))
                    {

                        if (frameElementTypeOverrides?.Active == true)
                        {
                            // If this list is null, the enumeration throws and the catch swallows
                            // it. The rest of the group is then skipped, while changes already
                            // made stay in place.
                            foreach (var typeAndPrecondition in frameElementTypeOverrides.Overrides)
                            {
                                if (Passes(typeAndPrecondition.Preconditions))
                                {
                                    if (_overrides.OverrideType == OverrideType.ByMemberType)
                                        ApplyOverride(framingConfiguration, frameElementTypeOverrides.FrameElementType, typeAndPrecondition.Type);
                                    else
                                    {
                                        //overriding all types independent on type of frame element
                                        foreach (var frameElementType in globalElementTypes)
                                        {
                                            ApplyOverride(framingConfiguration, frameElementType, typeAndPrecondition.Type);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the frame entry, this edits openingConfiguration in place and returns nothing. A
        /// failure part-way leaves the overrides applied before it.
        /// </summary>
        public void ApplyOverrides(DefaultOpeningFrameInfoBase openingConfiguration)
        {
            try
            {
                if (_overrides?.Active == true)
                {
                    ApplyOverrides(openingConfiguration, _overrides.Horizontal, FrameTypesOverrideSettingsVm.GetHorizontal());
                    ApplyOverrides(openingConfiguration, _overrides.Vertical, FrameTypesOverrideSettingsVm.GetVertical());
                }
            }
            catch
            {
            }
        }

        private void ApplyOverrides(DefaultOpeningFrameInfoBase openingConfiguration, FrameElementTypeOverridesGroup<PersistableElement> overridesGroup,
            IEnumerable<StudType> globalElementTypes)
        {
            try
            {
                if (overridesGroup?.Active == true && overridesGroup.Overrides != null)
                {
                    foreach (var frameElementTypeOverrides in overridesGroup.Overrides.Where(x => x?.Active == true))
                    {

                        if (frameElementTypeOverrides?.Active == true)
                        {
                            foreach (var typeAndPrecondition in frameElementTypeOverrides.Overrides)
                            {
                                if (Passes(typeAndPrecondition.Preconditions))
                                {

                                    if (_overrides.OverrideType == OverrideType.ByMemberType)
                                        ApplyOverride(openingConfiguration, frameElementTypeOverrides.FrameElementType,
                                            typeAndPrecondition.Type);
                                    else
                                    {
                                        //overriding all types independent on type of frame element
                                        foreach (var frameElementType in globalElementTypes)
                                        {
                                            ApplyOverride(openingConfiguration, frameElementType, typeAndPrecondition.Type);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets the configuration's blocks for the frame element type and sets each block's type.
        /// It also sets whether the block's depth follows the core, taken from the type's
        /// IsDepthDefinedByExternalSources flag. A null configuration or a null block list does
        /// nothing.
        /// </summary>
        private void ApplyOverride(DefaultOpeningFrameInfoBase framingConfiguration, StudType frameElementType,
            Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedTypeByDepth type)
        {
            var blocks = framingConfiguration?.GetBlocks(frameElementType);
            if (blocks != null)
                foreach (var block in blocks)
                {
                    block.OverrideType(type);
                    block.OverrideDepthByCore(type.IsDepthDefinedByExternalSources);
                }
        }

        /// <summary>
        /// Accepts the host when its level lies in the half-open range from From (inclusive) to To
        /// (exclusive). An end equal to the MostLowest or MostTop marker is open and is not
        /// compared. Example: with From at elevation 0 and To at 10, hosts at 0 and 5 pass and a
        /// host at 10 fails. Any exception returns false.
        /// </summary>
        private bool Passes(RangeItem<PersistableElement> levelsRange)
        {
            try
            {
                var levelFrom = _levelEvaluator.Provide(levelsRange.From);
                var levelTo = _levelEvaluator.Provide(levelsRange.To);
                var checkFrom = !LevelTypeUtils.GetPersistableElementRepresentation(LevelType.MostLowest).Equals(levelsRange.From);
                var checkTo = !LevelTypeUtils.GetPersistableElementRepresentation(LevelType.MostTop).Equals(levelsRange.To);
                // When a bound is open, the ternary never reads _hostLevel. A null host level
                // therefore passes only a range with both ends open; otherwise the member access
                // throws and the range fails.
                var passBottom = checkFrom ? DoubleUtilities.IsMoreOrEqual(_hostLevel.Elevation, levelFrom?.Elevation) : true;
                var passTop = checkTo ? DoubleUtilities.IsLessAndNotEqual(_hostLevel.Elevation, levelTo?.Elevation) : true; 
                return passBottom && passTop;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Same block update as the opening overload, applied to a frame configuration. A null
        /// configuration or a null block list does nothing.
        /// </summary>
        private void ApplyOverride(DefaultFrameInfo framingConfiguration, StudType frameElementType,
            Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedTypeByDepth type)
        {
            var blocks = framingConfiguration?.GetBlocks(frameElementType);
            if (blocks != null)
                foreach (var block in blocks)
                {
                    block.OverrideType(type);
                    block.OverrideDepthByCore(type.IsDepthDefinedByExternalSources);
                }
        }
    }
}
