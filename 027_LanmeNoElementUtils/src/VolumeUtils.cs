/*
 * Computes element volumes from Revit parameters and adds in the volumes of nested sub-component
 * family instances at every depth. GetVolume reads one element's own volume. GetElementVolume,
 * CalculateElementsVolume and CalculateStudVolume add sub-component volumes through the recursive
 * CalculateStudVolumeSubComponents. The two zero tests compare that total using IsDoublesEqual.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.LoggingUtility;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.ElementUtils;

public static class VolumeUtils
{
    /// <summary>
    /// True when the element's total volume, sub-components included, is not equal to 0 under
    /// IsDoublesEqual's default tolerance.
    /// </summary>
    public static bool IsNonZeroVolume(this Element e)
    {
        var volume = GetElementVolume(e);
        return !volume.IsDoublesEqual(0);
    }

    /// <summary>
    /// Same test, but the caller's threshold is passed to IsDoublesEqual as its tolerance.
    /// </summary>
    public static bool IsNonZeroVolumeByThreshold(Element e, double threshold)
    {
        var volume = GetElementVolume(e);
        return !volume.IsDoublesEqual(0, threshold);
    }

    public static double GetElementVolume(this Element el)
    {
        double volumeSum = 0;

        // Any exception is swallowed, so the result is whatever was summed before the failure. For
        // example, if reading sub-components throws, only the element's own volume comes back.
        try
        {
            var volumeParentElement = GetVolume(el);
            volumeSum += volumeParentElement;

            var fi = el as FamilyInstance;
            // Only family instances can have sub-components, so every other element returns its
            // own volume alone.
            if (fi == null)
            {
                return volumeSum;
            }

            var elementSet = SubComponentsUtils.GetSubComponentsAsElementSet(el as FamilyInstance);
            if (elementSet != null)
            {
                volumeSum += CalculateStudVolumeSubComponents(elementSet);
            }
        }
        catch
        {
            // ignored
        }

        return volumeSum;
    }

    public static double GetVolume(Element el)
    {
        var volumeParentElement = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(el, BuiltInParameter.HOST_VOLUME_COMPUTED);
        // Parts read their volume from a different built-in parameter, which replaces the value
        // read above.
        if (!(el is Part))
        {
            return volumeParentElement;
        }

        volumeParentElement = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(el, (BuiltInParameter)(-1001129));
        return volumeParentElement;
    }

    public static double CalculateElementsVolume<T>(List<T> elements) where T : Element
    {
        double sumVolume = 0;

        // One failing element ends the whole loop, and the partial sum of the elements before it
        // is returned.
        try
        {
            foreach (var e in elements)
            {
                var volumeParentElement = GetVolume(e);
                sumVolume += volumeParentElement;

                if (!(e is FamilyInstance))
                {
                    continue;
                }

                var elementSet = SubComponentsUtils.GetSubComponentsAsElementSet(e as FamilyInstance);
                if (elementSet != null)
                {
                    sumVolume += CalculateStudVolumeSubComponents(elementSet);
                }
            }
        }
        catch
        {
            // ignored
        }

        return sumVolume;
    }

    /// <summary>
    /// Returns 0 for null, otherwise the stud's own volume plus all nested sub-component volumes.
    /// Unlike GetElementVolume, exceptions here reach the caller.
    /// </summary>
    public static double CalculateStudVolume(FamilyInstance stud)
    {
        double studVolume = 0;
        if (stud == null)
        {
            return studVolume;
        }

        studVolume = GetVolume(stud);

        var elementSet = SubComponentsUtils.GetSubComponentsAsElementSet(stud);

        if (elementSet == null)
        {
            return studVolume;
        }

        studVolume += CalculateStudVolumeSubComponents(elementSet);

        return studVolume;
    }

    public static double CalculateStudVolumeSubComponents(ElementSet subComponents)
    {
        double studVolume = 0;
        if (subComponents == null)
        {
            return studVolume;
        }

        // The foreach casts every member to FamilyInstance, so the set must hold only family
        // instances.
        foreach (FamilyInstance item in subComponents)
        {
            var r = GetVolume(item);
            studVolume += r;

            // recursion
            var eSet = SubComponentsUtils.GetSubComponentsAsElementSet(item);

            if (eSet != null)
            {
                studVolume += CalculateStudVolumeSubComponents(eSet);
            }
        }

        return studVolume;
    }
}
