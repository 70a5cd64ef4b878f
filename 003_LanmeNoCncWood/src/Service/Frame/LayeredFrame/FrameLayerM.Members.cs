/*
 * The members of a layer as LayersMembersCollector sorts them: its framing elements (those marked
 * "Exclude from Assembly" are kept apart as the excluded elements and left out of the main
 * elements), the parts with and without excluded parts, pads, plates, sills and opening headers,
 * nailing-free-zone members, structural connections, bricks, glue lines, separately placed top
 * studs, frame modules, siding and opening profiles, and each element's component type as the
 * frame configuration gives it. AgregateElements gathers another layer's members into this one,
 * as an assembly frame's layer gathers those of its hosts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame
{
    public partial class FrameLayerM
    {
        private List<Element> _layerElements = new List<Element>();
        private readonly List<Element> _separatelyPlacedTopStuds = new List<Element>();
        private readonly List<FamilyInstance> _glueLines = new List<FamilyInstance>();
        private readonly List<FrameLayerModule> _layerModules = new List<FrameLayerModule>();
        private readonly List<FrameLayerModule> _layerFrameOpeningModules = new List<FrameLayerModule>();
        private readonly List<ProfileCurveModel> _sidingsTrimWithOffsetProfiles = new List<ProfileCurveModel>();
        private readonly List<List<ProfileCurveModel>> _offsettedOpeningsProfiles = new List<List<ProfileCurveModel>>();

        /// <summary>
        /// Assigning the list also sets ExcludedLayerElements to those of its elements marked
        /// "Exclude from Assembly".
        /// </summary>
        public List<Element> LayerElements
        {
            get => _layerElements;
            set
            {
                _layerElements = value ?? new List<Element>();
                ExcludedLayerElements = _layerElements.FindAll(IsExcludedFromAssembly);
            }
        }

        /// <summary>
        /// The layer's elements without those marked "Exclude from Assembly"; a new list on each call.
        /// </summary>
        public List<Element> LayerMainElements => LayerElements.FindAll(e => !IsExcludedFromAssembly(e));

        public List<Element> ExcludedLayerElements { get; set; } = new List<Element>();

        public List<Element> ExcludedLayerBeams => ExcludedLayerElements.FindAll(e => e is FamilyInstance);

        public List<Part> LayerPartsWithExcluded { get; set; } = new List<Part>();

        public List<Element> LayerNailingFreeZoneElements { get; set; } = new List<Element>();

        public List<Element> LayerStrucutralConnectionElements { get; set; } = new List<Element>();

        public List<Element> LayerTopPads { get; set; } = new List<Element>();

        public List<Element> LayerBottomPads { get; set; } = new List<Element>();

        public List<FamilyInstance> LayerTopMostPlates { get; set; } = new List<FamilyInstance>();

        public List<FamilyInstance> TopPlates { get; set; } = new List<FamilyInstance>();

        public List<Tuple<int, List<List<FamilyInstance>>>> TopBeamsInRows { get; } = new List<Tuple<int, List<List<FamilyInstance>>>>();

        public List<Tuple<int, List<List<FamilyInstance>>>> BotomBeamsInRows { get; } = new List<Tuple<int, List<List<FamilyInstance>>>>();

        public List<FamilyInstance> LayerOpeningSills { get; } = new List<FamilyInstance>();

        public List<FamilyInstance> OpeningHeadersForNailing { get; } = new List<FamilyInstance>();

        public List<Element> Bricks { get; set; } = new List<Element>();

        /// <summary>
        /// Component type of each element by its UniqueId, as the frame configuration defines it.
        /// </summary>
        public Dictionary<string, ComponentType> BeamComponentTypesByFrameConfig { get; } = new Dictionary<string, ComponentType>();

        public ComponentType GetBeamComponentTypesByFrameConfig(Element e)
        {
            if (e != null && BeamComponentTypesByFrameConfig.TryGetValue(e.UniqueId, out var type))
            {
                return type;
            }
            return ComponentType.Invalid;
        }

        public bool IsStud(Element e)
        {
            var type = GetBeamComponentTypesByFrameConfig(e);
            return type == ComponentType.VerticalStud || type == ComponentType.HorizontalStud || type == ComponentType.AngularStud;
        }

        public bool IsTopPlate(Element e)
        {
            return GetBeamComponentTypesByFrameConfig(e) == ComponentType.TopPlate;
        }

        public bool IsBottomPlate(Element e)
        {
            return GetBeamComponentTypesByFrameConfig(e) == ComponentType.BottomPlate;
        }

        public bool MemberIsTopPad(Element e) => Contains(LayerTopPads, e);

        public bool MemberIsBottomPad(Element e) => Contains(LayerBottomPads, e);

        public bool MemberIsPad(Element e) => MemberIsTopPad(e) || MemberIsBottomPad(e);

        /// <summary>
        /// True when a part of the layer has "Insulation" as its framing member type.
        /// </summary>
        public bool AreLayerPartsAsInsulationByFramingMemberType()
        {
            return LayerParts.IsNotEmpty()
                && LayerParts.Any(p => string.Equals(p.GetParameterValueString("Framing Member Type")?.Trim(), "Insulation", StringComparison.OrdinalIgnoreCase));
        }

        public void AddSeparatelyPlacedTopStuds(List<Element> studs)
        {
            if (studs.IsNotEmpty()) _separatelyPlacedTopStuds.AddRange(studs);
        }

        public List<Element> GetAllSeparatelyPlacedTopStuds() => _separatelyPlacedTopStuds;

        public void AddGlueLines(List<FamilyInstance> glueLines)
        {
            if (glueLines.IsNotEmpty()) _glueLines.AddRange(glueLines);
        }

        public List<FamilyInstance> GetAllGlueLineStuds() => _glueLines;

        public void AddLayerModule(FrameLayerModule module) => _layerModules.Add(module);

        public List<FrameLayerModule> GetLayerModules() => _layerModules;

        public void AddLayerFrameOpeningModule(FrameLayerModule module) => _layerFrameOpeningModules.Add(module);

        public List<FrameLayerModule> GetLayerFrameOpeningModules() => _layerFrameOpeningModules;

        public void AddSidingsTrimWithOffsetProfile(ProfileCurveModel profile) => _sidingsTrimWithOffsetProfiles.Add(profile);

        public List<ProfileCurveModel> GetSidingsTrimWithOffsetProfiles() => _sidingsTrimWithOffsetProfiles;

        public void AddOffsettedOpeningsProfile(List<ProfileCurveModel> profiles) => _offsettedOpeningsProfiles.Add(profiles);

        public List<List<ProfileCurveModel>> GetOffsettedOpeningsProfiles() => _offsettedOpeningsProfiles;

        /// <summary>
        /// Adds the other layer's members to this layer's lists; an element already known here
        /// (by UniqueId) keeps its component type.
        /// </summary>
        public void AgregateElements(FrameLayerM other)
        {
            if (other == null) return;
            LayerElements.AddRange(other.LayerElements);
            ExcludedLayerElements.AddRange(other.ExcludedLayerElements);
            LayerParts.AddRange(other.LayerParts);
            LayerPartsWithExcluded.AddRange(other.LayerPartsWithExcluded);
            LayerNailingFreeZoneElements.AddRange(other.LayerNailingFreeZoneElements);
            LayerStrucutralConnectionElements.AddRange(other.LayerStrucutralConnectionElements ?? new List<Element>());
            LayerTopPads.AddRange(other.LayerTopPads ?? new List<Element>());
            LayerBottomPads.AddRange(other.LayerBottomPads ?? new List<Element>());
            LayerTopMostPlates.AddRange(other.LayerTopMostPlates ?? new List<FamilyInstance>());
            TopPlates.AddRange(other.TopPlates ?? new List<FamilyInstance>());
            TopBeamsInRows.AddRange(other.TopBeamsInRows);
            BotomBeamsInRows.AddRange(other.BotomBeamsInRows);
            LayerOpeningSills.AddRange(other.LayerOpeningSills);
            OpeningHeadersForNailing.AddRange(other.OpeningHeadersForNailing);
            Bricks.AddRange(other.Bricks ?? new List<Element>());
            _separatelyPlacedTopStuds.AddRange(other._separatelyPlacedTopStuds);
            _glueLines.AddRange(other._glueLines);
            _layerModules.AddRange(other._layerModules);
            _layerFrameOpeningModules.AddRange(other._layerFrameOpeningModules);
            _sidingsTrimWithOffsetProfiles.AddRange(other._sidingsTrimWithOffsetProfiles);
            _offsettedOpeningsProfiles.AddRange(other._offsettedOpeningsProfiles);
            foreach (var entry in other.BeamComponentTypesByFrameConfig)
            {
                if (!BeamComponentTypesByFrameConfig.ContainsKey(entry.Key))
                {
                    BeamComponentTypesByFrameConfig.Add(entry.Key, entry.Value);
                }
            }
        }

        private static bool Contains(List<Element> elements, Element e)
        {
            return e != null && elements != null && elements.Any(x => x.UniqueId == e.UniqueId);
        }

        private static bool IsExcludedFromAssembly(Element e)
        {
            return e != null && e.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE);
        }
    }
}
