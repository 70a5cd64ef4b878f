// Stands in for Revit's Autodesk.Revit.DB.ScheduleField: a column of a schedule.
using System.Linq;
using System.Collections.Generic;
namespace Autodesk.Revit.DB
{
    public class ScheduleField
    {
        internal ScheduleField(ScheduleFieldId fieldId, SchedulableField schedulableField)
        {
            FieldId = fieldId;
            _schedulableField = schedulableField;
            ParameterId = schedulableField?.ParameterId ?? ElementId.InvalidElementId;
            ColumnHeading = schedulableField?.Name ?? string.Empty;
        }

        public ScheduleFieldId FieldId { get; }

        public ElementId ParameterId { get; }

        public string ColumnHeading { get; set; }

        public bool IsHidden { get; set; }

        public string GetName() => ColumnHeading;

        private readonly SchedulableField _schedulableField;

        private List<TableCellCombinedParameterData> _combined = new List<TableCellCombinedParameterData>();

        private FormatOptions _formatOptions = new FormatOptions();

        public ScheduleFieldDisplayType DisplayType { get; set; } = ScheduleFieldDisplayType.Standard;

        public double GridColumnWidth { get; set; } = 0.1;

        public double SheetColumnWidth { get; set; } = 0.1;

        public ScheduleHeadingOrientation HeadingOrientation { get; set; } = ScheduleHeadingOrientation.Horizontal;

        public ScheduleHorizontalAlignment HorizontalAlignment { get; set; } = ScheduleHorizontalAlignment.Left;

        public ScheduleFieldId PercentageBy { get; set; }

        public ScheduleFieldId PercentageOf { get; set; }

        public bool TotalByAssemblyType { get; set; }

        public bool IsCalculatedField => _schedulableField?.FieldType == ScheduleFieldType.Formula || _schedulableField?.FieldType == ScheduleFieldType.Percentage;

        public bool IsCombinedParameterField => _combined.Count > 0;

        public SchedulableField GetSchedulableField() => _schedulableField;

        /// <summary>Stand-in only: the spec of the field's values.</summary>
        public ForgeTypeId SpecTypeId { get; set; } = new ForgeTypeId(string.Empty);

        public ForgeTypeId GetSpecTypeId() => SpecTypeId;

        public FormatOptions GetFormatOptions() => new FormatOptions(_formatOptions);

        public void SetFormatOptions(FormatOptions formatOptions) => _formatOptions = new FormatOptions(formatOptions);

        public IList<TableCellCombinedParameterData> GetCombinedParameters() => _combined.ToList();

        public bool IsValidCombinedParameters(IList<TableCellCombinedParameterData> data) => data != null && data.Count > 0;

        public void SetCombinedParameters(IList<TableCellCombinedParameterData> data) => _combined = data.ToList();
    }
}
