namespace LanmeNo.Repository.Data.Factory.Interfaces
{
    public interface IFactory<T>
    {
        T Construct();
    }

    /// <summary>
    /// IFactory with parameter
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="THelper">Helper class for parameter</typeparam>
    public interface IFactory<T, THelper>
    {
        T Construct(THelper helper);
    }

    public interface IManyFactory<T, THelper>
    {
        System.Collections.Generic.IEnumerable<T> Construct(THelper helper);
    }
}
