namespace LanmeNo.Revit.FramingDimensioning.Common.Factories
{
    /// <summary>
    /// Creates a T from a helper.
    /// </summary>
    public interface IFactory<T, THelper>
    {
        T Create(THelper helper);
    }
}
