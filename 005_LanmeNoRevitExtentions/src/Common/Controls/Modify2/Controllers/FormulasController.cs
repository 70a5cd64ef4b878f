using System.Collections.Generic;
using System.IO;
using LanmeNo.Revit.Extentions.CalculateValue;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// Keeps the formulas of a browser's parameters beside its selected-parameters file
    /// ("x.xml" keeps them in "x_Formulas.xml"), so that they go along with a named configuration
    /// when it is saved, opened, renamed or copied.
    /// </summary>
    public class FormulasController
    {
        public FormulasContainer AvailableFormulasForParameters;

        /// <summary>The formulas kept with the selected-parameters file (none when there are none).</summary>
        public void OpenFormulasByCurrentSelectedParametersFile(string selectedParametersFile)
        {
            AvailableFormulasForParameters = FormulasContainer.OpenFormulas(GetFormulasFile(selectedParametersFile))
                ?? new FormulasContainer(new List<ParameterFormulas>());
        }

        public void SaveFormulas(string selectedParametersFile)
        {
            if (AvailableFormulasForParameters != null)
            {
                Serializer.SerializeXml(AvailableFormulasForParameters, GetFormulasFile(selectedParametersFile));
            }
        }

        /// <summary>Copies the formulas kept with one selected-parameters file to another (a configuration's copy).</summary>
        public void CopyFormulasFilesBySelectedParametersFile(string sourceSelectedParametersFile, string destinationSelectedParametersFile)
        {
            string source = GetFormulasFile(sourceSelectedParametersFile);
            if (File.Exists(source))
            {
                File.Copy(source, GetFormulasFile(destinationSelectedParametersFile), true);
            }
        }

        /// <summary>Stores the working formulas with the named configuration's selected-parameters file.</summary>
        public void CopyFormulasToApropriateConfigurationBySelectedParametersFile(string sourceSelectedParametersFile, string configurationSelectedParametersFile)
        {
            CopyFormulasFilesBySelectedParametersFile(sourceSelectedParametersFile, configurationSelectedParametersFile);
        }

        /// <summary>Moves the formulas along when a selected-parameters file is moved (a configuration renamed).</summary>
        public void MoveFileBySelectedParametersFile(string sourceSelectedParametersFile, string destinationSelectedParametersFile)
        {
            string source = GetFormulasFile(sourceSelectedParametersFile);
            if (File.Exists(source))
            {
                File.Move(source, GetFormulasFile(destinationSelectedParametersFile), true);
            }
        }

        private static string GetFormulasFile(string selectedParametersFile)
        {
            string path = ApplicationData.GetFileName(selectedParametersFile);
            return Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_Formulas.xml");
        }
    }
}
