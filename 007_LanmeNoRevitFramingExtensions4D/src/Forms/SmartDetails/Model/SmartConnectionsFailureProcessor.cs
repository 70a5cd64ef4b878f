/*
 * Revit failure preprocessor that dismisses every failure message in a transaction so it can
 * commit. It also records the surplus element ids from duplicate-instance warnings in a shared
 * static list.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

public class SmartConnectionsFailureProcessor : IFailuresPreprocessor
{
    /// <summary>
    /// Static and shared by all instances and transactions; nothing here clears it, so ids pile up
    /// across calls.
    /// </summary>
    public static List<ElementId> DuplicatedElementIdsToDelete = new();

    public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
    {
        failuresAccessor.GetTransactionName();
        var failureMessages = failuresAccessor.GetFailureMessages();


        if (failureMessages.Count == 0)
        {
            return FailureProcessingResult.Continue;
        }

        foreach (var failure in failureMessages)
        {
            failure.GetFailureDefinitionId();
            if (failure.GetFailureDefinitionId() == BuiltInFailures.OverlapFailures.DuplicateInstances)
            {
                var elementIds = failure.GetFailingElementIds();
                // The first failing element is kept, so for ids [A, B, C] only B and C are queued.
                DuplicatedElementIdsToDelete.AddRange(elementIds.Skip(1));
            }

            // DeleteWarning throws for failures that are not warnings; those are resolved instead.
            try
            {
                failuresAccessor.DeleteWarning(failure);
            }
            catch
            {
                failuresAccessor.ResolveFailure(failure);
            }
        }

        return FailureProcessingResult.ProceedWithCommit;
    }
}
