/*
 * A string key/value pair with static helpers that treat a List<KeyValue> as a small map. Lookups
 * scan the list in order and return the first entry whose key matches.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.ElementExtentions.StorageClasses
{

    public class KeyValue
    {
        public string Key;
        public string Value;

        /// <summary>
        /// Tag is a private field with an XmlIgnore property, so XML serialization never writes it.
        /// </summary>
        private string tag;

        /// <summary>
        /// The XmlIgnore properties mirror Key and Value, so serialization writes each only once,
        /// through the public fields.
        /// </summary>
        [XmlIgnore]
        public string Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        [XmlIgnore]
        public string KeyPROP
        {
            get { return this.Key; }
            set { this.Key = value; }
        }

        [XmlIgnore]
        public string ValueKPROP
        {
            get { return this.Value; }
            set { this.Value = value; }
        }

        public KeyValue()
        {

        }

        public KeyValue(string Key, string Value)
        {
            this.Key = Key;
            this.Value = Value;
        }

        /// <summary>
        /// The list is passed by ref so that a null list, once created here, reaches the caller.
        /// Only the first entry with this key is updated.
        /// </summary>
        public static void AddItem(ref List<KeyValue> list, string Key, string Value)
        {
            if (list == null)
                list = new List<KeyValue>();

            KeyValue kvPair = KeyValue.GetItem(list, Key);
            if (kvPair == null)
                list.Add(new KeyValue(Key, Value));
            else
                kvPair.Value = Value;
        }


        /// <summary>
        /// Adds only when the exact key and value pair is absent. The same key with a new value is
        /// appended as a second entry, and key lookups still return the older one.
        /// </summary>
        public static void AddItemIfBothUnique(ref List<KeyValue> list, string Key, string Value)
        {
            if (list == null)
                list = new List<KeyValue>();

            var pair = KeyValue.GetItem(list, Key, Value);
            if (pair == null)
                list.Add(new KeyValue(Key, Value));
        }

        public static KeyValue GetItem(List<KeyValue> list, string Key)
        {
            try
            {
                if (list != null && list.Count > 0)
                {
                    foreach (KeyValue kv in list)
                    {
                        if (kv.Key == Key)
                            return kv;
                    }
                }
            }
            catch { }

            return null;
        }


        public static KeyValue GetItem(List<KeyValue> list, string Key, string Value)
        {
            try
            {
                if (list != null && list.Count > 0)
                {
                    foreach (KeyValue kv in list)
                    {
                        if (kv.Key == Key && kv.Value == Value)
                            return kv;
                    }
                }
            }
            catch { }

            return null;
        }


        public static string GetItemValue(List<KeyValue> list, string Key)
        {
            try
            {
                if (list != null && list.Count > 0)
                {
                    foreach (KeyValue kv in list)
                    {
                        if (kv.Key == Key)
                            return kv.Value;
                    }
                }
            }
            catch { }

            return null;
        }



        /// <summary>
        /// A missing key yields null, which Convert.ToBoolean turns into false. "True" and "false"
        /// are read case-insensitively. Any other text throws, and the method returns false.
        /// </summary>
        public static bool GetItemValueAsBoolean(List<KeyValue> list, string Key)
        {
            try
            {
                return Convert.ToBoolean(KeyValue.GetItemValue(list, Key));
            }
            catch { }

            return false;
        }


        /// <summary>
        /// Compares in one direction only: keys present only in y are ignored. So x={a:1} and
        /// y={a:1,b:2} give true. An entry in x with a null value equals a key that is absent from
        /// y. A null x returns false.
        /// </summary>
        public static bool AreValuesEquals(List<KeyValue> x, List<KeyValue> y)
        {
            try
            {
                foreach (KeyValue kv in x)
                {
                    if (kv.Value != KeyValue.GetItemValue(y, kv.Key))
                        return false;
                }

                return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Each pair is copied into a new object, so changes to the clone do not touch the
        /// original. Tag is not copied. A null input gives an empty list.
        /// </summary>
        public static List<KeyValue> Clone(List<KeyValue> oldValue)
        {
            var rtrnVal = new List<KeyValue>();

            try
            {
                foreach (KeyValue kv in oldValue)
                {
                    rtrnVal.Add(new KeyValue(kv.Key, kv.Value));
                }

            }
            catch (Exception)
            {
            }

            return rtrnVal;
        }

    }
}
