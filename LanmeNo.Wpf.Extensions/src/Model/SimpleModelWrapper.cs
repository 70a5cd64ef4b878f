/*
 * A view model over one model object: the view model edits the model it was given and raises
 * PropertyChanged for the properties it shows.
 */
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Wpf.Extensions.Model
{
    public class SimpleModelWrapper<T> : BindableBase
    {
        public SimpleModelWrapper(T model)
        {
            Model = model;
        }

        public T Model { get; }
    }
}
