using System;
using System.Linq;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;

namespace LanmeNo.Revit.Extentions.CalculateValue
{
    /// <summary>
    /// Compiles a formula text (a C# expression such as 2.0*3.5 or "a" + "b") at run time and
    /// returns its value. The function names offered by CommonForCalculateValue (abs, sqrt, round,
    /// pi() ...) are available inside the expression.
    /// </summary>
    public class JITCalculator
    {
        /// <summary>Shows a message box with the compiler errors when a formula fails.</summary>
        public bool ShowMessages = true;
        /// <summary>Appends the errors of each failed formula to <see cref="errors"/> instead of replacing them.</summary>
        public bool ConcatanateErrorMessages;
        /// <summary>Error text of the last failed formula(s).</summary>
        public string errors = string.Empty;

        private static readonly ScriptOptions Options = ScriptOptions.Default
            .WithReferences(typeof(Math).Assembly, typeof(Enumerable).Assembly)
            .WithImports("System", "System.Linq");

        /// <summary>
        /// Compiles and evaluates the formula; on success the value is written to result and true is returned.
        /// </summary>
        public bool CompileFormula(string formula, ref object result)
        {
            try
            {
                result = CSharpScript.EvaluateAsync<object>(formula, Options, new FormulaFunctions(), typeof(FormulaFunctions)).GetAwaiter().GetResult();
                return true;
            }
            catch (CompilationErrorException ex)
            {
                AddErrors(string.Join(Environment.NewLine, ex.Diagnostics.Select(d => d.ToString())));
            }
            catch (Exception ex)
            {
                AddErrors(ex.Message);
            }

            if (ShowMessages)
                ShowErrors();
            return false;
        }

        private void AddErrors(string text)
        {
            errors = ConcatanateErrorMessages && !string.IsNullOrEmpty(errors) ? errors + Environment.NewLine + text : text;
        }

        private void ShowErrors()
        {
            System.Windows.Forms.MessageBox.Show(errors, "JITCalculator", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }
    }
}
