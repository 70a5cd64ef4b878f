/*
 * Holds one wall framing default configuration that XmlSerializer reads and writes. Nearly every
 * setting sits behind a getter that builds a default on first read, often from another setting, so
 * reading one property can create several others. The sloped plate, pad and cover settings start
 * from the matching non-sloped ones, and the extra nogging defaults start from DefaultNoggingInfo.
 * The opening lookup methods take an opening category, the wall's bearing type and a width, pick a
 * width range entry, load the matching configuration from a repository, and fall back to a stored
 * default when something is missing or throws. Results then pass a BeforeReturn step that checks
 * their types against the global beam cache for wood and steel.
 */
#region

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.Common;
using LanmeNo.ElementUtils;
using LanmeNo.Repository;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Settings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

/// <summary>
/// XmlInclude lets XmlSerializer handle FrameConfigurationInfo objects where a DefaultFrameInfo is
/// expected. No constructor is declared, so the field initialisers and the lazy getters supply
/// every default.
/// </summary>
[XmlInclude(typeof(FrameConfigurationInfo))]
public class DefaultFrameInfo : BindableBase
{
    /// <summary>
    /// These three ConfigurationRanges sets sit behind XmlIgnore properties; the opening lookups
    /// below read the OpeningConfigurationRanges fields instead.
    /// </summary>
    private ConfigurationRanges windowOpeningRanges=new ConfigurationRanges(true);
    private ConfigurationRanges doorOpeningRanges=new ConfigurationRanges(true);
    private ConfigurationRanges systemOpeningRanges=new ConfigurationRanges(true);
    /// <summary>
    /// Backing fields for the lazily built settings: for most of them a null field means the getter
    /// builds its default on the next read, so assigning null through a setter brings the default
    /// back.
    /// </summary>
    private DefaultWallFrameInfo _defaultWallFrame;
    private WindowOffsetsInfo _defaultWindowOffsets;
    private TopPlateFrameInfo _defaultTopPlateInfo;
    private BottomPlateFrameInfo _defaultBottomPlateInfo;
    private VerticalStudsFrameInfo _defaultVerticalStudsInfo;
    private WallFrameOffsetInfo _defaultWallOffsetsInfo;
    private CommonSettingsBase _defaultWallCommonInfo;
    private CommonFramingSettings _defaultCommonFramingSettings;
    private NoggingInfo _defaultNoggingInfo;
    private NoggingInfo _defaultNoggingInfo2;
    private NoggingInfo _defaultNoggingInfo3;
    private NoggingInfo _defaultNoggingInfo4;
    private NoggingInfo _defaultNoggingInfo5;
    private NoggingInfo _defaultNoggingInfo6;
    private NoggingInfo _defaultNoggingInfo7;
    private NoggingInfo _defaultNoggingInfo8;
    private NoggingInfo _defaultVerticalNoggingInfo;
    private VerticalFreeNogingInfo _defaultVerticalFreeNoggingInfo;
    private BracingInfo _defaultBracingInfo;
    private BracingInfo _defaultCornerBracingInfo;
    private BraceGroupSettings _defaultBracingGroupSettings;
    private NoggingInfo _defaultCutOpeningsInfo;
    private NoggingInfo _defaultHorAdditionalElementInfo;
    private NoggingsConfiguration _noggingsConfiguration;
    private NoggingsConfiguration _verticalNoggingsConfiguration;
    private NoggingsConfiguration _verticalFreeNoggingsConfiguration;
    private NoggingsConfiguration _cutOpeningsConfiguration;
    private DefaultBottomPlatePad _defaultBottomPlatePadInfo;
    private DefaultTopCover _defaultTopCoverInfo;
    private BottomPlateSettings _bottomPlateSettings;
    private BottomPlateSettings _slopedBottomPlateSettings;
    private BottomPlateSettings _bottomPadSettings;
    private BottomPlateSettings _slopedBottomPadSettings;
    private TopPlateSettings _topPlateSettings;
    private TopPlateSettings _slopedTopPlateSettings;

    /// <summary>
    /// Not serialized. Each read calls InitAdditionaTabs on the stored value before returning it; a
    /// null value is returned as null and is not created here.
    /// </summary>
    [XmlIgnore]
    public NoggingInfo DefaultHorAdditionalElementInfo
    {
        get
        {
            _defaultHorAdditionalElementInfo?.InitAdditionaTabs();
            return _defaultHorAdditionalElementInfo;
        }
        set => _defaultHorAdditionalElementInfo = value;
    }

    [XmlIgnore]
    public AdditionalVerticalInfo DefaultVerAdditionalElementInfo { get; set; }

    /// <summary>
    /// These three properties always yield null and are not serialized.
    /// </summary>
    [XmlIgnore] public VerticalHolesInfo DefaultVerHolesElementInfo => null;

    [XmlIgnore] public VerticalHolesInfo DefaultDetailsOnHorizontalElementInfo => null;

    [XmlIgnore] public VerticalHolesInfo DefaultDetailsOnStudsJoistsElementInfo => null;

    public NoggingInfo DefaultCutOpeningsInfo
    {
        get
        {
            // Built with NoggingInfo(true) on first read. ShouldSerializeDefaultCutOpeningsInfo
            // returns false, so after deserialization this field is null and gets rebuilt here.
            if (_defaultCutOpeningsInfo == null) _defaultCutOpeningsInfo = new NoggingInfo(true);

            return _defaultCutOpeningsInfo;
        }
        set => _defaultCutOpeningsInfo = value;
    }
    /// <summary>
    /// All four symmetry flags start true on a new object; a loaded file sets them from its own
    /// values.
    /// </summary>
    public bool SlopedAndNonSlopedBottomPlateAreSymmetrical { get; set; } = true;

