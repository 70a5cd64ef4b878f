using Autodesk.Revit.DB;
using AcReflection = System.Reflection;

namespace LanmeNo.ElementUtils.Utils
{
    /// <summary>
    /// This section is used under Framing Missing Types Report
    /// </summary>
    public class ReflectionUtilsFramingMissingTypesReport<T> where T : class
    {
        public List<T> _found = new List<T>();

        public static List<T1> FindPropertiesOfType<T1>(object obj) where T1 : class
        {
            try
            {
                ReflectionUtilsFramingMissingTypesReport<T1> utils = new ReflectionUtilsFramingMissingTypesReport<T1>();
                utils.FindProperties(obj, 0);
                return utils._found;
            }
            catch
            {
            }
            return new List<T1>();
        }

        public void FindProperties(object obj, int counter)
        {
            if (counter > 20)
            {
                return;
            }
            if (obj == null || (obj is ElementId))
            {
                return;
            }
            if (obj is T)
            {
                _found.Add(obj as T);
            }
            Type type = obj.GetType();

            //Help to exit earlier to save time
            if (type.AssemblyQualifiedName.Contains("Autodesk.Revit.DB") || type.AssemblyQualifiedName.Contains("System.Windows"))
            {
                return;
            }

            // Iterate through all the properties of the object
            AcReflection.PropertyInfo[] properties = type.GetProperties(AcReflection.BindingFlags.Public | AcReflection.BindingFlags.NonPublic | AcReflection.BindingFlags.Instance);
            foreach (AcReflection.PropertyInfo prop in properties)
            {
                try
                {
                    // Check if the property type is a primitive type or string
                    if (prop.PropertyType.IsPrimitive || prop.PropertyType == typeof(string))
                    {
                        continue;
                    }

                    try
                    {
                        // Skip the property excluded by name
                        if (prop.Name == "AllAvailableConfigurations")
                            continue;

                        // Get the value of the property
                        object value = prop.GetValue(obj, null);

                        // Check if the value is not null
                        if (value != null)
                        {
                            // Recursively explore nested objects
                            int newCounter = counter + 1;

                            // Check if the value is a list or array
                            if (value is System.Collections.IList list)
                            {
                                // Iterate through the elements of the list
                                foreach (object element in list)
                                {
                                    // Recursively explore nested objects
                                    FindProperties(element, newCounter);
                                }
                            }
                            else
                            {
                                if (prop.PropertyType == typeof(T) && (newCounter > 20 || value is ElementId))
                                {
                                    _found.Add(value as T);
                                }

                                // Recursively explore nested objects
                                FindProperties(value, newCounter);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                catch
                {

                }
            }
            
            #region Fields

            #region Ac Applications

            try
            {
                //Check if it is an Ac assembly , through the name qualifier
                if (type.AssemblyQualifiedName.StartsWith("Ac."))
                {
                    if (counter > 7)
                    {
                        return;
                    }
                    // Iterate through all the non-public fields of the object
                    AcReflection.FieldInfo[] fields = type.GetFields(AcReflection.BindingFlags.NonPublic | AcReflection.BindingFlags.Instance);
                    foreach (AcReflection.FieldInfo field in fields)
                    {
                        try
                        {
                            //Check if the field type comes from an Ac assembly
                            if (field.FieldType.AssemblyQualifiedName.StartsWith("Ac."))
                            {
                                if (field.FieldType.Name.Contains("CommonTypeInfoBaseVM") || field.FieldType.ToString().Contains(".LayeredTypes") || field.FieldType.ToString().Contains("OriginalTypeInfoNotFoundInCurrentProject"))
                                {
                                    // Check if the field type is a primitive type or string
                                    if (field.FieldType.IsPrimitive || field.FieldType == typeof(string))
                                    {
                                        continue;
                                    }

                                    // Check if the field is private or not
                                    if (field.IsPublic)
                                    {
                                        continue;
                                    }

                                    try
                                    {
                                        // Get the value of the field
                                        object value = field.GetValue(obj);

                                        // Check if the value is not null
                                        if (value != null)
                                        {
                                            // Recursively explore nested objects
                                            int newCounter = counter + 1;

                                            // Check if the value is a list or array
                                            if (value is System.Collections.IList list)
                                            {
                                                // Iterate through the elements of the list
                                                foreach (object element in list)
                                                {
                                                    // Recursively explore nested objects
                                                    FindProperties(element, newCounter);
                                                }
                                            }
                                            else
                                            {
                                                if (field.FieldType == typeof(T) && (newCounter > 20 || value is ElementId))
                                                {
                                                    _found.Add(value as T);
                                                }
                                                FindProperties(value, newCounter);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            #endregion

            #endregion
        }
    }
}
