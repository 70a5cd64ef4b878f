using System.Collections.Generic;

namespace LanmeNo.Utilities
{
    /// <summary>Maps values through a lookup table; a value the table lacks maps to itself.</summary>
    public class Transformation<T>
    {
        public Dictionary<T, T> TransformationItems { get; set; } = new Dictionary<T, T>();

        public T Transform(T value)
        {
            return value != null && TransformationItems != null && TransformationItems.TryGetValue(value, out T result) ? result : value;
        }
    }
}
