/*
 * Plain container that pairs a list of parameter groups with a list of parameters.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;

public class ElementsViewer
{
    public List<ParameterGroup> ParameterGroups;

    public List<Parameter> Parameters;
}
