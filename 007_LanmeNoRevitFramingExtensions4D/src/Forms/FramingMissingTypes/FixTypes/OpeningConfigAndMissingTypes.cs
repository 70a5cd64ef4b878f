/*
 * Records replacement member types for one opening configuration and saves the corrected
 * configuration afterwards. The constructor keeps the caller's list of missing entries and a
 * cloned copy of the configuration data. Each TypeIsChangingFromTo call rewrites the identifier of
 * every matching entry and sets a flag. Persist belongs at the end and writes only when that flag
 * is set.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using static LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes
{
    public class OpeningConfigAndMissingTypes
    {
        private readonly FrameInfoOpeningConfig _openingConfig;
        private readonly FrameConfigurationData _confData;
        private JoinedOpeningConfig _joinedConfig;
        private readonly List<SerializedTypeByDepth> _missingTypes = new List<SerializedTypeByDepth>();
        /// <summary>
        /// Set only when at least one entry actually matched, so a session with no matches never
        /// saves.
        /// </summary>
        private bool _someTypesFixed = false;

        public OpeningConfigAndMissingTypes(FrameInfoOpeningConfig openingConfig, FrameConfigurationData confData,
                    JoinedOpeningConfig joinedConfig, List<SerializedTypeByDepth> missingTypes)
        {
            _openingConfig = openingConfig;
            // The caller's list object is kept, so the field's initial empty list is discarded.
            _missingTypes = missingTypes;
            _confData = ObjectCopier.CloneXML(confData);
            // The join type is taken straight from the passed data rather than left as the clone
            // produced it.
            _confData.OpeningToOpeningJoinType = confData.OpeningToOpeningJoinType;
            _joinedConfig = joinedConfig;
        }

        /// <summary>
        /// Base method for changing a type.
        /// </summary>
        public void TypeIsChangingFromTo(string fromUid, string toUid)
        {
            // Every match is changed: with two entries holding "A" and fromUid "A", both receive
            // toUid.
            _missingTypes.Where(x => x.TypeUID == fromUid).ForEachExt(x =>
            {
                x.TypeUID = toUid;
                x.UpdateTypeInfo(DocumentStatic, false, false);
                _someTypesFixed = true;
            });
        }

        /// <summary>
        /// Base method for changing a type.
        /// </summary>
        public void TypeIsChangingFromTo(SerializedType from, ITypeUIDAndUpdate to)
        {
            // Any exception here is caught and discarded, so entries changed before it keep their
            // new identifier.
            try
            {
                // This global setting picks the match rule: identifier equality, or else family
                // and type name.
                if (TEMPORARY_FIND_TYPES_BY_ID)
                {
                    _missingTypes.Where(x => x.TypeUID == from.TypeUID).ForEachExt(x =>
                    {
                        x.TypeUID = to.NewTypeUID;
                        x.UpdateTypeInfo(DocumentStatic, false, false);
                        _someTypesFixed = true;
                    });
                }
                else
                {
                    // Both names must match, so an entry with the same type name in another family
                    // is left unchanged.
                    _missingTypes.Where(x => x.TypeFamilyName == from.TypeFamilyName && x.TypeName == from.TypeName).ForEachExt(x =>
                    {
                        x.TypeUID = to.NewTypeUID;
                        x.UpdateTypeInfo(DocumentStatic, false, false);
                        _someTypesFixed = true;
                    });
                }
            }
            catch
            {
            }
        }

        public void Persist()
        {
            if (_someTypesFixed)
            {
                // Both configurations are saved with the same data, and a null configuration is
                // skipped.
                _openingConfig?.Persist(_confData, "", false);
                _joinedConfig?.Persist(_confData, "", false);
            }
        }
    }


}
