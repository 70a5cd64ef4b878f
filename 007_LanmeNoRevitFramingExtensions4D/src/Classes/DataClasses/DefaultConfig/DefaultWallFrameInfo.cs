/*
 * Holds the default wall-framing settings: one rotatable connection configuration per kind of wall
 * end or join, plus flags for rotation, beam coping and ridge studs, all read and written through
 * XmlSerializer. Most F-end variants start as their own instance built from FConnectionConfig on
 * first read. The V internal and free configs are built from VConnectionConfig, and the L internal
 * one from LConnectionConfig. The grouped T, L and V configuration objects are seeded on first
 * read from those single configs as their default entries. The join-type accessors map a
 * WallJoinType to a FrameEndType or to a connection config, and the end-type readers can write a
 * replacement join type back into the config they read.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Most properties are lazy: a getter fills its backing field on first read and caches it, so
    /// the first reader, including XmlSerializer or a UI binding, fixes which object later readers
    /// see.
    /// </summary>
    public class DefaultWallFrameInfo : CommonFrameInfo
    {
        /// <summary>
        /// Backing field for FStartConnectionConfig; stays null until the first read, which builds
        /// it from FConnectionConfig.
        /// </summary>
        private RotatableConnectionBase _fStartConnectionConfig;

        private bool _rotate180F;
        private bool _rotate180T;
        private bool _rotate180V;
        /// <summary>
        /// Remembers the last value given to FreeJoinType, so that the getter can restore it into a
        /// later FConnectionConfig whose join type is still _0Y0X0Z.
        /// </summary>
        private FrameEndType _FreeJoinType;
        private FrameEndType _VEndType;
        /// <summary>
        /// Created eagerly, so LConnectionConfig is not null unless a caller or the serializer
        /// assigns null.
        /// </summary>
        private RotatableConnectionBase _lConnectionConfig = new RotatableConnectionBase();
        private RotatableConnectionBase _lConnectionConfigInternal;
        private RotatableConnectionBase _vConnectionConfig = new RotatableConnectionBase();
        private RotatableConnectionBase _vConnectionConfigInternal;
        private RotatableConnectionBase _fLInnerConnectionConfig;
        private RotatableConnectionBase _fLOuterConnectionConfig;
        /// <summary>
        /// Seed for TConnectionConfiguration's default entry; ShouldSerializeTConnectionConfig
        /// keeps it out of written XML, so after a save and reload only the grouped configuration
        /// carries T settings.
        /// </summary>
        public RotatableConnectionBase TConnectionConfig { get; set; } = new RotatableConnectionBase();

        public bool InsertRidgeStuds { get; set; } = true;

        /// <summary>
        /// Source object from which the lazy F-end variants are built on their first read;
        /// replacing it later does not replace variants that were already built.
        /// </summary>
        public RotatableConnectionBase FConnectionConfig { get; set; } = new RotatableConnectionBase();
        private RotatableConnectionBase _fTConnectionConfig;
        private RotatableConnectionBase _fWindowStartConnectionConfig;
        private RotatableConnectionBase _fWindowEndConnectionConfig;
        private TConnectionConfiguration _tConnectionConfiguration;
        private LConnectionConfigurations _lConnectionConfigurations;
        private VConnectionConfigurations _vConnectionConfigurations;
        private RotatableConnectionBase _vConnectionConfigFreeInner;
        private RotatableConnectionBase _vConnectionConfigFreeOutter;
        private RotatableConnectionBase _fSplittedStartConnectionConfig;
        private RotatableConnectionBase _fSplittedEndConnectionConfig;

        /// <summary>
        /// Never remove, for xml serialization compatable
        /// </summary>
        public DefaultWallFrameInfo() { }

        /// <summary>
        /// XmlSerializer calls a public ShouldSerialize{Property} method before writing that
        /// property; returning false means FLInnerConnectionConfig is never written, while reading
        /// XML is unaffected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFLInnerConnectionConfig()
        {
            return false;
        }

        /// <summary>
        /// Also placed into LConnectionConfigurations.FLInner when that object is first built, so
        /// the same instance is reachable from both places.
        /// </summary>
        public RotatableConnectionBase FLInnerConnectionConfig
        {
            get
            {
                if (_fLInnerConnectionConfig == null)
                {
                    _fLInnerConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }
                return _fLInnerConnectionConfig;
            }
            set
            {
                _fLInnerConnectionConfig = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFLOuterConnectionConfig()
        {
            return false;
        }

        public RotatableConnectionBase FLOuterConnectionConfig
        {
            get
            {
                if (_fLOuterConnectionConfig == null)
                {
                    _fLOuterConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }
                return _fLOuterConnectionConfig;
            }
            set
            {
                _fLOuterConnectionConfig = value;
            }
        }



        /// <summary>
        /// Unlike the FL pair, there is no ShouldSerialize method here, so this config is written
        /// to XML with the rest of the F variants.
        /// </summary>
        public RotatableConnectionBase FTConnectionConfig
        {
            get
            {
                if (_fTConnectionConfig == null)
                {
                    _fTConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fTConnectionConfig;
            }
            set
            {
                _fTConnectionConfig = value;
            }
        }

        /// <summary>
        /// Marked XmlIgnore, so after each load it is null again and is rebuilt from the loaded
        /// FConnectionConfig on first read.
        /// </summary>
        [XmlIgnore]
        public RotatableConnectionBase FWindowStartConnectionConfig
        {
            get
            {
                if (_fWindowStartConnectionConfig == null)
                {
                    _fWindowStartConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fWindowStartConnectionConfig;
            }
            set
            {
                _fWindowStartConnectionConfig = value;
            }
        }
        [XmlIgnore]
        public RotatableConnectionBase FWindowEndConnectionConfig
        {
            get
            {
                if (_fWindowEndConnectionConfig == null)
                {
                    _fWindowEndConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fWindowEndConnectionConfig;
            }
            set
            {
                _fWindowEndConnectionConfig = value;
            }
        }

        /// <summary>
        /// Lazy like the other F variants; built from FConnectionConfig as it stands at first read.
        /// </summary>
        public RotatableConnectionBase FSplittedStartConnectionConfig
        {
            get
            {
                if (_fSplittedStartConnectionConfig == null)
                {
                    _fSplittedStartConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fSplittedStartConnectionConfig;
            }
            set
            {
                _fSplittedStartConnectionConfig = value;
            }
        }

        public RotatableConnectionBase FSplittedEndConnectionConfig
        {
            get
            {
                if (_fSplittedEndConnectionConfig == null)
                {
                    _fSplittedEndConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fSplittedEndConnectionConfig;
            }
            set
            {
                _fSplittedEndConnectionConfig = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTConnectionConfig()
        {
            return false;
        }

        /// <summary>
        /// On first read, builds a configuration with one default entry that refers to the current
        /// TConnectionConfig object; if XML or a caller has already set this property,
        /// TConnectionConfig is not used.
        /// </summary>
        public TConnectionConfiguration TConnectionConfiguration
        {
            get
            {
                {
                    if (_tConnectionConfiguration == null)
                    {
                        _tConnectionConfiguration = new TConnectionConfiguration
                        {
                            ConfigsByWallType = new System.Collections.Generic.List<TConnectionConfigAndSelectedWallTypes>
                            {
                                new TConnectionConfigAndSelectedWallTypes
                                {
                                    // Holds a reference to TConnectionConfig as it is at this
                                    // moment; assigning a new TConnectionConfig later does not
                                    // update this entry.
                                    TConfiguration = TConnectionConfig,
                                    IsDefault = true,
                                }
                            }
                        };
                    }
                    return _tConnectionConfiguration;
                }
            }
            set
            {
                _tConnectionConfiguration = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLConnectionConfig()
        {
            return false;
        }
        /// <summary>
        /// Used as the LOuter default entry of LConnectionConfigurations and as the source for
        /// LConnectionConfigInternal; never written to XML.
        /// </summary>
        public RotatableConnectionBase LConnectionConfig
        {
            get
            {
                {
                    return _lConnectionConfig;
                }
            }
            set
            {
                _lConnectionConfig = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLConnectionConfigInternal()
        {
            return false;
        }
        /// <summary>
        /// Built from LConnectionConfig on first read and used as the LInner default entry; its
        /// ShouldSerialize method keeps it out of written XML too.
        /// </summary>
        public RotatableConnectionBase LConnectionConfigInternal
        {
            get

            {
                if (_lConnectionConfigInternal == null)
                {
                    _lConnectionConfigInternal = new RotatableConnectionBase(LConnectionConfig);
                }

                return _lConnectionConfigInternal;
            }
            set
            {
                _lConnectionConfigInternal = value;
            }
        }

        /// <summary>
        /// First read builds LInner and LOuter lists with one default entry each, plus the FL inner
        /// and outer configs; reading it forces LConnectionConfigInternal and both FL properties to
        /// be created if they do not exist yet.
        /// </summary>
        public LConnectionConfigurations LConnectionConfigurations
        {
            get
            {
                if (_lConnectionConfigurations == null)
                {
                    // Property reads inside this initializer run their lazy getters, so the order
                    // of first access decides which objects end up shared.
                    _lConnectionConfigurations = new LConnectionConfigurations
                    {
                        LInner = new LConnectionConfiguration
                        {
                            ConfigsByWallType = new System.Collections.Generic.List<ConnectionConfigAndSelectedWallTypes>
                            {
                                new ConnectionConfigAndSelectedWallTypes
                                {
                                    Configuration = LConnectionConfigInternal,
                                    IsDefault = true,
                                }
                            }
                        },
                        LOuter = new LConnectionConfiguration
                        {
                            ConfigsByWallType = new System.Collections.Generic.List<ConnectionConfigAndSelectedWallTypes>
                            {
                                new ConnectionConfigAndSelectedWallTypes
                                {
                                    Configuration = LConnectionConfig,
                                    IsDefault = true,
                                }
                            }
                        },

                        FLInner = FLInnerConnectionConfig,
                        FLOuter = FLOuterConnectionConfig
                    };
                }
                {
                    return _lConnectionConfigurations;
                }

            }
            set
            {
                _lConnectionConfigurations = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVConnectionConfig()
        {
            return false;
        }
        /// <summary>
        /// Source for VConnectionConfigInternal and both free V configs; never written to XML.
        /// </summary>
        public RotatableConnectionBase VConnectionConfig
        {
            get
            {
                {
                    return _vConnectionConfig;
                }
            }
            set
            {
                _vConnectionConfig = value;
            }
        }

        /// <summary>
        /// Same lazy pattern as LConnectionConfigurations: the V set reuses the LInner/LOuter slot
        /// names, filled with VConnectionConfigInternal and VConnectionConfig, and reading it
        /// creates both free V configs.
        /// </summary>
        public VConnectionConfigurations VConnectionConfigurations
        {
            get
            {
                {
                    if (_vConnectionConfigurations == null)
                    {
                        _vConnectionConfigurations = new VConnectionConfigurations
                        {
                            LInner = new VConnectionConfiguration
                            {
                                ConfigsByWallType = new System.Collections.Generic.List<ConnectionConfigAndSelectedWallTypes>
                                {
                                    new ConnectionConfigAndSelectedWallTypes
                                    {
                                        Configuration = VConnectionConfigInternal,
                                        IsDefault = true,
                                    }
                                }
                            },
                            LOuter = new VConnectionConfiguration
                            {
                                ConfigsByWallType = new System.Collections.Generic.List<ConnectionConfigAndSelectedWallTypes>
                                {
                                    new ConnectionConfigAndSelectedWallTypes
                                    {
                                        Configuration = VConnectionConfig,
                                        IsDefault = true,
                                    }
                                }
                            },
                            VConnectionConfigFreeInner = VConnectionConfigFreeInner,
                            VConnectionConfigFreeOuter = VConnectionConfigFreeOutter
                        };
                    }
                    return _vConnectionConfigurations;
                }
            }
            set
            {
                _vConnectionConfigurations = value;
            }
        }


        /// <summary>
        /// Always reports _CustomJoin and ignores assignments, so SetFrameEndType for V ends has no
        /// effect here.
        /// </summary>
        public FrameEndType VEndType
        {
            get
            {
                {
                    return FrameEndType._CustomJoin;
                }
            }
            set
            {
            }
        }

        /// <summary>
        /// Defaults to true for new instances and for XML that lacks the value.
        /// </summary>
        private bool _copeBeams = true;
        public bool CopeBeams
        {
            get { return _copeBeams; }
            set { _copeBeams = value; }
        }

        /// <summary>
        /// The getter can write to FConnectionConfig: reading it is not free of side effects.
        /// </summary>
        [Obsolete("Used for for Totaly F end for backward compatability. New F Types uses  xxConnectionConfig.ConnectionJoinType")]
        public FrameEndType FreeJoinType
        {
            get
            {
                // Example: after FConnectionConfig is replaced by an object whose join type is
                // _0Y0X0Z, and FreeJoinType was earlier set to some value X, this read copies X
                // into the new object and returns X.
                if (FConnectionConfig.ConnectionJoinType == FrameEndType._0Y0X0Z)
                {
                    FConnectionConfig.ConnectionJoinType = _FreeJoinType;
                }
                {
                    return FConnectionConfig.ConnectionJoinType;
                }
            }
            set
            {
                // Stored before the write-through so the value survives a later replacement of
                // FConnectionConfig and can be restored by the getter.
                _FreeJoinType = value;
                FConnectionConfig.ConnectionJoinType = value;
            }
        }

        /// <summary>
        /// Fixed to _CustomJoin; the setter discards its value.
        /// </summary>
        public TJoinType TJoinType
        {
            get
            {
                {
                    return TJoinType._CustomJoin;
                }
            }
            set
            {
            }
        }

        /// <summary>
        /// LJoinType and LJoinTypeInternal are read-only and always return _CustomJoin.
        /// </summary>
        public FrameEndType LJoinType
        {
            get
            {
                {
                    return FrameEndType._CustomJoin;
                }
            }
        }
        public FrameEndType LJoinTypeInternal
        {
            get
            {
                {
                    return FrameEndType._CustomJoin;
                }
            }
        }

        /// <summary>
        /// None of the Rotate180 flags is written to XML; each reload starts them at false.
        /// </summary>
        [XmlIgnore]
        public bool Rotate180L { get; set; }
        [XmlIgnore]
        public bool Rotate180F { get { return _rotate180F; } set { _rotate180F = value; } }
        [XmlIgnore]
        public bool Rotate180T { get { return _rotate180T; } set { _rotate180T = value; } }
        [XmlIgnore]
        public bool Rotate180V { get { return _rotate180V; } set { _rotate180V = value; } }

        /// <summary>
        /// Returned by GetFConnectionConfig for FTS and included in
        /// GetAllFrameEndJoinsConnectionConfigs when addStart is true.
        /// </summary>
        public RotatableConnectionBase FStartConnectionConfig
        {
            get
            {
                if (_fStartConnectionConfig == null)
                {
                    _fStartConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }
                return _fStartConnectionConfig;
            }
            set
            {
                _fStartConnectionConfig = value;
            }
        }

        /// <summary>
        /// Built from VConnectionConfig on first read; with no ShouldSerialize method it is written
        /// to XML, unlike VConnectionConfig itself.
        /// </summary>
        public RotatableConnectionBase VConnectionConfigInternal
        {
            get
            {
                if (_vConnectionConfigInternal == null)
                {
                    _vConnectionConfigInternal = new RotatableConnectionBase(VConnectionConfig);
                }

                return _vConnectionConfigInternal;
            }
            set
            {
                _vConnectionConfigInternal = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVConnectionConfigFreeInner()
        {
            return false;
        }
        /// <summary>
        /// Built from VConnectionConfig on first read and passed into VConnectionConfigurations
        /// when that object is first built.
        /// </summary>
        public RotatableConnectionBase VConnectionConfigFreeInner
        {
            get
            {
                if (_vConnectionConfigFreeInner == null)
                {
                    _vConnectionConfigFreeInner = new RotatableConnectionBase(VConnectionConfig);
                }

                return _vConnectionConfigFreeInner;
            }
            set
            {
                _vConnectionConfigFreeInner = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVConnectionConfigFreeOutter()
        {
            return false;
        }

        public RotatableConnectionBase VConnectionConfigFreeOutter
        {
            get
            {
                if (_vConnectionConfigFreeOutter == null)
                {
                    _vConnectionConfigFreeOutter = new RotatableConnectionBase(VConnectionConfig);
                }

                return _vConnectionConfigFreeOutter;
            }
            set
            {
                _vConnectionConfigFreeOutter = value;
            }
        }

        /// <summary>
        /// Every default comes from the field and property initializers; the lazy configs are still
        /// null until read.
        /// </summary>
        public static DefaultWallFrameInfo GetDefaultFramingConfig()
        {
          return new DefaultWallFrameInfo();
        }
        /// <summary>
        /// Maps a wall join kind to an end type. The L, LI and V kinds give the fixed _CustomJoin,
        /// while F goes through FreeJoinType and can update FConnectionConfig.
        /// </summary>
        public FrameEndType GetFrameEndType(WallJoinType wallJoinType)
        {
            switch (wallJoinType)
            {
                case WallJoinType.L:
                    return LJoinType;
                case WallJoinType.LI:
                    return LJoinTypeInternal;
                case WallJoinType.F:
                    return FreeJoinType;
                case WallJoinType.V:
                    return VEndType;
                default:
                    // V-like kinds share the fixed VEndType. F-like kinds read the matching config
                    // through GetFConnectionConfig, which can replace a _0Y0X0Z join type in that
                    // config.
                    if (WallJoinTypeUtils.IsVJoin(wallJoinType))
                    {
                        return VEndType;
                    }
                    else if (WallJoinTypeUtils.IsFJoin(wallJoinType))
                    {
                        return GetFrameEndType(GetFConnectionConfig(wallJoinType));
                    }

                    // Any kind that is neither V-like nor F-like falls back to the F end type.
                    return FreeJoinType;
            }
        }

        /// <summary>
        /// F is routed through FreeJoinType so _FreeJoinType is updated too. The V case ends in the
        /// no-op VEndType setter.
        /// </summary>
        public void SetFrameEndType(WallJoinType wallJoinType, FrameEndType endType)
        {
            switch (wallJoinType)
            {
                case WallJoinType.F:
                    FreeJoinType = endType;
                    break;

                case WallJoinType.V:
                    VEndType = endType;
                    break;
            }

            // Also writes the value into the F-variant config chosen by GetFConnectionConfig;
            // kinds it maps to null are skipped by the null check in the static setter.
            if (WallJoinTypeUtils.IsFJoin(wallJoinType))
            {
                SetFrameEndType(GetFConnectionConfig(wallJoinType), endType);
            }
        }

        /// <summary>
        /// Selects the connection config for an F-type end; reading a lazy property here creates it
        /// on first use. Unlisted kinds return null.
        /// </summary>
        public RotatableConnectionBase GetFConnectionConfig(WallJoinType freeJoinType)
        {
            switch (freeJoinType)
            {
                case WallJoinType.F:
                    return FConnectionConfig;

                case WallJoinType.FTS:
                    return FStartConnectionConfig; //do not use override

                case WallJoinType.FE:
                    return FSplittedEndConnectionConfig; //do not use override

                case WallJoinType.FS:
                    return FSplittedStartConnectionConfig; //do not use override

                // Both kinds are resolved by the grouped L configurations, which builds
                // LConnectionConfigurations first if it does not exist yet.
                case WallJoinType.FLI:
                case WallJoinType.FLE:
                    return LConnectionConfigurations.GetLConnectionConfig(freeJoinType, null);

                case WallJoinType.FTI:
                    return FTConnectionConfig; //do not use override

                case WallJoinType.FWS:
                    return FWindowStartConnectionConfig; //do not use override

                case WallJoinType.FWE:
                    return FWindowEndConnectionConfig;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Turns a _0Y0X0Z join type into _1Y0X when GLOBAL_STATE reports the wood tool and into
        /// _1Y0XMetal otherwise. The result is stored in the config, so later reads see the stored
        /// value.
        /// </summary>
        private static FrameEndType GetFrameEndType(RotatableConnectionBase connectionConfig)
        {
            if (connectionConfig.ConnectionJoinType == FrameEndType._0Y0X0Z)
            {
                if (GLOBAL_STATE.IsWoodTool())
                {
                    connectionConfig.ConnectionJoinType = FrameEndType._1Y0X;
                }
                else
                {
                    connectionConfig.ConnectionJoinType = FrameEndType._1Y0XMetal;
                }
            }
            {
                return connectionConfig.ConnectionJoinType;
            }
        }

        /// <summary>
        /// Null configs are ignored, so callers can pass GetFConnectionConfig results without
        /// checking.
        /// </summary>
        private static void SetFrameEndType(RotatableConnectionBase connectionConfig, FrameEndType endType)
        {
            if (connectionConfig != null)
            {
                connectionConfig.ConnectionJoinType = endType;
            }
        }
        /// <summary>
        /// Returns half of the end framing symbol's left-to-right dimension. Example: a dimension
        /// of 0.4 gives 0.2; when no symbol dimension is found the result is 0.
        /// </summary>
        public double GetSideFamilySymbolOffset(WallJoinType wallJoinType, Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame totalFrame)
        {
            GetWallEndFramingSymbol(wallJoinType, doc, frameHostProfile, totalFrame, out var dim);

            return dim / 2D;
        }

        private void GetWallEndFramingSymbol(WallJoinType wallJoinType, Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame frame, out double dimensionInLeftToRightAxis)
        {
            // Set before the try so the caller has a value even when no config is picked or the
            // lookup throws early.
            dimensionInLeftToRightAxis = 0d;

            try
            {
                // Picks the config that EndFrameSegment chooses for this join kind from these
                // defaults; the dimension is asked for only when that config's custom connection
                // has defined beams.
                var rotatableConnectionBase = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(this, wallJoinType, null);
                if (rotatableConnectionBase != null && rotatableConnectionBase.CustomConnection.HasDefinedBeams())
                {
                    EndFrameSegment.GetWallEndFramingSymbol(rotatableConnectionBase, doc, frame, out dimensionInLeftToRightAxis);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Convenience overload that includes the T, start and end groups.
        /// </summary>
        public System.Collections.Generic.List<RotatableConnectionBase> GetAllFrameEndJoinsConnectionConfigs()
        {
            return GetAllFrameEndJoinsConnectionConfigs(true, true, true);
        }

        /// <summary>
        /// Collects connection configs for bulk processing. Every lazy property read here is
        /// created if missing, so one call builds all of them.
        /// </summary>
        public System.Collections.Generic.List<RotatableConnectionBase> GetAllFrameEndJoinsConnectionConfigs(bool addT, bool addStart, bool addEnd)
        {
            // The FT and both window configs are always included. addT only controls the configs
            // from TConnectionConfiguration.
            var result = new System.Collections.Generic.List<RotatableConnectionBase> {FTConnectionConfig, FWindowEndConnectionConfig, FWindowStartConnectionConfig};

            result.AddRange(LConnectionConfigurations.GetAllConfigurations());

            if (addStart)
            {
                result.Add(FStartConnectionConfig);
                result.Add(FSplittedStartConnectionConfig);
            }

            if (addEnd)
            {
                result.Add(FConnectionConfig);
                result.Add(FSplittedEndConnectionConfig);
            }

            if (addT)
            {
                result.AddRange(TConnectionConfiguration.GetAllTConfigurationConfigs());
            }

            result.AddRange(VConnectionConfigurations.GetAllConfigurations());
            // Drops null entries coming from the grouped configurations or from properties set to
            // null, so callers can iterate without null checks.
            result.RemoveAll(x => x == null);
            return result;
        }
    }
}
