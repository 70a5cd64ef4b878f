/*
 * Reads a family's part type from its built-in part-type parameter and casts the integer to
 * PartType. The FamilySymbol and Element overloads reach the Family and delegate to the Family
 * overload. Every overload returns PartType.Undefined instead of throwing.
 */
using Autodesk.Revit.DB;
using System;

namespace LanmeNo.ElementUtils
{
    public static class PartTypeUtils
    {
        public static PartType GetPartType(this FamilySymbol familySymbol)
        {
            try
            {
                return GetPartType(familySymbol.Family);
            }
            catch (Exception)
            {
            }
            return PartType.Undefined;
        }

        public static PartType GetPartType(Family family)
        {
            PartType partType = PartType.Undefined;
            try
            {
                int partTypeValue = ParameterUtilsAc.GetParameterValueAsInteger(family, BuiltInParameter.FAMILY_CONTENT_PART_TYPE, -1);
                // Any value below zero leaves Undefined, including the -1 passed as the fallback
                // argument.
                if (partTypeValue >= 0)
                {
                    // The enum cast does not check that the integer is a defined PartType member.
                    partType = (PartType)partTypeValue;
                }
            }
            catch (Exception)
            {
            }
            return partType;
        }

        public static PartType GetPartType(Element element)
        {
            try
            {
                if (element == null) return PartType.Undefined;
                FamilyInstance familyInstance = element as FamilyInstance;
                // Elements that are not family instances have no family, so they report Undefined.
                if (familyInstance == null) return PartType.Undefined;
                return PartTypeUtils.GetPartType(familyInstance.Symbol.Family);
            }
            catch (Exception)
            {
            }
            return PartType.Undefined;
        }

    }
}
