/*
 * Starts a protected action only when its licence check passes, and sends unexpected errors to the
 * shared exception dialog.
 */
namespace LanmeNo.Licensing;

using Ac.Gui.Forms;

using System;
using Sp.Agent;

public static class LicencingValidation
{
    public static void StartIfValid(Action startProtected, Action checkSoftwarePotentialLicencing)
    {
        try
        {
            // On false, startup is skipped; licence denials have already shown their warning
            // inside IsSpLicenceValid.
            if(Licenses.IsSpLicenceValid(checkSoftwarePotentialLicencing))
            {
                startProtected();
            }
        }
        catch(Exception e)
        {
            ExceptionHandler.Show(e);
        }
    }
}
