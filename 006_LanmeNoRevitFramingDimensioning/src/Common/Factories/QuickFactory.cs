/*
 * Turns a delegate into a factory, so a lambda can be passed where a factory is needed; Create
 * just invokes it.
 */
namespace LanmeNo.Revit.FramingDimensioning.Common.Factories
{
    public class QuickFactory<T, THelper> : IFactory<T, THelper>
    {
        Func<THelper, T> _factoryFunc;
        public QuickFactory(Func<THelper, T> factoryFunc)
        {
            _factoryFunc = factoryFunc;
        }

        public T Create(THelper helper)
        {
            return _factoryFunc.Invoke(helper);
        }
    }
}
