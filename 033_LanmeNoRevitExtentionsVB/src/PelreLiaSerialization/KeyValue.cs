/*
 * A mutable pair of a string key and a string value, with a parameterless constructor and one that
 * sets both fields.
 */
namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;

public class KeyValue
{
    public string Key;
    
    public string Value;

    public KeyValue() { }

    public KeyValue(string Key, string Value)
    {
        this.Key = Key;
        this.Value = Value;
    }
}
