namespace LanmeNo.Revit.Extentions.CalculateValue
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using Autodesk.Revit.DB;
    using ElementExtentions;

    /// <summary>
    /// A formula saved for a parameter: either a single number (SimpleDoubleFormula) or a text whose
    /// parts are parameter references (ParameterInfo) and plain text (math signs, functions, numbers).
    /// Numeric formulas are evaluated by Revit inside the formula check family, text formulas by
    /// <see cref="JITCalculator"/>.
    /// </summary>
    public class Formula
    {
        /// <summary>Name of the family parameter that carries the formula in the check family.</summary>
        private const string ResultParameterName = "FormulaResult";

        public string formulaTXT;
        public bool SimpleDoubleFormula;
        public double SingleValue;
        public double SingleValueApi;
        public string[] FormulaParts;

        /// <summary>The formula in order: a ParameterInfo for each parameter reference, a string for any other text.</summary>
        [XmlArrayItem(typeof(string))]
        [XmlArrayItem(typeof(ParameterInfo))]
        public List<object> FormulaElements = new List<object>();

        [XmlIgnore]
        public bool ContainsParameters => FormulaElements != null && FormulaElements.Any(x => x is ParameterInfo);

        /// <summary>
        /// Builds a formula from its text, finding the parameter names in it: at each place the longest
        /// name that stands as a whole word becomes a parameter reference.
        /// </summary>
        public static Formula CreateFormula(ParameterInfo selectedParameter, string formula, Dictionary<string, ParameterInfo> parameters)
        {
            var f = new Formula { formulaTXT = formula };
            var names = (parameters?.Keys ?? Enumerable.Empty<string>()).Where(n => !string.IsNullOrEmpty(n)).OrderByDescending(n => n.Length).ToList();
            string text = string.Empty;
            int i = 0;
            while (i < formula.Length)
            {
                string name = (i > 0 && IsWordChar(formula[i - 1])) ? null
                    : names.FirstOrDefault(n => string.CompareOrdinal(formula, i, n, 0, n.Length) == 0
                        && (i + n.Length == formula.Length || !IsWordChar(formula[i + n.Length])));
                if (name == null)
                {
                    text += formula[i++];
                    continue;
                }
                if (text.Length > 0)
                    f.FormulaElements.Add(text);
                text = string.Empty;
                f.FormulaElements.Add(parameters[name]);
                i += name.Length;
            }
            if (text.Length > 0)
                f.FormulaElements.Add(text);
            return f;
        }

        /// <summary>
        /// Builds a formula from parts already split: FormulaElements[j] stands for FormulaParts[j], a
        /// ParameterInfo where the trimmed part names a parameter, the part itself otherwise.
        /// </summary>
        public static Formula CreateFormula(ParameterInfo selectedParameter, string formula, string[] formulaParts, Dictionary<string, ParameterInfo> parameters)
        {
            var f = new Formula { formulaTXT = formula, FormulaParts = formulaParts };
            foreach (string part in formulaParts)
            {
                string name = part?.Trim();
                if (name != null && parameters != null && parameters.TryGetValue(name, out ParameterInfo p))
                    f.FormulaElements.Add(p);
                else
                    f.FormulaElements.Add(part);
            }
            return f;
        }

        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_';

        /// <summary>
        /// The text formula for one element: each parameter reference replaced by the element's value
        /// string as a quoted, escaped C# string literal. Null when the element
        /// lacks a referenced parameter.
        /// </summary>
        public string GenerateTextFormula(ParameterInfo parameter, Element element)
        {
            string result = string.Empty;
            foreach (object part in FormulaElements)
            {
                if (part is ParameterInfo pInfo)
                {
                    Parameter p = ParameterInfo.GetParameter(element, pInfo);
                    if (p == null)
                        return null;
                    result += CommonForCalculateValue.ToTextLiteral(LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(p, false));
                }
                else
                    result += part as string;
            }
            CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref result);
            return result;
        }

        /// <summary>
        /// Sets the formula on a parameter of the selected parameter's type in the check family; Revit
        /// refuses a formula whose units do not agree. True when the formula was accepted.
        /// </summary>
        public bool CheckUnitsConsistensy(Document doc, string pathForTmpFamilyToOpen, ParameterInfo selectedParameter)
        {
            return RunInCheckFamily(doc, pathForTmpFamilyToOpen, selectedParameter, this, (fm, values) => (object)true) != null;
        }

        /// <summary>
        /// Evaluates this formula's values (FormulaElements as filled for one element) with Revit inside
        /// the check family; value gets the result in API units.
        /// </summary>
        public bool CalculateNumericalFormulaInsideFamily(Document doc, string pathForFormulaCheckFamily, ParameterInfo parameter, Formula formula, ref object value)
        {
            var valuesByName = formula.FormulaElements.OfType<ParameterInfo>().GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());
            value = RunInCheckFamily(doc, pathForFormulaCheckFamily, parameter, formula, (fm, parameters) => Evaluate(fm, parameters, valuesByName, parameter));
            return value != null;
        }

        /// <summary>
        /// Evaluates the formula for each element with the parameter values given for it (by parameter
        /// name), in one opening of the check family. Elements whose result can't be had are left out.
        /// </summary>
        public static Dictionary<Element, object> CalculateFormulaForElements(Document doc, string pathForFormulaCheckFamily, ParameterInfo selectedParameter, Formula f,
            Dictionary<Element, Dictionary<string, ParameterInfo>> elementsWithParameterValues, bool showProgress)
        {
            return RunInCheckFamily(doc, pathForFormulaCheckFamily, selectedParameter, f, (fm, parameters) =>
            {
                var results = new Dictionary<Element, object>();
                foreach (var kvp in elementsWithParameterValues)
                {
                    object value = Evaluate(fm, parameters, kvp.Value, selectedParameter);
                    if (value != null)
                        results[kvp.Key] = value;
                    if (showProgress)
                        Utilities.ProgressUtilities.IncrementProgressCounter(false);
                }
                return results;
            });
        }

        /// <summary>
        /// Recalculates this saved formula for the elements and writes each result into their
        /// parameter: a single number as it is, a text parameter through the text formula, any other
        /// through the check family. Elements lacking the parameter or a referenced one are skipped.
        /// With useTransaction the values are written in a transaction of their own (unless one is
        /// open). Returns the number of elements written.
        /// </summary>
        public int CalculateFormulaForElements(Document doc, List<Element> elements, ParameterInfo parameter, string pathForFormulaCheckFamily, bool useTransaction)
        {
            var results = new Dictionary<Element, object>();
            var elementsWithValues = new Dictionary<Element, Dictionary<string, ParameterInfo>>();
            var calculator = new JITCalculator { ShowMessages = false };
            foreach (Element e in elements.Where(e => e != null && ParameterInfo.GetParameter(e, parameter) != null).Distinct())
            {
                if (SimpleDoubleFormula)
                {
                    results[e] = SingleValueApi;
                }
                else if (parameter.StorageType == StorageType.String)
                {
                    object value = null;
                    string text = GenerateTextFormula(parameter, e);
                    if (text != null && calculator.CompileFormula(text, ref value) && value != null)
                        results[e] = value.ToString();
                }
                else
                {
                    var values = new Dictionary<string, ParameterInfo>();
                    foreach (ParameterInfo pInfo in FormulaElements.OfType<ParameterInfo>())
                    {
                        Parameter p = ParameterInfo.GetParameter(e, pInfo);
                        if (p == null)
                        {
                            values = null;
                            break;
                        }
                        values[pInfo.Name] = new ParameterInfo
                        {
                            Value = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(p, false),
                            ApiValueDouble = p.StorageType == StorageType.Double ? p.AsDouble() : 0.0,
                        };
                    }
                    if (values != null)
                        elementsWithValues[e] = values;
                }
            }
            if (elementsWithValues.Count > 0)
            {
                foreach (var kvp in CalculateFormulaForElements(doc, pathForFormulaCheckFamily, parameter, this, elementsWithValues, false) ?? new Dictionary<Element, object>())
                    results[kvp.Key] = kvp.Value;
            }

            Transaction t = null;
            if (useTransaction && !doc.IsModifiable)
            {
                t = new Transaction(doc, formulaTXT ?? "Formula");
                t.Start();
            }
            int written = 0;
            foreach (var kvp in results)
            {
                Parameter p = ParameterInfo.GetParameter(kvp.Key, parameter);
                bool set = p.StorageType == StorageType.Double ? p.Set(Convert.ToDouble(kvp.Value))
                    : p.StorageType == StorageType.Integer ? p.Set(Convert.ToInt32(kvp.Value))
                    : p.Set(Convert.ToString(kvp.Value));
                if (set)
                    written++;
            }
            t?.Commit();
            return written;
        }

        /// <summary>
        /// Sets the given values (by parameter name) on the check family's parameters and reads the
        /// result parameter Revit computed from the formula. Null when it can't be had.
        /// </summary>
        private static object Evaluate(FamilyManager fm, Dictionary<ParameterInfo, FamilyParameter> parameters, Dictionary<string, ParameterInfo> values, ParameterInfo selectedParameter)
        {
            try
            {
                foreach (var p in parameters)
                {
                    if (!values.TryGetValue(p.Key.Name, out ParameterInfo v))
                        continue;
                    if (p.Key.StorageType == StorageType.Double)
                        fm.Set(p.Value, v.ApiValueDouble);
                    else if (p.Key.StorageType == StorageType.Integer && int.TryParse(v.Value, out int iv))
                        fm.Set(p.Value, iv);
                    else
                        fm.Set(p.Value, v.Value ?? string.Empty);
                }
                FamilyParameter result = fm.get_Parameter(ResultParameterName);
                return selectedParameter.StorageType == StorageType.Integer
                    ? (object)fm.CurrentType.AsInteger(result)
                    : fm.CurrentType.AsDouble(result);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Opens the check family, adds a family parameter for each referenced parameter and the result
        /// parameter carrying the formula, runs the job and rolls everything back. Null when the family
        /// can't be opened or Revit refuses the formula.
        /// </summary>
        private static T RunInCheckFamily<T>(Document doc, string path, ParameterInfo selectedParameter, Formula f,
            Func<FamilyManager, Dictionary<ParameterInfo, FamilyParameter>, T> job) where T : class
        {
            Document familyDoc = null;
            try
            {
                familyDoc = doc.Application.OpenDocumentFile(path);
                FamilyManager fm = familyDoc.FamilyManager;
                using (Transaction t = new Transaction(familyDoc, "Formula"))
                {
                    t.Start();
                    if (fm.CurrentType == null)
                        fm.NewType("Formula");

                    // Family parameters get plain names (p0, p1 ...) so that any parameter name can be used.
                    var parameters = new Dictionary<ParameterInfo, FamilyParameter>();
                    var names = new Dictionary<string, string>();
                    string revitFormula = string.Empty;
                    foreach (object part in f.FormulaElements)
                    {
                        if (part is ParameterInfo pInfo)
                        {
                            if (!names.TryGetValue(pInfo.Name, out string name))
                            {
                                name = "p" + names.Count;
                                names.Add(pInfo.Name, name);
                                parameters.Add(pInfo, fm.AddParameter(name, GroupTypeId.General, SpecOf(pInfo), false));
                            }
                            revitFormula += name;
                        }
                        else
                            revitFormula += part as string;
                    }

                    FamilyParameter result = fm.AddParameter(ResultParameterName, GroupTypeId.General, SpecOf(selectedParameter), false);
                    fm.SetFormula(result, revitFormula);
                    T ret = job(fm, parameters);
                    t.RollBack();
                    return ret;
                }
            }
            catch
            {
                return null;
            }
            finally
            {
                familyDoc?.Close(false);
            }
        }

        private static ForgeTypeId SpecOf(ParameterInfo p)
        {
            if (p.ParameterType != null && !string.IsNullOrEmpty(p.ParameterType.TypeId))
                return p.ParameterType;
            if (p.StorageType == StorageType.Integer)
                return SpecTypeId.Int.Integer;
            return p.StorageType == StorageType.String ? SpecTypeId.String.Text : SpecTypeId.Number;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Formula other))
                return false;
            return SimpleDoubleFormula == other.SimpleDoubleFormula
                && formulaTXT == other.formulaTXT
                && (!SimpleDoubleFormula || SingleValueApi.Equals(other.SingleValueApi));
        }

        public override int GetHashCode() => (formulaTXT ?? string.Empty).GetHashCode();
    }
}
