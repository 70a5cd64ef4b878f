/*
 * Holds loosely typed values under string keys, created on first write, where writes replace
 * existing values and failures are silently ignored.
 */
using System;
using System.Collections.Generic;

namespace LanmeNo.ElementExtentions.StorageClasses
{

    public class AdditionalObjects
    {
        /// <summary>
        /// Stays null until the first AddOrRefreshItem call.
        /// </summary>
        public Dictionary<string, object> Objects;

        public AdditionalObjects()
        {
        }

        /// <summary>
        /// A null key makes the dictionary throw, and that exception is swallowed, so nothing is
        /// stored.
        /// </summary>
        public void AddOrRefreshItem(string key, object value)
        {
            try
            {
                if (Objects == null)
                {
                    Objects = new Dictionary<string, object>();
                }

                if (Objects.ContainsKey(key))
                {
                    Objects[key] = value;
                }
                else
                {
                    Objects.Add(key, value);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns null for a missing key, for a stored null, and before anything has been added,
        /// since the null dictionary throws and the exception is caught.
        /// </summary>
        public object GetValue(string key)
        {
            try
            {
                if (Objects.ContainsKey(key))
                {
                    return Objects[key];
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
