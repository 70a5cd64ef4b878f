/*
 * Pairs an element UniqueId with a list of key/value parameters and looks up a value by key. A
 * missing key gives an empty string.
 */
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

using LanmeNo;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization
{
  public class euidWithParameters
  {
    public string UID;
    public List<KeyValue> Parameters;
    /// <summary>
    /// Leaves Parameters null, so GetValue needs the list to be assigned before it is called.
    /// </summary>
    public euidWithParameters()
    {
    }
    public euidWithParameters(string UID): base() {
      this.UID = UID;
      Parameters = new List<KeyValue>();
    }
    public euidWithParameters(string UID, List<KeyValue> Parameters)
    {
      this.UID = UID;
      this.Parameters = Parameters;
    }
    /// <summary>
    /// Scans in list order and returns the first entry whose Key matches exactly, so with duplicate
    /// keys the earlier one wins. An unknown key gives "".
    /// </summary>
    public string GetValue(string key)
    {
      foreach (var val in Parameters)
      {
        if (val.Key == key)
        {
          return val.Value;
        }
      }
      return "";
    }
  }
}
