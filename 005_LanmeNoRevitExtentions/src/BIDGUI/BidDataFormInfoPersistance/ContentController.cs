/*
 * Turns a layout's chosen fields into an array and a bracketed, comma-separated sort string.
 * Fields that the given table lacks are dropped, and the trimmed selection is saved back through
 * ElementFilter.SerializeSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;

namespace LanmeNo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
    public class ContentController
    {

        /// <summary>
        /// The base version returns objects whose lists are not set.
        /// </summary>
        public virtual void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = new ElementFilter();
            filterSelected = new ElementFilterSelected();
        }

        public string[] GetFilterSelectedFields(out string sortString, DataTable dataTable = null)
        {
            sortString = "";

            try
            {
                ElementFilter filter;
                ElementFilterSelected filterSelected;
                GetFilter(out filter, out filterSelected);

                bool update = false;

                bool removed = true;
                // Removing from a list inside foreach would throw, so each removal breaks out and
                // the scan restarts until a full pass removes nothing. With no dataTable, nothing
                // is removed.
                while (removed)
                {
                    removed = false;
                    foreach (string fieldName in filterSelected.Fields)
                    {
                        if (dataTable != null && !dataTable.Columns.Contains(fieldName))
                        {
                            filterSelected.Fields.Remove(fieldName);
                            update = true;
                            removed = true;
                            break;
                        }
                    }
                }

                // The selection is written back only when a field was dropped.
                if (update)
                {
                    filter.SerializeSelected(filterSelected);
                }

                foreach (string fieldName in filterSelected.Fields)
                {
                    sortString += ", [" + fieldName + "]";
                }

                // For example, fields Level and Area give ", [Level], [Area]", which is trimmed to
                // "[Level], [Area]". With no fields left, Substring(2) throws, so the method
                // returns null through the catch.
                sortString = sortString.Substring(2);

                return filterSelected.Fields.ToArray();
            }
            catch
            {
            }

            return null;
        }
    }
}
