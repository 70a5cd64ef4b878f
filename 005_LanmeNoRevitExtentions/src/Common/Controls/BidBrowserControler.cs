/*
 * Works out which selected filter fields can be used to sort a table. GetFilterSelectedFields gets
 * the filter and its selection from the overridable GetFilter. It drops every selected field that
 * has no matching column in the given table and writes a trimmed selection back through the
 * filter. It returns the remaining fields and a bracketed sort expression built from them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElementFilter = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;
using ElementFilterSelected = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilterSelected;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class BidBrowserControler
    {

        #region Getfilter
        /// <summary>
        /// The base version returns new, empty filter objects; subclasses override it to supply a
        /// stored filter and selection.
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
                ElementFilter filter = null;
                ElementFilterSelected filterSelected = null;
                GetFilter(out filter, out filterSelected);
                var filterSelectedCount = filterSelected.Fields.Count;

                bool removed;
                // The scan restarts after each removal because removing from Fields inside a
                // foreach would break its enumerator. With a null table nothing is removed.
                do
                {
                    removed = false;
                    foreach (var filterSelectedField in filterSelected.Fields)
                    {
                        if (dataTable != null)
                            if (!dataTable.Columns.Contains(filterSelectedField))
                            {
                                filterSelected.Fields.Remove(filterSelectedField);
                                removed = true;
                                break;
                            }
                    }
                } while (removed);

                // The trimmed selection is saved only when at least one field was dropped.
                if (filterSelected.Fields.Count != filterSelectedCount)
                {
                    filter.SerializeSelected(filterSelected);
                }

                foreach (var filterSelectedField in filterSelected.Fields)
                {
                    sortString += $", [{filterSelectedField}]";
                }
                // This strips the leading ", ": fields A and B give "[A], [B]", and no fields
                // leave an empty string.
                if (sortString.Length > 0)
                    sortString = sortString.Substring(2);
                return filterSelected.Fields.ToArray();
            }
            catch { }

            // Reached only when something above threw; sortString then stays empty.
            return null;
        }
        #endregion
    }
}
