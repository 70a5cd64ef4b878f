/*
 * Holds plain data types with public fields and no behaviour beyond assignment. One empty class, a
 * group holding a single code string, and a four-part version number. The version number keeps its
 * parts as separate integers, filled either directly or through its constructor.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System;
using Ac;
using LanmeNo;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization
{
  public class ParametersViewer
  {
  }
  public class ParameterGroup
  {
    public string Code;
    public ParameterGroup()
    {
    }
  }
  public class Version
  {
    public int Major;
    public int Minor;
    public int Build;
    public int Revision;
    public Version()
    {
    }
    /// <summary>
    /// Copies the four parts unchanged, with no range checks, so negative values are kept as given.
    /// </summary>
    public Version(int Major, int Minor, int Build, int Revision)
    {
      this.Major = Major;
      this.Minor = Minor;
      this.Build = Build;
      this.Revision = Revision;
    }
  }
}
