/*
 * One row of a configuration tree page: a named setting with its caption and its value kept as
 * text as the user sees it (lengths and angles in the document's display units, booleans as
 * "True"/"False", enums by member name), plus how the row is shown: visible, read-only, a list of
 * key/value choices, a Revit type picker or any object the row's template binds to (ValueObject).
 * Every property raises PropertyChanged, so the view model that holds the rows in an
 * ObservableCollectionEx hears each edit with the row as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.RP
{
    public class RuleParameterExtended : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _name;
        private string _caption;
        private string _valueString;
        private string _group;
        private string _toolTipDescription;
        private bool _readOnly;
        private bool _isVisible = true;
        private bool _separtator;
        private object _valueObject;
        private List<KeyValue> _keyValues;
        private ComboBoxRevitVM _comboBoxRevitVMDataContext;
        private Type _dataType;
        private Document _doc;

        public RuleParameterExtended()
        {
        }

        /// <summary>
        /// A row of a value of that spec (a length, as a rule) given in internal units, shown in the
        /// document's display units (written with format, if any).
        /// </summary>
        public RuleParameterExtended(Document doc, string name, string caption, ForgeTypeId unitType, double value, string format,
            bool isVisible = true, bool readOnly = false, string groupName = "")
        {
            Name = name;
            Caption = caption;
            IsVisible = isVisible;
            ReadOnly = readOnly;
            Group = groupName;
            _doc = doc;
            UnitType = unitType;
            ValueString = ToDisplay(doc, unitType ?? SpecTypeId.Length, value, format);
            SetDataType(typeof(double));
        }

        public string Name { get => _name; set => SetProperty(ref _name, value); }

        public string Caption { get => _caption; set => SetProperty(ref _caption, value); }

        /// <summary>The value as the user sees and edits it.</summary>
        public string ValueString { get => _valueString; set => SetProperty(ref _valueString, value); }

        public string Group { get => _group; set => SetProperty(ref _group, value); }

        /// <summary>The tool tip, or the name of the data template the row is shown with.</summary>
        public string ToolTipDescription { get => _toolTipDescription; set => SetProperty(ref _toolTipDescription, value); }

        public bool ReadOnly { get => _readOnly; set => SetProperty(ref _readOnly, value); }

        public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value); }

        public bool Separtator { get => _separtator; set => SetProperty(ref _separtator, value); }

        /// <summary>Whatever the row's template binds to besides the text: a nested model, rows of its own, ...</summary>
        public object ValueObject { get => _valueObject; set => SetProperty(ref _valueObject, value); }

        /// <summary>The choices of a drop-down row: the key is stored in ValueString, the value shown.</summary>
        public List<KeyValue> KeyValues { get => _keyValues; set => SetProperty(ref _keyValues, value); }

        /// <summary>The Revit type picker of a type row.</summary>
        public ComboBoxRevitVM ComboBoxRevitVMDataContext { get => _comboBoxRevitVMDataContext; set => SetProperty(ref _comboBoxRevitVMDataContext, value); }

        /// <summary>Checks a value the user typed: the message to show, or null when it is valid.</summary>
        public WeakFunc<Document, RuleParameterExtended, string> ValidationCallback { get; set; }

        public Type DataType { get => _dataType; set => _dataType = value; }

        public void SetDataType(Type type)
        {
            _dataType = type;
            OnPropertyChanged(nameof(DataType));
        }

        /// <summary>Adds a choice; tag marks it for the view (KeyValue.Tag).</summary>
        public void AddKeyValue(string key, string value, string tag = null)
        {
            var keyValues = KeyValues ?? new List<KeyValue>();
            keyValues.Add(new KeyValue(key, value) { Tag = tag });
            KeyValues = keyValues;
        }

        /// <summary>Raises PropertyChanged as sent by the given row (a group passes on its rows' changes).</summary>
        protected void RaisePropertyChanged(object sender, PropertyChangedEventArgs e) => PropertyChanged?.Invoke(sender, e);

        protected void OnPropertyChanged(string propertyName) => RaisePropertyChanged(this, new PropertyChangedEventArgs(propertyName));

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #region values

        public string GetValueString() => ValueString;

        /// <summary>The spec of the value (length, angle, ...): set by the length and angle factories and by SetValueDouble.</summary>
        public ForgeTypeId UnitType { get; set; }

        /// <summary>
        /// The value in internal units: the number shown, from the display units of UnitType in the
        /// row's document (the number as it is when the row has none); 0 when it is no number.
        /// </summary>
        public double ValueDouble =>
            TryParseNumber(ValueString, out double value) ? (UnitType != null && _doc != null ? ToInternal(_doc, UnitType, value) : value) : 0;

        /// <summary>Shows a value given in internal units in the document's display units of that spec.</summary>
        public void SetValueDouble(Document doc, ForgeTypeId unitType, double value)
        {
            _doc = doc;
            UnitType = unitType;
            ValueString = ToDisplay(doc, unitType, value, null);
        }

        public void SetReadOnly(bool readOnly) => ReadOnly = readOnly;

        /// <summary>An angle the user typed in display units, in radians; the default when it is no number.</summary>
        public double GetAngleValueDouble(Document doc, double defaultValue) => GetAngleValueDoubleFromDoubleOfFractional(doc, defaultValue);

        /// <summary>True only for a value reading "True" (any case).</summary>
        public bool GetValueBoolean() => bool.TryParse(ValueString, out bool value) && value;

        public int GetValueInteger(int defaultValue = 0) =>
            int.TryParse(ValueString?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;

        /// <summary>The value as a plain number (a decimal point or comma); the default when it is none.</summary>
        public double GetValueDouble(double defaultValue = 0) => TryParseNumber(ValueString, out double value) ? value : defaultValue;

        /// <summary>
        /// A length the user typed in the document's display units, as a decimal ("1219.2") or a
        /// fraction ("3/4", "1 1/2"), in internal units; the default when it is no number.
        /// </summary>
        public double GetLenghtValueDoubleFromDoubleOfFractional(Document doc, double defaultValue) =>
            TryParseNumber(ValueString, out double value) ? ToInternal(doc, SpecTypeId.Length, value) : defaultValue;

        /// <summary>
        /// The length a spacing or offset row holds, read as the validators check it; the default
        /// when it is no number.
        /// </summary>
        public double GetValueDoubleFromDoubleForValidation(Document doc, double defaultValue) =>
            GetLenghtValueDoubleFromDoubleOfFractional(doc, defaultValue);

        /// <summary>An angle the user typed in display units (degrees), in radians; the default when it is no number.</summary>
        public double GetAngleValueDoubleFromDoubleOfFractional(Document doc, double defaultValue) =>
            TryParseNumber(ValueString, out double value) ? ToInternal(doc, SpecTypeId.Angle, value) : defaultValue;

        /// <summary>
        /// Sets a length given in internal units, shown in the document's display units. With notify false the
        /// value is changed without telling the listeners.
        /// </summary>
        public void SetValueDoubleLength(Document doc, double value, bool notify)
        {
            string text = ToDisplay(doc, SpecTypeId.Length, value, null);
            if (notify)
                ValueString = text;
            else
                _valueString = text;
        }

        private static bool TryParseNumber(string text, out double value)
        {
            value = 0;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            text = text.Trim();
            if (double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return true;
            if (!MyUnit.CheckStringForFractions(text))
                return false;
            bool negative = text.StartsWith("-");
            string[] parts = text.TrimStart('-').Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string[] fraction = parts[parts.Length - 1].Split('/');
            value = double.Parse(fraction[0], CultureInfo.InvariantCulture) / double.Parse(fraction[1], CultureInfo.InvariantCulture);
            if (parts.Length > 1)
                value += double.Parse(parts[0], CultureInfo.InvariantCulture);
            if (negative)
                value = -value;
            return true;
        }

        private static ForgeTypeId DisplayUnit(Document doc, ForgeTypeId specTypeId)
        {
            ForgeTypeId unit = doc?.GetUnits().GetFormatOptions(specTypeId).GetUnitTypeId();
            return unit == null || unit.Empty() ? null : unit;
        }

        private static double ToInternal(Document doc, ForgeTypeId specTypeId, double value)
        {
            ForgeTypeId unit = DisplayUnit(doc, specTypeId);
            return unit == null ? value : UnitUtils.ConvertToInternalUnits(value, unit);
        }

        private static string ToDisplay(Document doc, ForgeTypeId specTypeId, double value, string format)
        {
            ForgeTypeId unit = DisplayUnit(doc, specTypeId);
            double shown = unit == null ? value : UnitUtils.ConvertFromInternalUnits(value, unit);
            return FormatNumber(shown, format);
        }

        private static string FormatNumber(double value, string format) =>
            string.IsNullOrEmpty(format) ? Math.Round(value, 6).ToString(CultureInfo.InvariantCulture) : value.ToString(format, CultureInfo.InvariantCulture);

        #endregion

        #region factories

        /// <summary>A length given in internal units, shown in the document's display units (written with format, if any).</summary>
        public static RuleParameterExtended CreateLength(Document doc, string name, string caption, double value, string format = null, bool isVisible = true, bool readOnly = false, string groupName = "")
        {
            var rp = new RuleParameterExtended { Name = name, Caption = caption, IsVisible = isVisible, ReadOnly = readOnly, Group = groupName };
            rp.ValueString = ToDisplay(doc, SpecTypeId.Length, value, format);
            rp.UnitType = SpecTypeId.Length;
            rp._doc = doc;
            rp.SetDataType(typeof(double));
            return rp;
        }

        /// <summary>A length given in internal units, shown in display units; editable false makes it read-only.</summary>
        public static RuleParameterExtended CreateDoubleLengthParameter(string name, string caption, double value, Document doc, bool isVisible = true, bool editable = true) =>
            CreateLength(doc, name, caption, value, null, isVisible, !editable);

        /// <summary>An angle given in radians, shown in display units (degrees).</summary>
        public static RuleParameterExtended CreateDoubleAngleParameter(string name, string caption, double value, Document doc, bool isVisible = true, bool readOnly = false)
        {
            var rp = new RuleParameterExtended { Name = name, Caption = caption, IsVisible = isVisible, ReadOnly = readOnly };
            rp.ValueString = ToDisplay(doc, SpecTypeId.Angle, value, null);
            rp.UnitType = SpecTypeId.Angle;
            rp._doc = doc;
            rp.SetDataType(typeof(double));
            return rp;
        }

        /// <summary>A plain number, shown as it is.</summary>
        public static RuleParameterExtended CreateDoubleParameterNonConverted(string name, string caption, double value, bool isVisible = true, bool readOnly = false)
        {
            var rp = new RuleParameterExtended { Name = name, Caption = caption, IsVisible = isVisible, ReadOnly = readOnly, ValueString = FormatNumber(value, null) };
            rp.SetDataType(typeof(double));
            return rp;
        }

        public static RuleParameterExtended CreateBooleanParameter(string name, string caption, bool value, bool isVisible = true, string toolTip = null, bool readOnly = false)
        {
            var rp = new RuleParameterExtended { Name = name, Caption = caption, IsVisible = isVisible, ToolTipDescription = toolTip, ReadOnly = readOnly, ValueString = Convert.ToString(value) };
            rp.SetDataType(typeof(bool));
            return rp;
        }

        public static RuleParameterExtended CreateIntParameter(string name, string caption, int value, bool isVisible = true, string toolTip = null)
        {
            var rp = new RuleParameterExtended { Name = name, Caption = caption, IsVisible = isVisible, ToolTipDescription = toolTip, ValueString = value.ToString(CultureInfo.InvariantCulture) };
            rp.SetDataType(typeof(int));
            return rp;
        }

        /// <summary>A choice of the enum's members: each by name, shown with its description.</summary>
        public static RuleParameterExtended CreateEnumParameter<T>(string name, string caption, T value, bool isVisible = true, bool readOnly = false) where T : struct, Enum
        {
            var rp = new RuleParameterExtended { Name = name, Caption = caption, IsVisible = isVisible, ReadOnly = readOnly };
            foreach (T member in Enum.GetValues(typeof(T)))
                rp.AddKeyValue(member.ToString(), EnumHellper.GetDescription(member), "");
            rp.ValueString = value.ToString();
            rp.SetDataType(typeof(string));
            return rp;
        }

        /// <summary>A free text of several lines.</summary>
        public static RuleParameterExtended CreateTextAreaParameter(string name, string caption, string value, bool isVisible = true)
        {
            var rp = new RuleParameterExtended { Name = name, Caption = caption, IsVisible = isVisible, ValueString = value, ToolTipDescription = "TextAreaDataTemplate" };
            rp.SetDataType(typeof(string));
            return rp;
        }

        /// <summary>A row that only shows its text.</summary>
        public static RuleParameterExtended CreateLabelTextParameter(string name, string text) =>
            new RuleParameterExtended { Name = name, Caption = text, ReadOnly = true, ToolTipDescription = "LabelDataTemplate" };

        /// <summary>A blank row that keeps the layout.</summary>
        public static RuleParameterExtended CreateEmptyRule() =>
            new RuleParameterExtended { Name = string.Empty, Caption = string.Empty, ReadOnly = true };

        #endregion
    }
}
