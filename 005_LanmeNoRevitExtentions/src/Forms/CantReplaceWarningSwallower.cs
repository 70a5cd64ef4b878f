/*
 * Rolls back the transaction on the first failure message that has had three or more resolutions
 * attempted, or that is the CannotMakeTypeCB family failure.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Forms {
    /// <summary>
    /// Rolls back the transaction when failures cannot be resolved or when a "CannotMakeType" failure is raised
    /// </summary>
    public class CantReplaceWarningSwallower : IFailuresPreprocessor {
        #region Public & Overriden Methods

        public FailureProcessingResult PreprocessFailures( FailuresAccessor failuresAccessor ) {
            IList<FailureMessageAccessor> mainFailures = failuresAccessor.GetFailureMessages();
            foreach ( FailureMessageAccessor failure in mainFailures ) {
                int resCount = failuresAccessor.GetAttemptedResolutionTypes( failure ).Count;
                // Only the retry case shows a dialog before rolling back; the CannotMakeTypeCB
                // case below rolls back without one.
                if ( resCount >= 3 ) {
                    TaskDialog.Show( "Error", "Cannot resolve failures - transaction will be rolled back." );
                    return FailureProcessingResult.ProceedWithRollBack;
                }

                if ( failure.GetFailureDefinitionId() == BuiltInFailures.FamilyFailures.CannotMakeTypeCB ) {
                    return FailureProcessingResult.ProceedWithRollBack;
                }
            }
            // Reached when no message matched, including an empty list, so failure processing goes
            // on.
            return FailureProcessingResult.Continue;
        }
        #endregion
    }
}
