namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes
{
    /// <summary>
    /// The type picked to replace a missing one: its unique id, written into every entry that named the missing type.
    /// </summary>
    public interface ITypeUIDAndUpdate
    {
        string NewTypeUID { get; }
    }
}
