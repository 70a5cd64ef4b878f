/*
 * Builds and keeps, for one host type, a wrapper of the type's own settings plus one row view
 * model per compound-structure layer, and saves the whole object as XML on the type. A fresh
 * object fills its rows straight from the type's layers. A stored object is read back by
 * GetLinkInfo and merged with the current layers by UpdateLayers, which reuses each stored row
 * that LayerComparer matches to a live layer. Link validity is not stored; it is worked out on
 * each read from the row names, the global smart-walls switch and the known single-layer wall
 * list. PersistOn writes under the key "LinkInfo" in an extensible-storage dictionary that may
 * hold other keys.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.SerializationUtils;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;

using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.Revit.UnitUtilities;


using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

using System.ComponentModel;
using System.Windows;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using System.Windows.Media.Animation;
using LanmeNo.Revit.FramingExtensions4D;

namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    public class HostObjectAttrbutesAndLayerInfo : INotifyPropertyChanged
    {
        private HostObjAttributesInfoExtended _frameHostTypeInfo;
        private List<HostObjectLayerConfigVM> _layerInfo;

        /// <summary>
        /// Serialized with the rest of the object; it is replaced on every Update, which carries
        /// over only the curtain-wall centerline flag.
        /// </summary>
        public HostObjAttributesInfoExtended FrameHostTypeInfo
        {
            get => _frameHostTypeInfo;
            set => _frameHostTypeInfo = value;
        }

        /// <summary>
        /// The rows in layer order; UpdateLayers swaps in a new list rather than editing this one,
        /// so a reference held by a caller goes stale after an update.
        /// </summary>
        public List<HostObjectLayerConfigVM> LayerInfo
        {
            get => _layerInfo;
            set => _layerInfo = value;
        }

        /// <summary>
        /// Computed on every read and left out of the stored XML; OnPropertyChanged raises a change
        /// for it whenever AllowToDecomposeNotLinkedWalls changes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public LinkValidity IsAllLinkConfigurationsValid
        {
            get => IsAllLinkConfigurationsValidFroSmartWalls();
        }

        /// <summary>
        /// Exactly one of the two thickness columns is visible: curtain walls and types needing
        /// extra virtual layers show the double column and hide this one.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Visibility IsStringThicknessColumnVisible
        {
            get
            {
                if (FrameHostTypeInfo.FrameHostType.IsCurtainWall() || FrameHostTypeInfo.FrameHostType.IsAdditionalVirtualLayersNeeded())
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Visibility IsDoubleThicknessColumnVisible
        {
            get
            {
                if (FrameHostTypeInfo.FrameHostType.IsCurtainWall() || FrameHostTypeInfo.FrameHostType.IsAdditionalVirtualLayersNeeded())
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }


        /// <summary>
        /// With smart walls off the result is always Valid. Otherwise only editable rows are
        /// checked, in three stages: no row may still carry the NONE description, every name must
        /// match a known single-layer wall, and each row's thickness must equal that wall's. The
        /// last two stages run only when the wall list is not null. Example: two editable rows, one
        /// named after a listed wall of equal thickness and one named NONE, fail the first stage,
        /// giving NotValid, or AlowedNotWalid when AllowToDecomposeNotLinkedWalls is false.
        /// </summary>
        private LinkValidity IsAllLinkConfigurationsValidFroSmartWalls()
        {
            LinkValidity result = LinkValidity.Valid;


            if (GLOBAL_STATE.SMART_WALLS)
            {
                var r = LayerInfo.Where(x => x.IsReadOnly == false).All(x => x.ConfigurationName != EnumHellper.GetDescription(Config.ConfigurationType.NONE));

                if (r)
                {
                    if (WallTypeToDecomoseWallsConfig.AllSmartWallsSingleLayerWalls != null)
                    {
                        r = LayerInfo.Where(x => x.IsReadOnly == false).All(x =>
                        WallTypeToDecomoseWallsConfig.AllSmartWallsSingleLayerWalls.Any(y => y.Name == x.ConfigurationName));

                        if (r)
                        {
                            // Find cannot return null here, because the stage before proved every
                            // name has a match in the same list.
                            r = LayerInfo.Where(x => x.IsReadOnly == false).All(x => DoubleUtilities.IsDoublesEqual(x.ThickensApi,
                            WallTypeToDecomoseWallsConfig.AllSmartWallsSingleLayerWalls.Find(y => y.Name == x.ConfigurationName).ThicknessApi));
                        }

                    }
                }

                if (!r)
                {
                    result = LinkValidity.NotValid;
                }
                // This overrides the NotValid set just above, so a failed check gives
                // AlowedNotWalid whenever decomposing unlinked walls is turned off.
                if (!AllowToDecomposeNotLinkedWalls && !r)
                {
                    result = LinkValidity.AlowedNotWalid;
                }

                return result;
            }
            return result;
        }

        public bool AllowToDecomposeNotLinkedWalls
        {
            get => _allowToDecomposeNotLinkedWalls;
            set
            {
                _allowToDecomposeNotLinkedWalls = value;
                OnPropertyChanged("AllowToDecomposeNotLinkedWalls");
            }
        }
        /// <summary>
        /// Defaults to true, so a failed check reports NotValid unless the user turns this off.
        /// </summary>
        private bool _allowToDecomposeNotLinkedWalls = true;

        /// <summary>
        /// Leaves both the info and the row list null; the parameterized constructor, Update or a
        /// deserializer must fill them before the validity or lookup members are used.
        /// </summary>
        public HostObjectAttrbutesAndLayerInfo()
        {

        }

        /// <summary>
        /// A null type leaves the object empty, the same as the parameterless constructor.
        /// </summary>
        public HostObjectAttrbutesAndLayerInfo(HostObjAttributes frameHostType)
        {

            if (frameHostType != null)
            {
                _frameHostTypeInfo = new HostObjAttributesInfoExtended(frameHostType, false);
                FillLayerData(frameHostType);
            }
        }


        /// <summary>
        /// Discards any previous rows and builds every row new, so no stored configuration names
        /// survive; UpdateLayers is the merging path.
        /// </summary>
        public void FillLayerData(HostObjAttributes frameHostType)
        {
            _layerInfo = new List<HostObjectLayerConfigVM>();
            List<CompoundStructureLayerInfo> allLayersCurtain = frameHostType.GetAllLayers();

            if (allLayersCurtain != null)
            {
                foreach (CompoundStructureLayerInfo layer in allLayersCurtain)
                {
                    // Roof layers with no layer data or no material get no row; the try only
                    // guards the reading of that check.
                    if (frameHostType is RoofType)
                    {
                        try
                        {
                            if (layer != null)
                            {
                                if (layer.Layer == null || (layer.Layer.MaterialId == ElementId.InvalidElementId))
                                {
                                    continue;
                                }
                            }
                        }
                        catch { }
                    }

                    // Width is converted to document length units and then truncated for display;
                    // the unconverted value reaches the row through the layer info itself.
                    double thickness = layer.Layer.Width.Document_Length_DUT_FromApi(frameHostType.Document).RoundTruncate();
                    _layerInfo.Add(new HostObjectLayerConfigVM(frameHostType.Document, layer, thickness));
                }
            }
            SetAdditionalVirtualLayerVisibility(frameHostType, _layerInfo);
        }


        /// <summary>
        /// The curtain-wall centerline flag is the only setting kept from the previous info, and it
        /// is false when there was none. Any failure is swallowed, which can leave the new info
        /// paired with the old rows.
        /// </summary>
        public void Update(HostObjAttributes frameHostType, List<PersistableMaterial> allProjectMaterials = null, List<FrameConfigurationBase> allFramingConfigurations = null, List<FrameConfigurationBase> allSheathingConfigurations = null, List<FrameConfigurationBase> allPartConfigurations = null)
        {
            try
            {
                if (frameHostType != null)
                {

                    bool defaultValue = false;
                    if (_frameHostTypeInfo != null)
                    {
                        defaultValue = _frameHostTypeInfo.CurtainWallCenterlineIsInCoreLayer;
                    }
                    _frameHostTypeInfo = new HostObjAttributesInfoExtended(frameHostType, defaultValue);
                    UpdateLayers(frameHostType, allProjectMaterials, allFramingConfigurations, allSheathingConfigurations, allPartConfigurations);
                }
            }
            catch { }
        }




        /// <summary>
        /// Each live layer either reuses the stored row that matches it, refreshed by Init and
        /// renamed from the configuration lists, or gets a new default row. Stored rows with no
        /// matching live layer are dropped. The lists may be null, in which case saved names are
        /// kept as they are.
        /// </summary>
        public void UpdateLayers(HostObjAttributes frameHostType,
            List<PersistableMaterial> allProjectMaterials,
            List<FrameConfigurationBase> allFramingConfigurations,
            List<FrameConfigurationBase> allSheathingConfigurations,
            List<FrameConfigurationBase> allPartConfigurations)
        {
            List<CompoundStructureLayerInfo> allLayersCurtain = frameHostType.GetAllLayers();
            List<HostObjectLayerConfigVM> LayerInfoNew = new List<HostObjectLayerConfigVM>();

            if (allLayersCurtain != null)
            {


                foreach (CompoundStructureLayerInfo layer in allLayersCurtain)
                {
                    if (frameHostType is RoofType)
                    {
                        try
                        {
                            if (layer != null)
                            {
                                if (layer.Layer == null || (layer.Layer.MaterialId == ElementId.InvalidElementId))
                                {
                                    continue;
                                }
                            }
                        }
                        catch { }
                    }

                    double thickness = layer.Layer.Width.Document_Length_DUT_FromApi(frameHostType.Document).RoundTruncate();
                    // Searches the old LayerInfo; if that is null the lookup fails quietly and
                    // every layer gets a new row.
                    var existingLayer = FindInConfig(frameHostType.Document, layer);
                    if (existingLayer == null)
                    {
                        LayerInfoNew.Add(new HostObjectLayerConfigVM(frameHostType.Document, layer, thickness));
                    }
                    else//current layer present also in CONFIG
                    {
                        existingLayer.Init(frameHostType.Document, layer, allProjectMaterials);

                        UpdateConfigurationName(allFramingConfigurations, allSheathingConfigurations, allPartConfigurations, existingLayer);
                        LayerInfoNew.Add(existingLayer);
                    }

                }
            }

            SetAdditionalVirtualLayerVisibility(frameHostType, LayerInfoNew);




            // Assigned only after the loop, so every FindInConfig call above searches the old rows
            // and never the list being built.
            _layerInfo = LayerInfoNew;
        }

        /// <summary>
        /// Only hides rows, never shows them, so a row hidden earlier stays hidden if the type
        /// later needs that virtual layer again.
        /// </summary>
        private static void SetAdditionalVirtualLayerVisibility(HostObjAttributes frameHostType, List<HostObjectLayerConfigVM> LayerInfoNew)
        {
            if (!frameHostType.IsAdditionalVirtualInternalLayerNeeded())
            {
                LayerInfoNew.Where(x => x.TmpLayerInfo != null && x.TmpLayerInfo.IsAdditionalInternalVirtualLayer())
                    .ForEachExt(x =>
                    {
                        x.IsRowVisible = false;
                    });
            }
            if (!frameHostType.IsAdditionalVirtualExternalLayerNeeded())
            {
                LayerInfoNew.Where(x => x.TmpLayerInfo != null && x.TmpLayerInfo.IsAdditionalExternalVirtualLayer())
                    .ForEachExt(x =>
                    {
                        x.IsRowVisible = false;
                    });
            }

        }

        /// <summary>
        /// Names are looked up by GUID so that a configuration renamed since the link was saved
        /// shows its current name. A blank GUID or a missing list leaves the saved name in place.
        /// The sheathing GUID is looked up in the sheathing list and then in the part list, and a
        /// match in the part list, checked second, wins.
        /// </summary>
        private static void UpdateConfigurationName(List<FrameConfigurationBase> allFramingConfigurations, List<FrameConfigurationBase> allSheathingConfigurations, List<FrameConfigurationBase> allPartConfigurations, HostObjectLayerConfigVM existingLayer)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(existingLayer.ConfigurationGUID))
                {
                    if (allFramingConfigurations != null)
                    {
                        var frameConfig = allFramingConfigurations.Find(x => x.Guid == existingLayer.ConfigurationGUID);
                        if (frameConfig != null)
                        {
                            existingLayer.ConfigurationName = frameConfig.Name;
                        }
                    }
                }
                if (!string.IsNullOrWhiteSpace(existingLayer.SheathingConfigurationGUID))
                {
                    if (allSheathingConfigurations != null)
                    {
                        var frameConfig = allSheathingConfigurations.Find(x => x.Guid == existingLayer.SheathingConfigurationGUID);
                        if (frameConfig != null)
                        {
                            existingLayer.SheathingConfigurationName = frameConfig.Name;
                        }
                    }
                    if (allPartConfigurations != null)
                    {
                        var frameConfig = allPartConfigurations.Find(x => x.Guid == existingLayer.SheathingConfigurationGUID);
                        if (frameConfig != null)
                        {
                            existingLayer.SheathingConfigurationName = frameConfig.Name;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the first stored row that LayerComparer counts as the same layer, or null when
        /// csl is null, nothing matches or the lookup throws.
        /// </summary>
        public HostObjectLayerConfigVM FindInConfig(Document doc, CompoundStructureLayerInfo csl)
        {
            HostObjectLayerConfigVM result = null;
            try
            {
                if (csl != null)
                {
                    result = LayerInfo.Find(x => LayerComparer.IsEqual(doc, x, csl));
                }
            }
            catch { }
            return result;
        }


        /// <summary>
        /// Any secondary-frame type matches every secondary-frame row, not only rows of that exact
        /// type; other types need an exact match. Returns null if LayerInfo is null.
        /// </summary>
        public List<HostObjectLayerConfigVM> FindInConfig(FrameLayerType layerType)
        {
            List<HostObjectLayerConfigVM> result = null;
            try
            {
                if (layerType.IsSecondaryFrame())
                {
                    result = LayerInfo.FindAll(x => x.FramingLayerType.IsSecondaryFrame());
                }
                else
                {
                    result = LayerInfo.FindAll(x => x.FramingLayerType == layerType);
                }

            }
            catch { }
            return result;
        }

        /// <summary>
        /// Rows with zero thickness never match, so asking for 0 gives an empty list; null is
        /// returned only when the search throws.
        /// </summary>
        public List<HostObjectLayerConfigVM> FindInConfig(double thickness)
        {
            try
            {
                return LayerInfo.FindAll(x => x.ThickensApi.IsDoublesEqual(thickness) && !DoubleUtilities.IsZero(x.ThickensApi));
            }
            catch { }
            return null;
        }

        /// <summary>
        /// When the type already has an entity, its dictionary is reused so that keys other than
        /// "LinkInfo" are kept; otherwise a new entity and dictionary are written. The whole
        /// object, rows included, is stored as one XML string, and any failure leaves the element
        /// unchanged.
        /// </summary>
        public void PersistOn(HostObjAttributes element)
        {
            try
            {
                var schema = HostObjAtributesConfigPersistance.GetOrCreateSchema();
                if (schema != null)
                {
                    var entity = new Entity(schema);
                    var schemaBase = element.GetEntity(schema);
                    IDictionary<string, string> data = new Dictionary<string, string>();
                    Field vField;

                    vField = schema.GetField(HostObjAtributesConfigPersistance.FieldName);
                    if (schemaBase.IsValid())
                    {
                        entity = schemaBase;
                        data = entity.Get<IDictionary<string, string>>(vField);
                    }


                    if (data.ContainsKey("LinkInfo"))
                    {
                        data["LinkInfo"] = LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(this);
                    }
                    else
                    {
                        data.Add("LinkInfo", LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(this));
                    }



                    entity.Set(vField, data);
                    element.SetEntity(entity);
                }
            }
            catch { }
        }

        /// <summary>
        /// Uses GetSchema rather than creating the schema, so a project that never saved a link
        /// returns null without adding one. A missing "LinkInfo" key or unreadable XML also yields
        /// null. The result holds the stored rows only and needs UpdateLayers before it matches the
        /// current layers.
        /// </summary>
        public static HostObjectAttrbutesAndLayerInfo GetLinkInfo(HostObjAttributes frameHostType)
        {
            HostObjectAttrbutesAndLayerInfo linkInfo = null;
            try
            {
                if (frameHostType != null)
                {
                    var schema = HostObjAtributesConfigPersistance.GetSchema();
                    if (schema != null)
                    {
                        var schemaBase = frameHostType.GetEntity(schema);
                        if (schemaBase != null)
                        {
                            if (schemaBase.IsValid())
                            {

                                var data = schemaBase.Get<IDictionary<string, string>>(HostObjAtributesConfigPersistance.FieldName);
                                {
                                    try
                                    {
                                        linkInfo = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(data["LinkInfo"], typeof(HostObjectAttrbutesAndLayerInfo), true) as HostObjectAttrbutesAndLayerInfo;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return linkInfo;
        }

        /// <summary>
        /// Passes null for every configuration list, so rows are matched and refreshed against the
        /// current layers but keep their saved configuration names. The reader can be swapped for
        /// tests or cached reads and defaults to GetLinkInfo.
        /// </summary>
        public static HostObjectAttrbutesAndLayerInfo GetHostObjectLinkInfoUpdatedLightweightVersion(HostObjAttributes frameHostType, Func<HostObjAttributes, HostObjectAttrbutesAndLayerInfo> getLinkInfo = null)
        {
            if (getLinkInfo == null)
            {
                getLinkInfo = GetLinkInfo;
            }

            var HostObjectAttrbutesAndLayerInfo = getLinkInfo(frameHostType);
            if (HostObjectAttrbutesAndLayerInfo != null)
            {
                HostObjectAttrbutesAndLayerInfo.UpdateLayers(frameHostType, null, null, null, null);
            }
            return HostObjectAttrbutesAndLayerInfo;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The validity property depends on AllowToDecomposeNotLinkedWalls and has no setter of its
        /// own, so a second event is raised for it with every change.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
                handler(this, new PropertyChangedEventArgs(nameof(IsAllLinkConfigurationsValid)));
            }
        }

        /// <summary>
        /// True when no row holds a link; an empty row list also counts as empty, while a null list
        /// throws.
        /// </summary>
        public bool IsEmptyLink()
        {
            return this.LayerInfo.All(x => x.IsEmptyLink());
        }
    }
}
