using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Runtime.CompilerServices;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base
{
    /// <summary>
    /// Wraps a dimensioning model for the view: its properties read and write the model's property of the
    /// same name, a change is told to the view, and Validate lets a wrapper check its values.
    /// A nested wrapper registered with RegisterComplex tells its changes on to this one.
    /// </summary>
    public class ModelWrapper<ModelT> : BindableBase, IValidatableObject
    {
        private readonly Type modelType;
        private readonly List<INotifyPropertyChanged> complexProperties = new List<INotifyPropertyChanged>();

        public ModelWrapper(ModelT model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));
            Model = model;
            modelType = typeof(ModelT);
        }

        public ModelT Model { get; private set; }

        protected void SetValue<T>(T value, [CallerMemberName] string propertyName = "")
        {
            PropertyInfo property = modelType.GetProperty(propertyName);
            var current = (T)property.GetValue(Model);

            if (!Equals(value, current))
            {
                property.SetValue(Model, value);
                OnPropertyChanged(propertyName);
            }
        }

        protected T GetValue<T>([CallerMemberName] string propertyName = "")
        {
            PropertyInfo property = modelType.GetProperty(propertyName);
            return (T)property.GetValue(Model);
        }

        protected void RegisterComplex<TModel>(ModelWrapper<TModel> wrapper)
        {
            if (wrapper == null || complexProperties.Contains(wrapper))
                return;

            complexProperties.Add(wrapper);
            wrapper.PropertyChanged += (sender, args) => OnPropertyChanged(args.PropertyName);
        }

        public virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }
}
