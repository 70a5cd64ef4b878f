/*
 * Handles Revit's FailuresProcessing event by scanning the pending failure messages for the id in
 * SmartAssembliesResolveCantChangeAssemblyFailure.UpdaterCancelFailureId. On the first match it
 * asks for the pending transaction to be rolled back, with failures cleared after the rollback,
 * and returns. If nothing matches, processing continues.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

using LanmeNo.Statistic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;

[UtilityPointInfo(149, "15.07.2021 16:04", "f70f4633-ab7e-4839-8cf8-55cba057bb14")]
public static class SmartAssembliesDisallowAssemblyChangeFailureEvent
{
    public static void CheckWarnings(object sender, FailuresProcessingEventArgs e)
    {
        FailuresAccessor failuresAccessor = e.GetFailuresAccessor();
        foreach (FailureMessageAccessor fma in failuresAccessor.GetFailureMessages())
            if (fma.GetFailureDefinitionId() == SmartAssembliesResolveCantChangeAssemblyFailure.UpdaterCancelFailureId)
            {
                failuresAccessor.CanRollBackPendingTransaction();
                failuresAccessor.GetFailureHandlingOptions().SetClearAfterRollback(true);
                e.SetProcessingResult(FailureProcessingResult.ProceedWithRollBack);

                FailureHandlingOptions failOption = failuresAccessor.GetFailureHandlingOptions();
                failOption.SetClearAfterRollback(true);
                failuresAccessor.SetFailureHandlingOptions(failOption);

                return;
            }

        // This line is reached only when no message carries that id, so transactions without the
        // updater's warning go through unchanged.
        e.SetProcessingResult(FailureProcessingResult.Continue);
    }
}
