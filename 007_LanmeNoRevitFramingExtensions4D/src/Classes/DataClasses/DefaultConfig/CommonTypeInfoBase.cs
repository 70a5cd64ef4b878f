/*
 * The framing member type a group of the frame settings uses (studs, plates, noggings, bracing,
 * ...): the family type as a SerializedType (unique id, family and type names, size, rotation,
 * whether it was found in the project), plus whether the depth follows the host's core layer, its
 * end extension and its structural material class. Stored in the frame configurations; the names
 * are refreshed from the document when the type is resolved.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public partial class CommonTypeInfoBase : SerializedType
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

        /// <summary>Whether the depth follows the width of the host's core layer instead of Depth.</summary>
        public bool UseCoreData { get; set; }

        public bool ExtendEnds { get; set; }

        /// <summary>The structural material class of the types offered (a StructuralMaterialType).</summary>
        public int MaterialClass { get; set; } = (int)StructuralMaterialType.Wood;

        /// <summary>Whether the group's page is shown in the configuration tree.</summary>
        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        /// <summary>The document the type is resolved in while the configuration pages are open.</summary>
        [XmlIgnore]
        public Document Doc { get; set; }

        /// <summary>Whether the type was found in the current project when the configuration was checked.</summary>
        [XmlIgnore]
        public bool IsTypeFoundInCurrentProject
        {
            get => FoundInCurrentProject;
            set => FoundInCurrentProject = value;
        }

        /// <summary>Takes the type settings of another group (type, size, rotation, end extension, material), as the copy constructor does.</summary>
        public void CopyCommonTypeInfoBaseFields(CommonTypeInfoBase other)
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
        }

        public StructuralMaterialType GetStrMaterialType() => (StructuralMaterialType)MaterialClass;

        public bool IsWoodConfiguration() => GetStrMaterialType() == StructuralMaterialType.Wood;
    }
}
