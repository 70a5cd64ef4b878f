/*
 * Tells whether an element is a family instance whose family's part-type parameter equals a fixed
 * value; other elements, and any exception, give false.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.MepUtils;

public class CapUtils
{
    public static bool IsCap(Element element)
    {
        if(element is not FamilyInstance) return false;

        FamilyInstance capInstance = element as FamilyInstance;

        try
        {
            // The -1 argument differs from 9, so if it comes back the result is false.
            int familyDomain = ParameterUtilsAc.GetParameterValueAsInteger(capInstance.Symbol.Family,BuiltInParameter.FAMILY_CONTENT_PART_TYPE, -1);

            int mepDomain = 9;

            if (familyDomain == mepDomain)
            {
                return true;
            }
        }

        catch(Exception){ }

        return false;
    }
}
