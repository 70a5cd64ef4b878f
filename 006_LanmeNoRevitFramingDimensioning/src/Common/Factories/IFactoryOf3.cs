namespace LanmeNo.Revit.FramingDimensioning.Common.Factories
{
    /// <summary>
    /// Creates a T for a position from its details and a side; the position comes first.
    /// </summary>
    public interface IFactory<T, TDetails, TPosition, TSide>
    {
        T Create(TPosition position, TDetails details, TSide side);
    }
}
