/*
 * Holds a named wall-frame configuration that saves itself to XML, loads from XML, and checks
 * whether every framing family type it references can be resolved in the current Revit project.
 * Persist and DeleteFile build the file path from ConfigurationFileName, in the application data
 * "configs" folder or, while USE_LIBRARY is true, in the repository folder. Deserialize loads an
 * instance and then copies the common material class onto the bracing, nogging and stud settings.
 * IsAllTypesValid resolves types by material, and every successful path ends in IsAllTypesFixed,
 * which refreshes this configuration's entries in the missing-types error log, keyed by GUID. Most
 * steps catch their own exceptions and report failure only as a false or null result.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using System.IO;

    using LanmeNo.CollectionExtensions;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
    using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
    using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
    using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
    using LanmeNo.Utilities.AppDomainUtils;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
    using Ac.Mui;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using System.Xml.Serialization;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
    /// <summary>
    /// XmlInclude tells the XmlSerializer about the base type DefaultFrameInfo so the inherited
    /// settings are written with this derived configuration.
    /// </summary>
    [XmlInclude(typeof(DefaultFrameInfo))]
    public class FrameConfigurationInfo : DefaultFrameInfo, IXmlConfigurationBase
    {       
        /// <summary>
        /// Default file name, kept until a constructor, a rename in Persist or the setter replaces
        /// it; Persist and DeleteFile join this name to the target folder.
        /// </summary>
        private string _configurationFileName = "XXX.xml";

        private string _configurationName = "";

        /// <summary>
        /// Each new instance gets a fresh GUID; when loading from XML the serialized GUID property
        /// is set afterwards, so a saved configuration keeps the same identity from one load to the
        /// next.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();

        /// <summary>
        /// Overridden because on remote dektop the wall framing didn't work. 
        /// The library default folder is now always used.
        /// 
        /// Note: The wall Framing repository uses the old version. 
        /// </summary>
        public static bool USE_LIBRARY = true;

        /// <summary>
        /// GUID used to identify the wall frame in the missing types error log.
        /// </summary>
        public string GUID
        {
            get { return _GUID; }
            // The error logger matches entries by this value, so changing it leaves earlier log
            // entries no longer linked to this configuration and they are not cleared by
            // IsAllTypesFixed.
            set { SetProperty(ref _GUID, value); }
        }
        /// <summary>
        /// XmlIgnore keeps this flag out of the XML file, so after Deserialize it starts as false,
        /// the default of the backing field.
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty(ref _isValid, value); }
        }
        private bool _isPedefinedConfig;

        /// <summary>
        /// Unlike IsValid, this flag is a public read-write property without XmlIgnore, so it is
        /// saved and restored with the configuration.
        /// </summary>
        public bool IsPedefinedConfig
        {
            get { return _isPedefinedConfig; }
            set { SetProperty(ref _isPedefinedConfig, value); }
        }

        /// <summary>
        /// Name of current configuration. 
        /// This name will be appear in configuration selection list (e.g. ComboBox)
        /// </summary>
        public string ConfigurationName
        {
            get { return _configurationName; }
            set { SetProperty(ref _configurationName, value); }
        }

        /// <summary>
        /// Name of current configuration file name. 
        /// This name will be used to store configuration object in xml file
        /// </summary>
        public string ConfigurationFileName
        {
            get { return _configurationFileName; }
            set { SetProperty(ref _configurationFileName, value); }
        }

        #region XmlConfigurationImplementation

        /// <summary>
        /// Default Constructor. Needed for xml serialization
        /// </summary>
        public FrameConfigurationInfo() : base()
        {

        }

        /// <summary>
        /// Used only for new configuration !!!
        /// </summary>
        public FrameConfigurationInfo(string configurationName)
        {
            // The fields are set directly, so no property setter runs; the file name is derived
            // from the name, e.g. "Garage" gives "Garage.xml".
            _configurationName = configurationName;
            _configurationFileName = configurationName + ".xml";
        }

        /// <summary>
        /// Serializes current configuration to xml file named after the configuration.
        /// </summary>
        /// <returns>True if saving completed, false if an error occurred</returns>
        public bool Persist(string configurationName = "")
        {
            // With no name, the current ConfigurationFileName is written; with a name, the object
            // is renamed first and saved under the new file name. Every exception is caught, so
            // false means only that a path lookup or the serialization threw.
            try
            {
                if (string.IsNullOrWhiteSpace(configurationName))
                {
                    // The application data path is always resolved first, even when USE_LIBRARY
                    // then replaces it with the repository path.
                    string filePath = Path.Combine(ApplicationData.GetFolderNameInFolder("configs", ApplicationData.GetApplicationDataAndToolFolder(), ApplicationData.FileExistsAction.LeaveExisting), ConfigurationFileName);
                    if(USE_LIBRARY)
                    {
                        filePath = Path.Combine(WallPlusConfigRepository.GetConfigurationsRepositoryPath(true), ConfigurationFileName);
                    }
                    // A configuration whose file name is "Select Configuration.xml" is not
                    // written, yet Persist still returns true.
                    if (ConfigurationFileName != "Select Configuration.xml")
                    {
                        ApplicationData.SerializeXmlWithPath(this, filePath);
                    }
                }
                else if (configurationName != "Select Configuration")
                {
                    // Passing "Select Configuration" as the name skips this branch and returns
                    // true with nothing saved; any other name renames this object before saving,
                    // e.g. "Shed" sets ConfigurationName "Shed" and ConfigurationFileName
                    // "Shed.xml". The file under the previous name is left in place.
                    ConfigurationName = configurationName;
                    ConfigurationFileName = configurationName + ".xml";
                    string filePath = Path.Combine(ApplicationData.GetFolderNameInFolder("configs", ApplicationData.GetApplicationDataAndToolFolder(), ApplicationData.FileExistsAction.LeaveExisting), ConfigurationFileName);
                    if (USE_LIBRARY)
                    {
                        filePath = Path.Combine(WallPlusConfigRepository.GetConfigurationsRepositoryPath(true), ConfigurationFileName);
                    }

                    ApplicationData.SerializeXmlWithPath(this,filePath);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        public void DeleteFile()
        {
            try
            {
                // The folder choice is the same as in Persist, but here the application data path
                // is built with Path.Combine directly, so both must keep pointing to the same
                // folder. Errors are swallowed, so a failed delete gives no signal to the caller.
                string filePath = Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "configs", ConfigurationFileName);
                if (USE_LIBRARY)
                {
                    filePath = Path.Combine(WallPlusConfigRepository.GetConfigurationsRepositoryPath(true),ConfigurationFileName);
                }
                ApplicationData.DeleteFileByFullPath(filePath);
            }
            catch 
            {
                
            }
        }
        public static FrameConfigurationInfo Deserialize(string fullFileName)
        {
            try
            {
                // Returns null when deserialization throws or the result is not a
                // FrameConfigurationInfo; only a non-null result gets its material classes
                // realigned.
                FrameConfigurationInfo frameConfigurationInfo = ApplicationData.DeserializeXmlFromPath(typeof(FrameConfigurationInfo), fullFileName) as FrameConfigurationInfo;

                if(frameConfigurationInfo != null)
                {
                    ReInitMaterialClass(frameConfigurationInfo);
                }
                
                return frameConfigurationInfo;
            }
            catch
            {

            }
            return null;
        }
        /// <summary>
        /// Each FramingConfig has different MaterialClass and if we don't reset that sometimes there are conflicts...
        /// </summary>
        public static void ReInitMaterialClass(FrameConfigurationInfo frameConfigurationInfo)
        {
            try
            {
                // The common framing material class is the single source: bracing, corner bracing,
                // bracing group, every nogging list and the vertical studs are overwritten with
                // it. If any of these objects is null the exception is caught and the assignments
                // after it are skipped, so the update can stop partway.
                int t = frameConfigurationInfo.DefaultCommonFramingSettings.MaterialClass;
                frameConfigurationInfo.DefaultBracingInfo.MaterialClass = t;
                frameConfigurationInfo.DefaultCornerBracingInfo.MaterialClass = t;
                frameConfigurationInfo.DefaultBracingGroupSettings.MaterialClass = t;
                frameConfigurationInfo.GetStandardNoggingsInfos().ForEach(x => x.MaterialClass = t);
                frameConfigurationInfo.GetVerticalNoggingsInfos().ForEach(x => x.MaterialClass = t);
                frameConfigurationInfo.GetVerticalFreeNoggingsInfos().ForEach(x => x.MaterialClass = t);
                frameConfigurationInfo.GetCutOpeningNoggingsInfos().ForEach(x => x.MaterialClass = t);
                frameConfigurationInfo.DefaultVerticalStudsInfo.MaterialClass = t;

            }
            catch
            {

            }
        }
        private bool _isValid;

        public bool IsAllTypesValid(Autodesk.Revit.DB.Document doc, BeamTypesCahce beamCache, BeamTypesCahce beamCacheFacebased)
        {
            try
            {
                // These two flags choose the path. When both are set, the common stud and plate
                // types are pushed onto all dependent settings and IsAllTypesFixed alone decides.
                // Otherwise FindAllAssignAllTypes searches the parts not covered by a flag, trying
                // Wood, Steel, PrecastConcrete and then Undefined until one leaves nothing
                // missing.
                var forCommn =  DefaultCommonFramingSettings.UseForAllFramingElementsStud;
                var forPlates =  DefaultCommonFramingSettings.UseForAllFramingElementsPlate;
                // at first force the studs and the plates
                var typesChecker = new TypesChecker(DefaultWallFrame.Filter);
                {
                    // Bracing, corner bracing, bracing group and cut-opening types are searched
                    // once for each StructuralMaterialType value, in enum order, before the stud
                    // and plate forcing below.
                    foreach (var v in Enum.GetValues(typeof(StructuralMaterialType)))
                    {
                        // An exception thrown here, outside the guarded HorizontalType call, ends
                        // IsAllTypesValid with false through the outer catch.
                        PleaseRefactorMe(beamCache, beamCacheFacebased, (StructuralMaterialType)v);
                    }
                }


                {
                    // Undefined is the first material tried for the forced stud and plate types;
                    // FindAndSetFamilySymbol falls back to every material in enum order if this
                    // finds nothing.
                    var type = StructuralMaterialType.Undefined;
                    if (forCommn)
                    {
                        // The found stud symbol is copied to vertical studs, the stud block, every
                        // frame end join connection, ridge blocks and vertical and free vertical
                        // nogging blocks, so they all share the common stud type. Nothing is
                        // copied if no material yields a symbol.
                        FamilySymbol foundStudFs = FindAndSetFamilySymbol(beamCache, typesChecker, type, DefaultCommonFramingSettings);


                        if(foundStudFs != null)
                        {
                            CheckTypeUtils.SetType(DefaultCommonFramingSettings, foundStudFs, true);
                            CheckTypeUtils.SetType(DefaultVerticalStudsInfo, foundStudFs, true);
                            CheckTypeUtils.SetType(ElementBlockUtils.GetStudBlock(this), foundStudFs, true);
                            foreach (var item in DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs())
                            {
                                CheckTypeUtils.SetTypeConnection(item, foundStudFs, true);
                            }

                            RidgeSettings?.GetAllRidgeBlocks()?.ForEachExt(block => CheckTypeUtils.SetType(block, foundStudFs, true));
                            // After the ridge blocks take the stud type, the ridge settings are
                            // also searched with Undefined as the material.
                            typesChecker.FindAndSetType(RidgeSettings, beamCache, type);
                            VerticalNoggingsConfiguration?.Noggings?.ForEach(ns => 
                                CheckTypeUtils.SetType(ns?.Block?.Block, foundStudFs, true));
                            VerticalFreeNoggingsConfiguration?.Noggings?.ForEach(ns => 
                                CheckTypeUtils.SetType(ns?.Block?.Block, foundStudFs, true));
                        }
                    }

                    if (forPlates)
                    {
                        // The plate symbol is searched the same way as the stud symbol, starting
                        // from the horizontal plates type info.
                        FamilySymbol foundPlateFs = FindAndSetFamilySymbol(beamCache, typesChecker, type, DefaultCommonFramingSettings.HorizontalPlatesTypeInfo);

                        if(foundPlateFs != null)
                        {
                            CheckTypeUtils.SetType(DefaultCommonFramingSettings.HorizontalPlatesTypeInfo, foundPlateFs, true);

                            
                            {
                                // Each bottom plate, pad, top plate and cover block, sloped and
                                // straight, takes the plate type. Standard noggings also take the
                                // plate type here, while vertical noggings took the stud type
                                // above.
                                CheckTypeUtils.SetType(BottomPlateSettings.Block, foundPlateFs, true);
                                CheckTypeUtils.SetType(SlopedBottomPlateSettings.Block, foundPlateFs, true);
                                CheckTypeUtils.SetType(BottomPadSettings.Block, foundPlateFs, true);
                                CheckTypeUtils.SetType(SlopedBottomPadSettings.Block, foundPlateFs, true);

                                CheckTypeUtils.SetType(TopCoverSettings.Block, foundPlateFs, true);
                                CheckTypeUtils.SetType(SlopedTopCoverSettings.Block, foundPlateFs, true);
                                CheckTypeUtils.SetType(TopPlateSettings.Block, foundPlateFs, true);
                                CheckTypeUtils.SetType(SlopedTopPlateSettings.Block, foundPlateFs, true);

                                NoggingsConfiguration?.Noggings?.ForEach(ns =>
                                CheckTypeUtils.SetType(ns?.Block?.Block, foundPlateFs, true));
                            }
                            
                        }
                    }

                    // With both flags set nothing else is searched; the forced types alone must
                    // resolve everything.
                    if (forCommn && forPlates == true)
                    {
                        return IsAllTypesFixed();
                    }
                    else
                    {
                        // The flags are negated: vertical parts are searched only when studs are
                        // not forced, horizontal parts only when plates are not forced. E.g.
                        // forCommn true and forPlates false give vertical false and horizontal
                        // true, so only plates, pads, covers and standard noggings are searched
                        // for each material.
                        var fixedForCond = FindAllAssignAllTypes(beamCache, StructuralMaterialType.Wood, !forCommn, !forPlates);
                        if(fixedForCond)
                        {
                            return fixedForCond;
                        }

                        // A later material is tried only when the earlier one still leaves a type
                        // missing; each attempt reruns IsAllTypesFixed and so rewrites this
                        // configuration's log entries.
                        if (FindAllAssignAllTypes(beamCache, StructuralMaterialType.Steel, !forCommn, !forPlates))
                        {
                            return true;
                        }
                        if (FindAllAssignAllTypes( beamCache, StructuralMaterialType.PrecastConcrete, !forCommn, !forPlates))
                        {
                            return true;
                        }
                        if (FindAllAssignAllTypes(beamCache, StructuralMaterialType.Undefined, !forCommn, !forPlates))
                        {
                            return true;
                        }
                    }

                }
            }
            catch
            {

            }

            // Reached when no material resolves everything or an exception escapes the steps
            // above.
            return false;

        }
        private FamilySymbol FindAndSetFamilySymbol(BeamTypesCahce beamCache,TypesChecker typeChecker, StructuralMaterialType materialType, CommonTypeInfoBase commonTypeInfo)
        {

            // The requested material is tried first; on null, every StructuralMaterialType value
            // is tried in enum order, the requested one included, and the first non-null symbol
            // wins. Null means no material produced a match.
            FamilySymbol familySymbolFound = typeChecker.FindAndSetType(beamCache, materialType, commonTypeInfo, true);
            if (familySymbolFound == null)
            {
                foreach (var type1 in Enum.GetValues(typeof(StructuralMaterialType)))
                {
                    familySymbolFound = typeChecker.FindAndSetType(beamCache, (StructuralMaterialType)type1, commonTypeInfo, true);
                    if (familySymbolFound != null)
                    {
                        break;
                    }
                }
            }

            return familySymbolFound;
        }
        private void PleaseRefactorMe(BeamTypesCahce beamCache, BeamTypesCahce beamCacheFacebased, StructuralMaterialType materialType)
        {
            // Searches the cut-opening and bracing related types for one material type. Only the
            // HorizontalType call is guarded, so an exception in any earlier call propagates to
            // IsAllTypesValid.
            TypesChecker typeChecker = new TypesChecker(DefaultWallFrame.Filter);
            typeChecker.FindAndSetType(beamCache, materialType, DefaultCutOpeningsInfo, true);
            CutOpeningsConfiguration?.Noggings?.ForEach(ns => 
                typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType));
            typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingInfo, true);
            typeChecker.FindAndSetType(beamCache, materialType, DefaultCornerBracingInfo, true);
            typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingGroupSettings, true);
            try
            {
                typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingGroupSettings.HorizontalType, true);
            }
            catch { }
        }

        /// <summary>
        /// Both flags default to true, so a call without them searches every horizontal and
        /// vertical part.
        /// </summary>
        private bool FindAllAssignAllTypes( BeamTypesCahce beamCache, StructuralMaterialType materialType, bool vertical = true, bool horizontal = true)
        {

            TypesChecker typeChecker;
            try
            {
                // Horizontal covers the plate type info, each plate, pad and cover block and the
                // standard noggings; vertical covers the common stud settings, vertical, free
                // vertical and cut-opening noggings, vertical studs, the stud block, frame end
                // join connections, ridge settings and the bracing types.
                typeChecker = new TypesChecker(DefaultWallFrame.Filter);
                if (horizontal)
                {
                    try
                    {
                        // A failure on the horizontal plates type info is ignored, so the plate
                        // blocks are still searched.
                        typeChecker.FindAndSetType(beamCache, materialType, DefaultCommonFramingSettings.HorizontalPlatesTypeInfo, true);

                    }
                    catch
                    {
                        
                    }
                    
                    typeChecker.FindAndSetType(BottomPlateSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(SlopedBottomPlateSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(BottomPadSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(SlopedBottomPadSettings.Block, beamCache, materialType);

                    typeChecker.FindAndSetType(TopPlateSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(SlopedTopPlateSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(TopCoverSettings.Block, beamCache, materialType);
                    typeChecker.FindAndSetType(SlopedTopCoverSettings.Block, beamCache, materialType);

                    NoggingsConfiguration?.Noggings?.ForEach(ns =>
                        typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType));
                }

                if (vertical)
                {
                    typeChecker.FindAndSetType(beamCache, materialType, DefaultCommonFramingSettings, true);

                    VerticalNoggingsConfiguration?.Noggings?.ForEach(ns =>
                        typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType));

                    VerticalFreeNoggingsConfiguration?.Noggings?.ForEach(ns =>
                        typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType));

                    CutOpeningsConfiguration?.Noggings?.ForEach(ns =>
                        typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType));

                    typeChecker.FindAndSetType(beamCache, materialType, DefaultVerticalStudsInfo, true);
                    typeChecker.FindAndSetType(ElementBlockUtils.GetStudBlock(this), beamCache, materialType);

                    foreach (var item in DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs())
                    {
                        typeChecker.FindAndSetType(this, item, beamCache, materialType);
                    }

                    typeChecker.FindAndSetType(RidgeSettings, beamCache, materialType);

                    // Bracing types are searched with false as the last argument here, unlike the
                    // true passed for them in PleaseRefactorMe.
                    typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingInfo, false);
                    typeChecker.FindAndSetType(beamCache, materialType, DefaultCornerBracingInfo, false);
                    try
                    {
                        typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingGroupSettings.HorizontalType, false);
                    }
                    catch { }
                    typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingGroupSettings, false);
                }


                // Success is judged over the whole configuration, not only the parts searched in
                // this call, so types left missing by a forced flag also count.
                return IsAllTypesFixed();
            }
            catch
            {
                
            }
            // False here means an exception escaped one of the unguarded searches.
            return false;

        }

        private bool IsAllTypesFixed()
        {
            // Three groups are checked: five common type infos, custom connection configs of
            // selected join types plus T configurations for walls, and custom connection blocks
            // such as ridge, stud, noggings, plates, pads and covers. Every missing type is logged
            // first and only then is a failure looked for, so the log lists all missing types even
            // though the result stops at the first one.
            List<CommonTypeInfoBase> infos = new List<CommonTypeInfoBase>() { DefaultCommonFramingSettings, DefaultCommonFramingSettings.HorizontalPlatesTypeInfo, DefaultBracingInfo, DefaultCornerBracingInfo, DefaultBracingGroupSettings };
            var joinTypeToCheck = new List<WallJoinType>() { WallJoinType.L, WallJoinType.LI, WallJoinType.V, WallJoinType.VFE, WallJoinType.VFI, WallJoinType.VI, WallJoinType.F, WallJoinType.FTS, WallJoinType.FLI, WallJoinType.FLE, WallJoinType.FE, WallJoinType.FS, WallJoinType.FTI };

            // For floors and roofs only F and FTS joins are checked; otherwise the thirteen join
            // types listed above.
            if(GLOBAL_STATE.IsFloorRoof())
            {
                joinTypeToCheck = new List<WallJoinType>() { WallJoinType.F, WallJoinType.FTS };
            }
            List<RotatableConnectionBase> rotatableConnectionBases = new List<RotatableConnectionBase>();

            foreach (var jt in joinTypeToCheck)
            {
                var connectionConfig = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(DefaultWallFrame, jt);
                // A join counts only when a connection config exists for it and its frame end type
                // is a custom join.
                if (connectionConfig != null && FrameEndTypeUtils.IsCustomJoin(DefaultWallFrame.GetFrameEndType(jt)))
                {
                    rotatableConnectionBases.Add(connectionConfig);
                }
            }
            if(GLOBAL_STATE.IsWall())
            {
                // T connection configurations are added only for walls.
                rotatableConnectionBases.AddRange( DefaultWallFrame.TConnectionConfiguration.GetAllTConfigurationConfigs());
            }

            List<CustomConnectionBase> customConnectionBases = new List<CustomConnectionBase>();
            // Ridge blocks are added only when RidgeSettings is present.
            if(RidgeSettings != null)
            customConnectionBases.AddRange(RidgeSettings.GetAllRidgeBlocks());
            {
            var stud = ElementBlockUtils.GetStudBlock(this);
            if (stud != null) customConnectionBases.Add(stud);
            }
            // Nogging entries without a block are skipped, and a missing nogging configuration
            // adds nothing.
            customConnectionBases.AddRange(NoggingsConfiguration?.Noggings?.Where(x => x.Block?.Block != null).Select(x => x.Block.Block) ?? Enumerable.Empty<CustomConnectionBase>());
            customConnectionBases.AddRange(VerticalNoggingsConfiguration?.Noggings?.Where(x => x.Block?.Block != null).Select(x => x.Block.Block) ?? Enumerable.Empty<CustomConnectionBase>());
            customConnectionBases.AddRange(VerticalFreeNoggingsConfiguration?.Noggings?.Where(x => x.Block?.Block != null).Select(x => x.Block.Block) ?? Enumerable.Empty<CustomConnectionBase>());
            // Plate, pad and cover blocks are added without null checks; a null entry is then
            // skipped by the conditional access in the loops below.
            customConnectionBases.Add(BottomPlateSettings.Block);
            customConnectionBases.Add(SlopedBottomPlateSettings.Block);
            customConnectionBases.Add(BottomPadSettings.Block);
            customConnectionBases.Add(SlopedBottomPadSettings.Block);
            customConnectionBases.Add(TopPlateSettings.Block);
            customConnectionBases.Add(SlopedTopPlateSettings.Block);
            customConnectionBases.Add(TopCoverSettings.Block);
            customConnectionBases.Add(SlopedTopCoverSettings.Block);

            try
            {
                // Earlier entries for this configuration are removed before logging, so repeated
                // checks, up to four in one IsAllTypesValid call, do not pile up duplicates. A
                // failure to clear is ignored.
                LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == this.GUID);
            }
            catch
            {
                
            }

            foreach (var item in infos)
            {
                if(item != null && !item.IsTypeFoundInCurrentProject)
                {
                    Log(item);
                }
            }
            foreach (var connection in rotatableConnectionBases)
            {
                if (connection?.CustomConnection?.Definition?.Items != null)
                {
                    foreach (var item in connection.CustomConnection.Definition.Items)
                    {
                        if (item.TypeDefinition != null && !item.TypeDefinition.FoundInCurrentProject)
                        {
                            Log(item.TypeDefinition);
                        }
                    }
                }
            }
            foreach (var connection in customConnectionBases)
            {
                if (connection?.Definition?.Items != null)
                {
                    foreach (var item in connection.Definition.Items)
                    {
                        if (item.TypeDefinition != null && !item.TypeDefinition.FoundInCurrentProject)
                        {
                            Log(item.TypeDefinition);
                        }
                    }
                }
            }
            // Second pass in the same order as the logging pass, returning false at the first
            // unresolved type.
            foreach (CommonTypeInfoBase item in infos)
            {
                if (item != null && !item.IsTypeFoundInCurrentProject)
                {
                    return false;
                }
            }
            foreach (var connection in rotatableConnectionBases)
            {
                if (connection?.CustomConnection?.Definition?.Items != null)
                {
                    foreach (var item in connection.CustomConnection.Definition.Items)
                    {
                        if (item.TypeDefinition != null && !item.TypeDefinition.FoundInCurrentProject)
                        {
                            return false;
                        }
                    }
                }
            }
            foreach (var connection in customConnectionBases)
            {
                if (connection?.Definition?.Items != null)
                {
                    foreach (var item in connection.Definition.Items)
                    {
                        if (item.TypeDefinition != null && !item.TypeDefinition.FoundInCurrentProject)
                        {
                            return false;
                        }
                    }
                }
            }
            // True only when no common info and no connection type definition reports that its
            // type is missing.
            return true;
        }
        public void Log(CommonTypeInfoBase commonTypeInfo)
        {
            try
            {
                if (commonTypeInfo != null)
                {
                    // The message is the quoted family and type name followed by localized text,
                    // e.g. 'Timber: 90x45' then "not found in current project." when no
                    // translation exists. Entries carry GUID so IsAllTypesFixed can clear them on
                    // the next check.
                    var message = "'" + commonTypeInfo.TypeFamilyName + ": " + commonTypeInfo.TypeName + "' " + Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
                    Forms.FramingMissingTypes.FramingMissingTypesErrorLoger.Log(commonTypeInfo, GUID, message);
                }
            }
            catch
            {
                
            }
        }
        public void Log(Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedTypeByDepth commonTypeInfo)
        {
            try
            {
                if (commonTypeInfo != null)
                {
                    // Same message format for the type definitions read from connection items; a
                    // logging failure is ignored.
                    var message = "'" + commonTypeInfo.TypeFamilyName + ": " + commonTypeInfo.TypeName + "' " + Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
                    Forms.FramingMissingTypes.FramingMissingTypesErrorLoger.Log( commonTypeInfo, GUID, message);
                }
            }
            catch
            {

            }
        }
        #endregion
    }
}
