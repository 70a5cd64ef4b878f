/*
 * Enumerations used by annotation attributes: an assertion condition kind, and three [Flags] sets
 * for collection access and implicit use whose composite members are bit unions of the single-bit
 * ones.
 */
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Annotations
{
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }

    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = 6
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default is 7, the union Access | Assign | InstantiatedWithFixedConstructorSignature
        /// (1+2+4); InstantiatedNoFixedConstructorSignature (8) is not part of it.
        /// </summary>
        Default = 7,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = 1,
        Itself = 1,
        Members = 2,
        /// <summary>
        /// WithMembers is 3, that is Itself | Members.
        /// </summary>
        WithMembers = 3
    }
}
