/*
 * Wraps one element UniqueId string so lists of element references can be kept as objects and
 * serialized.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using LanmeNo;
using LanmeNo.ElementUtils;
using Microsoft.VisualBasic;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization
{
  public class euid
  {
    public string UID;
    public euid()
    {
    }
    /// <summary>
    /// Stores the id as given; null or empty strings are not rejected.
    /// </summary>
    public euid(string UID)
    {
      this.UID = UID;
    }
  }
}