    public bool SlopedAndNonSlopedBottomPadsAreSymmetrical { get; set; } = true;
    public bool SlopedAndNonSlopedTopPlateAreSymmetrical { get; set; } = true;

    public bool SlopedAndNonSlopedTopCoversAreSymmetrical { get; set; } = true;

    /// <summary>
    /// Unlike its neighbours, this one has no default and stays null until a caller assigns it.
    /// </summary>
    [XmlIgnore]
    public WindowOffsetsInfo DefaultWindowOffsets
    {
        get => _defaultWindowOffsets;
        set => _defaultWindowOffsets = value;
    }

    public CommonFramingSettings DefaultCommonFramingSettings
    {
        get
        {
            // CommonFramingSettings.GetConfig supplies the default. GetFromToJoined reads STR_TYPE
            // from here, so a joined opening lookup can trigger this load.
            if (_defaultCommonFramingSettings == null) _defaultCommonFramingSettings = CommonFramingSettings.GetConfig();

            return _defaultCommonFramingSettings;
        }
        set => _defaultCommonFramingSettings = value;
    }

    public NoggingsConfiguration NoggingsConfiguration
    {
        get
        {
            // The four nogging configurations differ only in the three flags passed with this
            // object: (false,false,false) here, (true,false,false) for vertical,
            // (false,true,false) for cut openings and (false,false,true) for vertical free. Each
            // is created once and then kept.
            if (_noggingsConfiguration == null) _noggingsConfiguration = new NoggingsConfiguration(this, false, false, false);

            return _noggingsConfiguration;
        }
        set => _noggingsConfiguration = value;
    }

    public NoggingsConfiguration VerticalNoggingsConfiguration
    {
        get
        {
            if (_verticalNoggingsConfiguration == null) _verticalNoggingsConfiguration = new NoggingsConfiguration(this, true, false, false);

            return _verticalNoggingsConfiguration;
        }
        set => _verticalNoggingsConfiguration = value;
    }

    public NoggingsConfiguration VerticalFreeNoggingsConfiguration
    {
        get
        {
            if (_verticalFreeNoggingsConfiguration == null) _verticalFreeNoggingsConfiguration = new NoggingsConfiguration(this, false,false, true);

            return _verticalFreeNoggingsConfiguration;
        }
        set => _verticalFreeNoggingsConfiguration = value;
    }

    public NoggingsConfiguration CutOpeningsConfiguration
    {
        get
        {
            if (_cutOpeningsConfiguration == null) _cutOpeningsConfiguration = new NoggingsConfiguration(this, false, true, false);

            return _cutOpeningsConfiguration;
        }
        set => _cutOpeningsConfiguration = value;
    }

    public NoggingInfo DefaultNoggingInfo
    {
        get
        {
            // Root nogging default from NoggingInfo.GetConfig. DefaultNoggingInfo2 to 8 and
            // DefaultVerticalNoggingInfo are built from it, so a first read of any of them builds
            // this one first.
            if (_defaultNoggingInfo == null) _defaultNoggingInfo = NoggingInfo.GetConfig();

            return _defaultNoggingInfo;
        }
        set => _defaultNoggingInfo = value;
    }

