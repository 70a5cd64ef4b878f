namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
    /// <summary>
    /// A store that items can be saved to.
    /// </summary>
    public interface ISaveRepository<T>
    {
        void Save(T obj);
    }
}
