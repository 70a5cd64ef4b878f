/*
 * Keeps the formulas of a browser configuration. They are stored beside the configuration's
 * selected-parameters file, in "formulas_" + that file's name, so copying, moving or opening a
 * configuration takes its formulas along.
 */
using System.IO;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.CalculateValue;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.Utilities
{
    public class FormulasController
    {
        public const string FilePrefix = "formulas_";

        /// <summary>The formulas loaded for the current configuration; empty until one is opened.</summary>
        public FormulasContainer AvailableFormulasForParameters = new FormulasContainer();

        /// <summary>The formulas file that belongs to a selected-parameters file (a name or a path).</summary>
        public static string GetFormulasFilePath(string selectedParametersFile)
        {
            string path = ApplicationData.GetFileName(selectedParametersFile);
            return Path.Combine(Path.GetDirectoryName(path), FilePrefix + Path.GetFileName(path));
        }

        public ParameterFormulas GetFormulasForParameter(ParameterInfo parameter)
        {
            return AvailableFormulasForParameters.GetFormulasForParameter(parameter);
        }

        public void AddUpdateFormulas(ParameterFormulas parameterFormulas)
        {
            if (parameterFormulas != null)
            {
                AvailableFormulasForParameters.AddUpdateFormula(parameterFormulas);
            }
        }

        /// <summary>Loads the formulas of the configuration; none when it has no formulas file.</summary>
        public void OpenFormulasByCurrentSelectedParametersFile(string selectedParametersFile)
        {
            string path = GetFormulasFilePath(selectedParametersFile);
            AvailableFormulasForParameters = (File.Exists(path) ? FormulasContainer.OpenFormulas(path) : null) ?? new FormulasContainer();
        }

        public void SaveFormulas(string selectedParametersFile)
        {
            ApplicationData.SerializeXmlWithPath(AvailableFormulasForParameters, GetFormulasFilePath(selectedParametersFile));
        }

        /// <summary>
        /// Copies the formulas of the source configuration to the target one; a source without
        /// formulas leaves the target without them too.
        /// </summary>
        public void CopyFormulasFilesBySelectedParametersFile(string sourceSelectedParametersFile, string targetSelectedParametersFile)
        {
            string source = GetFormulasFilePath(sourceSelectedParametersFile);
            string target = GetFormulasFilePath(targetSelectedParametersFile);
            if (source == target)
            {
                return;
            }
            if (File.Exists(source))
            {
                File.Copy(source, target, true);
            }
            else if (File.Exists(target))
            {
                File.Delete(target);
            }
        }

        public void CopyFormulasToApropriateConfigurationBySelectedParametersFile(string sourceSelectedParametersFile, string targetSelectedParametersFile)
        {
            CopyFormulasFilesBySelectedParametersFile(sourceSelectedParametersFile, targetSelectedParametersFile);
        }

        public void MoveFileBySelectedParametersFile(string sourceSelectedParametersFile, string targetSelectedParametersFile)
        {
            CopyFormulasFilesBySelectedParametersFile(sourceSelectedParametersFile, targetSelectedParametersFile);
            string source = GetFormulasFilePath(sourceSelectedParametersFile);
            if (source != GetFormulasFilePath(targetSelectedParametersFile) && File.Exists(source))
            {
                File.Delete(source);
            }
        }
    }
}
