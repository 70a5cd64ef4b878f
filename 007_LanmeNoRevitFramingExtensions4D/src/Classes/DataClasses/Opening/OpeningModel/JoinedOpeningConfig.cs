/*
 * How two neighbouring openings of a joined opening are framed where they meet: the join type,
 * the trimmers between them (left, centre, right, rotated centre), the bottom trimmers and the
 * cripples; kept as an XML file in the framing configuration's joined-opening folder, like the
 * opening configurations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    public class JoinedOpeningConfig : IXmlConfigurationBaseWithConfigurationData<JoinedOpeningConfig>
    {
        private const string FolderName = "Joined Openings";

        /// <summary>
        /// IsValid carries XmlIgnore, so it is left out of the XML file and comes back as false
        /// when a configuration is read.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsValid { get; set; }

        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Each new instance gets a fresh GUID string, and ConvertFrom does not copy the source's
        /// GUID.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = "";

        public StructuralMaterialType MeterialType { get; set; } = StructuralMaterialType.Wood;

        public OpeningOpeningJoinType JoinType { get; set; }

        public bool IsPreassembled { get; set; }

        public bool IsOpeningElementsPreassembled { get; set; }

        public JoinedTrimmer Trimmer { get; set; } = new JoinedTrimmer();

        public JoinedBottomTrimmer BottomTrimmer { get; set; } = new JoinedBottomTrimmer();

        public JoinedCrippleSettings CrippleSettings { get; set; } = new JoinedCrippleSettings();

        /// <summary>
        /// The join for an outermost side of a joined opening: the given join with trimmers
        /// taken from that opening's own trimmer join.
        /// </summary>
        public static JoinedOpeningConfig ConvertFrom(CustomTrimmerType trimmerType, JoinedOpeningConfig config, bool isLeft)
        {
            // A null config gives an all-default join. Trimmer is rebuilt with only its two flags,
            // so the source's left, centre, right and rotated custom trimmers are not carried
            // over. IncludeOpeningSideOffsets falls back to true, while MeterialType and
            // IsPedefinedConfig keep their defaults (Wood, false).
            JoinedOpeningConfig result = new JoinedOpeningConfig
            {
                ConfigurationName = config?.ConfigurationName ?? "",
                JoinType = config?.JoinType ?? default,
                IsPreassembled = config?.IsPreassembled ?? false,
                IsOpeningElementsPreassembled = config?.IsOpeningElementsPreassembled ?? false,
                BottomTrimmer = config?.BottomTrimmer ?? new JoinedBottomTrimmer(),
                CrippleSettings = config?.CrippleSettings ?? new JoinedCrippleSettings(),
                Trimmer = new JoinedTrimmer
                {
                    IsPreassembled = config?.Trimmer?.IsPreassembled ?? false,
                    IncludeOpeningSideOffsets = config?.Trimmer?.IncludeOpeningSideOffsets ?? true
                }
            };

            // A null trimmerType leaves every custom slot empty. Otherwise isLeft picks LeftCustom
            // and false picks RightCustom; the other side stays null.
            if (trimmerType != null)
            {
                if (isLeft)
                {
                    result.Trimmer.LeftCustom = trimmerType;
                }
                else
                {
                    result.Trimmer.RightCustom = trimmerType;
                }
            }

            return result;
        }

        /// <summary>The joined-opening folder of the opening configurations' folder.</summary>
        public static string GetPath(FrameConfigurationData confData, bool createDirectoryIfNotExists = true)
        {
            // The flag is also passed to FrameInfoOpeningConfig.GetPath, so the parent folder is
            // created first; if the opening folder is X, the result is X\Joined Openings.
            string path = Path.Combine(FrameInfoOpeningConfig.GetPath(confData, createDirectoryIfNotExists), FolderName);
            // With the flag false the path is returned even when the folder does not exist.
            if (createDirectoryIfNotExists && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        public JoinedOpeningConfig Persist(FrameConfigurationData confData, string name = "", bool getPersistedItemBack = false)
        {
            try
            {
                // The file name is the non-blank name or else ConfigurationName, plus ".xml". For
                // example, name "" and ConfigurationName "A" give "A.xml". GetPath runs with its
                // default, so the folder is created.
                string path = Path.Combine(GetPath(confData), (string.IsNullOrWhiteSpace(name) ? ConfigurationName : name) + ".xml");
                ApplicationData.SerializeXmlWithPath(this, path);
                // Without getPersistedItemBack the method returns null even after a successful
                // write. Any exception while writing or reading also ends in null.
                if (getPersistedItemBack)
                {
                    return ApplicationData.DeserializeXmlFromPath(typeof(JoinedOpeningConfig), path, false) as JoinedOpeningConfig;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>Whether every member type the join's custom trimmers name is found in the project.</summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache, TypesFilter typesFilter)
        {
            // Starts true, so a join with no custom trimmers counts as valid.
            bool isAllTypesValid = true;
            try
            {
                TypesChecker checker = new TypesChecker(typesFilter);
                // The four custom slots are checked; a null Trimmer makes all four null.
                foreach (var custom in new[] { Trimmer?.LeftCustom, Trimmer?.CenterCustom, Trimmer?.RightCustom, Trimmer?.CenterCustomRotated })
                {
                    try
                    {
                        // Both the left and right custom types of a slot are checked, and &= keeps
                        // the result false once any check fails. A null slot or definition throws
                        // and is skipped with the result unchanged; if the left check throws, the
                        // right one is not run.
                        isAllTypesValid &= checker.IsAllLayeredTypesValid(custom.CustomTypeLeft.Definition.Items, beamCache, materialType);
                        isAllTypesValid &= checker.IsAllLayeredTypesValid(custom.CustomTypeRight.Definition.Items, beamCache, materialType);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                // Reached only if building the TypesChecker or the loop itself throws.
                isAllTypesValid = false;
            }

            return isAllTypesValid;
        }
    }
}
