/*
 * Builds and remembers, per export configuration GUID, the pair of file-name provider and folder
 * creator that a CNC export uses. Provide looks up the GUID first. On a miss it picks both objects
 * from the globally selected saw type in Core.SawType, wraps them in a FileNameAndFolderCreator
 * and stores that under the GUID. The document container and host type given to the constructor go
 * to every folder creator and to the parameter-based name providers, so one instance serves one
 * document and one host type.
 */
using LanmeNo.CncUtils.Model.FileNamimg.Providers;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations {
    public class FileNameAndFolderCachedProvider {
        /// <summary>
        /// Scratch slot for the folder creator chosen during the current Provide call; it is reset
        /// at each cache miss, so its value only matters within one call.
        /// </summary>
        IFolderCreator _folderCreator = null;
        DocumentContainer _docH;
        HostType _hostType;
        /// <summary>
        /// Read-only view of the host type fixed at construction, which is also passed to each
        /// folder creator built here.
        /// </summary>
        public HostType ExportedHostType {
            get { return this._hostType; }
        }
        /// <summary>
        /// Keyed by ExportConfig.GUID. It holds the result of the first successful build for each
        /// GUID, including pairs whose members stayed null.
        /// </summary>
        Dictionary<string, FileNameAndFolderCreator> _cachedData = new Dictionary<string, FileNameAndFolderCreator>();
        /// <summary>
        /// Keyed by the naming config's ToString text rather than by object identity, so two
        /// configs that print the same text share one entry.
        /// </summary>
        Dictionary<string, IFileNameProvider> _cachedFilenNamingData = new Dictionary<string, IFileNameProvider>();
        public FileNameAndFolderCachedProvider(DocumentContainer docH, HostType hostType) {
            this._docH = docH;
            this._hostType = hostType;
        }
        /// <summary>
        /// Returns the cached pair for the config's GUID or builds a new one. Later calls with the
        /// same GUID get the same instance even if other parts of frameAnalyzerConfig differ,
        /// because the GUID alone decides the hit. If an exception is thrown before the pair is
        /// constructed, null is returned and nothing is cached.
        /// </summary>
        public FileNameAndFolderCreator Provide(FrameAnalyzerConfiguration frameAnalyzerConfig) {
            FileNameAndFolderCreator result = null;
            try {
                if (_cachedData.ContainsKey(frameAnalyzerConfig.ExportConfig.GUID)) {
                    return _cachedData[frameAnalyzerConfig.ExportConfig.GUID];
                }
                // Clearing this makes the folder-creator null checks below true. A new GUID
                // therefore always gets a folder creator built from its own frameAnalyzerConfig,
                // never one left over from an earlier call.
                _folderCreator = null;
                IFileNameProvider fileNameProvider = null;
                var fileNameConfig = frameAnalyzerConfig.ExportConfig.FileNamingConfig;
                if (_cachedFilenNamingData.ContainsKey(fileNameConfig.ToString())) {
                    fileNameProvider = _cachedFilenNamingData[fileNameConfig.ToString()];
                }
                if (fileNameProvider == null || _folderCreator == null) {
                    // The branch follows the global saw type, not anything in frameAnalyzerConfig.
                    // For example, with HundeggerBvx the result holds a Hundegger name provider
                    // built over FileNamingConfig and a FolderCreatorWup.
                    var cncSawType = Core.SawType;
                    switch (cncSawType) {
                        case CncType.Onorato3x:
                        case CncType.OnoratoOL:
                        case CncType.LIG:
                        case CncType.HundeggerSC1:
                        case CncType.HundeggerBvx:
                        case CncType.HundeggerBvx2:
                            if (fileNameProvider == null) {
                                fileNameProvider = FileNameProviderHundeger.Create(new FileNameProvider(fileNameConfig));
                            }
                            if (_folderCreator == null) {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;
                        // WUP and Btlx are the saw types here that get FolderCreatorBtlx. Their
                        // names come from the document and the parameter-based naming rules
                        // instead of FileNamingConfig.
                        case CncType.WUP:
                        case CncType.Btlx:
                            if (fileNameProvider == null) {
                                fileNameProvider = FileNameProviderBtlx.Create(_docH, frameAnalyzerConfig.ExportConfig.FileNamingConfigByParams.FileNamingByParams);
                            }
                            if (_folderCreator == null) {
                                _folderCreator = new FolderCreatorBtlx(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;
                        // The BTL family builds names through FileNameProviderBtl from
                        // FileNamingConfig but reuses the WUP folder layout.
                        case CncType.BTL:
                        case CncType.BTLx:
                        case CncType.HundeggerBTL:
                        case CncType.HundeggerBTL2:
                            if (fileNameProvider == null) {
                                fileNameProvider = FileNameProviderBtl.Create(new FileNameProvider(fileNameConfig));
                            }
                            if (_folderCreator == null) {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;
                        // Randek types are the only ones given FolderCreatorRandekRCS.
                        case CncType.CNC500B:
                        case CncType.RandekRCS03:
                            if (fileNameProvider == null) {
                                fileNameProvider = FileNameProviderRandekRCS.Create(new FileNameProvider(fileNameConfig));
                            }
                            if (_folderCreator == null) {
                                _folderCreator = new FolderCreatorRandekRCS(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;
                        case CncType.Goodwood9:
                        case CncType.WupSaw:
                            if (fileNameProvider == null) {
                                fileNameProvider = FileNameProviderWup.Create(new FileNameProvider(fileNameConfig));
                            }
                            if (_folderCreator == null) {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;
                        case CncType.CDT4:
                        case CncType.Cdt4:
                            if (fileNameProvider == null) {
                                fileNameProvider = FileNameProviderCdt4.Create(new FileNameProvider(fileNameConfig));
                            }
                            if (_folderCreator == null) {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;
                        // The EasyFrame, iN4HornetSaw/LormeNixEHXSaw and Accuro branches also
                        // build names from the document and FileNamingByParams, yet all of them
                        // pair with FolderCreatorWup.
                        case CncType.EasyFrameEzf:
                        case CncType.EasyFrame:
                        case CncType.EasyFrameFullMachineData:
                            if (fileNameProvider == null) {
                                fileNameProvider = FileNameProviderEasyFrame.Create(_docH, frameAnalyzerConfig.ExportConfig.FileNamingConfigByParams.FileNamingByParams);
                            }
                            if (_folderCreator == null) {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;
                        case CncType.iN4HornetSaw:
                        case CncType.LormeNixEHXSaw:
                            if (fileNameProvider == null) {
                                fileNameProvider = FileNameProvideriN4HornetSaw.Create(_docH, frameAnalyzerConfig.ExportConfig.FileNamingConfigByParams.FileNamingByParams);
                            }
                            if (_folderCreator == null) {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;
                        case CncType.Spida:
                            if (fileNameProvider == null) {
                                fileNameProvider = FileNameProviderSpida.Create(new FileNameProvider(fileNameConfig));
                            }
                            if (_folderCreator == null) {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;
                        case CncType.Accuro:                    
                            if (fileNameProvider == null) {
                                fileNameProvider = FileNameProviderEzx.Create(_docH, frameAnalyzerConfig.ExportConfig.FileNamingConfigByParams.FileNamingByParams);
                            }
                            if (_folderCreator == null) {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;
                        // Any other saw type leaves both members null; the pair is still created
                        // and cached with nulls.
                        default:
                            break;
                    }
                }
                // Constructed even when a member is null, so either property of the returned pair
                // may be null.
                result = new FileNameAndFolderCreator(fileNameProvider, _folderCreator);
                _cachedData[frameAnalyzerConfig.ExportConfig.GUID] = result;
            } catch {

            }
            // Null here means an exception occurred before the pair was constructed.
            return result;
        }
    }
}
