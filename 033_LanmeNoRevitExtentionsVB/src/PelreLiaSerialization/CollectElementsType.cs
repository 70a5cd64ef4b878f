/*
 * Lists the modes for collecting elements: None is zero, and the others count up from one.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization
{
    public enum CollectElementsType
    {
        None = 0,
        OnlyWoNested,
        OnlyWithNested,
        All
    }
}
