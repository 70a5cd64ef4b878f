using AcReflection = System.Reflection;

namespace LanmeNo.ElementUtils.Utils
{
    public class ReflectionUtilsGeneric<T> where T : class
    {
        public List<T> _found = new List<T>();

        private readonly HashSet<object> _visited = new HashSet<object>(ReferenceEqualityComparer.Instance);

        public void FindProperties(object obj)
        {
            if (obj == null || !_visited.Add(obj))
            {
                return;
            }
            if (obj is T)
            {
                _found.Add(obj as T);
            }
            Type type = obj.GetType();

            //Help to exit earlier to save time
            if (type.AssemblyQualifiedName.Contains("Autodesk.Revit.DB"))
            {
                return;
            }

            // Iterate through all the properties of the object
            AcReflection.PropertyInfo[] properties = type.GetProperties();
            foreach (AcReflection.PropertyInfo prop in properties)
            {
                try
                {
                    // Check if the property type is a primitive type or string
                    if (prop.PropertyType.IsPrimitive || prop.PropertyType == typeof(string) || prop.Name == "AllAvailableConfigurations")
                    {
                        continue;
                    }

                    // Get the value of the property
                    object value = prop.GetValue(obj, null);

                    // Check if the value is not null
                    if (value != null)
                    {
                        // Check if the value is a list or array
                        if (value is System.Collections.IList list)
                        {
                            // Iterate through the elements of the list
                            foreach (object element in list)
                            {
                                // Recursively explore nested objects
                                FindProperties(element);
                            }
                        }
                        else
                        {
                            // Recursively explore nested objects
                            FindProperties(value);
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
