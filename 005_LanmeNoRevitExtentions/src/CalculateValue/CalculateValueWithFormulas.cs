/*
 * Lets the user enter a formula for one chosen parameter, computes a new value of it for every
 * given element, and saves the formula in that parameter's formula history. The Calculate button
 * hands the typed text to CalculateFormulaFromText, which picks one of three paths: a plain number
 * applied to all elements, a numeric formula evaluated by Formula.CalculateFormulaForElements
 * against a check family, or a text formula compiled per element by JITCalculator. Each path fills
 * ElementsAfterCalculation and _calculatedResults as parallel lists, logs elements lacking a
 * referenced parameter, and on success records the formula in _formulasForParameter. After the
 * dialog closes with OK, the caller reads SelectedCalculatedValues, ElementsAfterCalculation and
 * UpdateFormulas. On load the combo box is filled from the saved formulas and the current one is
 * preselected; the Remove button deletes a saved formula.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.UnitUtilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Form = System.Windows.Forms.Form;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;

namespace LanmeNo.Revit.Extentions.CalculateValue
{
    public partial class CalculateValueWithFormulas : Form
    {
        /// <summary>
        /// Maps a parameter name to its ParameterInfo. Formula parts are looked up here by exact
        /// name, and the sorted keys feed the Parameters picker.
        /// </summary>
        private Dictionary<string, ParameterInfo> _parameters;
        /// <summary>
        /// Holds the function names offered for the selected parameter's storage type. The Function
        /// button and CalulateNumericalFormula refill it before using it.
        /// </summary>
        private List<string> MathItems = new List<string>();
        private List<Element> _elements;
        /// <summary>
        /// Holds the elements that got a value, in the same order as _calculatedResults, so index i
        /// of one belongs to index i of the other. It stays null until a calculation path runs.
        /// </summary>
        public List<Element> ElementsAfterCalculation = null;
        private ParameterInfo _selectedParameter;
        private bool _selectedParameterIsInstance = false;
        /// <summary>
        /// Holds the computed values, one per entry of ElementsAfterCalculation. They reach the
        /// caller through SelectedCalculatedValues.
        /// </summary>
        private List<object> _calculatedResults = new List<object>();
        private List<string> _parameterNames = new List<string>();
        private Document _doc;
        /// <summary>
        /// Holds the saved formula history for the selected parameter. It may be null on entry; the
        /// AddFormulaForParameter helpers create it on the first save.
        /// </summary>
        private ParameterFormulas _formulasForParameter;
        /// <summary>
        /// Holds the check family path. A non-numeric formula on a Double or Integer parameter is
        /// refused when this is blank; otherwise the path is passed to
        /// Formula.CalculateFormulaForElements.
        /// </summary>
        public string PathForFormulaCheckFamily { get; set; }
        public ParameterFormulas FormulasForParameter
        {
            get { return _formulasForParameter; }
            set { _formulasForParameter = value; }
        }
        /// <summary>
        /// Set when a formula was saved or removed, so the caller knows the history in
        /// FormulasForParameter changed.
        /// </summary>
        public bool UpdateFormulas = false;
        /// <summary>
        /// One calculator instance is reused for every element of a text formula; its error text is
        /// reset per element.
        /// </summary>
        private JITCalculator _calculator = new JITCalculator();
        /// <summary>
        /// Normal and hover backgrounds for the Remove button, built once in ColorRemoveButton and
        /// swapped by the mouse handlers.
        /// </summary>
        private System.Drawing.Bitmap _bmpRemove;
        private System.Drawing.Bitmap _bmpRemoveHover;


        public CalculateValueWithFormulas()
        {
            InitializeComponent();
            // Localization is skipped in design mode, so the designer can open the form without
            // the add-in's runtime.
            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                this.Text = Ac.Mui.Localization.GetString("CalculateValue");
                this.toolTipRecalculate.ToolTipTitle = Ac.Mui.Localization.GetString("toolTipTitleRecalculate");
                this.toolTipRecalculate.SetToolTip(this.checkBoxRecalculateOnModifyFormStart, Ac.Mui.Localization.GetString("toolTipDescriptionRecalculate"));
            }
        }

        /// <summary>
        /// Chains to this() so the controls exist before the fields are set. The calculation
        /// methods dereference _selectedParameter, _elements and _parameters, so the form can only
        /// calculate when built through this constructor.
        /// </summary>
        public CalculateValueWithFormulas(Document doc, Dictionary<string, ParameterInfo> parameters, 
            List<Element> elements, ParameterInfo selectedParameter, ParameterFormulas formulasForParameter)
            : this()
        {
            _doc = doc;
            _selectedParameter = selectedParameter;
            _formulasForParameter = formulasForParameter;
            _parameters = parameters;
            _elements = elements;
            // Names are sorted so the Parameters picker lists them alphabetically.
            // ButtonReadParameters_Click indexes this same list with the picker's SelectedId.
            _parameterNames = parameters.Keys.ToList().OrderBy(x => x).ToList();
            PelreLia.Gui.GuiDisableCompatibleTextRendering.Run(this);
        }

        /// <summary>
        /// Blank or whitespace-only text does nothing. On success the dialog closes with OK; on
        /// failure it stays open so the user can edit the formula.
        /// </summary>
        private void ButtonCalculateFormula_Click(object sender, EventArgs e)
        {
            string txtFormula = comboBoxParametersCalculateFormula.Text;
            if (!string.IsNullOrEmpty(txtFormula.Trim()))
            {
                bool isCalculated = CalculateFormulaFromText(txtFormula.Trim(), true);
                if (isCalculated)
                {
                    // Every successful path has saved the formula into the history, so the caller
                    // is told to keep the changed history.
                    UpdateFormulas = true;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Text that parses as a double is applied directly to all elements, whatever the storage
        /// type. Otherwise a Double or Integer parameter goes to the check-family evaluation, and
        /// any other storage type to the per-element text evaluation. Returns true when at least
        /// one element received a value; for example "2.5" takes the first path, while a formula
        /// naming a parameter on a Double parameter takes the second.
        /// </summary>
        private bool CalculateFormulaFromText(string txtFormula, bool showProgress)
        {
            if (showProgress)
            {
                // The progress window opens before branching; each calculation path hides it
                // itself when it ends.
                Utilities.ProgressUtilities.ShowProgress(LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), true, false);
                ProgressBar.Progress.SetStatus(Ac.Mui.Localization.GetString("globalCaptionProceedingData"));
            }
            // вычисляем простую Double формулу
            bool isForDoubleFormulaCalculate = CalculateSimpleDoubleFormula(txtFormula);
            if (isForDoubleFormulaCalculate)
            {
                Utilities.ProgressUtilities.Hide();
                return true;
            }
            else
            {
                // вычисляем Double формулу параметра со сложными параметрами - количество, действия со значениями и тд
                if (!string.IsNullOrEmpty(txtFormula))
                {
                    if (_selectedParameter.StorageType == StorageType.Double || _selectedParameter.StorageType == StorageType.Integer)
                    {
                        // The numeric evaluation needs the check family, so a blank path stops
                        // here with a warning instead of calculating.
                        if (!string.IsNullOrWhiteSpace(PathForFormulaCheckFamily))
                        {
                            return CalulateNumericalFormulaWithoutParts(txtFormula);
                        }
                        Utilities.ProgressUtilities.Hide();
                        System.Windows.Forms.MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageFileNotFoud"), !string.IsNullOrWhiteSpace(PathForFormulaCheckFamily) ? PathForFormulaCheckFamily : "M_FormulaCheckFamily.rfa"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    else //вычисляем текстовую формулы
                    {
                        // For text parameters, values are substituted into the formula as quoted
                        // strings and compiled element by element.
                        return this.CalculateTextFormulas(txtFormula);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Parses the formula once into a Formula, collects for each element the values of every
        /// parameter the formula references, then evaluates all collected elements in a single call
        /// to Formula.CalculateFormulaForElements. An element lacking the selected parameter is
        /// skipped without a log line; an element lacking a referenced parameter is logged and
        /// skipped. Returns true and saves the Formula object when at least one element got a
        /// non-null result.
        /// </summary>
        private bool CalulateNumericalFormulaWithoutParts(string txtFormula)
        {
            bool isFormulaCalculatedOneTime = false;

            // FormulaElements holds a ParameterInfo for each parameter reference; only those
            // entries are read per element below.
            Formula f = Formula.CreateFormula(_selectedParameter, txtFormula, _parameters);

            // Reset so the list holds only elements from this run.
            ElementsAfterCalculation = new List<Element>();
            Dictionary<Element, Dictionary<string, ParameterInfo>> dctElementsWithParameterValues = new Dictionary<Element, Dictionary<string, ParameterInfo>>();
            // A fresh log is opened for this run; it is shown and disposed after the evaluation.
            LoggerByDataTable.Init(false, false, false);
            //iterate all selected elements
            foreach (Element e in _elements)
            {
                if (e != null)
                {
                    // Elements that do not carry the selected parameter cannot receive a value and
                    // are passed over silently.
                    Parameter prm = ParameterInfo.GetParameter(e, _selectedParameter);
                    if (prm != null)
                    {
                        bool isSomeParameterValueNotFound = false;
                        Dictionary<string, ParameterInfo> parameterPartsWithValues = new Dictionary<string, ParameterInfo>();
                        //iterate formula parts
                        if (f.FormulaElements != null && f.FormulaElements.Count > 0)
                        {
                            int formulaElementsCount = f.FormulaElements.Count();
                            for (int j = 0; j < formulaElementsCount; j++)
                            {
                                if (f.FormulaElements[j] is ParameterInfo)
                                {
                                    ParameterInfo prmInfo = f.FormulaElements[j] as ParameterInfo;
                                    Parameter prmWitValue = ParameterInfo.GetParameter(e, prmInfo);
                                    if (prmWitValue != null)
                                    {
                                        //get parameter
                                        ParameterInfo prmWithValFromParameterInfo = new ParameterInfo();
                                        // Both the value string and, for Double parameters, the
                                        // raw API double are captured. A failure reading one
                                        // leaves that field at its default instead of dropping the
                                        // element.
                                        try
                                        {
                                            prmWithValFromParameterInfo.Value = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(prmWitValue, false);
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            if (prmInfo.StorageType == StorageType.Double)
                                            {
                                                prmWithValFromParameterInfo.ApiValueDouble = prmWitValue.AsDouble();
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            // A parameter referenced several times is read once
                                            // per element; the first entry is kept.
                                            if (!parameterPartsWithValues.ContainsKey(prmInfo.Name))
                                            {
                                                parameterPartsWithValues.Add(prmInfo.Name, prmWithValFromParameterInfo);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        // One missing referenced parameter is enough to exclude
                                        // the element. The loop stops at the first one, so each
                                        // element logs at most one line here.
                                        LoggerByDataTable.WriteLine(string.Format(Ac.Mui.Localization.GetString("messageParameterForElementNotFound"), prmInfo.Name, e.Name, e.Id));
                                        //Add notification which parameter not exist
                                        isSomeParameterValueNotFound = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (!isSomeParameterValueNotFound)
                        {
                            try
                            {
                                // Adding the same Element twice throws and the exception is
                                // ignored, so a repeated element is evaluated once.
                                dctElementsWithParameterValues.Add(e, parameterPartsWithValues);
                            }
                            catch { }
                        }
                    }
                }
            }
            if (dctElementsWithParameterValues != null && dctElementsWithParameterValues.Count > 0)
            {
                // All gathered elements are evaluated together in this one call, using the
                // document and the check family path.
                Dictionary<Element, object> formulaResults = Formula.CalculateFormulaForElements(_doc, PathForFormulaCheckFamily, _selectedParameter, f, dctElementsWithParameterValues, true);
                if (formulaResults != null && formulaResults.Count > 0)
                {
                    foreach (KeyValuePair<Element, object> kvp in formulaResults)
                    {
                        // Entries with a null key or result are dropped, so only elements that
                        // really got a value reach ElementsAfterCalculation. Each added element
                        // pairs with the result added in the same iteration.
                        if (kvp.Key != null && kvp.Value != null)
                        {
                            ElementsAfterCalculation.Add(kvp.Key);
                            object r = kvp.Value;
                            _calculatedResults.Add(r);
                            isFormulaCalculatedOneTime = true;
                        }
                    }
                }
            }
            Utilities.ProgressUtilities.Hide();
            LoggerByDataTable.Show(true);
            LoggerByDataTable.Dispose();
            // The formula is saved only when at least one element got a value, so a formula that
            // failed everywhere never enters the history.
            if (isFormulaCalculatedOneTime)
            {
                AddFormulaForParameter(f);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Splits the formula text itself and matches each part by index to the Formula's elements.
        /// Parameter parts are read per element; a parameter that is missing or has no value
        /// excludes that element. Any other part that is neither a function name, a math sign nor a
        /// number aborts the whole calculation with a warning.
        /// </summary>
        private bool CalulateNumericalFormula(string txtFormula)
        {
            bool isFormulaCalculatedOneTime = false;

            //подготовка формулы
            string txtFormulaWithDoubleMinusSigns = string.Empty;
            string[] formulaParts = null;
            // The helper writes a copy of the formula with backslash separators into
            // txtFormulaWithDoubleMinusSigns; splitting on them yields the parts in formula order.
            CommonForCalculateValue.AddDoubleSlashesForMathSignsNew(txtFormula, ref txtFormulaWithDoubleMinusSigns);
            //разбиваем на части, чтобы заменить названия переменных на значения и заменятьподряд и дополнительные минусы
            formulaParts = txtFormulaWithDoubleMinusSigns.Split('\\');
            // Runs after the split, so formulaParts keep the text as typed, while txtFormula
            // (which the Formula object and the history receive) carries the replaced signs.
            CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref txtFormula);
            // This overload also receives the split parts; the loop below relies on
            // FormulaParts[j] lining up with FormulaElements[j].
            Formula f = Formula.CreateFormula(_selectedParameter, txtFormula, formulaParts, _parameters);

            ElementsAfterCalculation = new List<Element>();
            List<string> mathChars = CommonForCalculateValue.GetMathChars();

            // Parts are lowercased before the lookup in this list, so only lower-case entries can
            // match.
            MathItems = CommonForCalculateValue.GetAvailableMathFunctionNamesByStorageType(_selectedParameter.StorageType);//получаем список математических функций для двойных параметров
            Dictionary<Element, Dictionary<string, ParameterInfo>> dctElementsWithParameterValues = new Dictionary<Element, Dictionary<string, ParameterInfo>>();
            LoggerByDataTable.Init(false, false, false);
            
            //iterate all selected elements
            foreach (Element e in _elements)
            {
                if (e != null)
                {
                    Parameter prm = ParameterInfo.GetParameter(e, _selectedParameter);
                    if (prm != null)
                    {
                        bool isSomeParameterValueNotFound = false;
                        Dictionary<string, ParameterInfo> parameterPartsWithValues = new Dictionary<string, ParameterInfo>();
                        //iterate formula parts
                        int formulaPartsCount = f.FormulaElements.Count();
                        for (int j = 0; j < formulaPartsCount; j++)
                        {
                            if (f.FormulaElements[j] is ParameterInfo)
                            {
                                ParameterInfo prmInfo = f.FormulaElements[j] as ParameterInfo;
                                Parameter prmWitValue = ParameterInfo.GetParameter(e, prmInfo);
                                // A parameter that exists but has no value counts as missing here,
                                // which the check-family path does not test.
                                if (prmWitValue != null && prmWitValue.HasValue == true)
                                {
                                    //get parameter
                                    ParameterInfo prmWithValFromParameterInfo = new ParameterInfo();
                                    prmWithValFromParameterInfo.Value = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(prmWitValue, false);
                                    if (prmInfo.StorageType == StorageType.Double)
                                    {
                                        prmWithValFromParameterInfo.ApiValueDouble = prmWitValue.AsDouble();
                                    }
                                    if (!parameterPartsWithValues.ContainsKey(prmInfo.Name))
                                    {
                                        parameterPartsWithValues.Add(prmInfo.Name, prmWithValFromParameterInfo);
                                    }
                                }
                                else
                                {
                                    LoggerByDataTable.WriteLine(string.Format(Ac.Mui.Localization.GetString("messageParameterForElementNotFound"), prmInfo.Name, e.Name, e.Id));
                                    //Add notification which parameter not exist
                                    isSomeParameterValueNotFound = true;
                                    break;
                                }
                            }
                            else//если это строка - то проверяем, что она возможна в формуле - математический знак или функция или число
                            {
                                double testDouble = 0;
                                // A part is accepted when it is blank, a function name, a math
                                // sign or a number read by DoubleUtilities.TryParse. Anything
                                // else, such as an unknown name, stops the calculation for all
                                // elements, not just this one.
                                if (!string.IsNullOrWhiteSpace(f.FormulaParts[j]) && !MathItems.Contains(f.FormulaParts[j].Trim().ToLower()) && !mathChars.Contains(f.FormulaParts[j].Trim()) && !LanmeNo.Utilities.DoubleUtilities.TryParse(f.FormulaParts[j].Trim(), ref testDouble))
                                {
                                    Utilities.ProgressUtilities.Hide();
                                    //Add notification that formula not calculated
                                    System.Windows.Forms.MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNotDouble"), f.FormulaParts[j].Trim()), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    // Returns before any element is evaluated, so this path adds
                                    // no results.
                                    return false;
                                }
                            }
                        }

                        if (!isSomeParameterValueNotFound)
                        {
                            try
                            {
                                dctElementsWithParameterValues.Add(e, parameterPartsWithValues);
                            }
                            catch { }
                        }
                    }
                }
            }
            if (dctElementsWithParameterValues != null && dctElementsWithParameterValues.Count > 0)
            {
                Dictionary<Element, object> formulaResults = Formula.CalculateFormulaForElements(_doc, PathForFormulaCheckFamily, _selectedParameter, f, dctElementsWithParameterValues, true);
                if (formulaResults != null && formulaResults.Count > 0)
                {
                    foreach (KeyValuePair<Element, object> kvp in formulaResults)
                    {
                        if (kvp.Key != null && kvp.Value != null)
                        {
                            ElementsAfterCalculation.Add(kvp.Key);
                            object r = kvp.Value;
                            _calculatedResults.Add(r);
                            isFormulaCalculatedOneTime = true;
                        }
                    }
                }
            }
            Utilities.ProgressUtilities.Hide();
            LoggerByDataTable.Show(true);
            LoggerByDataTable.Dispose();

            // Saves the sign-replaced text together with the parts taken before that replacement.
            if (isFormulaCalculatedOneTime && formulaParts != null)
            {
                AddFormulaForParameter(txtFormula.Trim(), formulaParts);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Evaluates each element separately. When the separated text contains a backslash, each
        /// part naming a parameter is replaced by that element's value string in double quotes, the
        /// parts are joined back, and JITCalculator compiles the result. Otherwise the whole
        /// formula is treated as one parameter name, and its value string is copied. Returns true
        /// and saves the formula when at least one element got a value.
        /// </summary>
        private bool CalculateTextFormulas(string txtFormula)
        {
            string txtFormulaWithDoubleMinusSigns = string.Empty;
            string[] formulaParts = null;
            CommonForCalculateValue.AddDoubleSlashesForMathSignsNew(txtFormula, ref txtFormulaWithDoubleMinusSigns);
            formulaParts = txtFormulaWithDoubleMinusSigns.Split('\\');
            CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref txtFormula);


            // The counter is sized to all elements; it advances for each element that reaches
            // evaluation.
            Utilities.ProgressUtilities.InitCounter(_elements.Count, false);
            ElementsAfterCalculation = new List<Element>();
            bool isFormulaCalculatedOneTime = false;
            // Per-element message boxes are turned off; failures are reported through the log line
            // built from _calculator.errors.
            _calculator.ShowMessages = false;
            _calculator.ConcatanateErrorMessages = true;
            LoggerByDataTable.Init(false, false, false);
            //iterate all selected elements
            foreach (Element e in _elements)
            {
                if (e != null)
                {
                    Parameter prm = ParameterInfo.GetParameter(e, _selectedParameter);
                    if (prm != null)
                    {
                        //check if formula has double slashes - it checks in manual without slashes selected parameter
                        string elementCalculationResult = string.Empty;
                        // Without any separator the text is a single token, which the else branch
                        // handles as one parameter name.
                        if (txtFormulaWithDoubleMinusSigns.Contains('\\'))
                        {
                            //if has, - make calculation in all selected elements
                            string[] formulaPartsWithValues = new string[formulaParts.Count()];
                            bool isParameterValueNotFound = false;
                            for (int i = 0; i < formulaParts.Count(); i++)
                            {
                                // Parts are trimmed only for the name lookup. A part that is not a
                                // parameter name is copied untrimmed, keeping its spacing in the
                                // rebuilt formula.
                                string itemNameInFormulaPart = formulaParts[i].Trim();
                                //получаем параметры  и их значения в элементе
                                if (_parameters.ContainsKey(itemNameInFormulaPart))
                                {
                                    Parameter valueForParameterWithNameInFormulaPart = ParameterInfo.GetParameter(e, _parameters[itemNameInFormulaPart]);
                                    //if parameter found - get its value
                                    if (valueForParameterWithNameInFormulaPart != null)
                                    {
                                        // The value string, escaped as a C# string literal, is wrapped in double quotes; for
                                        // example, a value 12 is inserted as "12" with the quotes.
                                        formulaPartsWithValues[i] = CommonForCalculateValue.ToTextLiteral(LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(valueForParameterWithNameInFormulaPart, false));
                                    }
                                    else//else add notification
                                    {
                                        LoggerByDataTable.WriteLine(string.Format(Ac.Mui.Localization.GetString("messageParameterForElementNotFound"), itemNameInFormulaPart, e.Name, e.Id));
                                        isParameterValueNotFound = true;
                                        // The first missing parameter ends the part loop; the
                                        // element is logged once and gets no value.
                                        break;
                                    }
                                }
                                else
                                {
                                    //if no parameter - insert formula part
                                    formulaPartsWithValues[i] = formulaParts[i];
                                }
                            }
                            if (!isParameterValueNotFound)
                            {
                                //if everything found - make formula with values and calculate it
                                foreach (string formulaPart in formulaPartsWithValues)
                                {
                                    // Parts are concatenated back in order with no separators,
                                    // then repeated signs are replaced again on the joined text.
                                    elementCalculationResult = elementCalculationResult + formulaPart;
                                }
                                CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref elementCalculationResult);

                                object elementParameterValue = null;
                                // Cleared per element, so the logged error text belongs only to
                                // this element.
                                _calculator.errors = string.Empty;
                                if (_calculator.CompileFormula(elementCalculationResult, ref elementParameterValue))
                                {
                                    // A compile that succeeds but yields null adds nothing and
                                    // logs nothing.
                                    if (elementParameterValue != null)
                                    {
                                        ElementsAfterCalculation.Add(e);
                                        _calculatedResults.Add(elementParameterValue);
                                        isFormulaCalculatedOneTime = true;
                                    }
                                }
                                else
                                {
                                    LoggerByDataTable.WriteLine(string.Format(Ac.Mui.Localization.GetString("messageCouldNotCalculateFormula"), elementCalculationResult, e.Name, e.Id, _calculator.errors));
                                }
                                Utilities.ProgressUtilities.IncrementProgressCounter(false);
                            }
                        }
                        else
                        {
                            //if formula has no double slashes - must be no math functions- get parameter value and add it as formula result
                            Parameter valueForParameterWithNameInFormulaPart = null;
                            // A name not in _parameters is still tried directly on the element
                            // through GetParameter_InstanceOrType, so a parameter outside the
                            // supplied list can be copied too.
                            if (!_parameters.ContainsKey(txtFormula.Trim()))
                            {
                                valueForParameterWithNameInFormulaPart = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameter_InstanceOrType(e, txtFormula.Trim());
                            }
                            else
                            {
                                valueForParameterWithNameInFormulaPart = ParameterInfo.GetParameter(e, _parameters[txtFormula.Trim()]);
                            }
                            //if parameter found - get its value
                            if (valueForParameterWithNameInFormulaPart != null)
                            {
                                ElementsAfterCalculation.Add(e);
                                // The result is the source parameter's value string, not its raw
                                // storage value.
                                _calculatedResults.Add(LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(valueForParameterWithNameInFormulaPart, false));
                                isFormulaCalculatedOneTime = true;
                            }
                            else
                            {
                                LoggerByDataTable.WriteLine(string.Format(Ac.Mui.Localization.GetString("messageParameterForElementNotFound"), txtFormula.Trim(), e.Name, e.Id));
                            }
                            Utilities.ProgressUtilities.IncrementProgressCounter(false);
                        }
                    }
                }
            }
            Utilities.ProgressUtilities.Hide();
            LoggerByDataTable.Show(true);
            LoggerByDataTable.Dispose();
            if (isFormulaCalculatedOneTime && formulaParts != null)
            {
                AddFormulaForParameter(txtFormula.Trim(), formulaParts);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives every element the same value when the formula is a single number. The typed number
        /// is stored in the history and converted with Parameter_DUT_ToApi for the selected
        /// parameter, once per element. For example, "2.5" with 4 elements yields 4 identical
        /// converted values, and ElementsAfterCalculation holds the same 4 entries, including any
        /// null elements.
        /// </summary>
        private bool CalculateSimpleDoubleFormula(string txtFormula)
        {
            double sd = 0;
            // The number is parsed with the current culture's number format.
            if (double.TryParse(txtFormula, out sd))
            {
                AddDoubleFormulaForParameter(txtFormula);

                for (int i = 0; i < _elements.Count; i++)
                {
                    _calculatedResults.Add(sd.Parameter_DUT_ToApi(_selectedParameter.P));
                }
                // This is the same list instance as _elements, not a copy.
                ElementsAfterCalculation = _elements;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Checks that each non-empty part, apart from math signs and function names, parses as a
        /// double; it shows a warning naming the first offending part and returns false. Null or
        /// empty input passes. Unlike CalulateNumericalFormula, parts are not lowercased before the
        /// function lookup, and double.TryParse is used for the number test.
        /// </summary>
        private bool CheckFormulasForDoubles(string[] formulaPartsReplacedWithValues)
        {
            if (formulaPartsReplacedWithValues != null && formulaPartsReplacedWithValues.Count() > 0)
            {
                List<string> mathChars = CommonForCalculateValue.GetMathChars();
                List<string> mFunctionNames = CommonForCalculateValue.GetAvailableMathFunctionNamesByStorageType(_selectedParameter.StorageType);
                foreach (string s in formulaPartsReplacedWithValues)
                {
                    if (!string.IsNullOrEmpty(s) && !mathChars.Contains(s.Trim()) && !mFunctionNames.Contains(s.Trim()))
                    {
                        double testOut = 0;
                        if (!double.TryParse(s, out testOut))
                        {
                            Utilities.ProgressUtilities.Hide();
                            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNotDouble"), s), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Saves a split text formula. The history field is passed by ref so it can be assigned for
        /// _selectedParameter before AddFormula runs.
        /// </summary>
        private void AddFormulaForParameter(string txtFormula, string[] formulaParts)
        {
            ParameterFormulas.InitializeEmptyIfNeeded(ref _formulasForParameter, _selectedParameter);
            _formulasForParameter.AddFormula(_selectedParameter, txtFormula, formulaParts, _parameters);
        }

        /// <summary>
        /// Saves the parsed Formula object from the check-family path, using the same by-ref setup
        /// of the history.
        /// </summary>
        private void AddFormulaForParameter(Formula f)
        {
            ParameterFormulas.InitializeEmptyIfNeeded(ref _formulasForParameter, _selectedParameter);
            _formulasForParameter.AddFormula(f);
        }

        /// <summary>
        /// Saves a plain number: the typed text, the parsed number and its value from
        /// To_Parameter_Dut all go into the history.
        /// </summary>
        private void AddDoubleFormulaForParameter(string trimedTxt)
        {
            ParameterFormulas.InitializeEmptyIfNeeded(ref _formulasForParameter, _selectedParameter);
            double sd = 0;
            // The text already parsed with this same call in CalculateSimpleDoubleFormula, so the
            // return value is not checked.
            double.TryParse(trimedTxt, out sd);
            double apiVal = sd.Parameter_DUT_ToApi(_selectedParameter.P);
            _formulasForParameter.AddFormulaDouble(_selectedParameter, trimedTxt, sd, apiVal);
        }

        /// <summary>
        /// Returns null instead of an empty list when nothing was calculated, so the caller must
        /// check for null.
        /// </summary>
        public List<object> SelectedCalculatedValues
        {
            get
            {
                if (_calculatedResults.Count > 0)
                {
                    return _calculatedResults;
                }
                return null;
            }
        }

        /// <summary>
        /// Appends the chosen parameter name at the end of the current text, not at the caret, then
        /// puts the caret after it.
        /// </summary>
        private void ButtonReadParameters_Click(object sender, EventArgs e)
        {
            SelectParameterListForm dialog = new SelectParameterListForm(this._parameterNames);
            dialog.Text = Ac.Mui.Localization.GetString("SelectParameterForm");
            if (dialog.ShowDialog() == DialogResult.OK)
			{
                // A negative SelectedId means nothing was picked, and nothing is appended.
                if (dialog.SelectedId >= 0)
                {
                    comboBoxParametersCalculateFormula.Text = comboBoxParametersCalculateFormula.Text + _parameterNames[dialog.SelectedId];
                    this.comboBoxParametersCalculateFormula.Focus();
                    this.comboBoxParametersCalculateFormula.Select(this.comboBoxParametersCalculateFormula.Text.Length, 0);
                }
			}
        }

        private void ButtonMathFunction_Click(object sender, EventArgs e)
        {
            // Refilled before the picker is built, so SelectedId indexes the same list the picker
            // displayed.
            MathItems = CommonForCalculateValue.GetAvailableMathFunctionNamesByStorageType(_selectedParameter.StorageType);
            SelectParameterListForm dialog = new SelectParameterListForm(this.MathItems);
            dialog.Text = Ac.Mui.Localization.GetString("SelectFunctionForm");
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (dialog.SelectedId >= 0)
                {
                    //для двойных параметров
                    if (_selectedParameter.StorageType == StorageType.Double)
                    {
                        // A function name gets an opening parenthesis so the user types its
                        // argument next. pi() already carries its parentheses and ^ is an
                        // operator, so both are appended as they are.
                        if (MathItems[dialog.SelectedId].Trim() != "pi()" && MathItems[dialog.SelectedId].Trim() != "^")
                            comboBoxParametersCalculateFormula.Text = comboBoxParametersCalculateFormula.Text + MathItems[dialog.SelectedId] + "(";
                        else
                            comboBoxParametersCalculateFormula.Text = comboBoxParametersCalculateFormula.Text + MathItems[dialog.SelectedId];
                    }
                    else if (_selectedParameter.StorageType == StorageType.String)
                    {
                        //для текстовых параметров
                        comboBoxParametersCalculateFormula.Text = comboBoxParametersCalculateFormula.Text + MathItems[dialog.SelectedId];
                    }
                    // For storage types other than Double and String, such as Integer, nothing was
                    // appended, but focus still moves to the box.
                    this.comboBoxParametersCalculateFormula.Focus();
                    this.comboBoxParametersCalculateFormula.Select(this.comboBoxParametersCalculateFormula.Text.Length, 0);
                }
            }
        }

        /// <summary>
        /// Removes the saved formula whose text exactly matches the box, drops it from the
        /// drop-down, clears the box and reselects the current formula. Exceptions are swallowed,
        /// so a failed removal still clears the box.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(comboBoxParametersCalculateFormula.Text) && _formulasForParameter!= null)
                {
                    bool isRemoved = _formulasForParameter.RemoveFormula(comboBoxParametersCalculateFormula.Text);
                    // UpdateFormulas only switches on here; it is never set back to false.
                    if (!UpdateFormulas && isRemoved)
                    {
                        UpdateFormulas = true;
                    }
                    if (this.comboBoxParametersCalculateFormula.Items != null && this.comboBoxParametersCalculateFormula.Items.Count > 0 && this.comboBoxParametersCalculateFormula.Items.Contains(comboBoxParametersCalculateFormula.Text))
                    {
                        this.comboBoxParametersCalculateFormula.Items.Remove(comboBoxParametersCalculateFormula.Text);
                    }
                }
            }
            catch { }
            this.comboBoxParametersCalculateFormula.Text = string.Empty;
            try
            {
                if (_formulasForParameter != null && _formulasForParameter.CurrentFormula != null)
                {
                    // The reselect only picks items that still exist, so a removed current formula
                    // leaves the box empty.
                    this.GenerateLastUsedFormulaAndSetSelectedForCurrentSesion();
                }
            }
            catch { }
        }

        /// <summary>
        /// Order matters: the drop-down must be filled before the current formula is selected,
        /// because selection only picks an existing item.
        /// </summary>
        private void CalculateValue_Load(object sender, EventArgs e)
        {
            Common.Controls.MyGUI.SetFormLocationByMouse(this);
            ColorRemoveButton();
            this.GenerateFormulasForCurrentSession();
            this.GenerateLastUsedFormulaAndSetSelectedForCurrentSesion();
        }

        
        /// <summary>
        /// Selects the history's current formula in the drop-down if it is one of the items, and
        /// copies RecalculateOnStart to the checkbox. Plain numbers are matched using the same
        /// rounding applied when the items were built; for example, a value converting to 1234.567
        /// matches the item "1234.57".
        /// </summary>
        private void GenerateLastUsedFormulaAndSetSelectedForCurrentSesion()
        {
            if (_formulasForParameter != null && _formulasForParameter.CurrentFormula != null)
            {
                        if (this.comboBoxParametersCalculateFormula.Items != null && comboBoxParametersCalculateFormula.Items.Count > 0)
                        {
                            if (this._formulasForParameter.CurrentFormula.SimpleDoubleFormula)
                            {
                                // Must round to 2 places exactly as
                                // GenerateFormulasForCurrentSession does, or the strings would
                                // never match.
                                double valInDUT = Math.Round (this._formulasForParameter.CurrentFormula.SingleValueApi.To_Parameter_Dut(this._selectedParameter.P), 2);
                                if (this.comboBoxParametersCalculateFormula.Items.Contains(valInDUT.ToString()))
                                {
                                    this.comboBoxParametersCalculateFormula.SelectedItem = valInDUT.ToString();
                                }
                            }
                            else if (!string.IsNullOrWhiteSpace(this._formulasForParameter.CurrentFormula.formulaTXT))
                            {
                                if (this.comboBoxParametersCalculateFormula.Items.Contains(this._formulasForParameter.CurrentFormula.formulaTXT))
                                {
                                    this.comboBoxParametersCalculateFormula.SelectedItem = this._formulasForParameter.CurrentFormula.formulaTXT;
                                }
                            }
                        }
                this.checkBoxRecalculateOnModifyFormStart.Checked = _formulasForParameter.RecalculateOnStart;
            }
        }


        /// <summary>
        /// Fills the drop-down with every saved formula. Plain numbers are shown converted from
        /// their API value with To_Parameter_Dut and rounded to 2 places; text formulas are shown
        /// as stored.
        /// </summary>
        private void GenerateFormulasForCurrentSession()
        {
            //заполняем формулами пользователя
            if (_formulasForParameter != null && _formulasForParameter.AllFormulas != null)
            {
                foreach (Formula f in _formulasForParameter.AllFormulas)
                {
                    if (f.SimpleDoubleFormula)
                    {
                        double valueInDUT = Math.Round(f.SingleValueApi.To_Parameter_Dut(_selectedParameter.P), 2);
                        // ToString uses the current culture, the same formatting the lookup in
                        // GenerateLastUsedFormulaAndSetSelectedForCurrentSesion applies.
                        comboBoxParametersCalculateFormula.Items.Add(valueInDUT.ToString());
                    }
                    else 
                        comboBoxParametersCalculateFormula.Items.Add(f.formulaTXT);
                }
            }
        }

        /// <summary>
        /// Paints the Remove button with a vertical gradient from bright red to dark red, plus a
        /// darker gradient for hover, both sized to the button as it is at load time. Any drawing
        /// failure leaves the button's default look.
        /// </summary>
        private void ColorRemoveButton()
        {
            try
            {
                this.buttonRemove.FlatStyle = FlatStyle.Flat;
                this.buttonRemove.ForeColor = Color.White;
                this._bmpRemove = new Bitmap(this.buttonRemove.Width, this.buttonRemove.Height);
                using (Graphics gb = Graphics.FromImage(this._bmpRemove))
                {
                    Rectangle r = new Rectangle(0, 0, _bmpRemove.Width, this._bmpRemove.Height);
                    using (System.Drawing.Drawing2D.LinearGradientBrush b = new System.Drawing.Drawing2D.LinearGradientBrush(
                        r, Color.FromArgb(255, 0, 0), Color.FromArgb(128, 0, 0), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        gb.FillRectangle(b, r);
                    }
                }

                this._bmpRemoveHover = new Bitmap(this.buttonRemove.Width, this.buttonRemove.Height);
                using (Graphics gb = Graphics.FromImage(this._bmpRemoveHover))
                {
                    Rectangle r = new Rectangle(0, 0, _bmpRemoveHover.Width, this._bmpRemoveHover.Height);
                    using (System.Drawing.Drawing2D.LinearGradientBrush b = new System.Drawing.Drawing2D.LinearGradientBrush(
                        r, Color.FromArgb(205, 0, 0), Color.FromArgb(78, 0, 0), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        gb.FillRectangle(b, r);
                    }
                }
                this.buttonRemove.BackgroundImage = this._bmpRemove;
                // Handlers are attached only after both bitmaps are built, so a drawing failure
                // also leaves hover swapping off.
                this.buttonRemove.MouseHover += buttonRemove_MouseHover;
                this.buttonRemove.MouseLeave += buttonRemove_MouseLeave;
            }
            catch { }
        }

        private void buttonRemove_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                this.buttonRemove.BackgroundImage = this._bmpRemove;
            }
            catch { }
        }

        /// <summary>
        /// MouseHover fires only after the pointer rests on the button, so the darker image appears
        /// with a short delay.
        /// </summary>
        private void buttonRemove_MouseHover(object sender, EventArgs e)
        {
            try
            {
                this.buttonRemove.BackgroundImage = this._bmpRemoveHover;
            }
            catch { }
        }
    }
}
