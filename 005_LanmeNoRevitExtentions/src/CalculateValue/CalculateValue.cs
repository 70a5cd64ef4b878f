/*
 * Lets a user type a formula over element parameters and evaluates it once for each element. The
 * constructor takes parameter name/value pairs plus, for each parameter in the same order, a list
 * holding one value per element. The Function and Parameters buttons only append text to the
 * formula box. The Calculate button, or the public Calculate method, substitutes each element's
 * values into the formula to build one expression per element, compiles each with the calculator,
 * and collects the results before closing with OK. Callers read the results and the last picked
 * parameter through the public properties after the dialog closes.
 */
using LanmeNo.Common;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.CalculateValue;

public partial class CalculateValue : Form
{
    /// <summary>
    /// Value of the parameter most recently picked through the Parameters button; it stays null
    /// until a pick is made and is what SelectedId returns.
    /// </summary>
    private object _lvItem;
    private string _lvItemText;
    private IEnumerable<KeyValuePair<string, object>> _items;
    List<string> MathItems = new List<string>();
    /// <summary>
    /// Results appended during calculation and exposed through SelectedCalculatedValues; each
    /// calculation run clears the list first.
    /// </summary>
    List<object> _calculatedResults = new List<object>();
    /// <summary>
    /// Names in item order, null keys skipped. A name's position here is the outer index into
    /// _parametersValues, so both must list parameters in the same order.
    /// </summary>
    List<string> parameterNames = new List<string>();
    /// <summary>
    /// Outer index is the parameter and inner index is the element, so _parametersValues[0].Count
    /// is taken as the number of elements.
    /// </summary>
    List<List<object>> _parametersValues = new List<List<object>>();
    StorageType _storageType = StorageType.Double;
    /// <summary>
    /// Maps a name to its position among the items with non-null keys, which
    /// ButtonReadParameters_Click uses to find the item again with ElementAt.
    /// </summary>
    Dictionary<string, int> _parameterNameIndexInItemDictionary = new Dictionary<string, int>();

    /// <summary>
    /// Compiles and evaluates each per-element expression in CalculateFormulaFromText.
    /// </summary>
    JITCalculator _calculator = new JITCalculator();

