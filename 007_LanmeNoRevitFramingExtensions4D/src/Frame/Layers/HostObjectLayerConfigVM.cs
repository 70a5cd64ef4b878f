/*
 * One row of a host type's framing link: which layer of the type it stands for (its function,
 * width, material and place beside the core), the role the layer plays in framing, and the
 * framing and sheathing configurations linked to it, by name and GUID. The row is stored as XML
 * with the rest of the link and is found again in the type's layers by LayerComparer.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Frame.Layers
{
    public class HostObjectLayerConfigVM
    {
        /// <summary>
        /// The configuration name that lets the user pick the configuration each time the layer is
        /// framed (the "Variable" caption of the configuration lists).
        /// </summary>
        public const string VariableConfigurationName = "Variable";

        public FrameLayerType FramingLayerType { get; set; } = FrameLayerType.INVALID;
        public string ConfigurationName { get; set; } = "";
        public string ConfigurationGUID { get; set; } = "";
        public string SheathingConfigurationName { get; set; } = "";
        public string SheathingConfigurationGUID { get; set; } = "";

        /// <summary>
        /// The layer's function as Revit names it ("Structure", "Finish1", ...).
        /// </summary>
        public string Function { get; set; } = "";
        public string MaterialName { get; set; } = "";
        public bool IsExteriorFromCore { get; set; }
        public bool IsInCoreBoundary { get; set; }

        /// <summary>
        /// Width in Revit's internal units, as the type holds it.
        /// </summary>
        public double ThickensApi { get; set; }

        /// <summary>
        /// Width in the document's length units, as the rows show it.
        /// </summary>
        public double LayerThicknes { get; set; }

        public bool CreateWall { get; set; } = true;
        public bool FramePart { get; set; } = true;
        public bool? AllowToSplitParts { get; set; } = false;
        public bool? HidePartsOfThisLayer { get; set; } = false;

        /// <summary>Whether the sheathing of the other layers is split where this layer's parts are split.</summary>
        public bool? SplitSheathingByThisLayer { get; set; } = false;

        /// <summary>The layer's number in the type's structure, from 1, as the layer rows show it.</summary>
        public int Number { get; set; }

        /// <summary>
        /// Layers without width (membranes) have nothing to frame, so their rows can't be edited.
        /// </summary>
        public bool IsReadOnly { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsRowVisible { get; set; } = true;

        /// <summary>
        /// The live layer of the type this row was last built or refreshed from.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public CompoundStructureLayerInfo TmpLayerInfo { get; set; }

        public HostObjectLayerConfigVM()
        {
        }

        public HostObjectLayerConfigVM(Document doc, CompoundStructureLayerInfo layer, double thickness)
        {
            LayerThicknes = thickness;
            Init(doc, layer, null);
        }

        /// <summary>
        /// Refreshes what the row knows of its layer from the live layer; the linked
        /// configurations stay as they are. The layer's material name is read from the document,
        /// so the project's material list the link update hands in is not needed here.
        /// </summary>
        public void Init(Document doc, CompoundStructureLayerInfo layer, IEnumerable<object> allProjectMaterials)
        {
            TmpLayerInfo = layer;
            if (layer == null)
            {
                return;
            }
            IsExteriorFromCore = layer.IsExteriorFromCore;
            IsInCoreBoundary = layer.IsInCoreBoundary;
            Number = layer.LayerIndexByLayer + 1;
            if (layer.Layer != null)
            {
                Function = layer.Layer.Function.ToString();
                ThickensApi = layer.Layer.Width;
                IsReadOnly = layer.Layer.Width == 0;
            }
            MaterialName = doc != null ? layer.GetMaterialName(doc) : "";
        }

        public CompoundStructureLayerInfo FindInType(HostObjAttributes hostType)
        {
            return FindInType(hostType, 0);
        }

        /// <summary>
        /// The type's layer this row stands for; where several layers match, layerNumber (from 1)
        /// picks one of them, and the first is taken otherwise.
        /// </summary>
        public CompoundStructureLayerInfo FindInType(HostObjAttributes hostType, int layerNumber)
        {
            if (hostType == null)
            {
                return null;
            }
            return FindInType(HostObjectProfileUtilities.GetAllLayers(hostType), hostType.Document, layerNumber);
        }

        public CompoundStructureLayerInfo FindInType(List<CompoundStructureLayerInfo> allLayers, Document doc, int layerNumber = 0)
        {
            if (allLayers == null)
            {
                return null;
            }
            var found = allLayers.FindAll(x => LayerComparer.IsEqual(doc, this, x));
            if (layerNumber > 0 && layerNumber <= found.Count)
            {
                return found[layerNumber - 1];
            }
            return found.FirstOrDefault();
        }

        public bool HasSheathingConfigAssigned()
        {
            return IsConfigurationAssigned(SheathingConfigurationName);
        }

        public bool IsFramingConfigVariable()
        {
            return ConfigurationName == VariableConfigurationName;
        }

        public bool IsSheathingPanelingConfigVariable()
        {
            return SheathingConfigurationName == VariableConfigurationName;
        }

        /// <summary>
        /// True when the row links the layer to nothing: no role and no configuration.
        /// </summary>
        public bool IsEmptyLink()
        {
            return FramingLayerType == FrameLayerType.INVALID && !IsConfigurationAssigned(ConfigurationName) && !HasSheathingConfigAssigned();
        }

        /// <summary>
        /// "-- None --" is the caption of the empty choice in the configuration lists.
        /// </summary>
        private static bool IsConfigurationAssigned(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name != "-1" && name != "-- None --";
        }
    }
}
