/*
 * Runs the dimension calculation over a batch of assemblies made by the current tool. The batch is
 * the selection, or what the user picks when prompted, kept only where the "Framing" parameter
 * matches the tool's string. If that leaves nothing, every assembly in the document that passes
 * the framing filter and the tool check is used. The list is sorted by level and Id, the selection
 * is cleared, and the user is asked for an area calculator and member predicate. Then each
 * assembly is processed with a cancellable progress window. The result is Succeeded after all are
 * processed, Cancelled when nothing is found, the user declines, stops the progress or cancels a
 * prompt, and Failed with a dialog on any other exception.
 */
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ProgressBar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services.Parameters
{
    public class CalculateAssemblyDimensionParametersService
    {
        private readonly UIDocument _uiDoc;

        private readonly AssemblyDimensionParametersCalculator _calculator = new AssemblyDimensionParametersCalculator();
        /// <summary>
        /// Read once when the service is built, so every check in one run compares against the same
        /// tool string.
        /// </summary>
        private readonly string _frameHostString = GLOBAL_STATE.GetToolFrameHostString();

        public CalculateAssemblyDimensionParametersService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public Result PromptToCalculateAssemblyDimensionParameters(string title)
        {
            try
            {
                // Because the tool filter runs after selection, a selection made up only of other
                // tools' assemblies falls through to the whole-document search below.
                List<Autodesk.Revit.DB.AssemblyInstance> assemblyInstances = FramedHostObjectSelectionManager.GetSelectedAssembliesOrPrompt(_uiDoc, "", false).Where(IsCurrentToolAssembly).ToList();

                if (!assemblyInstances.Any())
                {
                    ISelectionFilter assemblyFilter = new FramingAssemblySelectionFilter(false);
                    assemblyInstances = _uiDoc.Document.GetElementsOfCategory(BuiltInCategory.OST_Assemblies)
                        .Where(x => assemblyFilter.AllowElement(x)).Where(IsCurrentToolAssembly).Cast<Autodesk.Revit.DB.AssemblyInstance>().ToList();
                }

                assemblyInstances = assemblyInstances.SortByLevelAndId();

                SelectionUtils.ClearSelection(_uiDoc);

                if (assemblyInstances.Any())
                {
                    // This accept-all default is always overwritten by the factory's out
                    // parameter.
                    Predicate<Element> validToDimensionPredicate = x => true;

                    bool continu = false;
                    IAssemblyAreaCalculator assemblyAreaCalculator = AssemblyAreaCalculatorFactory.CreateWitUiPrompt(title, _uiDoc.Document, out validToDimensionPredicate, out continu);

                    if (continu)
                    {
                        Progress.Show(FramingLocalizationUtils.GetString("messageCalculatingAssemblyDimensions"), true);
                        Progress.ShowCancelButton();

                        int count = 0;
                        foreach (Autodesk.Revit.DB.AssemblyInstance assemblyInstance in assemblyInstances)
                        {
                            // The counter is incremented before formatting, so the status reads
                            // from 1 up to the total, for example 3 of 12.
                            Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("globalCaptionOneOfElements"), ++count, assemblyInstances.Count));

                            _calculator.CalculateAssemblyDimensionParameters(assemblyInstance, assemblyAreaCalculator, validToDimensionPredicate);

                            // Checked after each assembly, so assemblies already processed keep
                            // the parameters just written to them.
                            if (Progress.WasTerminatedByUser)
                            {
                                return Result.Cancelled;
                            }
                        }
                        return Result.Succeeded;
                    }
                }
               
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                //ignore
            }
            catch (Exception ex)
            {
                TaskDialog.Show(title, ex.Message);
                return Result.Failed;
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
            // Reached when no assemblies are found, when the user declines the prompt, or after an
            // OperationCanceledException is caught.
            return Result.Cancelled;
        }


        public bool IsCurrentToolAssembly (Autodesk.Revit.DB.Element element)
        {
            // An assembly counts as the current tool's when either its instance or its type
            // "Framing" parameter equals the tool string.
            return element.GetParameterValueString("Framing") == _frameHostString || element.GetTypeParameterValueString("Framing") == _frameHostString;
        }
       

    }
}