    /// <summary>
    /// Initializes a new instance of the <see cref="CalculateValue"/> class.
    /// </summary>
    public CalculateValue()
    {
        InitializeComponent();
        // Localized control texts are applied only at run time, not inside the designer.
        if (!this.DesignMode)
            Ac.Mui.Localization.SetControlsText(this);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CalculateValue"/> class.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <param name="parametersValues">The parameters values.</param>
    /// <param name="storageType">Type of the storage.</param>
    public CalculateValue(IEnumerable<KeyValuePair<string, object>> items, List<List<object>> parametersValues, StorageType storageType) : this()
    {
        _storageType = storageType;
        _items = items;

        int parameterNameIndex = 0;

        foreach (KeyValuePair<string, object> item in _items)
        {
            if (item.Key != null)
            {
                string parameterName = item.Key.ToString();

                parameterNames.Add(parameterName);

                // When a name repeats, the first position wins, so a later duplicate is never
                // mapped.
                if (!_parameterNameIndexInItemDictionary.ContainsKey(parameterName))
                    _parameterNameIndexInItemDictionary.Add(parameterName, parameterNameIndex);

                parameterNameIndex++;
            }
        }

        _parametersValues = parametersValues;

        PelreLia.Gui.GuiDisableCompatibleTextRendering.Run(this);
    }

    private void ButtonReadParameters_Click(object sender, EventArgs e)
    {
        List<string> itemStrings = null;
        try
        {
            // The picker shows names sorted alphabetically, so its SelectedId indexes this sorted
            // list rather than item order.
            itemStrings = parameterNames.OrderBy(k => k).ToList();
        }
        catch (Exception)
        { }

        if (itemStrings != null && itemStrings.Count > 0)
        {
            using SelectParameterListForm selectParameterForm = new SelectParameterListForm(itemStrings);

            selectParameterForm.Text = Ac.Mui.Localization.GetString("SelectParameterForm");

            if (selectParameterForm.ShowDialog() == DialogResult.OK && selectParameterForm.SelectedId >= 0)
            {
                // Maps the sorted pick back to the original item through the dictionary, then
                // appends that item's key to the formula and stores its value and key for
                // SelectedId and SelectedText.
                var pickedItem = _items.Where(item => item.Key != null).ElementAt(_parameterNameIndexInItemDictionary[itemStrings[selectParameterForm.SelectedId]]);
                TextBoxParametersCalculateFormula.Text += pickedItem.Key.ToString();
                _lvItem = pickedItem.Value;
                _lvItemText = pickedItem.Key.ToString();

                TextBoxParametersCalculateFormula.Focus();
                TextBoxParametersCalculateFormula.Select(TextBoxParametersCalculateFormula.Text.Length, 0);
            }
        }
    }

    private void ButtonCalculateFormula_Click(object sender, EventArgs e)
    {
        string txtFormula = TextBoxParametersCalculateFormula.Text;

        if (!string.IsNullOrEmpty(txtFormula))
        {
            // Uses the progress display; the dialog closes with OK only when every element's
            // formula compiled.
            if (CalculateFormulaFromText(txtFormula, true))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
                return;
        }
    }

    /// <summary>
    /// Calculates this instance.
    /// </summary>
    public void Calculate()
    {
        string txtFormula = TextBoxParametersCalculateFormula.Text;

        if (!string.IsNullOrEmpty(txtFormula))
        {
            // Same as the button path but without progress display, for callers that drive the
            // dialog from code. An empty formula leaves the dialog open.
            if (CalculateFormulaFromText(txtFormula, false))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
                return;
        }
    }

    /// <summary>
    /// Calculates the formula from text.
    /// </summary>
    /// <param name="txtFormula">The text formula.</param>
    /// <param name="showProgress">if set to <c>true</c> [show progress].</param>
    private bool CalculateFormulaFromText(string txtFormula, bool showProgress)
    {
        List<string> parsedCalculationFormulas = new List<string>();
        string parsedCalculationFormula = string.Empty;
        double calculatedValue = 0;
        _calculatedResults.Clear();

        if (showProgress)
        {
            Utilities.ProgressUtilities.ShowProgress(LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), true, false);
            LanmeNo.ProgressBar.Progress.SetStatus(Ac.Mui.Localization.GetString("globalCaptionProceedingData"));
        }

        // A plain number, with the culture's decimal separator turned into a dot, is used as the
        // formula for every element; for example "2.5" with three elements yields three copies of "2.5".
        if (double.TryParse(txtFormula, out calculatedValue))
            for (int i = 0; i < _parametersValues[0].Count; i++)
                parsedCalculationFormulas.Add(txtFormula.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
        else
        {
            if (!string.IsNullOrEmpty(txtFormula))
            {
                // The ref call produces parsedCalculationFormula, which is then split on
                // backslashes, and it may also change txtFormula, which the next check reads.
                CommonForCalculateValue.AddDoubleSlashesForMathSigns(ref txtFormula, ref parsedCalculationFormula);

                for (int i = 0; i < _parametersValues[0].Count; i++)
                {
                    string newText = string.Empty;

                    string[] textSplit = parsedCalculationFormula.Split('\\');

                    // The split and substitution are redone for each element i, so every element
                    // gets its own expression.
                    if (txtFormula.Contains('\\'))
                    {
                        for (int j = 0; j < textSplit.Count(); j++)
                        {
                            string txt = textSplit[j].Trim();

                            // A segment is replaced only when its trimmed text exactly equals a
                            // parameter name; the loop below picks the first matching position.
                            if (parameterNames.Contains(txt))
                            {
                                int parameterIndex = 0;

                                for (int parameter = 0; parameter < parameterNames.Count; parameter++)
                                {
                                    if (txt == parameterNames[parameter])
                                    {
                                        parameterIndex = parameter;
                                        break;
                                    }
                                }

                                double value = 0;

                                // Numeric values are inlined as numbers unless the target storage
                                // type is String; anything else becomes a quoted literal, escaped
                                // as a C# string literal, so abc is written as "abc".
                                if (double.TryParse(_parametersValues[parameterIndex][i].ToString(), out value)
                                    && _storageType != StorageType.String)
                                {
                                    textSplit[j] = _parametersValues[parameterIndex][i].ToString();

                                    // Converts the culture's decimal separator to a dot, so under
                                    // a comma culture 2,5 becomes 2.5.
                                    if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".")
                                        textSplit[j] = textSplit[j].Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");

                                    // Whole numbers gain a fraction, so 3 becomes 3.0 and is
                                    // written as a floating-point literal.
                                    if (!textSplit[j].Contains("."))
                                        textSplit[j] += ".0";
                                }
                                else
                                    textSplit[j] = CommonForCalculateValue.ToTextLiteral(_parametersValues[parameterIndex][i].ToString());
                            }
                        }

                        // Segments are joined with no separator, so the backslashes from the split
                        // are dropped.
                        foreach (string textPart in textSplit)
                            newText += textPart;

                        CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref newText);

                        parsedCalculationFormulas.Add(newText);
                    }
                    else
                    {
                        // With no backslash, the whole trimmed formula must be exactly one
                        // parameter name; a numeric value has its decimal separator turned into a
                        // dot, and any other value is quoted and escaped as a C# string literal.
                        string trimmedFormula = txtFormula.Trim();
                        string valueText = string.Empty;

                        int parameterIndex = 0;
                        bool parameterFound = false;
                        for (int parameter = 0; parameter < parameterNames.Count; parameter++)
                        {
                            if (trimmedFormula == parameterNames[parameter])
                            {
                                parameterIndex = parameter;
                                parameterFound = true;
                                break;
                            }
                        }

                        if (parameterFound)
                        {
                            valueText = _parametersValues[parameterIndex][i].ToString();

                            double value = 0;
                            // As above, a String target keeps numeric text as a quoted literal.
                            if (double.TryParse(valueText, out value) && _storageType != StorageType.String)
                                valueText = valueText.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                            else
                                valueText = CommonForCalculateValue.ToTextLiteral(valueText);

                            parsedCalculationFormulas.Add(valueText);
                        }
                        else
                        {
                            // Reached on the first element when the name is unknown. The progress
                            // display is hidden before the warning so it does not stay on screen.
                            Utilities.ProgressUtilities.Hide();
                            MessageBox.Show(Ac.Mui.Localization.GetString("messageParameterDoesNotExist"),
                                this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            return false;
                        }
                    }
                }
            }
        }

        // The counter covers one step per expression, whether or not progress was shown.
        ProgressUtilities.InitCounter(parsedCalculationFormulas.Count, false);

        foreach (string parsedCalculationFormulaSingle in parsedCalculationFormulas)
        {

            object calculatedValueResult = null;


            // A failed compile stops the whole run and returns false; results already added for
            // earlier elements stay in _calculatedResults.
            if (!_calculator.CompileFormula(parsedCalculationFormulaSingle, ref calculatedValueResult))
            {
                Utilities.ProgressUtilities.Hide();
                return false;
            }

            // Null results are skipped, so the list can hold fewer entries than there are
            // elements.
            if (calculatedValueResult != null)
                _calculatedResults.Add(calculatedValueResult);

            ProgressUtilities.IncrementProgressCounter(false);
        }

        Utilities.ProgressUtilities.Hide();

        // The result depends on the text box, not on txtFormula, which the ref call may have
        // changed.
        if (!string.IsNullOrEmpty(TextBoxParametersCalculateFormula.Text))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Gets the selected identifier.
    /// </summary>
    /// <value>The selected identifier.</value>
    public object SelectedId
    {
        get
        {
            // Returns the last picked value, or null if no parameter was picked.
            if (_lvItem != null)
                return _lvItem;
            else
                return null;
        }
    }

    /// <summary>
    /// Gets the selected text.
    /// </summary>
    /// <value>The selected text.</value>
    public string SelectedText
    {
        get
        {
            // An empty key text is reported as null rather than as an empty string.
            if (!string.IsNullOrEmpty(_lvItemText))
                return _lvItemText;
            else
                return null;
        }
    }

    /// <summary>
    /// Gets the selected calculated values.
    /// </summary>
    /// <value>The selected calculated values.</value>
    public List<object> SelectedCalculatedValues
    {
        get
        {
            // Callers get null, not an empty list, when nothing was calculated.
            if (_calculatedResults.Count > 0)
                return _calculatedResults;
            else
                return null;
        }
    }

    private void ButtonMathFunction_Click(object sender, EventArgs e)
    {
        // The available function names depend on the storage type the dialog was built with.
        MathItems = CommonForCalculateValue.GetAvailableMathFunctionNamesByStorageType(_storageType);


        using SelectParameterListForm selectParameterForm = new SelectParameterListForm(MathItems);

        selectParameterForm.Text = Ac.Mui.Localization.GetString("SelectFunctionForm");

        if (selectParameterForm.ShowDialog() == DialogResult.OK && selectParameterForm.SelectedId >= 0)
        {
            // For Double the name is followed by an opening parenthesis, ready for arguments; for
            // String only the name is appended. Any other storage type appends nothing.
            if (_storageType == StorageType.Double)
            {
                TextBoxParametersCalculateFormula.Text += MathItems[selectParameterForm.SelectedId] + "(";
            }
            else if (_storageType == StorageType.String)
            {
                TextBoxParametersCalculateFormula.Text += MathItems[selectParameterForm.SelectedId];
            }

            TextBoxParametersCalculateFormula.Focus();
            TextBoxParametersCalculateFormula.Select(TextBoxParametersCalculateFormula.Text.Length, 0);
        }
    }

    private void CalculateValue_Load(object sender, EventArgs e)
    {
        // Places the form's top-left corner at the mouse pointer, in screen coordinates.
        Location = Cursor.Position;
    }
}
