/*
 * Disassembles assembly instances. For each assembly it first collects the gravity point elements
 * among the members, resets the first member's shared parameters and zeroes the mass parameters,
 * and purges the assembly's detail views with DetailViewMakeshiftAssemblyPurger. It then calls
 * Disassemble and finally deletes the gravity points it found. The instance path works from a
 * UIDocument and can prompt for a selection; the static overload takes a Document directly. These
 * steps change the document, so a transaction must be open. The second constructor prepares one by
 * committing any started transaction, attaching AssemblyDisassembleFailuresPreprocessor and
 * starting it again.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.GravityPoint;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services
{
    public class AssemblyDissassembler
    {
        private readonly UIDocument _uiDoc;
        public AssemblyDissassembler(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }
        /// <summary>
        /// Any exception is swallowed here, so the passed transaction can be left uncommitted,
        /// unstarted or without the preprocessor.
        /// </summary>
        public AssemblyDissassembler(UIDocument uiDoc, Transaction transaction)
        {
            _uiDoc = uiDoc;
            try
            {
                // CommitIfTransactionIsStarted
                if (TransactionUtilities.GetStatus(transaction) == TransactionStatus.Started)
                {
                    transaction.Commit();
                }
                // SetForLastTransaction
                SetAssemblyDisassembleTransactionPreprocessor(ref transaction);
                // StartTransaction
                transaction.Start();
            }
            catch
            { }
        }
        /// Must be applied for Transaction
        public static IFailuresPreprocessor SetAssemblyDisassembleTransactionPreprocessor(ref Transaction tr)
        {
            // Returns the preprocessor it attached so callers can keep a reference to it.
            IFailuresPreprocessor fails = new AssemblyDisassembleFailuresPreprocessor();
            FailureHandlingUtilities.SetFailureHandling(ref tr, fails);
            return fails;
        }
        //Promp to user select assembly
        public Result PrompToDisassembleAnyAssembly()
        {
            try
            {
                // Preselected or prompted elements are limited to the Assemblies category. A
                // failed cast or a cancelled prompt lands in the catch and yields Cancelled.
                var assemblies = _uiDoc.GetSelectedElementsOrPrompt(new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_Assemblies }, false, null), Ac.Mui.Localization.GetString("messageSelectAssemblyToDisassemble")).Cast<AssemblyInstance>().ToList();
                // The selection is cleared even when nothing was picked; an empty result returns
                // Cancelled.
                SelectionUtils.ClearSelection(_uiDoc);
                if (assemblies.Any())
                {
                    return DisassembleAssemblies(assemblies);
                }
            }
            catch { }
            return Result.Cancelled;
        }

        public Result DisassembleAssemblies(List<AssemblyInstance> assemblies)
        {
            // A null or empty list gives Cancelled; otherwise Succeeded is returned even if
            // individual steps failed silently in their catches.
            if (assemblies != null && assemblies.Count > 0)
            {
                foreach (var assembly in assemblies)
                {
                    List<Element> founedGravityPoint = new List<Element>();
                    List<Element> assemblyElements = AssemblyUtils.GetAllAssemblyElements(assembly);
                    try
                    {
                        // Gravity points are located while the assembly still groups its members,
                        // and deleted only after Disassemble. If the search fails, the list stays
                        // empty and nothing is deleted.
                        founedGravityPoint = GravityPointManager.FindGravityPoints(assemblyElements);
                    }
                    catch { }
                    try
                    {
                        // First throws on an empty member list; the catch then skips the parameter
                        // reset, but the purge and Disassemble still run.
                        Element firstElement = assemblyElements.First();
                        AssemblyInfo.ResetSharedParameters(firstElement);
                        firstElement.SetParameterValue("Assembly Mass", 0);
                        firstElement.SetParameterValue("Framing Member Mass", 0);
                        // Mass parameters are zeroed on every member, so the parts keep no stale
                        // values after they leave the assembly.
                        assemblyElements.ForEach(x => x.SetParameterValue("Assembly Mass", 0));
                        assemblyElements.ForEach(x => x.SetParameterValue("Element Mass", 0));
                        assemblyElements.ForEach(x => x.SetParameterValue("Framing Member Mass", 0));
                    }
                    catch { }

                    //Remove the detail views
                    DetailViewMakeshiftAssemblyPurger purger = new DetailViewMakeshiftAssemblyPurger(_uiDoc.Document);
                    // The purge runs before Disassemble, while the assembly still exists to
                    // identify its views.
                    purger.PurgeFreeViewsOfHostAndOtherViewsWithoutHost(assembly);

                    //dissassemble
                    assembly.Disassemble();
                    //remove from document assembly gravity points 
                    founedGravityPoint.DeleteElements(_uiDoc.Document);
                }
                return Result.Succeeded;
            }
            return Result.Cancelled;
        }
        /// Disassembles the given assemblies in the document.
        public static Result DisassembleAssemblies(List<AssemblyInstance> assemblies, Document doc)
        {
            if (assemblies != null && assemblies.Count > 0)
            {
                foreach (var assembly in assemblies)
                {
                    List<Element> founedGravityPoint = new List<Element>();
                    List<Element> assemblyElements = AssemblyUtils.GetAllAssemblyElements(assembly);
                    try
                    {
                        founedGravityPoint = GravityPointManager.FindGravityPoints(assemblyElements);
                    }
                    catch { }
                    try
                    {
                        Element firstElement = assemblyElements.First();
                        AssemblyInfo.ResetSharedParameters(firstElement);
                        firstElement.SetParameterValue("Assembly Mass", 0);
                        firstElement.SetParameterValue("Framing Member Mass", 0);
                        assemblyElements.ForEach(x => x.SetParameterValue("Assembly Mass", 0));
                        assemblyElements.ForEach(x => x.SetParameterValue("Element Mass", 0));
                        assemblyElements.ForEach(x => x.SetParameterValue("Framing Member Mass", 0));
                    }
                    catch { }

                    //Remove the detail views
                    DetailViewMakeshiftAssemblyPurger purger = new DetailViewMakeshiftAssemblyPurger(doc);
                    purger.PurgeFreeViewsOfHostAndOtherViewsWithoutHost(assembly);

                    //dissassemble
                    assembly.Disassemble();
                    //remove from document assembly gravity points 
                    founedGravityPoint.DeleteElements(doc);
                }
                return Result.Succeeded;
            }
            return Result.Cancelled;
        }
    }
}
