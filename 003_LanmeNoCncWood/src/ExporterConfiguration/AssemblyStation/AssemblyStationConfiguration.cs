/*
 * Holds the assembly-station export options as bindable, XML-serializable settings, with derived
 * Visible flags that show or hide each option for the saw type read from Core.SawType. Stored
 * values sit in backing fields whose setters go through SetProperty. The Visible properties are
 * computed on each read and marked XmlIgnore, so only the option values persist.
 * FillAvailableFramesParameters takes a Revit document and builds the parameter choice lists:
 * CollectHostParameters gathers each list from sample host elements, a placeholder entry goes in
 * at index 0, and the stored selection is then matched against the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.ComiBoBoxes;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.ExporterConfiguration.AssemblyStation
{
    /// <summary>
    /// Setters that change one option also raise change notifications for the Visible flags
    /// computed from it, because those flags have no backing field that SetProperty could notify
    /// about.
    /// </summary>
    public class AssemblyStationConfiguration : BindableBase
    {
        private bool _exportAsMultiPanelInOneFile;
        private bool _jointToOneFile;
        private bool _connectTopBottomPlates;
        private bool _markPlateCuts;
        private bool _mergeSidingTrimmingLine;
        private double _clearSpacing;
        private double _panelIn4StudSpacing = 16; //<--16in
        private int _roundingPrecision = 2;
        private bool _keepTrailingZeros;
        private bool _exportMembersPositionsForLaseGCodeCode;
        /// <summary>
        /// Defaults to true, so once laser position export is switched on for the assembly-station
        /// saw type, the corner extension length shows right away.
        /// </summary>
        private bool _exportLaserOutlinesCornersOnly = true;
        private double _laserCornerExtensionLength = 0.3280839;
        /// <summary>
        /// Chosen entry of AvailableFileJoinedFileNameParameters; after a successful fill it refers
        /// to an object from that list, with the combined frame marks placeholder at index 0.
        /// </summary>
        private ParameterInfoBase _joinedFileNameParameter;
        private bool _separateFramesByFileNameParameter;

        [System.Xml.Serialization.XmlIgnore]
        private List<ParameterInfoBase> _availableFileJoinedFileNameParameters;

        [System.Xml.Serialization.XmlIgnore]
        private List<ParameterInfoBase> _availableFileSplitByFrameParameters;

        /// <summary>
        /// Selected entry of AvailableFileSplitByFrameParameters; the None placeholder at index 0
        /// is used when nothing matches.
        /// </summary>
        private ParameterInfoBase _separateFilesByFrameParameter;
        [System.Xml.Serialization.XmlIgnore]
        private ComboBoxViewModel<IParamInfo> _splitBundlesByParameterVM;


        /// <summary>
        /// Default value that the SplitBundlesByParameterGuid getter restores when the stored text
        /// is blank.
        /// </summary>
        private string _splitBundlesByParameterGuid = "991A5130-B7CD-4786-A564-9889F85808DD";

        public bool ExportAsMultiPanelInOneFile
        {
            get => _exportAsMultiPanelInOneFile;
            set => SetProperty(ref _exportAsMultiPanelInOneFile, value);
        }

        public bool JointToOneFile
        {
            get => _jointToOneFile;
            set => SetProperty(ref _jointToOneFile, value);
        }

        /// <summary>
        /// True only for the listed saw types; every other type hides the join-to-one-file option.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool JointToOneFileVisible =>
            Core.SawType == CncType.CNC_SAW_IQ6_U ||
            Core.SawType == CncType.NCSawLaserInkjetStickerDLL ||
            Core.SawType == CncType.CNC_PACIFIC_WIND ||
            Core.SawType == CncType.CNC_PACIFIC_WIND_2012 ||
            Core.SawType == CncType.NCSawLaserInkjetStickerPro ||
            Core.SawType == CncType.CNC_CPD ||
            Core.SawType == CncType.CNC_FRAMING_BLOCK ||
            Core.SawType == CncType.CNC_BRAIN_PACK ||
            Core.SawType == CncType.CNC_PMI_ASSEMBLY_STATION ||
            Core.SawType == CncType.CNC_U_FLEX;

        public bool ConnectTopBottomPlates
        {
            get => _connectTopBottomPlates;
            set => SetProperty(ref _connectTopBottomPlates, value);
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ConnectTopBottomPlatesVisible =>
            Core.SawType == CncType.NCSawLaserInkjetStickerPro;

        public bool MarkPlateCuts
        {
            get => _markPlateCuts;
            set => SetProperty(ref _markPlateCuts, value);
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool MarkPlateCutsVisible =>
            Core.SawType == CncType.NCSawLaserInkjetStickerPro;

        public bool MergeSidingTrimmingLine
        {
            get => _mergeSidingTrimmingLine;
            set => SetProperty(ref _mergeSidingTrimmingLine, value);
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool MergeSidingTrimmingLineVisible =>
            Core.SawType == CncType.NCSawLaserInkjetStickerPro;

        public double ClearSpacing
        {
            get => _clearSpacing;
            set => SetProperty(ref _clearSpacing, value);
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ClearSpacingVisible =>
            Core.SawType == CncType.NCSawLaserInkjetStickerPro ||
            Core.SawType == CncType.CNC_PACIFIC_WIND ||
            Core.SawType == CncType.CNC_PACIFIC_WIND_2012 ||
            Core.SawType == CncType.CNC_PMI_ASSEMBLY_STATION;


        [System.Xml.Serialization.XmlIgnore]
        public bool PanelIn4StudSpacingVisible =>
            Core.SawType == CncType.CNC_FRAMING_BLOCK;

        public double PanelIn4StudSpacing
        {
            get => _panelIn4StudSpacing;
            set => SetProperty(ref _panelIn4StudSpacing, value);
        }

        /// <summary>
        /// Weather to keep trailing zeroes in exported CNC numbers. (measurements, rotations etc). For maximum precision, set this to <c>true</c>.
        /// </summary>
        public bool KeepTrailingZeros
        {
            get => _keepTrailingZeros;
            set => SetProperty(ref _keepTrailingZeros, value);
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool KeepTrailingZerosVisible =>
            Core.SawType == CncType.CNC_PMI_ASSEMBLY_STATION;

        /// <summary>
        /// Precision level for rounding numbers in CNC files.
        /// </summary>
        public int RoundingPrecision
        {
            get => _roundingPrecision;
            set => SetProperty(ref _roundingPrecision, value);
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool RoundingPrecisionVisible =>
            Core.SawType == CncType.CNC_PACIFIC_WIND ||
            Core.SawType == CncType.CNC_PACIFIC_WIND_2012 ||
            Core.SawType == CncType.CNC_BRAIN_PACK;


        public bool ExportMembersPositionsForLaseGCodeCode
        {
            get => _exportMembersPositionsForLaseGCodeCode;
            // Two Visible flags read this value, so both are re-announced after the change; they
            // are raised on every set, even when SetProperty finds the value unchanged.
            set
            {
                SetProperty(ref _exportMembersPositionsForLaseGCodeCode, value);
                OnPropertyChanged(nameof(ExportLaserOutlinesCornersOnlyVisible));
                OnPropertyChanged(nameof(LaserCornerExtensionLengthVisible));
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ExportMembersPositionsForLaseGCodeCodeVisible =>
            Core.SawType == CncType.CNC_PMI_ASSEMBLY_STATION;


        public bool ExportLaserOutlinesCornersOnly
        {
            get => _exportLaserOutlinesCornersOnly;
            // LaserCornerExtensionLengthVisible also reads this flag, so it is re-announced after
            // each set.
            set
            {
                SetProperty(ref _exportLaserOutlinesCornersOnly, value);
                OnPropertyChanged(nameof(LaserCornerExtensionLengthVisible));
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ExportLaserOutlinesCornersOnlyVisible =>
            Core.SawType == CncType.CNC_PMI_ASSEMBLY_STATION && ExportMembersPositionsForLaseGCodeCode;

        /// <summary>
        /// All three conditions must hold. For example, with the assembly-station saw type, laser
        /// positions exported and corners-only false, the length field is hidden.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool LaserCornerExtensionLengthVisible =>
            Core.SawType == CncType.CNC_PMI_ASSEMBLY_STATION && ExportLaserOutlinesCornersOnly &&
            ExportMembersPositionsForLaseGCodeCode;

        /// <summary>
        /// <para>Extension length of corners when exporting panel outlines when laser cutting (in feet).</para>
        /// </summary>
        public double LaserCornerExtensionLength
        {
            get => _laserCornerExtensionLength;
            set => SetProperty(ref _laserCornerExtensionLength, value);
        }

        /// <summary>
        /// Inverse check: true for every saw type except the three listed.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool AssemblyStationSettingsVisible =>
            Core.SawType != CncType.CNC_LORMENIX_3D_TABLE &&
            Core.SawType != CncType.CNC_LORMENIX_3D_TABLE_35SP3D &&
            Core.SawType != CncType.CNC_LAZZLE_CUTTER;


        /// <summary>
        /// Returns false for every saw type.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool MultiPanelExportVisible =>
            false;


        [System.Xml.Serialization.XmlIgnore]
        public Document? Doc { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool JoinedFileNameParameterVisible =>
            Core.SawType == CncType.CNC_SAW_IQ6_U ||
            Core.SawType == CncType.NCSawLaserInkjetStickerDLL;

        public ParameterInfoBase JoinedFileNameParameter
        {
            get => _joinedFileNameParameter;
            set { SetProperty(ref _joinedFileNameParameter, value); }
        }

        public bool SeparateFramesByFileNameParameter
        {
            get => _separateFramesByFileNameParameter;
            set => SetProperty(ref _separateFramesByFileNameParameter, value);
        }

        /// <summary>
        /// Plain assignment with no change notification; the fill methods write the backing field
        /// directly.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<ParameterInfoBase> AvailableFileJoinedFileNameParameters
        {
            get => _availableFileJoinedFileNameParameters;
            set => _availableFileJoinedFileNameParameters = value;
        }

        [System.Xml.Serialization.XmlIgnore]
        public List<ParameterInfoBase> AvailableFileSplitByFrameParameters
        {
            get => _availableFileSplitByFrameParameters;
            set => _availableFileSplitByFrameParameters = value;
        }

        public ParameterInfoBase SeparateFilesByFrameParameter
        {
            get => _separateFilesByFrameParameter;
            set => SetProperty(ref _separateFilesByFrameParameter, value);
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool SeparateFramesToFilesByParamVisible =>
            Core.SawType == CncType.NCSawLaserInkjetStickerPro;

        public string SplitBundlesByParameterGuid
        {
            // Self-healing read: a null, empty or whitespace value, such as an empty element read
            // back from XML, is replaced with the default before it is returned, so readers never
            // get a blank string.
            get
            {
                if (string.IsNullOrWhiteSpace(_splitBundlesByParameterGuid))
                {
                    _splitBundlesByParameterGuid = "991A5130-B7CD-4786-A564-9889F85808DD";
                }
                return _splitBundlesByParameterGuid;
            }
            set => _splitBundlesByParameterGuid = value;
        }

        /// <summary>
        /// Not persisted; of the bundle split settings only the GUID string is serialized.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IParamInfo SplitBundlesByParamInfo { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public ComboBoxViewModel<IParamInfo> SplitBundlesByParameterVM
        {
            get => _splitBundlesByParameterVM;
            set => SetProperty(ref _splitBundlesByParameterVM, value);
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool SplitBundlesByParamVisible =>
            Core.SawType == CncType.CNC_FRAMING_BLOCK;

        private bool _exportCompositeLayers;
        [Obsolete("024-01-09 moved to FrameElementsConfiguration, kept here to handle older config files")]
        public bool ExportCompositeLayers
        {
            get => _exportCompositeLayers;
            set => SetProperty(ref _exportCompositeLayers, value);
        }

        /// <summary>
        /// Runs the split-by-frame fill before the joined-file-name fill. Each one works only when
        /// its own Visible flag is true for the current saw type and its list is still null or
        /// empty.
        /// </summary>
        internal void FillAvailableFramesParameters(Document doc)
        {
            FillAvailableSplitFramesByParameters(doc);
            FillAvailableFileJoinedFileNameParameters(doc);
        }

        private void FillAvailableSplitFramesByParameters(Document doc)
        {
            // Skipped entirely for saw types that hide the option, which leaves both the list and
            // the selection untouched.
            if (SeparateFramesToFilesByParamVisible)
            {
                // Once filled, the list always holds at least the None entry, so later calls keep
                // the first list, even when they pass another document.
                if (_availableFileSplitByFrameParameters.IsNullOrEmptyIList())
                {
                    try
                    {
                        // The backing field is assigned here; the Insert below reaches the same
                        // list through the property.
                        _availableFileSplitByFrameParameters = CollectHostParameters(doc);
                        AvailableFileSplitByFrameParameters.Insert(0, GetDefaultSplitInfoNoneParameterInfoBase());
                        // Re-resolves the stored selection against the fresh list with
                        // ParameterInfoBase.AreEqual. A null selection picks index 0 (None), an
                        // equal entry is swapped for the list's own object, and a value absent
                        // from this document also falls back to None.
                        SeparateFilesByFrameParameter = _separateFilesByFrameParameter == null ?
                            AvailableFileSplitByFrameParameters[0] :
                            AvailableFileSplitByFrameParameters.Any(x => ParameterInfoBase.AreEqual(x, _separateFilesByFrameParameter)) ?
                                AvailableFileSplitByFrameParameters.Find(x => ParameterInfoBase.AreEqual(x, _separateFilesByFrameParameter)) : AvailableFileSplitByFrameParameters[0];
                    }
                    catch { }
                }
                
            }
        }

        /// <summary>
        /// Same flow as the split fill, but the combined frame marks placeholder at index 0 is the
        /// fallback selection.
        /// </summary>
        private void FillAvailableFileJoinedFileNameParameters(Document doc)
        {
            if (JoinedFileNameParameterVisible)
            {
                if (_availableFileJoinedFileNameParameters.IsNullOrEmptyIList())
                {
                    try
                    {
                        // Errors in this block are swallowed, and whatever state was reached
                        // before the failure stays as it is.
                        _availableFileJoinedFileNameParameters = CollectHostParameters(doc);
                        AvailableFileJoinedFileNameParameters.Insert(0, GetDefaultCombinedFrameMarksParameterInfoBase());
                        JoinedFileNameParameter = _joinedFileNameParameter == null ?
                            AvailableFileJoinedFileNameParameters[0] :
                            AvailableFileJoinedFileNameParameters.Any(x => ParameterInfoBase.AreEqual(x, _joinedFileNameParameter)) ?
                                AvailableFileJoinedFileNameParameters.Find(x => ParameterInfoBase.AreEqual(x, _joinedFileNameParameter)) : AvailableFileJoinedFileNameParameters[0];
                    }
                    catch { }
                }
                
            }
        }

        /// <summary>
        /// Builds the candidate list from at most four sample elements: the first non-type instance
        /// in each of four categories given by numeric id. A document with none of them yields an
        /// empty list.
        /// </summary>
        private List<ParameterInfoBase> CollectHostParameters(Document doc)
        {
            var hostParams = new List<ParameterInfoBase>();
            try
            {
                // FirstOrDefault yields null when the document has no instance of that category;
                // such nulls are filtered out below.
                Element? wallSpecimen = new FilteredElementCollector(doc).WhereElementIsNotElementType()
                    .OfCategoryId(ElementIdWrapper.Create(-2000011L)).FirstOrDefault();
                Element? floorSpecimen = new FilteredElementCollector(doc).WhereElementIsNotElementType()
                    .OfCategoryId(ElementIdWrapper.Create(-2000032L)).FirstOrDefault();
                Element? roofSpecimen = new FilteredElementCollector(doc).WhereElementIsNotElementType()
                    .OfCategoryId(ElementIdWrapper.Create(-2000035L)).FirstOrDefault();
                Element? otherSpecimen = new FilteredElementCollector(doc).WhereElementIsNotElementType()
                    .OfCategoryId(ElementIdWrapper.Create(-2001336L)).FirstOrDefault();

                // Only specimens that were found are visited, in the order wallSpecimen,
                // floorSpecimen, roofSpecimen, otherSpecimen.
                List<Element> elements = new();
                if (wallSpecimen != null) elements.Add(wallSpecimen);
                if (floorSpecimen != null) elements.Add(floorSpecimen);
                if (roofSpecimen != null) elements.Add(roofSpecimen);
                if (otherSpecimen != null) elements.Add(otherSpecimen);

                if (elements.Count > 0)
                {
                    foreach (Element element in elements)
                    {
                        // Keeps only text string parameters whose group is IdentityData.
                        var pInfos = ParameterInfoBase.GetAllParametersFromElement(element, false, SpecTypeId.String.Text)
                            .FindAll(x => x.ParameterGroup == GroupTypeId.IdentityData);
                        // If the element has the parameter under this numeric built-in id, it is
                        // appended to the candidates.
                        var mark = element.GetParameter((BuiltInParameter)(-1002053));
                        if (mark != null)
                        {
                            pInfos.Add(ParameterInfoBase.CreateParameterInfoBase(mark, true));
                        }

                        if (!pInfos.IsNullOrEmptyIList())
                        {
                            // Drops ALL_MODEL_MARK entries and any parameter already collected
                            // from an earlier specimen. A parameter shared by several elements
                            // therefore appears once, taken from the first element that has it.
                            pInfos.RemoveAll(p =>
                                p.BuiltinParam == BuiltInParameter.ALL_MODEL_MARK || hostParams.Any(ap => ParameterInfoBase.AreEqual(ap, p)));
                            if (!pInfos.IsNullOrEmptyIList()) hostParams.AddRange(pInfos);
                        }

                    }

                    if (!hostParams.IsNullOrEmptyIList())
                    {
                        // Sorted by Name with AlphanumComparatorIvariantCultureInfo; the callers
                        // insert their placeholder at index 0 after this sort, so the placeholder
                        // stays first.
                        hostParams = hostParams.OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
                    }
                }

            }
            catch
            {
            }
            // After an exception the method still returns what it gathered up to then, unsorted if
            // the failure came before the sort.
            return hostParams;
        }

        /// <summary>
        /// Builds a new instance on each call; it goes in at index 0 of the joined-file-name list
        /// and is the fallback selection there.
        /// </summary>
        public ParameterInfoBase GetDefaultCombinedFrameMarksParameterInfoBase()
        {
            return new ParameterInfoBase
            {
                Name = "Default (Combined frame Marks)",
                mlCode = "labelDefaultCombinedFrameMarks"
            };
        }
        /// <summary>
        /// Fresh None entry for index 0 of the split-by-frame list, also used when the stored
        /// selection is null or not found.
        /// </summary>
        public ParameterInfoBase GetDefaultSplitInfoNoneParameterInfoBase()
        {
            return new ParameterInfoBase
            {
                Name = "None",
                mlCode = "labelNone"
            };
        }
    }
}
