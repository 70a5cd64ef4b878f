/*
 * Looks up schedule views in a Revit document by name or unique id, and reads a schedule's fields,
 * filters and sort/group fields from its definition. Each lookup catches its own exceptions and
 * reports failure as null, an invalid id or an empty list. The extended-list methods read the
 * filters or sort fields first, then the field list, and pair each entry with the field whose
 * FieldId matches. The pairs come back as ScheduleFieldExtended or ScheduleSortGroupFieldExtended
 * holders. CopyScheduleFieldInfo pushes one field's display settings onto another, one property at
 * a time. ElementFilterFromSelectionFilter wraps a selection filter so its AllowElement test can
 * be called through PassesFilter methods.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    /// Stateless helpers. Because every method swallows its exceptions, callers must check results
    /// for null, InvalidElementId or an empty list.
    /// </summary>
    public static class ScheduleUtils
    {
        public static ViewSchedule GetScheduleByName(Document document, string scheduleName)
        {
            try
            {
                // The class filter limits the collector to ViewSchedule elements, which keeps the
                // Cast below from meeting other element types.
                ElementClassFilter filter = new ElementClassFilter(typeof(ViewSchedule));
                FilteredElementCollector collector = new FilteredElementCollector(document);
                collector.WherePasses(filter);
                // The name match is exact and case-sensitive. First throws when nothing matches,
                // the catch absorbs that, and the method returns null. If two schedules share a
                // name, the one the collector yields first is returned.
                return collector.Where(element => element.Name == scheduleName).Cast<ViewSchedule>().First();
            }
            catch(Exception exc)
            {

            }
            return null;
        }

        public static ViewSchedule GetScheduleByUID(Document document, string scheduleUID)
        {
            try
            {
                ElementClassFilter filter = new ElementClassFilter(typeof(ViewSchedule));
                FilteredElementCollector collector = new FilteredElementCollector(document);
                collector.WherePasses(filter);
                // Same pattern as the name lookup, matching on UniqueId. An id with no matching
                // schedule also ends in null through the caught exception.
                return collector.Where(element => element.UniqueId == scheduleUID).Cast<ViewSchedule>().First();
            }
            catch (Exception exc)
            {

            }
            return null;
        }

        /// <summary>
        /// Finds the schedule column backed by the given schedulable field. Returns null when
        /// either argument is null, when no column matches, or when reading the definition throws.
        /// </summary>
        public static ScheduleField GetExistingScheduleField(ViewSchedule schedule, SchedulableField schedulableField)
        {
            ScheduleField outField = null;
            try
            {
                if (schedule != null && schedulableField != null)
                {
                    // GetFieldOrder yields ids in column display order, so the first matching
                    // column in that order is returned.
                    foreach (ScheduleFieldId fieldId in schedule.Definition.GetFieldOrder())
                    {
                        // Each field is read inside its own try, so one field that throws is
                        // skipped and the scan moves on to the next.
                        try
                        {
                            ScheduleField f = schedule.Definition.GetField(fieldId) as ScheduleField;
                            // Calculated fields are ruled out before GetSchedulableField is asked
                            // for them.
                            if (f != null && !f.IsCalculatedField && f.GetSchedulableField() == schedulableField)
                            {
                                return f;
                            }
                        }
                        catch { }
                    }
                }
            }
            catch (Exception exc)
            {

            }
            return outField;
        }

        /// <summary>
        /// Returns a category id only for a list of exactly one. A null list, an empty list or a
        /// two-item list all return InvalidElementId.
        /// </summary>
        public static ElementId GetCategoryIdForSchedule(List<Category> categories)
        {
            var output = ElementId.InvalidElementId;
            try
            {
                if (categories != null && categories.Count == 1)
                {
                    return categories[0].Id;
                }
            }
            catch
            {

            }
            return output;
        }

        /// <summary>
        /// Collects the schedule's columns in display order. A field that throws or is not a
        /// ScheduleField is left out, so the result can be shorter than the field order.
        /// </summary>
        public static List<ScheduleField> GetExistingScheduleFields(ViewSchedule schedule)
        {
            List<ScheduleField> outputFields = new List<ScheduleField>();
            try
            {
                if (schedule != null)
                {

                    foreach (ScheduleFieldId fieldId in schedule.Definition.GetFieldOrder())
                    {
                        try
                        {
                            ScheduleField field = schedule.Definition.GetField(fieldId) as ScheduleField;
                            if (field != null)
                            {
                                outputFields.Add(field);
                            }
                        }
                        catch { }
                    }
                }
            }
            catch (Exception exc)
            {

            }
            return outputFields;
        }

        /// <summary>
        /// Maps fields to their parameter ids in input order.
        /// </summary>
        public static List<ElementId> GetParametersIds(List<ScheduleField> inputScheduleFields)
        {
            List<ElementId> outList = new List<ElementId>();
            try
            {
                if (inputScheduleFields != null)
                {
                    foreach (ScheduleField field in inputScheduleFields)
                    {
                        // Null fields and fields whose ParameterId is InvalidElementId are
                        // dropped. Duplicates are kept: two fields on the same parameter add that
                        // id twice.
                        if (field != null && field.ParameterId != null && field.ParameterId != ElementId.InvalidElementId)
                        {
                            outList.Add(field.ParameterId);
                        }
                    }
                }
            }
            catch (Exception exc)
            {

            }
            return outList;
        }

        /// <summary>
        /// Returns the definition's filters as a new list. A null schedule, a null definition or a
        /// thrown exception all give an empty list.
        /// </summary>
        public static List<ScheduleFilter> GetExistingFilters(ViewSchedule inputSchedule)
        {
            List<ScheduleFilter> outFilters = new List<ScheduleFilter>(); 
            try
            {
                if (inputSchedule != null && inputSchedule.Definition != null)
                {
                    return inputSchedule.Definition.GetFilters().ToList();
                }
            }
            catch (Exception exc)
            {

            }
            return outFilters;
        }

        /// <summary>
        /// Pairs each schedule filter with the column it filters on, in the order GetFilters
        /// returns the filters.
        /// </summary>
        public static List<ScheduleFieldExtended> GetScheduleFiltersExtended(ViewSchedule inputSchedule)
        {
            List<ScheduleFieldExtended> outList = new List<ScheduleFieldExtended>();
            try
            {
                if (inputSchedule != null)
                {
                    List<ScheduleFilter> filters = GetExistingFilters(inputSchedule);
                    // With no filters, or with no readable fields below, the empty list is
                    // returned without any pairing.
                    if (filters != null && filters.Count > 0)
                    {
                        List<ScheduleField> fields = GetExistingScheduleFields(inputSchedule);
                        if (fields != null && fields.Count > 0)
                        {
                            foreach (ScheduleFilter filter in filters)
                            {
                                try
                                {
                                    // Find returns the first column whose FieldId equals the
                                    // filter's. A filter with no matching column produces no
                                    // entry. Two filters on one column give two entries sharing
                                    // that column.
                                    ScheduleField f = fields.Find(x => x.FieldId == filter.FieldId);
                                    if (f != null)
                                    {
                                        outList.Add(new ScheduleFieldExtended(filter, f));
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {

            }
            return outList;
        }

        /// <summary>
        /// Same pairing as the filter version, applied to sort/group entries in GetSortGroupFields
        /// order.
        /// </summary>
        public static List<ScheduleSortGroupFieldExtended> GetScheduleSortFiledsExtended(ViewSchedule inputSchedule)
        {
            List<ScheduleSortGroupFieldExtended> outList = new List<ScheduleSortGroupFieldExtended>();
            try
            {
                if (inputSchedule != null)
                {
                    List<ScheduleSortGroupField> filters = GetExistingSortFields(inputSchedule);
                    if (filters != null && filters.Count > 0)
                    {
                        List<ScheduleField> fields = GetExistingScheduleFields(inputSchedule);
                        if (fields != null && fields.Count > 0)
                        {
                            foreach (ScheduleSortGroupField sortField in filters)
                            {
                                try
                                {
                                    // An unmatched sort/group entry is dropped; several entries on
                                    // one column each get their own pair.
                                    ScheduleField f = fields.Find(x => x.FieldId == sortField.FieldId);
                                    if (f != null)
                                    {
                                        outList.Add(new ScheduleSortGroupFieldExtended(sortField, f));
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {

            }
            return outList;
        }

        /// <summary>
        /// Returns a copy of the definition's sort/group list, or an empty list on a null schedule,
        /// a null definition or an exception.
        /// </summary>
        public static List<ScheduleSortGroupField> GetExistingSortFields(ViewSchedule inputSchedule)
        {
            List<ScheduleSortGroupField> outList = new List<ScheduleSortGroupField>();
            try
            {
                if (inputSchedule != null && inputSchedule.Definition != null)
                {
                    outList = inputSchedule.Definition.GetSortGroupFields().ToList();
                }
            }
            catch (Exception exc)
            {

            }
            return outList;
        }

        /// <summary>
        /// Copies settings from neededField onto existingField. Nothing happens unless both are
        /// non-null. Each setting is applied in its own try, so a setter that rejects a value
        /// leaves the earlier changes in place and the later settings are still tried.
        /// </summary>
        public static void CopyScheduleFieldInfo(ref ScheduleField existingField, ScheduleField neededField)
        {
            try
            {
                if (existingField != null && neededField != null)
                {

                    // Combined parameters are copied only when both fields are combined-parameter
                    // fields and existingField accepts the list through IsValidCombinedParameters.
                    // Otherwise the list is left as it was.
                    if (existingField.IsCombinedParameterField && neededField.IsCombinedParameterField)
                    {
                        try
                        {
                            IList<TableCellCombinedParameterData> combinedParameters = neededField.GetCombinedParameters();
                            if (existingField.IsValidCombinedParameters(combinedParameters))
                            {
                                existingField.SetCombinedParameters(combinedParameters);
                            }
                        }
                        catch { }
                    }

                    try
                    {
                    
                        // Most settings are written only when the two values differ, so equal
                        // values cause no write.
                        if (existingField.ColumnHeading != neededField.ColumnHeading)
                        {
                            existingField.ColumnHeading = neededField.ColumnHeading;
                        }

                    }
                    catch { }

                    try
                    {
                    
                        if (existingField.GridColumnWidth != neededField.GridColumnWidth)
                        {
                            existingField.GridColumnWidth = neededField.GridColumnWidth;
                        }

                    }
                    catch { }

                    try
                    {
                    
                        if (existingField.DisplayType != neededField.DisplayType)
                        {
                            existingField.DisplayType = neededField.DisplayType;
                        }

                    }
                    catch { }

                    try
                    {
                    
                        // HeadingOrientation is assigned without a prior comparison.
                        existingField.HeadingOrientation = neededField.HeadingOrientation;

                    }
                    catch { }

                    try
                    {
                    
                        if (existingField.HorizontalAlignment != neededField.HorizontalAlignment)
                        {
                            existingField.HorizontalAlignment = neededField.HorizontalAlignment;
                        }

                    }
                    catch { }

                    try
                    {
                    
                        if (existingField.IsHidden != neededField.IsHidden)
                        {
                            existingField.IsHidden = neededField.IsHidden;
                        }

                    }
                    catch { }

                    try
                    {
                    
                        if (existingField.PercentageBy != neededField.PercentageBy)
                        {
                            existingField.PercentageBy = neededField.PercentageBy;
                        }

                    }
                    catch { }

                    try
                    {
                    
                        if (existingField.PercentageOf != neededField.PercentageOf)
                        {
                            existingField.PercentageOf = neededField.PercentageOf;
                        }

                    }
                    catch { }

                    try
                    {
                    
                        if (existingField.SheetColumnWidth != neededField.SheetColumnWidth)
                        {
                            existingField.SheetColumnWidth = neededField.SheetColumnWidth;
                        }

                    }
                    catch { }

                    try
                    {
                    
                        if (existingField.TotalByAssemblyType != neededField.TotalByAssemblyType)
                        {
                            existingField.TotalByAssemblyType = neededField.TotalByAssemblyType;
                        }

                    }
                    catch { }

                    try
                    {
                    
                        // ColumnHeading is compared and copied a second time here, after all the
                        // other settings.
                        if (existingField.ColumnHeading != neededField.ColumnHeading)
                        {
                            existingField.ColumnHeading = neededField.ColumnHeading;
                        }

                    }
                    catch { }

                    try
                    {
                        // Format options move only between fields of the same spec type. A length
                        // field onto a length field copies them; a length field onto an area field
                        // keeps its own format.
                        if (existingField.GetSpecTypeId() == neededField.GetSpecTypeId())
                        {
                            FormatOptions formatOptions = neededField.GetFormatOptions();
                            existingField.SetFormatOptions(formatOptions);
                        }
                    }
                    catch { }
                }
            }
            catch (Exception exc)
            {

            }
        }
    }

    /// <summary>
    /// Holder pairing a schedule filter with the column it tests, as built by
    /// GetScheduleFiltersExtended. Both properties are settable, so either half can be replaced
    /// after construction.
    /// </summary>
    public class ScheduleFieldExtended
    {
        ScheduleFilter _filter;
        ScheduleField _field;

        public ScheduleFilter Filter
        {
            get { return  _filter; }
            set { _filter = value; }
        }
        public ScheduleField Field
        {
            get { return _field; }
            set { _field = value; }
        }

        public ScheduleFieldExtended(ScheduleFilter filter,  ScheduleField field)
        {
            _filter = filter;
            _field = field;
        }
    }

    /// <summary>
    /// Holder pairing a sort/group entry with its column, as built by
    /// GetScheduleSortFiledsExtended. Both halves can be reassigned.
    /// </summary>
    public class ScheduleSortGroupFieldExtended
    {
        ScheduleSortGroupField _sortField;
        ScheduleField _field;

        public ScheduleSortGroupField SortField
        {
            get { return _sortField; }
            set { _sortField = value; }
        }
        public ScheduleField Field
        {
            get { return _field; }
            set { _field = value; }
        }

        public ScheduleSortGroupFieldExtended(ScheduleSortGroupField sortField, ScheduleField field)
        {
            _sortField = sortField;
            _field = field;
        }
    }

    /// <summary>
    /// Logical-and element filter that carries an ISelectionFilter. Its PassesFilter overloads
    /// answer from the stored selection filter, not from the two FamilyInstance class filters given
    /// to the base.
    /// </summary>
    public class ElementFilterFromSelectionFilter : LogicalAndFilter
    {
        /// <summary>
        /// Selection filter whose AllowElement decides every result of the PassesFilter methods
        /// below.
        /// </summary>
        private ISelectionFilter _filter;

        public ElementFilterFromSelectionFilter(
            ISelectionFilter filter) 
            : base(new ElementClassFilter(typeof(FamilyInstance)),
                  new ElementClassFilter(typeof(FamilyInstance)))    // LogicalAndFilter demands two arguments though we don't need it here
        {
            _filter = filter;
        }

        /// <summary>
        /// The result comes straight from AllowElement for the given element.
        /// </summary>
        public bool PassesFilter(Element el)
        {
            return _filter.AllowElement(el);
        }

        public bool PassesFilter(Document doc, ElementId id)
        {
            // The element is fetched by id through CollectorUtils.GetElement and then passed to
            // AllowElement, so the outcome for a missing id depends on what that lookup and the
            // selection filter do with its result.
            return _filter.AllowElement(ElementUtils.CollectorUtils.GetElement(doc, id));
        }
    }
}
