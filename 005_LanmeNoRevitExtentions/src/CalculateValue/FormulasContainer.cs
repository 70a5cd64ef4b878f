/*
 * Keeps, for each Revit parameter, a set of saved formulas with one marked current, loads that set
 * from an XML file, and writes a formula's result into an element's parameter. FormulasContainer
 * holds the ParameterFormulas entries, finds them by matching ParameterInfo and replaces them by
 * guid. Each ParameterFormulas keeps AllFormulas free of duplicates and a CurrentFormula: adding a
 * formula makes it current, and removing the current one falls back to the first that remains.
 * CalculateFormulaForElement takes one of three paths: it writes a stored double directly,
 * compiles a text formula with JITCalculator, or refreshes the input parameter values from the
 * element and evaluates a numeric formula inside a family at a given path.
 */
namespace LanmeNo.Revit.Extentions.CalculateValue
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using ElementExtentions;
    using ElementUtils;

    public class FormulasContainer
    {
        public bool automaticRecalculateOnLoad;
        public List<ParameterFormulas> Formulas;

        public FormulasContainer()
        {
        }

        public FormulasContainer(List<ParameterFormulas> formulas)
        {
            this.Formulas = formulas;
        }

        /// <summary>
        /// Any exception from deserialization, and any failed cast, is swallowed, so callers get
        /// null rather than an error and must check for it.
        /// </summary>
        internal static FormulasContainer OpenFormulas(string formulasFilePath)
        {
            FormulasContainer result = null;
            try
            {
                var res = LanmeNo.Utilities.AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(FormulasContainer), formulasFilePath, false);
                result = (FormulasContainer)res;
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Returns the first entry whose Parameter IsEqual the given one. It returns null when the
        /// list is null or empty, when nothing matches, or when any exception is thrown during the
        /// scan, even if a later entry would have matched.
        /// </summary>
        internal ParameterFormulas GetFormulasForParameter(ParameterInfo parameter)
        {
            ParameterFormulas result = null;
            try
            {
                if (Formulas != null && Formulas.Count > 0)
                {
                    foreach (ParameterFormulas pf in Formulas)
                    {
                        bool AreEqual = pf.Parameter.IsEqual(parameter);
                        if (AreEqual)
                        {
                            result = pf;
                            break;
                        }
                    }
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Overwrites the first slot that is either null or has the same guid, so null slots are
        /// reused before a guid match further on. Example: with [A(g1), null, B(g2)], adding C(g2)
        /// fills index 1 and leaves B at index 2.
        /// </summary>
        internal void AddUpdateFormula(ParameterFormulas parameterFormulas)
        {
            if (Formulas == null)
            {
                Formulas = new List<ParameterFormulas>();
            }

            bool AddNew = true;

            if (Formulas.Count > 0)
            {
                for (int i = 0; i < Formulas.Count; i++)
                {
                    if (Formulas[i] == null || (Formulas[i] != null && Formulas[i].guid == parameterFormulas.guid))
                    {
                        Formulas[i] = parameterFormulas;
                        AddNew = false;
                        break;
                    }
                }
            }

            if (AddNew)
            {
                Formulas.Add(parameterFormulas);
            }
        }
    }

    public class ParameterFormulas
    {
        public string guid;
        public ParameterInfo Parameter;
        public Formula CurrentFormula;
        public bool RecalculateOnStart;
        public List<Formula> AllFormulas;

        public ParameterFormulas()
        {
        }

        public ParameterFormulas(ParameterInfo parameter, Formula currentFomula, List<Formula> allFormulas)
        {
            this.Parameter = parameter;
            this.CurrentFormula = currentFomula;
            this.AllFormulas = allFormulas;
        }

        /// <summary>
        /// Passed by ref so that a null caller variable is replaced with a new instance. Only a
        /// newly created entry gets a fresh guid, and Parameter is filled only when it is missing,
        /// so existing values are kept.
        /// </summary>
        public static void InitializeEmptyIfNeeded(ref ParameterFormulas parameterFormulas, ParameterInfo parameter)
        {
            if (parameterFormulas == null)
            {
                parameterFormulas = new ParameterFormulas();
                parameterFormulas.guid = Guid.NewGuid().ToString();
            }

            if (parameterFormulas.AllFormulas == null)
            {
                parameterFormulas.AllFormulas = new List<Formula>();
            }

            if (parameterFormulas.Parameter == null)
            {
                parameterFormulas.Parameter = parameter;
            }
        }

        /// <summary>
        /// Stores both the display value and the API value. For this kind of formula
        /// CalculateFormulaForElement writes SingleValueApi straight to the parameter and evaluates
        /// nothing.
        /// </summary>
        internal void AddFormulaDouble(ParameterInfo parameter, string formula, double value, double apiValue)
        {
            var formulForCurrent = new Formula();
            formulForCurrent.SimpleDoubleFormula = true;
            formulForCurrent.formulaTXT = formula;
            formulForCurrent.SingleValue = value;
            formulForCurrent.SingleValueApi = apiValue;
            CurrentFormula = formulForCurrent;
            AddFormulaToAllFormulasListIfNotExists(formulForCurrent);
        }

        internal void AddFormula(ParameterInfo selectedParameter, string formula, string[] formulaParts, Dictionary<string, ParameterInfo> parameters)
        {
            // With no parts, nothing changes, and CurrentFormula keeps its previous value.
            if (formulaParts == null || formulaParts.Length == 0)
            {
                return;
            }
            // CurrentFormula is set to this new instance even when an equivalent formula is
            // already in AllFormulas, so the current formula may not be the same object as the one
            // in the list.
            var formulForCurrent = Formula.CreateFormula(selectedParameter, formula, formulaParts, parameters);
            CurrentFormula = formulForCurrent;
            AddFormulaToAllFormulasListIfNotExists(formulForCurrent);
        }

        internal void AddFormula(Formula f)
        {
            if (f == null)
            {
                return;
            }

            CurrentFormula = f;
            AddFormulaToAllFormulasListIfNotExists(f);
        }

        /// <summary>
        /// Formulas without parts are matched with Equals; formulas with parts are matched only by
        /// formulaTXT, so two formulas with the same text count as one.
        /// </summary>
        void AddFormulaToAllFormulasListIfNotExists(Formula f)
        {
            if (AllFormulas == null)
            {
                AllFormulas = new List<Formula>();
            }

            bool contains = false;
            if (f.FormulaParts == null)
            {
                foreach (var form in AllFormulas)
                {
                    contains = form.Equals(f);
                    if (contains)
                    {
                        break;
                    }
                }
            }
            else if (AllFormulas.Any(x => x.formulaTXT == f.formulaTXT))
            {
                contains = true;
            }

            if (!contains)
            {
                AllFormulas.Add(f);
            }
        }

        /// <summary>
        /// Returns true only when at least one formula with that text was removed from AllFormulas.
        /// </summary>
        internal bool RemoveFormula(string formulaTxt)
        {
            bool ret = false;
            if (AllFormulas != null && AllFormulas.Count > 0)
            {
                int notFound = AllFormulas.RemoveAll(f => f.formulaTXT == formulaTxt);
                if (notFound > 0)
                {
                    ret = true;
                }
            }

            // CurrentFormula is cleared whenever its text matches, even if nothing was removed
            // from the list.
            if (CurrentFormula != null && CurrentFormula.formulaTXT == formulaTxt)
            {
                CurrentFormula = null;
            }

            // Falls back to the first remaining formula. Example: with [x, y] and x current,
            // removing "x" leaves [y] with y current. If nothing was removed, ret stays false and
            // a cleared CurrentFormula stays null.
            if (ret && CurrentFormula == null && AllFormulas.Count > 0)
            {
                CurrentFormula = AllFormulas[0];
            }

            return ret;
        }

        /// <summary>
        /// Opens a Revit family with the formula-generated code inside to check the units consistency and conversions.
        /// </summary>
        /// <param name="doc">Active document</param>
        /// <returns>true if units are consistent and false otherwise.</returns>
        internal static bool CheckFormulaForUnitConsistency(Document doc, string pathForTmpFamilyToOpen,
            string[] formulaParts, string formulaCorected, ParameterInfo selectedParameter,
            Dictionary<string, ParameterInfo> _parameters)
        {
            // Starts as true, so a formula with no parameters, or any exception while building or
            // checking it, is reported as consistent.
            bool unitsCheckSucceed = true;
            try
            {
                var formula = Formula.CreateFormula(selectedParameter, formulaCorected, formulaParts, _parameters);
                if (formula.ContainsParameters)
                {
                    unitsCheckSucceed = formula.CheckUnitsConsistensy(doc, pathForTmpFamilyToOpen, selectedParameter);
                }
            }
            catch { }
            return unitsCheckSucceed;
        }

        /// <summary>
        /// Calculates and Sets the value of the assigned parameters of this object for the given element.
        /// </summary>
        /// <param name="element">A revit <see cref="Element"/> on which the formulas will be calculated.</param>
        internal bool CalculateFormulaForElement(Element element, string pathForFormulaCheckFamily)
        {
            bool ret = false;
            try
            {
                // Looks up the element's own parameter that matches the stored ParameterInfo. If
                // there is none, ret stays false. A null CurrentFormula throws below, and the
                // outer catch turns that into false.
                var parameter = ParameterInfo.GetParameter(element, Parameter);

                if (parameter != null)
                {
                    if (CurrentFormula.SimpleDoubleFormula)
                    {
                        try
                        {
                            LanmeNo.ElementUtils.ParameterUtilsAc.SetParameterValue(parameter, CurrentFormula.SingleValueApi);
                            ret = true;
                        }
                        catch
                        {
                        }
                    }
                    else if (parameter.StorageType == Autodesk.Revit.DB.StorageType.String)
                    {
                        // Text formulas are built from the stored parameter and the element's
                        // values, then compiled and run as code.
                        var formula = CurrentFormula.GenerateTextFormula(Parameter, element);
                        if (!string.IsNullOrWhiteSpace(formula))
                        {
                            // text formulas
                            var calc = new JITCalculator();
                            calc.ShowMessages = false;
                            object t = null;
                            // The compiled result comes back through t. A non-string result
                            // becomes null after the as cast, and null is what gets written.
                            var resultCalculateFormula = calc.CompileFormula(formula, ref t);
                            if (resultCalculateFormula)
                            {
                                try
                                {
                                    LanmeNo.ElementUtils.ParameterUtilsAc.SetParameterValue(parameter, t as string);
                                    ret = true;
                                }
                                catch { }
                            }
                        }
                    }
                    else
                    {
                        // Refreshes each ParameterInfo input from this element. Every input gets
                        // its display string, and double inputs also get their raw API value.
                        // Values are written back into CurrentFormula itself, so they remain from
                        // the last element processed. If the element lacks any input parameter,
                        // the method returns false before evaluating anything.
                        for (int i = 0; i < CurrentFormula.FormulaElements.Count(); i++)
                        {
                            if (CurrentFormula.FormulaElements[i] is ParameterInfo)
                            {
                                var pInfo = CurrentFormula.FormulaElements[i] as ParameterInfo;
                                var p = ParameterInfo.GetParameter(element, pInfo);
                                if (p != null)
                                {
                                    pInfo.Value = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(p, false);
                                    if (((LanmeNo.ElementExtentions.ParameterInfoBase)pInfo).StorageType == Autodesk.Revit.DB.StorageType.Double)
                                    {
                                        pInfo.ApiValueDouble = (double)LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValue(p);
                                    }
                                    CurrentFormula.FormulaElements[i] = pInfo;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }

                        object value = null;
                        // Evaluation runs inside the Revit family at pathForFormulaCheckFamily,
                        // using the element's document. A failed evaluation returns false and
                        // leaves the parameter unchanged.
                        var resultCalculateFormula = CurrentFormula.CalculateNumericalFormulaInsideFamily(element.Document, pathForFormulaCheckFamily, Parameter, CurrentFormula, ref value);
                        if (!resultCalculateFormula)
                        {
                            return false;
                        }

                        // An exception thrown while setting the value is caught by the outer
                        // handler, and the method then returns false.
                        LanmeNo.ElementUtils.ParameterUtilsAc.SetParameterValue(parameter, value);
                        ret = true;
                    }
                }

            }
            catch
            {
                ret = false;
            }

            return ret;
        }
    }
}
