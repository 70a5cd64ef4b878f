/*
 * Stores one layout's chosen field names, group names, field positions and hidden-column count as
 * XML, along with its configuration name and UID. The static helpers read a file, change one value
 * and write the whole object back. They swallow any failure, so a missing or unreadable file is
 * left untouched.
 */
#define DESKTOP

using System;
using System.Collections.Generic;

using System.Windows.Forms;

using LanmeNo.Utilities.SerializationUtils;
using LanmeNo.Utilities.AppDomainUtils;

using LanmeNo.Revit.Extentions.Utilities;

namespace LanmeNo.Revit.Extentions.Common.Controls.DataSerializations
{
    public class ElementFilterSelected
    {
        public string UID;
        public string ConfigurationName;
        public List<string> Fields;
        public List<string> Groups;
        /// <summary>
        /// Positions of the checked items in the field list, parallel to Fields when written by
        /// ElementFilter.SerializeSelected.
        /// </summary>
        public List<int> Indexes;
        public int HiddenColumnsCount;

        public static void SetConfigurationName(string fullFileName, string configurationName)
        {
            try
            {
                // If the file cannot be read, filterSelected is null, the assignment throws, and nothing is
                // written.
                var filterSelected = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(typeof(ElementFilterSelected), fullFileName, false, false) as ElementFilterSelected;
                filterSelected.ConfigurationName = configurationName;
                LanmeNo.Utilities.SerializationUtils.Serializer.SerializeXml(filterSelected, fullFileName);
            }
            catch (Exception)
            {
            }
        }

        public static void SetConfigurationUID(string fullFileName, string configurationUID)
        {
            try
            {
                var filterSelected = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(typeof(ElementFilterSelected), fullFileName, false, false) as ElementFilterSelected;
                filterSelected.UID = configurationUID;
                LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(filterSelected, fullFileName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns null both when reading fails and when the file yields no ElementFilterSelected.
        /// </summary>
        public static ElementFilterSelected DeserializeXml(string fullFileName)
        {
            try
            {
                var filterSelected = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(typeof(ElementFilterSelected), fullFileName, false, false);

                if (filterSelected != null)
                {
                    return filterSelected as ElementFilterSelected;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

    }
}