    /// <summary>
    /// XmlSerializer calls ShouldSerialize followed by the property name to decide whether to write
    /// that property. Each of these methods returns false, so the numbered, vertical, vertical free
    /// and cut opening nogging defaults are never written and their getters rebuild them after
    /// loading.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefaultNoggingInfo()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefaultNoggingInfo2()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefaultNoggingInfo3()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefaultNoggingInfo4()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefaultNoggingInfo5()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefaultNoggingInfo6()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefaultNoggingInfo7()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefaultNoggingInfo8()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefaultVerticalNoggingInfo()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefaultVerticalFreeNoggingInfo()
    {
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefaultCutOpeningsInfo()
    {
        return false;
    }

    public NoggingInfo DefaultNoggingInfo2
    {
        get
        {
            // Created from DefaultNoggingInfo with InsertNoggings switched off;
            // DefaultNoggingInfo3 to 8 repeat this pattern.
            if (_defaultNoggingInfo2 == null)
                _defaultNoggingInfo2 = new NoggingInfo(DefaultNoggingInfo)
                {
                    InsertNoggings = false
                };

            // StudsType is set on every read, not only on creation, so a value given through the
            // setter is also returned with NoggingStud2.
            _defaultNoggingInfo2.StudsType = StudType.NoggingStud2;
            return _defaultNoggingInfo2;
        }
        set => _defaultNoggingInfo2 = value;
    }

    public NoggingInfo DefaultNoggingInfo3
    {
        get
        {
            if (_defaultNoggingInfo3 == null)
                _defaultNoggingInfo3 = new NoggingInfo(DefaultNoggingInfo)
                {
                    InsertNoggings = false
                };

            _defaultNoggingInfo3.StudsType = StudType.NoggingStud2;
            return _defaultNoggingInfo3;
        }
        set => _defaultNoggingInfo3 = value;
    }

    public NoggingInfo DefaultNoggingInfo4
    {
        get
        {
            if (_defaultNoggingInfo4 == null)
                _defaultNoggingInfo4 = new NoggingInfo(DefaultNoggingInfo)
                {
                    InsertNoggings = false
                };

            _defaultNoggingInfo4.StudsType = StudType.NoggingStud2;
            return _defaultNoggingInfo4;
        }
        set => _defaultNoggingInfo4 = value;
    }

    public NoggingInfo DefaultNoggingInfo5
    {
        get
        {
            if (_defaultNoggingInfo5 == null)
                _defaultNoggingInfo5 = new NoggingInfo(DefaultNoggingInfo)
                {
                    InsertNoggings = false
                };

            _defaultNoggingInfo5.StudsType = StudType.NoggingStud2;
            return _defaultNoggingInfo5;
        }
        set => _defaultNoggingInfo5 = value;
    }

    public NoggingInfo DefaultNoggingInfo6
    {
        get
        {
            if (_defaultNoggingInfo6 == null)
                _defaultNoggingInfo6 = new NoggingInfo(DefaultNoggingInfo)
                {
                    InsertNoggings = false
                };

            _defaultNoggingInfo6.StudsType = StudType.NoggingStud2;
            return _defaultNoggingInfo6;
        }
        set => _defaultNoggingInfo6 = value;
    }

    public NoggingInfo DefaultNoggingInfo7
    {
        get
        {
            if (_defaultNoggingInfo7 == null)
                _defaultNoggingInfo7 = new NoggingInfo(DefaultNoggingInfo)
                {
                    InsertNoggings = false
                };

            _defaultNoggingInfo7.StudsType = StudType.NoggingStud2;
            return _defaultNoggingInfo7;
        }
        set => _defaultNoggingInfo7 = value;
    }

    public NoggingInfo DefaultNoggingInfo8
    {
        get
        {
            if (_defaultNoggingInfo8 == null)
                _defaultNoggingInfo8 = new NoggingInfo(DefaultNoggingInfo)
                {
                    InsertNoggings = false
                };

            _defaultNoggingInfo8.StudsType = StudType.NoggingStud2;
            return _defaultNoggingInfo8;
        }
        set => _defaultNoggingInfo8 = value;
    }

    public NoggingInfo DefaultVerticalNoggingInfo
    {
        get
        {
            if (_defaultVerticalNoggingInfo == null)
            {
                _defaultVerticalNoggingInfo = new NoggingInfo(DefaultNoggingInfo);
                _defaultVerticalNoggingInfo.InsertNoggings = false;
            }

            // Like the numbered defaults, StudsType is forced on every read, here to
            // VerticalNoggingStud.
            _defaultVerticalNoggingInfo.StudsType = StudType.VerticalNoggingStud;
            return _defaultVerticalNoggingInfo;
        }
        set => _defaultVerticalNoggingInfo = value;
    }

    public VerticalFreeNogingInfo DefaultVerticalFreeNoggingInfo
    {
        get
        {
            if (_defaultVerticalFreeNoggingInfo == null)
            {
                // Built from DefaultVerticalNoggingInfo, which itself comes from
                // DefaultNoggingInfo, so one first read can create all three. Its StudsType is
                // then overwritten with VerticalFreeNoggingStud on every read.
                _defaultVerticalFreeNoggingInfo = new VerticalFreeNogingInfo(DefaultVerticalNoggingInfo);
                _defaultVerticalFreeNoggingInfo.InsertNoggings = false;
            }

            _defaultVerticalFreeNoggingInfo.StudsType = StudType.VerticalFreeNoggingStud;
            return _defaultVerticalFreeNoggingInfo;
        }
        set => _defaultVerticalFreeNoggingInfo = value;
    }

    public BracingInfo DefaultBracingInfo
    {
        get
        {
            // BracingInfo.GetConfig supplies the default. The corner brace and the brace group
            // settings below are both seeded from this value.
            if (_defaultBracingInfo == null) _defaultBracingInfo = BracingInfo.GetConfig();

            return _defaultBracingInfo;
        }
        set => _defaultBracingInfo = value;
    }

    public BracingInfo DefaultCornerBracingInfo
    {
        get
        {
            if (_defaultCornerBracingInfo == null)
            {
                // The corner brace starts blank, takes the CommonTypeInfoBase values and then the
                // BracingInfo values of DefaultBracingInfo. IsCornerBrace is set last so that
                // neither copy can overwrite it.
                _defaultCornerBracingInfo = new BracingInfo();
                ReflectionUtils.CopyBaseClassValuesToDerivedClass<CommonTypeInfoBase, BracingInfo>(DefaultBracingInfo, _defaultCornerBracingInfo);
                DefaultBracingInfo.CopyBaseClassValuesToDerivedClass<BracingInfo, BracingInfo>(_defaultCornerBracingInfo);
                _defaultCornerBracingInfo.IsCornerBrace = true;

            }

            return _defaultCornerBracingInfo;
        }
        set => _defaultCornerBracingInfo = value;
    }

    public BraceGroupSettings DefaultBracingGroupSettings
    {
        get
        {
            if (_defaultBracingGroupSettings == null)
            {
                _defaultBracingGroupSettings = new BraceGroupSettings();
                // The group takes the CommonTypeInfoBase values of DefaultBracingInfo.
                // HorizontalType gets its own CommonTypeInfoBase built from the same bracing info,
                // so both start with the same type data.
                ReflectionUtils.CopyBaseClassValuesToDerivedClass<CommonTypeInfoBase, BraceGroupSettings>(DefaultBracingInfo, _defaultBracingGroupSettings);
                _defaultBracingGroupSettings.HorizontalType = new CommonTypeInfoBase(DefaultBracingInfo);
            }

            return _defaultBracingGroupSettings;
        }
        set => _defaultBracingGroupSettings = value;
    }

    public CommonSettingsBase DefaultWallCommonInfo
    {
        get
        {
            if (_defaultWallCommonInfo == null) _defaultWallCommonInfo = new CommonSettingsBase();

            return _defaultWallCommonInfo;
        }
        set => _defaultWallCommonInfo = value;
    }

    private FrameRidgeSettings _ridgeSettings;

    public FrameRidgeSettings RidgeSettings
    {
        get
        {
            if (_ridgeSettings == null)
            {
                // A missing value is migrated from the ridge settings held in
                // DefaultWallCommonInfo together with DefaultVerticalStudsInfo. Both getters
                // create their defaults if needed.
                _ridgeSettings = FrameRidgeSettings.MigrateFromOldSettings(DefaultWallCommonInfo.RidgeSettings,DefaultVerticalStudsInfo);

            }
            else if (_ridgeSettings.IsUnMigratedSettingsPresent())
            {
                // An existing value that still reports unmigrated parts has its simple and cripple
                // ridges migrated in place. This uses the type definition of the first item in the
                // stud block; any null link in that chain passes null.
                FrameRidgeSettings.MigrateSimpleAndCrippleRidges(_ridgeSettings, _ridgeSettings.RidgeSettings,
                    ElementBlockUtils.GetStudBlock(this)?.Definition?.Items?.FirstOrDefault()?.TypeDefinition);
            }


            // Every read also makes sure a middle stud ridge exists, seeded from a CloneXML of the
            // stud block with its beam count cleared. After this getter, MiddleStudRidge is never
            // null, though its Block can be.
            if (_ridgeSettings.MiddleStudRidge == null)
            {
                _ridgeSettings.MiddleStudRidge = new MiddleStudBlock()
                {

                    Block = ObjectCopier.CloneXML(ElementBlockUtils.GetStudBlock(this))
                };
                _ridgeSettings.MiddleStudRidge?.Block?.NullifyBeamCount();
            }

            return _ridgeSettings;
        }
        set => _ridgeSettings = value;
    }

    public WallFrameOffsetInfo DefaultWallOffsetsInfo
    {
        get
        {
            // WallFrameOffsetInfo.GetConfig supplies the default on first read.
            if (_defaultWallOffsetsInfo == null) _defaultWallOffsetsInfo = WallFrameOffsetInfo.GetConfig();

            return _defaultWallOffsetsInfo;
        }
        set => _defaultWallOffsetsInfo = value;
    }



    public VerticalStudsFrameInfo DefaultVerticalStudsInfo
    {
        get
        {
            if (_defaultVerticalStudsInfo == null) _defaultVerticalStudsInfo = new VerticalStudsFrameInfo();

            return _defaultVerticalStudsInfo;
        }
        set => _defaultVerticalStudsInfo = value;
    }
    public DefaultBottomPlatePad DefaultBottomPlatePadInfo
    {
        get
        {
            if (_defaultBottomPlatePadInfo == null)
            {
                _defaultBottomPlatePadInfo = new DefaultBottomPlatePad();
                // The pad takes the common type fields of DefaultBottomPlateInfo. Then its plate
                // count and its count of uncut plates through an opening are set to zero, whatever
                // the bottom plate info holds.
                _defaultBottomPlatePadInfo.CopyCommonTypeInfoBaseFields(DefaultBottomPlateInfo);
                _defaultBottomPlatePadInfo.Bottom_Plate_N = 0;
                _defaultBottomPlatePadInfo.CountOfUncutPlatesThroughOpening=0;
            }

            return _defaultBottomPlatePadInfo;
        }
        set => _defaultBottomPlatePadInfo = value;
    }
    public DefaultTopCover DefaultTopCoverInfo
    {
        get
        {
            
            if (_defaultTopCoverInfo == null)
            {
                _defaultTopCoverInfo = new DefaultTopCover();
                // Same seeding for the top cover from DefaultTopPlateInfo, with Top_Plate_N reset
                // to zero.
                _defaultTopCoverInfo.CopyCommonTypeInfoBaseFields(DefaultTopPlateInfo);
                _defaultTopCoverInfo.Top_Plate_N = 0;
            }

            return _defaultTopCoverInfo;
        }
        set => _defaultTopCoverInfo = value;
    }

    public BottomPlateSettings BottomPlateSettings
    {
        get
        {
            if (_bottomPlateSettings == null)
            {
                // Migrated from DefaultBottomPlateInfo on first read. The explicit cast throws
                // InvalidCastException if that property holds a BottomPlateFrameInfo that is not a
                // BottomPlateFrameInfoSingle; the getter's own default is one.
                _bottomPlateSettings = ObsoletePlateSettingsMigrator.Migrate((BottomPlateFrameInfoSingle)DefaultBottomPlateInfo);
            }
            return _bottomPlateSettings;
        }
        set => _bottomPlateSettings = value;
    }

    public BottomPlateSettings SlopedBottomPlateSettings
    {
        get
        {
            if (_slopedBottomPlateSettings == null)
            {
                // Seeded from BottomPlateSettings through CloneXML, so it starts with the
                // non-sloped values. Reading it on a fresh object builds BottomPlateSettings and
                // DefaultBottomPlateInfo first.
                _slopedBottomPlateSettings = ObjectCopier.CloneXML(BottomPlateSettings);
            }
            return _slopedBottomPlateSettings;
        }
        set => _slopedBottomPlateSettings = value;
    }
    public BottomPlateSettings BottomPadSettings
    {
        get
        {
            if (_bottomPadSettings == null )
            {
                // Reading this on a fresh object builds DefaultBottomPlateInfo, then
                // DefaultBottomPlatePadInfo from it, and then migrates the pad. The pad info goes
                // through an explicit cast to BottomPlateFrameInfoSingle.
                _bottomPadSettings = ObsoletePlateSettingsMigrator.Migrate((BottomPlateFrameInfoSingle)DefaultBottomPlatePadInfo);
            }
            return _bottomPadSettings;
        }
        set => _bottomPadSettings = value;
    }

    public BottomPlateSettings SlopedBottomPadSettings
    {
        get
        {
            
            if (_slopedBottomPadSettings == null)
            {
                // Starts from BottomPadSettings through CloneXML.
                _slopedBottomPadSettings = ObjectCopier.CloneXML(BottomPadSettings);
            }
            return _slopedBottomPadSettings;
        }
        set => _slopedBottomPadSettings = value;
    }

    public TopPlateSettings TopPlateSettings
    {
        get
        {
            if (_topPlateSettings == null )
            {
                // Migrated from DefaultTopPlateInfo; the same cast rule applies, with
                // TopPlateFrameInfoSingle.
                _topPlateSettings = ObsoletePlateSettingsMigrator.Migrate((TopPlateFrameInfoSingle)DefaultTopPlateInfo);
                
            }
            return _topPlateSettings;
        }
        set => _topPlateSettings = value;
    }
    public PlatePlateCutType PlatePlateCutType { get; set; } = 0;

    public TopPlateSettings SlopedTopPlateSettings
    {
        get
        {
            
            if (_slopedTopPlateSettings == null)
            {
                // Starts from TopPlateSettings through CloneXML.
                _slopedTopPlateSettings = ObjectCopier.CloneXML(TopPlateSettings);
            }
            return _slopedTopPlateSettings;
        }
        set => _slopedTopPlateSettings = value;
    }


    private TopPlateSettings _topCoverSettings;
    public TopPlateSettings TopCoverSettings
    {
        get
        {
            
            if (_topCoverSettings ==null)
            {
                // Migrated from DefaultTopCoverInfo, which is itself seeded from
                // DefaultTopPlateInfo on a fresh object.
                _topCoverSettings = ObsoletePlateSettingsMigrator.Migrate((TopPlateFrameInfoSingle)DefaultTopCoverInfo);
                
            }
            return _topCoverSettings;
        }
        set => _topCoverSettings = value;
    }

    private TopPlateSettings _slopedTopCoverSettings;
    public TopPlateSettings SlopedTopCoverSettings
    {
        get
        {
            if (_slopedTopCoverSettings == null)
            {
                // Starts from TopCoverSettings through CloneXML.
                _slopedTopCoverSettings = ObjectCopier.CloneXML(TopCoverSettings);
            }
            return _slopedTopCoverSettings;
        }
        set => _slopedTopCoverSettings = value;
    }
    public BottomPlateFrameInfo DefaultBottomPlateInfo
    {
        get
        {
            if (_defaultBottomPlateInfo == null)
                _defaultBottomPlateInfo = BottomPlateFrameInfoSingle.GetConfig();

            return _defaultBottomPlateInfo;
        }
        set => _defaultBottomPlateInfo = value;
    }

    public TopPlateFrameInfo DefaultTopPlateInfo
    {
        get
        {
            // TopPlateFrameInfoSingle.GetConfig supplies the default, which matches the cast in
            // TopPlateSettings.
            if (_defaultTopPlateInfo == null) _defaultTopPlateInfo = TopPlateFrameInfoSingle.GetConfig();

            return _defaultTopPlateInfo;
        }
        set => _defaultTopPlateInfo = value;
    }

    public DefaultWallFrameInfo DefaultWallFrame
    {
        get
        {
            if (_defaultWallFrame == null)
            {
                // DefaultWallFrameInfo.GetDefaultFramingConfig supplies the default on first read.
                _defaultWallFrame = DefaultWallFrameInfo.GetDefaultFramingConfig();
            }

            return _defaultWallFrame;
        }
        set => _defaultWallFrame = value;
    }

    [XmlIgnore]
    public ConfigurationRanges WindowOpeningRanges { get => windowOpeningRanges; set => windowOpeningRanges = value; }

    [XmlIgnore]
    public ConfigurationRanges DoorOpeningRanges { get => doorOpeningRanges; set => doorOpeningRanges = value; }

    [XmlIgnore]

    public ConfigurationRanges SystemOpeningRanges { get => systemOpeningRanges; set => systemOpeningRanges = value; }

    /// <summary>
    /// There is no default here; the value stays null until assigned or loaded.
    /// </summary>
    public ConfigurationNameAndGuid CommonOpeningConfiguration { get; set; }
    /// <summary>
    /// Width range tables, one per opening kind and per join kind, each split into NonBearingWalls
    /// and BearingWalls. They are created eagerly, so a new object already has instances rather
    /// than null.
    /// </summary>
    private OpeningConfigurationRanges _windowOpeningsRanges = new OpeningConfigurationRanges();

    public OpeningConfigurationRanges WindowOpeningsRanges
    {
        get => _windowOpeningsRanges;
        set => _windowOpeningsRanges = value;
    }
    private OpeningConfigurationRanges _doorOpeningsRanges = new OpeningConfigurationRanges();
    public OpeningConfigurationRanges DoorOpeningsRanges { get => _doorOpeningsRanges; set => _doorOpeningsRanges = value; }
    private OpeningConfigurationRanges _systemOpeningsRanges = new OpeningConfigurationRanges();
    public OpeningConfigurationRanges SystemOpeningsRanges { get => _systemOpeningsRanges; set => _systemOpeningsRanges = value; }

    private OpeningConfigurationRanges _windowWindowJoinRanges = new OpeningConfigurationRanges();
    public OpeningConfigurationRanges WindowWindowJoinRanges { get => _windowWindowJoinRanges; set => _windowWindowJoinRanges = value; }

    private OpeningConfigurationRanges _doorWindowJoinRanges = new OpeningConfigurationRanges();
    public OpeningConfigurationRanges DoorWindowJoinRanges { get => _doorWindowJoinRanges; set => _doorWindowJoinRanges = value; }

    /// <summary>
    /// Only a FrameInfoOpeningConfig is validated, first for wood and then for steel, against the
    /// global beam cache with an empty filter string; any exception from validation is ignored.
    /// Every result, validated or not, goes through ObjectCopier.CloneXML before it is returned.
    /// </summary>
    public DefaultOpeningFrameInfoBase
        BeforeReturn(DefaultOpeningFrameInfoBase result, FramingHost frameHost)
    {
        try
        {
            if (result is FrameInfoOpeningConfig)
            {
                var res = result as FrameInfoOpeningConfig;
                res.IsAllOpeningTypesValid(StructuralMaterialType.Wood,
                    GLOBAL_SETTINGS.GlobalBeamsCache, "");
                res.IsAllOpeningTypesValid(StructuralMaterialType.Steel,
                    GLOBAL_SETTINGS.GlobalBeamsCache, "");
            }
        }
        catch
        {
        }

        return ObjectCopier.CloneXML(result);
    }

    public DefaultOpeningFrameInfoBase GetDefaultOpeningFramingSettings(TotalFrame frame,
        FrameConfigurationData confData,
        FramingHost frameHost,
        long openingCategoryId, double width, string preferredConfigName = null)
    {
        // Windows and doors each use their own range table, and any other category id uses the
        // system opening table. Non-bearing ranges are the default; a bearing wall switches to the
        // bearing table. confData.OpeningType is written before GetFromTo, which passes confData
        // to FrameInfoOpeningConfig.GetPath.
        ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> ranges;
        if (openingCategoryId == (long)BuiltInCategory.OST_Windows)
        {
            ranges = WindowOpeningsRanges.NonBearingWalls.Ranges;
            confData.OpeningType = WallOpeningType.Window;
            if (confData.BearingTypeOf == BearingType.Bearing)
            {
                ranges = WindowOpeningsRanges.BearingWalls.Ranges;
            }
        }
        else if (openingCategoryId == (long)BuiltInCategory.OST_Doors)
        {
            ranges = DoorOpeningsRanges.NonBearingWalls.Ranges;
            confData.OpeningType = WallOpeningType.Door;
            if (confData.BearingTypeOf == BearingType.Bearing) ranges = DoorOpeningsRanges.BearingWalls.Ranges;
        }
        else
        {
            ranges = SystemOpeningsRanges.NonBearingWalls.Ranges;
            confData.OpeningType = WallOpeningType.SystemOpening;
            if (confData.BearingTypeOf == BearingType.Bearing) ranges = SystemOpeningsRanges.BearingWalls.Ranges;
        }

        var result =
            GetFromTo(frame, confData, width, ranges, preferredConfigName);

        return
            BeforeReturn(result, frameHost);
    }

    /// <summary>
    /// A matching preferred name wins outright. Otherwise the width picks a range entry, and that
    /// entry's GUID picks the repository item, whose preassembly flags are then taken from the
    /// entry. Any exception, or a GUID the repository lacks, ends in GetDefaultOpeningFraming
    /// without directory creation; only the case with no usable range entry turns it on.
    /// </summary>
    private DefaultOpeningFrameInfoBase GetFromTo(TotalFrame frame, FrameConfigurationData confData,
        double width,
        ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> ranges, string preferredConfigName = null)
    {
        bool createDirIfDoesNotExists = false;
        try
        {
            var repo =
                FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>.GeRepository(
                    FrameInfoOpeningConfig.GetPath(confData, createDirIfDoesNotExists), frame);

            // A matching named configuration is returned as stored, without preassembly flags from
            // any range entry; a name with no match falls through to the width lookup.
            if (!string.IsNullOrEmpty(preferredConfigName))
            {
                var preferred = repo.Configurations.FirstOrDefault(x =>
                    x.Item.ConfigurationName == preferredConfigName);
                if (preferred != null) return preferred.Item;
            }

            // Ranges include From and exclude To, and entries with a null GUID or the GUID "-1"
            // are skipped. Example with entries 0 to 1000 (GUID A) and 1000 to 2000 (GUID B):
            // width 1000 selects B, since 1000 < 1000 fails for A.
            var conf = ranges.FirstOrDefault(x =>
                width >= x.From && width < x.To && x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1");
            // Beyond every range, the last valid entry whose From is below the width is used; with
            // the entries above, width 2500 gets B. The test is strict, so a width equal to From
            // does not match here.
            if (conf == null)
                conf = ranges.LastOrDefault(x =>
                    width > x.From && x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1");
            // Below every range, for example width 0 with entries starting at 500, the first valid
            // entry in the list is used. With no valid entry at all, the stored default is loaded
            // with directory creation on.
            if (conf == null)
                conf = ranges.FirstOrDefault(x =>
                    x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1");

            if (conf == null) return GetDefaultOpeningFraming(frame, confData, true);

            try
            {
                var res = repo.Configurations.FirstOrDefault(x =>
                    x.Item.GUID == conf.ConfigurationGUID.GUID)?.Item;
                if (res != null)
                {
                    // The flags come from the range entry, not the stored configuration, and are
                    // written onto the object held in repo.Configurations.
                    res.IsPreassembled = conf.IsPreassembled;
                    res.IsOpeningElementPreassembled=conf.IsOpeningElementPreassembled;
                    return res;
                }
            }
            catch
            {
            }
        }
        catch
        {
        }

        return GetDefaultOpeningFraming(frame, confData, createDirIfDoesNotExists);
    }

    private DefaultOpeningFrameInfoBase GetDefaultOpeningFraming(TotalFrame frame, FrameConfigurationData confData, bool createDirecotryIfNotExists=true)
    {
        // Uses the prefix "I_" when CONF_PREFIX is "Imperial" and "M_" otherwise when asking
        // GlobalOpeningSettings for the default location.
        var confGuid = "M_";

        if (GLOBAL_PARAMETERS.CONF_PREFIX == "Imperial") confGuid = "I_";

        var defaultOpeningLocation = GlobalOpeningSettings.GetDefaultOpeningConfiguration(confData, confGuid);
        var conf = FrameInfoOpeningConfig.Get(confData, defaultOpeningLocation, createDirecotryIfNotExists);
        if (conf != null)
        {
            // A loaded configuration has its top and bottom cripples migrated to custom joins
            // using the frame's stud block, or null when there is no frame. If nothing loads, the
            // result falls back to the DefaultOpeningFrame clone.
            MigrateTopBottomCripplesToCustomJoins.Migrate(conf, frame != null ? ElementBlockUtils.GetStudBlock(frame) : null);
            return conf;
        }


        return GetDefaultOpeningFraming();
    }

    /// <summary>
    /// This is the last resort of every lookup path. DefaultOpeningFrame is built on first read
    /// from DefaultOpeningFrameInfo.GetConfig.
    /// </summary>
    private DefaultOpeningFrameInfo GetDefaultOpeningFraming()
    {
        return ObjectCopier.CloneXML(DefaultOpeningFrame);
    }

    /// <summary>
    /// The opening's "Framing Configuration" parameter, read from the instance or its type, becomes
    /// the preferred configuration name; an empty string skips the name match in GetFromTo. A null
    /// opening or category returns the DefaultOpeningFrame clone, which skips BeforeReturn.
    /// </summary>
    public DefaultOpeningFrameInfoBase GetDefaultOpeningFramingSettings(TotalFrame frame,
        FrameConfigurationData confData, FramingHost frameHost, Element opening, double width)
    {
        if (opening?.Category != null)
        {
            
            var confName = opening
                .GetParameter_InstanceOrType("Framing Configuration")
                .GetParameterValueAsStringNotNullable();
            return GetDefaultOpeningFramingSettings(frame, confData, frameHost, opening.Category.Id.IntOrLong(),
                width, confName);
        }

        return GetDefaultOpeningFraming();
    }

    /// <summary>
    /// An opening without an outline is resolved in doc, and its category decides the range table.
    /// An opening with an outline, or one that doc does not resolve, is looked up under the fixed
    /// category id -2000151. No preferred name is passed. A missing OpeningInfo or any exception
    /// returns the DefaultOpeningFrame clone.
    /// </summary>
    public DefaultOpeningFrameInfoBase GetDefaultOpeningFramingSettings(TotalFrame frame,
        FrameConfigurationData confData,
        FramingHost frameHost, FrameOpening fOpening, Document doc, double width)
    {
        if (fOpening?.OpeningInfo != null)
            try
            {
                if (fOpening.OpeningOutline == null)

                {
                    var opening = fOpening.OpeningInfo.GetOpening(doc);
                    if (opening != null)
                        return GetDefaultOpeningFramingSettings(frame, confData, frameHost, opening.Category.Id.IntOrLong(), width);

                }
                return GetDefaultOpeningFramingSettings(frame, confData, frameHost, -2000151, width);
            }
            catch
            {
            }

        return GetDefaultOpeningFraming();
    }

    /// <summary>
    /// Validates for wood and steel with the cache's LastSeenTypesFilter and returns the same
    /// instance. When GetFromToJoined gives null, the first call throws; that exception is
    /// swallowed and null comes back.
    /// </summary>
    public JoinedOpeningConfig BeforeReturn(JoinedOpeningConfig result)
    {
        try
        {
            result.IsAllOpeningTypesValid(StructuralMaterialType.Wood,
                GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
            result.IsAllOpeningTypesValid(StructuralMaterialType.Steel,
                GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Doors use the door-to-window join tables, and every other category id is treated as a window
    /// and uses the window-to-window tables. The opening type and join type are written into
    /// confData before GetFromToJoined, which picks its repository from confData.
    /// </summary>
    public JoinedOpeningConfig GetDefaultJoindedOpeningSettings(FrameConfigurationData confData,
        long openingCategoryId, double width)
    {
        if (openingCategoryId == (long)BuiltInCategory.OST_Doors)
        {
            confData.OpeningType = WallOpeningType.Door;
            confData.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;
            if (confData.BearingTypeOf == BearingType.Bearing)
                return
                    BeforeReturn(
                        GetFromToJoined(confData, width, DoorWindowJoinRanges.BearingWalls.Ranges));

            return
                BeforeReturn(
                    GetFromToJoined(confData, width, DoorWindowJoinRanges.NonBearingWalls.Ranges));
        }

        confData.OpeningType = WallOpeningType.Window;
        confData.OpeningToOpeningJoinType = OpeningOpeningJoinType.WindowToWindow;
        if (confData.BearingTypeOf == BearingType.Bearing)
            return
                BeforeReturn(
                    GetFromToJoined(confData, width, WindowWindowJoinRanges.BearingWalls.Ranges));

        return
            BeforeReturn(
                GetFromToJoined(confData, width, WindowWindowJoinRanges.NonBearingWalls.Ranges));
    }

    /// <summary>
    /// Uses the same three-step width match as GetFromTo. The last step calls First, which throws
    /// when no entry has a usable GUID. That exception, like a GUID missing from the repository,
    /// ends in null rather than a stored default.
    /// </summary>
    private JoinedOpeningConfig GetFromToJoined(FrameConfigurationData confData, double width,
        ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> ranges)
    {
        {
            try
            {
                var conf = ranges.ToList().Find(x =>
                    width >= x.From && width < x.To && x.ConfigurationGUID != null &&
                    x.ConfigurationGUID.GUID != "-1");
                if (conf == null)
                {
                    conf = ranges.ToList().FindLast(x =>
                        width > x.From && x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1");
                    if (conf == null)
                        conf = ranges.First(x =>
                            x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1");
                }
                    

                // The repository depends on confData, the STR_TYPE of DefaultCommonFramingSettings
                // and the global beam cache.
                var openinRepository =
                    JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(confData,
                        DefaultCommonFramingSettings.STR_TYPE, GLOBAL_SETTINGS.GlobalBeamsCache);
                JoinedOpeningConfig res1 = null;
                try
                {
                    // First throws when the GUID is absent; the inner catch leaves res1 null, so
                    // the method returns null.
                    res1 = openinRepository.Configurations.First(x =>
                                x.Item.GUID == conf.ConfigurationGUID.GUID)
                            .Item;
                }
                catch
                {
                }

                if (res1 != null)
                {
                    if (conf != null)
                    {
                        // As in GetFromTo, the preassembly flags come from the matched range
                        // entry.
                        res1.IsPreassembled = conf.IsPreassembled;
                        res1.IsOpeningElementsPreassembled=conf.IsOpeningElementPreassembled;
                    }

                    return res1;
                }
            }
            catch
            {
            }

            return null;
        }
    }

    public JoinedOpeningConfig GetDefaultJoindedOpeningSettings(FrameConfigurationData confData,
        FrameOpening fOpening, Document doc, double width)
    {
        // A missing OpeningInfo returns null. An opening that doc cannot resolve makes the
        // category read throw, which is caught and also yields null. An opening with an outline
        // uses the fixed id -2000151.
        if (fOpening != null && fOpening.OpeningInfo != null)
            try
            {

                if (fOpening.OpeningOutline == null)

                {
                    var opening = fOpening.OpeningInfo.GetOpening(doc);
                    return GetDefaultJoindedOpeningSettings(confData, opening.Category.Id.IntOrLong(), width);

                }
                return GetDefaultJoindedOpeningSettings(confData, -2000151, width);
            }
            catch
            {
            }

        return null;
    }

    private DefaultOpeningFrameInfo _defaultOpeningFrame;

    /// <summary>
    /// Not serialized. It is rebuilt from DefaultOpeningFrameInfo.GetConfig on first read, and
    /// lookups return a CloneXML of it rather than the property itself.
    /// </summary>
    [XmlIgnore]
    public DefaultOpeningFrameInfo DefaultOpeningFrame
    {
        get
        {
            if (_defaultOpeningFrame == null)
            {
                _defaultOpeningFrame = DefaultOpeningFrameInfo.GetConfig();
            }

            return _defaultOpeningFrame;
        }
        set => _defaultOpeningFrame = value;
    }

    protected List<NoggingInfo> GetStandardNoggingsInfos()
    {
        // Projects each standard nogging entry to its Settings in list order. Entries whose
        // Settings is null stay in the list as null.
        return NoggingsConfiguration.Noggings.Select(x => x.Settings).ToList();
    }

    public IEnumerable<CustomConnectionBase> GetStandardNoggingsBlocks()
    {
        // Unlike the Settings helpers, this skips entries without a block and returns a lazy
        // sequence, so it reflects the Noggings collection at the time it is enumerated.
        return NoggingsConfiguration.Noggings.Select(x => x.Block?.Block).Where(x => x != null);
    }

    protected List<NoggingInfo> GetVerticalNoggingsInfos()
    {
        // Same projection over VerticalNoggingsConfiguration, which is created on first access if
        // missing.
        return VerticalNoggingsConfiguration.Noggings.Select(x => x.Settings).ToList();
    }



    protected List<NoggingInfo> GetVerticalFreeNoggingsInfos()
    {
        // Same projection over VerticalFreeNoggingsConfiguration.
        return VerticalFreeNoggingsConfiguration.Noggings.Select(x => x.Settings).ToList();
    }



    protected List<NoggingInfo> GetCutOpeningNoggingsInfos()
    {
        // Same projection over CutOpeningsConfiguration.
        return CutOpeningsConfiguration.Noggings.Select(x => x.Settings).ToList();
    }
}
