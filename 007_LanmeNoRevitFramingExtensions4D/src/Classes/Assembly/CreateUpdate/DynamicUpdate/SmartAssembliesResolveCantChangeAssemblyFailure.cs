/*
 * Defines the warning that the updater posts when a smart assembly's type change is refused, and
 * processes it. CreateFailureDefinition registers that warning under a fixed GUID, with Warning
 * severity and any exception swallowed. As a failures processor, the class deletes the first
 * matching warning and commits the transaction. If nothing matches, or on any error, it continues.
 * Dismiss does nothing.
 */
using System;

using Autodesk.Revit.DB;

using LanmeNo.Statistic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;

[UtilityPointInfo(149, "15.07.2021 15:53", "2aa95e7b-105a-4dbd-af76-3b92d668c22a")]
public class SmartAssembliesResolveCantChangeAssemblyFailure : IFailuresProcessor
{
    public static FailureDefinitionId UpdaterCancelFailureId = new(new Guid("7255332D-16FB-4432-B7BD-36A4240F0151"));

    public static void CreateFailureDefinition()
    {
        try
        {
            FailureDefinition.CreateFailureDefinition(UpdaterCancelFailureId, FailureSeverity.Warning, "Smart Assemblies. Changing assembly type is prohibited.");
        }
        catch
        {
            // ignore
        }
    }

    /// <summary>
    /// Only the first message with the updater's id is deleted before the commit is requested; an
    /// exception or no match returns Continue.
    /// </summary>
    public FailureProcessingResult ProcessFailures(FailuresAccessor failuresAccessor)
    {
        try
        {
            foreach (FailureMessageAccessor fma in failuresAccessor.GetFailureMessages())
                if (fma.GetFailureDefinitionId() == UpdaterCancelFailureId)
                {
                    failuresAccessor.DeleteWarning(fma);

                    return FailureProcessingResult.ProceedWithCommit;
                }
        }
        catch
        {
            // ignored
        }

        return FailureProcessingResult.Continue;
    }

    public void Dismiss(Document document)
    {
    }
}
