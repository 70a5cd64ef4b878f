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

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public partial class CommonTypeInfoBase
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
