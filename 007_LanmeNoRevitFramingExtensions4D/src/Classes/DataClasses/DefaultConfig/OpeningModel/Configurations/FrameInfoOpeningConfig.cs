/*
 * Stores an opening framing configuration as one XML file per name, inside a folder chosen by
 * framing configuration and bearing type, and checks that the framing types it references exist in
 * the current project. GetPath finds the folder, GetFullPath adds the file name, and Persist and
 * Get write and read through those paths. The IsAllOpeningTypesValid overloads chain down to one
 * worker. That worker runs the type checker over single and layered types, then collects each
 * custom connection and lists the type definitions not found in the project. It can log them under
 * this configuration's GUID after first clearing earlier entries for that GUID.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Repository.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    public class FrameInfoOpeningConfig : DefaultOpeningFrameInfoBase, IXmlConfigurationBaseWithConfigurationData<FrameInfoOpeningConfig>
    {

        /// <summary>
        /// Marked XmlIgnore, so it is not written to the file; an instance loaded by Get or Persist
        /// carries the enum's default value.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ConfigurationType CT;

        /// <summary>
        /// Not serialized, so a freshly loaded configuration always starts with false here.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsValid { get; set; }

        public BearingType FrameHostBearingType { get; set; }

        public bool IsPedefinedConfig { get; set; }

        public WallOpeningType OpeningType { get; set; }
        public StructuralMaterialType MeterialType { get; set; } = StructuralMaterialType.Wood;

        /// <summary>
        /// Every new instance gets its own GUID, and a loaded file overwrites it with the stored
        /// one. The missing-types log uses it as the key for entries that belong to this
        /// configuration.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Used as the file name when Persist or GetFullPath gets no explicit name.
        /// </summary>
        public string ConfigurationName { get; set; } = "";

        public FrameInfoOpeningConfig() : base()
        {

        }



        /// <summary>
        /// The folder name starts as confData.ConfigurationName. If a GUID is set and the cached
        /// repository has an entry with that GUID, that entry's current ConfigurationName wins
        /// instead. Any exception during the lookup is swallowed and the plain name is kept.
        /// </summary>
        public static string GetPath(FrameConfigurationData confData, bool createDirectoryIfNotExists = true)
        {
            string name = confData.ConfigurationName;
            try
            {
                if (string.IsNullOrWhiteSpace(confData.ConfigurationGUID) == false)
                {
                    // FirstOrDefault takes the first cached entry with a matching GUID, so
                    // duplicates after the first are ignored.
                    DeserializedObjectFromFile<FrameConfigurationInfo> configData = WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Configurations.FirstOrDefault(x => x.Item.GUID == confData.ConfigurationGUID);
                    if (configData?.Item != null)
                    {
                        name = configData.Item.ConfigurationName;
                    }
                }
            }
            catch { }
            return GetPath(name, confData.BearingTypeOf, createDirectoryIfNotExists);
        }


        /// <summary>
        /// Builds basePath\name\subfolder. For example, name "A" with BearingType.NonBearing gives
        /// basePath\A\Non-bearing Walls, and every other bearing type maps to the "Bearing Walls"
        /// subfolder.
        /// </summary>
        private static string GetPath(string configurationName, BearingType bearingType, bool createDirectoryIfNotExists = true)
        {
            string basePath = Utils.ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations();

            string confPath = Path.Combine(basePath, configurationName);
            string configurationPart = "Bearing Walls";
            if (bearingType == BearingType.NonBearing)
            {
                configurationPart = "Non-bearing Walls";
            }

            var path = Path.Combine(confPath, configurationPart);
            if (Directory.Exists(path) == false)
            {
                // With createDirectoryIfNotExists false, the path is still returned even though
                // the folder may not exist.
                if (createDirectoryIfNotExists) { Directory.CreateDirectory(path); }


            }

            return path;

        }




        /// <summary>
        /// Returns null both when getPersistedItemBack is false and when writing or reading fails,
        /// because every exception is swallowed. A null result therefore does not by itself signal
        /// a failure.
        /// </summary>
        public FrameInfoOpeningConfig Persist(FrameConfigurationData confData, string name = "", bool getPersistedItemBack = false)
        {
            try
            {
                string path = GetFullPath(confData, name);
                // The file is overwritten if it already exists at that path, as the XML serializer
                // helper writes to the computed path.
                ApplicationData.SerializeXmlWithPath(this, path);
                if (getPersistedItemBack == true)
                {
                    // Reloads from disk to return a separate instance holding only what XML
                    // serialization kept, so the XmlIgnore members CT and IsValid come back at
                    // their defaults.
                    return ApplicationData.DeserializeXmlFromPath(typeof(FrameInfoOpeningConfig), path, false) as FrameInfoOpeningConfig;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Makes sure the configuration folder exists before combining the file name, so the result
        /// can be written to at once.
        /// </summary>
        public string GetFullPath(FrameConfigurationData confData, string name = "")
        {
            string path = GetPath(confData);
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }
            return GetFullPath(path, name);

        }

        /// <summary>
        /// If name is empty or whitespace, the file is named after ConfigurationName. For example,
        /// with ConfigurationName "Door" and name "", the result is folderPath\Door.xml, while name
        /// "Window" gives folderPath\Window.xml.
        /// </summary>
        public string GetFullPath(string folderPath, string name = "")
        {
            string requesteFilePath = "";
            if (string.IsNullOrWhiteSpace(name))
            {
                requesteFilePath = System.IO.Path.Combine(folderPath, ConfigurationName + ".xml");
            }
            else
            {
                requesteFilePath = System.IO.Path.Combine(folderPath, name + ".xml");
            }

            return requesteFilePath;

        }

        /// <summary>
        /// On any exception, such as a missing or unreadable file, this returns a new instance
        /// flagged as empty and default-constructed. A null that comes back from deserialization
        /// without an exception is passed through as is.
        /// </summary>
        public static FrameInfoOpeningConfig Get(FrameConfigurationData confData, string openingConfigurationName, bool createDirectoryIfNotExists = true)
        {
            try
            {
                return ApplicationData.DeserializeXmlFromPath(typeof(FrameInfoOpeningConfig), Path.Combine(GetPath(confData, createDirectoryIfNotExists), openingConfigurationName + ".xml"), false) as FrameInfoOpeningConfig;
            }
            catch
            {

            }
            return new FrameInfoOpeningConfig() { IsEmptyAndInitalizedFromDefaultConstructor = true };
        }

        /// <summary>
        /// Convenience overload that always logs and throws away the list of missing types.
        /// </summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache, string configurationPath)
        {
            List<SerializedTypeByDepth> missinTypes;
            return IsAllOpeningTypesValid(materialType, beamCache, out missinTypes, true, configurationPath);
        }

        /// <summary>
        /// Uses the filter last seen by the cache. An exception here, for example from a null
        /// beamCache when reading LastSeenTypesFilter, makes the result false.
        /// </summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache, out List<SerializedTypeByDepth> missingTypes, bool log = true, string configurationPath = "")
        {
            missingTypes = new List<SerializedTypeByDepth>();
            bool isAllTypesValid = true;
            try
            {
                return IsAllOpeningTypesValid(beamCache, materialType, beamCache.LastSeenTypesFilter, out missingTypes, log,configurationPath);
            }
            catch
            {
                isAllTypesValid = false;
            }
            return isAllTypesValid;
        }

        /// <summary>
        /// Starts at true and is only lowered by custom join definition checks or by an exception
        /// outside the per-group try blocks.
        /// </summary>
        public bool IsAllOpeningTypesValid(BeamTypesCahce beamCache, StructuralMaterialType mt, TypesFilter typeFilter, out List<SerializedTypeByDepth> missingTypes, bool log = true, string configurationPath = "")
        {
            missingTypes = new List<SerializedTypeByDepth>();
            bool isAllTypesValid = true;
            try
            {
                TypesChecker checker = new TypesChecker(typeFilter);
                //Log Remove all possible items
                try
                {
                    // Clears earlier log entries for this configuration so a new check reports
                    // only what is missing now. A failure while clearing is ignored and the check
                    // goes on.
                    FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == GUID);
                }
                catch { }
                bool isValid = false;
                // These fields are passed by ref so the checker can rewrite the stored UID, family
                // name and type name. The shared isValid value does not feed into the returned
                // result.
                checker.CheckType(beamCache, mt, ref HeaderTypeUID, ref HeaderTypeFamilyName, ref HeaderTypeName, ref isValid);
                checker.CheckType(beamCache, mt, ref KingStudTypeUID, ref KingTypeFamilyName, ref KingTypeName, ref isValid);
                checker.CheckType(beamCache, mt, ref TrimmerStudTypeUID, ref TrimmerTypeFamilyName, ref TrimmerTypeName, ref isValid);
                checker.CheckType(beamCache, mt, ref SillTypeUID, ref SillTypeFamilyName, ref SillTypeName, ref isValid);
                //DIRECT PROPS
                try
                {
                    // The result for the layered list is not used; only the custom definition
                    // result is combined into isAllTypesValid. Each group has its own try, so an
                    // exception such as a null custom type only skips that group and leaves the
                    // flag as it was.
                    checker.IsAllLayeredTypesValid<SerializedTypeByDepth>(HeaderTypes?.Types, beamCache, mt);
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(CustommHeaderType.Definition.Items, beamCache, mt);
                }
                catch
                {
                }

                try
                {
                    checker.IsAllLayeredTypesValid<SerializedTypeByDepth>(TopSupportHeaderTypes?.Types, beamCache, mt);
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(CustommTopSupportHeaderType.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    checker.IsAllLayeredTypesValid<SerializedTypeByDepth>(SillLayeredTypes?.Types, beamCache, mt);
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(CustomSillType.Definition.Items, beamCache, mt);
                }
                catch
                {
                }

                try
                {
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(CustomKingType.CustomKingTypeLeft.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(CustomKingType.CustomKingTypeRight.Definition.Items, beamCache, mt);
                }
                catch
                {
                }

                try
                {
                    // Trimmer layered types are checked, but their result is not combined into
                    // isAllTypesValid.
                    checker.IsAllLayeredTypesValid<SerializedTrimmerItem>(TrimmerLayeredTypes?.Types, beamCache, mt);
                }
                catch
                {
                }

                try
                {
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(CustomTrimmerType.CustomTypeLeft.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(CustomTrimmerType.CustomTypeRight.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(CustomTopTrimmerType.Left.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(CustomTopTrimmerType.Right.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(CustomBottomTrimmerType.Left.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(CustomBottomTrimmerType.Right.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(TopCrippleBlock.CustomConnection.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    isAllTypesValid &= checker.IsAllLayeredTypesValid(BottomCrippleBlock.CustomConnection.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                // Left or single connections are always collected. The right-hand ones below are
                // added only when their pair is not symmetrical, so a symmetrical pair reports
                // missing types from its left definition alone.
                List<CustomConnectionBase> customConnections = new List<CustomConnectionBase>()
                { CustommHeaderType, CustommTopSupportHeaderType,  CustomSillType, 
                    CustomKingType.CustomKingTypeLeft, CustomTopTrimmerType.Left,CustomBottomTrimmerType.Left,
                    CustomTrimmerType.CustomTypeLeft, TopCrippleBlock.CustomConnection,
                    BottomCrippleBlock.CustomConnection};
                if (CustomKingType.IsSymetrical == false)
                {
                    customConnections.Add(CustomKingType.CustomKingTypeRight);
                }
                if (CustomTrimmerType.IsSymetrical == false)
                {
                    customConnections.Add(CustomTrimmerType.CustomTypeRight);
                }
                if (CustomTopTrimmerType.IsSymetrical == false)
                {
                    customConnections.Add(CustomTopTrimmerType.Right);
                }
                if (CustomBottomTrimmerType.IsSymetrical == false)
                {
                    customConnections.Add(CustomBottomTrimmerType.Right);
                }

                foreach (CustomConnectionBase customConnection in customConnections)
                {
                    // Null connections, definitions or item lists are skipped silently.
                    if (customConnection?.Definition?.Items != null)
                    {
                        foreach (CustomJoinItemWithType item in customConnection.Definition.Items)
                        {
                            if (item.TypeDefinition != null)
                            {
                                // A type used by several connections is added once per occurrence,
                                // because the list is not de-duplicated.
                                if (item.TypeDefinition.FoundInCurrentProject == false)
                                {
                                    missingTypes.Add(item.TypeDefinition);
                                    if (log == true)
                                    {
                                        Log(item.TypeDefinition, configurationPath);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception outside the inner try blocks returns false, and missingTypes keeps
                // whatever was collected before it.
                isAllTypesValid = false;
            }


            return isAllTypesValid;
        }


        /// <summary>
        /// Builds a message of the form 'Family: Type' followed by localized text, using the
        /// English fallback when no translation is found. It files the message under this GUID,
        /// which matches the clearing step in the check. A null type or any exception writes
        /// nothing.
        /// </summary>
        public void Log(SerializedTypeByDepth commonTypeInfo, string configurationPath)
        {
            try
            {

                if (commonTypeInfo != null)
                {

                    var reason = "'" + commonTypeInfo.TypeFamilyName + ": " + commonTypeInfo.TypeName + "' " + Ac.Mui.Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
                    FramingMissingTypesErrorLoger.Log(commonTypeInfo, GUID, reason, configurationPath);
                }
            }
            catch
            {

            }
        }
    }
}
