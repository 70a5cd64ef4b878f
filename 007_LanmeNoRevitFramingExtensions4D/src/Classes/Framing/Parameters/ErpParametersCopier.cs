/*
 * Copies parameter values from a framing host's parent element and its type onto a framing
 * element, for the General, Structural and Construction groups. Each value is written to a
 * parameter named with an FM prefix. It is also written with a # prefix, from the parent element
 * only, when copying was requested or the target is a Part.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using ElementUtils = LanmeNo.ElementUtils.ElementInfoUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Parameters;

public class ErpParametersCopier
{
    private readonly bool _copyParameters;
    /// <summary>
    /// Empty unless the host has a direct frame host; then it holds the parent host first and its
    /// element type second.
    /// </summary>
    private readonly List<Element> _elementsToCopyFrom = new List<Element>();


    public ErpParametersCopier(FramingHost frameHost, bool copyParameters)
    {
        _copyParameters = copyParameters;

        if (frameHost?.DirectFrameHost != null)
        {
            _elementsToCopyFrom =
                new List<Element>() {frameHost.ParentHost};

            var ht = ElementUtils.ElementInfoUtils.GetElementType(frameHost.ParentHost);
            if (ht != null)
            {
                _elementsToCopyFrom.Add(ht);
            }
        }
    }

    public void Copy(Element copyToElement)
    {

        // Later groups are written after earlier ones, so a name that occurs in more than one
        // group ends with the later group's value.
        CopyFromGroup(copyToElement, GroupTypeId.General);
        CopyFromGroup(copyToElement, GroupTypeId.Structural);
        CopyFromGroup(copyToElement, GroupTypeId.Construction);
    }

    private void CopyFromGroup(Element copyToElement, ForgeTypeId parameterGroup)
    {
        if (_elementsToCopyFrom != null)
        {
            // i is 1 for the parent host and 2 for its type, which limits the #-prefixed copy to
            // the parent host.
            var i = 1;
            foreach (var e in _elementsToCopyFrom)
            {
                var pars = FramingParameterUtils.GetParameterNamesAndValuesInGroup(e, parameterGroup);
                foreach (var par2 in pars)
                {
                    // The type is read after the parent host, so its value replaces a host value
                    // that has the same name.
                    FramingParameterUtils.SetParameterValue(copyToElement, "FM " + par2.Name, par2.Value);
                    if (_copyParameters || copyToElement is Part)
                    {
                        if (i == 1)
                        {
                            FramingParameterUtils.SetParameterValue(copyToElement, "#" + par2.Name, par2.Value);
                        }
                    }
                }

                i++;
            }
        }
    }
}
