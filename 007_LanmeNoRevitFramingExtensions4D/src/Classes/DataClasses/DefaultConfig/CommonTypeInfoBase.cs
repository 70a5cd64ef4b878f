/*
 * The framing member type a group of the frame settings uses (studs, plates, noggings, bracing,
 * ...): the family type by unique id with its family and type names, the size it is made in,
 * whether the depth follows the host's core layer, its rotation and end extension, and its
 * structural material class. Stored in the frame configurations; the names are refreshed from the
 * document when the type is resolved.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class CommonTypeInfoBase
    {
        public CommonTypeInfoBase()
        {
        }

        /// <summary>A copy of the type settings of another group.</summary>
        public CommonTypeInfoBase(CommonTypeInfoBase other)
        {
            if (other == null)
                return;
            TypeUID = other.TypeUID;
            TypeName = other.TypeName;
            TypeFamilyName = other.TypeFamilyName;
            Width = other.Width;
            Depth = other.Depth;
            UseCoreData = other.UseCoreData;
            Rotate180 = other.Rotate180;
            Rotate90 = other.Rotate90;
            ExtendEnds = other.ExtendEnds;
            MaterialClass = other.MaterialClass;
            GroupName = other.GroupName;
        }

        /// <summary>The group's name, which prefixes the names of its rows on the configuration pages.</summary>
        public string GroupName { get; set; } = string.Empty;

        public string TypeUID { get; set; } = string.Empty;

        public string TypeName { get; set; } = string.Empty;

        public string TypeFamilyName { get; set; } = string.Empty;

        /// <summary>The member's width, in internal units.</summary>
        public double Width { get; set; }

        /// <summary>The member's depth, in internal units.</summary>
        public double Depth { get; set; }

        /// <summary>Whether the depth follows the width of the host's core layer instead of Depth.</summary>
        public bool UseCoreData { get; set; }

        public bool Rotate180 { get; set; }

        public bool Rotate90 { get; set; }

        public bool ExtendEnds { get; set; }

        /// <summary>The structural material class of the types offered (a StructuralMaterialType).</summary>
        public int MaterialClass { get; set; } = (int)StructuralMaterialType.Wood;

        /// <summary>Whether the group's page is shown in the configuration tree.</summary>
        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        /// <summary>The document the type is resolved in while the configuration pages are open.</summary>
        [XmlIgnore]
        public Document Doc { get; set; }

        /// <summary>
        /// Set when the type asked for wasn't found in the project: what was asked for, kept for the user.
        /// </summary>
        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject OriginallyNotFoundInProject { get; set; }

        /// <summary>
        /// Whether the document is regenerated around each rotation of a member, so that its facing is read anew.
        /// </summary>
        public static bool RegenerateDocumentBeforeAfterRotate { get; set; } = true;

        public static bool IsFlippedFacing(FamilyInstance familyInstance) => familyInstance != null && familyInstance.FacingFlipped;

        /// <summary>
        /// Turns the member about its axis until it faces the direction (its back does when the
        /// settings don't face members left to right).
        /// </summary>
        public static void RotateBeam(FamilyInstance beam, XYZ direction, TotalFrame.CreateBeamSettings settings)
        {
            UtilsWallPlus.RotateBeam(beam, direction, settings?.RotateFacingLeftToRight ?? true);
        }

        /// <summary>
        /// A brace faces along the frame's normal, the other way when it stands opposite or is turned by 180 degrees.
        /// </summary>
        public void RotateBeamByParameterBrace(FamilyInstance beam, bool opposite, FrameVectors frameVectors, TotalFrame.CreateBeamSettings settings)
        {
            RotateBeamByParameterBrace(beam, opposite, frameVectors, Rotate180, settings);
        }

        public void RotateBeamByParameterBrace(FamilyInstance beam, bool opposite, FrameVectors frameVectors, bool rotate180, TotalFrame.CreateBeamSettings settings)
        {
            if (beam == null || frameVectors?.Normal == null)
                return;
            var direction = opposite != rotate180 ? frameVectors.Normal.Negate() : frameVectors.Normal;
            RotateBeam(beam, direction, settings);
        }

        /// <summary>
        /// Marks both ends of the member extended as the type says, or as given.
        /// </summary>
        public void SetExtendedEnds(Element beam, bool? extendEnds = null)
        {
            if (beam != null)
                BeamEndExtendService.SetStartAndEndExtended(beam, extendEnds ?? ExtendEnds);
        }

        /// <summary>
        /// The family type of the stored type at its width and depth (the layer's width as depth when
        /// UseCoreData is set), made when missing unless onlyFind; its id is stored.
        /// </summary>
        public FamilySymbol GetFramingSymbol(Document doc, double coreLayerWidth, bool swapWidthAndDepth = false, bool onlyFind = false)
        {
            var symbol = UpdateTypeInfo(doc);
            var fs = FramingSymbolUtils.GetOrCreateFamilyType(doc, symbol, Width, UseCoreData ? coreLayerWidth : Depth, swapWidthAndDepth, UseCoreData, onlyFind);
            if (fs == null)
                return symbol;
            TypeUID = fs.UniqueId;
            return fs;
        }

        public StructuralMaterialType GetStrMaterialType() => (StructuralMaterialType)MaterialClass;

        public bool IsWoodConfiguration() => GetStrMaterialType() == StructuralMaterialType.Wood;

        /// <summary>
        /// Resolves TypeUID in the document and takes the family and type names of the type found
        /// (the stored names stay when there is none).
        /// </summary>
        public FamilySymbol UpdateTypeInfo(Document doc)
        {
            try
            {
                var symbol = CollectorUtils.GetElement(doc, TypeUID) as FamilySymbol;
                if (symbol != null)
                {
                    TypeUID = symbol.UniqueId;
                    TypeFamilyName = symbol.FamilyName;
                    TypeName = symbol.Name;
                }
                return symbol;
            }
            catch
            {
                return null;
            }
        }
    }
}
