/*
 * Supplies the operator and function names that formula text may use for a Revit parameter's
 * storage type, and rewrites formula text before it is evaluated. One pass wraps every operator
 * symbol from GetMathChars in backslashes. Another collapses doubled signs such as "--" or "//".
 * ToTextLiteral turns a value into a quoted C# string literal.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.CalculateValue
{
    public class CommonForCalculateValue
    {
        public static List<string> GetAvailableMathFunctionNamesByStorageType(StorageType storageType)
        {
            List<string> availableCharNames = new List<string>();

            // Double and Integer parameters both get the same fifteen numeric names; String gets
            // only concatenation, and any other storage type gets an empty list.
            if (storageType == StorageType.Double || storageType == StorageType.Integer)
            {
                availableCharNames.Add("^");
                availableCharNames.Add("abs");
                availableCharNames.Add("acos");
                availableCharNames.Add("asin");
                availableCharNames.Add("atan");
                availableCharNames.Add("cos");
                availableCharNames.Add("exp");
                availableCharNames.Add("log");
                availableCharNames.Add("pi()");
                availableCharNames.Add("round");
                availableCharNames.Add("rounddown");
                availableCharNames.Add("roundup");
                availableCharNames.Add("sin");
                availableCharNames.Add("sqrt");
                availableCharNames.Add("tan");
            }
            else if (storageType == StorageType.String)
            {
                availableCharNames.Add("+");
            }

            return availableCharNames;
        }

        /// <summary>
        /// If no symbol occurs, replacedParameters keeps whatever the caller passed in; otherwise
        /// both arguments end up holding the wrapped text.
        /// </summary>
        public static void AddDoubleSlashesForMathSigns(ref string txtFormula, ref string replacedParameters)
        {
            List<string> availableCharNames = GetMathChars();

            foreach (var strP in availableCharNames)
            {
                if (txtFormula.Contains(strP))
                {
                    // For example, "a+b" becomes "a\+\b"; the backslash is not in the list, so
                    // later passes never wrap an inserted backslash again.
                    replacedParameters = txtFormula.Replace(strP, @"\" + strP + @"\");
                    txtFormula = replacedParameters;
                }
            }
        }

        /// <summary>
        /// Unlike the ref variant, txtFormula stays untouched and replacedParameters is always
        /// overwritten, even when no symbol is found.
        /// </summary>
        public static void AddDoubleSlashesForMathSignsNew(string txtFormula, ref string replacedParameters)
        {
            List<string> availableCharNames = GetMathChars();
            replacedParameters = txtFormula;

            foreach (var strP in availableCharNames)
            {
                if (replacedParameters.Contains(strP))
                {
                    replacedParameters = replacedParameters.Replace(strP, @"\" + strP + @"\");
                }
            }
        }

        public static List<string> GetMathChars()
        {
            return new List<string>()
            {
                "+", "-", "*", "/", "(", ")", ",", "\"", "^", ">", "<"
            };
        }

        /// <summary>
        /// These are the four arithmetic operators only, a subset of GetMathChars.
        /// </summary>
        public static List<string> GetMathCharsToAddSpaces()
        {
            return new List<string>()
            {
                "+", "-", "*", "/"
            };
        }

        /// <summary>
        /// The value as a quoted C# string literal of the compiled formula, escaped by Roslyn (so
        /// backslashes, double quotes, line breaks and tabs all stay valid); null gives "".
        /// </summary>
        public static string ToTextLiteral(string value)
        {
            return Microsoft.CodeAnalysis.CSharp.SymbolDisplay.FormatLiteral(value ?? string.Empty, true);
        }

        public static void ReplaceRepeatedSignsInFormula(ref string evaluatedFormula)
        {
            // The loop repeats because a replacement can create a new pair: "a----b" becomes
            // "a++b" and then "a+b". Null or whitespace input exits at once.
            while (!string.IsNullOrWhiteSpace(evaluatedFormula) &&
                   (evaluatedFormula.Contains("--") || evaluatedFormula.Contains("++") ||
                    evaluatedFormula.Contains("**") || evaluatedFormula.Contains("//")))
            {
                if (evaluatedFormula.Contains("--"))
                {
                    // Replace scans left to right without overlap, so "a---b" gives "a+-b", which
                    // contains no pair and ends the loop.
                    evaluatedFormula = evaluatedFormula.Replace("--", "+");
                }
                else if (evaluatedFormula.Contains("++"))
                {
                    evaluatedFormula = evaluatedFormula.Replace("++", "+");
                }
                else if (evaluatedFormula.Contains("**"))
                {
                    evaluatedFormula = evaluatedFormula.Replace("**", "*");
                }
                else if (evaluatedFormula.Contains("//"))
                {
                    evaluatedFormula = evaluatedFormula.Replace("//", "/");
                }
            }
        }
    }
}
