/*
 * Copies a type's name, family, unique id, width and depth into one record, from either of two
 * source shapes or from raw values, and later matches that record against either shape by name,
 * family and id only.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class OriginalTypeInfoNotFoundInCurrentProject
    {
        public string TypeName { get; set; }
        /// <summary>
        /// This has no setter, so only the constructors can set it.
        /// </summary>
        public string TypeFamilyName { get; }
        public string TypeUID { get; set; }
        public double Width { get; set; }
        public double Depth { get; set; }

        public OriginalTypeInfoNotFoundInCurrentProject(CommonTypeInfoBase commonTypeInfo)
        {
            TypeName = commonTypeInfo.TypeName;
            TypeFamilyName = commonTypeInfo.TypeFamilyName;
            TypeUID = commonTypeInfo.TypeUID;
            Width = commonTypeInfo.Width;
            Depth = commonTypeInfo.Depth;
        }
        public OriginalTypeInfoNotFoundInCurrentProject(SerializedType commonTypeInfo)
        {
            TypeName = commonTypeInfo.TypeName;
            TypeFamilyName = commonTypeInfo.TypeFamilyName;
            TypeUID = commonTypeInfo.TypeUID;
            Width = commonTypeInfo.Width;
            Depth = commonTypeInfo.Depth;
        }

        /// <summary>
        /// The family name comes before the type name here, unlike the order of the properties.
        /// </summary>
        public OriginalTypeInfoNotFoundInCurrentProject(string typeFamilyName, string typeName, string typeUid, double width, double depth)
        {
            TypeFamilyName = typeFamilyName;
            TypeName = typeName;
            TypeUID = typeUid;
            Width = width;
            Depth = depth;
        }
        public bool IsEqaulTo(CommonTypeInfoBase commonTypeInfo)
        {
            // A null argument gives false. The string == comparison is ordinal and case-sensitive,
            // and Width and Depth are ignored, so descriptions that differ only in size still
            // match.
            return commonTypeInfo is not null &&
                    commonTypeInfo.TypeName == TypeName &&
                    commonTypeInfo.TypeFamilyName == TypeFamilyName && 
                    commonTypeInfo.TypeUID == TypeUID;
        }

        /// <summary>
        /// This applies the same rule as the other overload, so both source shapes match on
        /// identical criteria.
        /// </summary>
        public bool IsEqaulTo(SerializedType commonTypeInfo)
        {
            return commonTypeInfo is not null &&
                    commonTypeInfo.TypeName == TypeName &&
                    commonTypeInfo.TypeFamilyName == TypeFamilyName &&
                    commonTypeInfo.TypeUID == TypeUID;
        }
    }
}
