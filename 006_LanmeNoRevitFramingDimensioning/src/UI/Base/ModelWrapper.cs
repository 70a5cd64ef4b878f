/*
 * Base for view-facing wrappers: derived properties read and write the wrapped model's same-named
 * property through reflection.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace LanmeNo.Revit.FramingDimensioning.UI.Base
{
    public class ModelWrapper<ModelT> : ObservableObject
    {
        public ModelWrapper(ModelT model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));
            Model = model;
            modelType = typeof(ModelT);
        }

        private Type modelType;

        public ModelT Model { get; private set; }

        /// <summary>
        /// The caller's member name picks the model property. Equal values are skipped, so
        /// PropertyChanged is raised only when the value really changes.
        /// </summary>
        protected void SetValue<T>(T value, [CallerMemberName] string propertyName = "")
        {
            var property = modelType.GetProperty(propertyName);
            var current = (T)property.GetValue(Model);

            if (!Equals(value, current))
            {
                property.SetValue(Model, value);
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// A wrapper property whose name matches no public model property makes GetProperty return
        /// null, and the next call then throws.
        /// </summary>
        protected T GetValue<T>([CallerMemberName] string propertyName = "")
        {
            PropertyInfo myProperty = modelType.GetProperty(propertyName);
            return (T)myProperty.GetValue(Model);
        }
    }
}
