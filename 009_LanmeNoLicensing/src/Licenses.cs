namespace LanmeNo.Licensing;

using System;
using System.Buffers;
using System.IO.Pipes;
using System.Net.Http;
using System.Threading;

using LanmeNo.Revit.Extentions.Utilities;

using Sp.Agent;

using Ac.Gui.Forms;

public static class Licenses
{
    public static void CheckForCncExporterLicense()
    {
        CheckForLicenseWithProxy("CNC Exporter");
    }

    public static void CheckForCncExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForCncMetalExporterLicense()
    {
        CheckForLicenseWithProxy("CNC Metal Exporter");
    }

    private static void CheckForCncMetalExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForHundeggerBvxExporterLicense()
    {
        CheckForLicenseWithProxy("Hundegger BVX Exporter");
    }

    public static void CheckForHundeggerBvxExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForCutOpeningProLicense()
    {
        CheckForLicenseWithProxy("Cut Opening New");
    }

    public static void CheckForCutOpeningProLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForExcel2RLicense()
    {
        CheckForLicenseWithProxy("Excel2R");
    }

    public static void CheckForExcel2RLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForFabWindowLicense()
    {
        CheckForLicenseWithProxy("FABWindow");
    }

    public static void CheckForFabWindowLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartWindowLicense()
    {
        CheckForLicenseWithProxy("Smart Window");
    }

    public static void CheckForSmartWindowLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartAssembliesLicense()
    {
        CheckForLicenseWithProxy("Smart Assemblies");
    }

    public static void CheckForSmartAssembliesLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartHelpLicense()
    {
        CheckForLicenseWithProxy("SmartHelp");
    }

    public static void CheckForSmartHelpLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartBrowserLicense()
    {
        CheckForLicenseWithProxy("Smart Browser");
    }

    public static void CheckForSmartBrowserLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForBimTreeLicense()
    {
        CheckForLicenseWithProxy("BIM Tree");
    }

    public static void CheckForBimTreeLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForFloorPanelLayoutLicense()
    {
        CheckForLicenseWithProxy("Floor Panel Layout");
    }

    public static void CheckForFloorPanelLayoutLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForPanelPackerLicense()
    {
        CheckForLicenseWithProxy("PanelPacker");
    }

    public static void CheckForPanelPackerLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForBeamReinforcementLicense()
    {
        CheckForLicenseWithProxy("Beam Reinforcement");
    }

    public static void CheckForBeamReinforcementLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForBuildingEnergyLicense()
    {
        CheckForLicenseWithProxy("Building Energy");
    }

    public static void CheckForBuildingEnergyLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWoodFramingCltLicense()
    {
        CheckForLicenseWithProxy("Wood Framing CLT");
    }

    public static void CheckForWoodFramingCltLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForColumnReinforcementLicense()
    {
        CheckForLicenseWithProxy("Column Reinforcement");
    }

    public static void CheckForColumnReinforcementLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartDocumentationLicense()
    {
        CheckForLicenseWithProxy("Smart Documentation");
    }

    public static void CheckForSmartDocumentationLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForDynamicLegendLicense()
    {
        CheckForLicenseWithProxy("Dynamic Legend");
    }

    public static void CheckForDynamicLegendLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForFloorLicense()
    {
        CheckForLicenseWithProxy("Floor+");
    }

    public static void CheckForFloorLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForInsertElementsLicense()
    {
        CheckForLicenseWithProxy("Insert Elements");
    }

    public static void CheckForInsertElementsLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForRasManagerLicense()
    {
        CheckForLicenseWithProxy("RAS Manager");
    }

    public static void CheckForRasManagerLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForRoofLicense()
    {
        CheckForLicenseWithProxy("Roof+");
    }

    public static void CheckForRoofLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartConnectionsLicense()
    {
        CheckForLicenseWithProxy("Smart Connections");
    }

    public static void CheckForSmartConnectionsLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartDiffusersLicense()
    {
        CheckForLicenseWithProxy("Smart Diffusers");
    }

    public static void CheckForSmartDiffusersLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartDimensionsLicense()
    {
        CheckForLicenseWithProxy("Smart Dimensions");
    }

    public static void CheckForSmartDimensionsLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartFloorsLicense()
    {
        CheckForLicenseWithProxy("Smart Floors");
    }

    public static void CheckForSmartFloorsLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartHangersLicense()
    {
        CheckForLicenseWithProxy("Smart Hangers");
    }

    public static void CheckForSmartHangersLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartSelectLicense()
    {
        CheckForLicenseWithProxy("Smart Select");
    }

    public static void CheckForSmartSelectLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartSheetsLicense()
    {
        CheckForLicenseWithProxy("Smart Sheets");
    }

    public static void CheckForSmartSheetsLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartSprinklersLicense()
    {
        CheckForLicenseWithProxy("Smart Sprinklers");
    }

    public static void CheckForSmartSprinklersLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartViewsLicense()
    {
        CheckForLicenseWithProxy("SmartViews");
    }

    public static void CheckForSmartViewsLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartWallsLicense()
    {
        CheckForLicenseWithProxy("Smart Walls");
    }

    public static void CheckForSmartWallsLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSortCopeLicense()
    {
        CheckForLicenseWithProxy("Sort & Cope");
    }

    public static void CheckForSortCopeLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSortMarkLicense()
    {
        CheckForLicenseWithProxy("Sort Mark");
    }

    public static void CheckForSortMarkLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForUValueLicense()
    {
        CheckForLicenseWithProxy("U-Value");
    }

    public static void CheckForUValueLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWallLicense()
    {
        CheckForLicenseWithProxy("Wall+");
    }

    public static void CheckForWallLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWallReinforcementLicense()
    {
        CheckForLicenseWithProxy("Wall Reinforcement");
    }

    public static void CheckForWallReinforcementLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForRoofPanelLayoutLicense()
    {
        CheckForLicenseWithProxy("Roof Panel Layout");
    }

    public static void CheckForRoofPanelLayoutLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForRHeatingLicense()
    {
        CheckForLicenseWithProxy("R-Heating");
    }

    public static void CheckForRHeatingLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForHundeggerBvx2PanelingExporterLicense()
    {
        CheckForLicenseWithProxy("Hundegger BVX2 Paneling Exporter");
    }

    public static void CheckForHundeggerBvx2PanelingExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForRandekExporterLicense()
    {
        CheckForLicenseWithProxy("Randek Exporter");
    }

    public static void CheckForRandekExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWeinmannBtlxExporterLicense()
    {
        CheckForLicenseWithProxy("WEINMANN BTLx Exporter");
    }

    public static void CheckForWeinmannBtlxExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWeinmannBtlExporterLicense()
    {
        CheckForLicenseWithProxy("WEINMANN BTL Exporter");
    }

    public static void CheckForWeinmannBtlExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWeinmannBtlCltExporterLicense()
    {
        CheckForLicenseWithProxy("WEINMANN BTL CLT Exporter");
    }

    public static void CheckForWeinmannBtlCltExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWeinmannWupExporterLicense()
    {
        CheckForLicenseWithProxy("WEINMANN WUP Exporter");
    }

    public static void CheckForWeinmannWupExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWeinmannWupMetalExporterLicense()
    {
        CheckForLicenseWithProxy("WEINMANN WUP Metal Exporter");
    }

    public static void CheckForWeinmannWupMetalExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForRandekCdt4ExporterLicense()
    {
        CheckForLicenseWithProxy("Randek CDT4 Exporter");
    }

    public static void CheckForRandekCdt4ExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForEasyframeExporterLicense()
    {
        CheckForLicenseWithProxy("EasyFrame Exporter");
    }

    public static void CheckForEasyframeExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForEasyframeEzxExporterLicense()
    {
        CheckForLicenseWithProxy("EasyFrame EZX Exporter");
    }

    public static void CheckForEasyframeEzxExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSpidaSsfExporterLicense()
    {
        CheckForLicenseWithProxy("Spida SSF Exporter");
    }

    public static void CheckForSpidaSsfExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForIn4HornetSawLicense()
    {
        CheckForLicenseWithProxy("iN4 Hornet Saw");
    }

    public static void CheckForIn4HornetSawLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForLormenixEhxExporterLicense()
    {
        CheckForLicenseWithProxy("Lormenix EHX Exporter");
    }

    public static void CheckForLormenixEhxExporterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForPostBeamFramingLicense()
    {
        CheckForLicenseWithProxy("Post Beam Framing");
    }

    public static void CheckForPostBeamFramingLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForCutOpeningFreeLicense()
    {
        CheckForLicenseWithProxy("Cut Opening LT");
    }

    public static void CheckForCutOpeningFreeLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForFloorMLicense()
    {
        CheckForLicenseWithProxy("Floor+M");
    }

    public static void CheckForFloorMLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForFloorCLicense()
    {
        CheckForLicenseWithProxy("Floor+C");
    }

    public static void CheckForFloorCLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForFloorLtLicense()
    {
        CheckForLicenseWithProxy("Floor+ LT");
    }

    public static void CheckForFloorLtLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForFloorSipLicense()
    {
        CheckForLicenseWithProxy("Floor+ SIP");
    }

    public static void CheckForFloorSipLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForRoofMLicense()
    {
        CheckForLicenseWithProxy("Roof+M");
    }

    public static void CheckForRoofMLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForRoofMSandwichPanelsLicense()
    {
        CheckForLicenseWithProxy("Roof+M Sandwich Panels");
    }

    public static void CheckForRoofMSandwichPanelsLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForRoofSipLicense()
    {
        CheckForLicenseWithProxy("Roof+ SIP");
    }

    public static void CheckForRoofSipLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartBrowserFreeLicense()
    {
        CheckForLicenseWithProxy("Smart Browser Free");
    }

    public static void CheckForSmartBrowserFreeLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartBrowserPowerLicense()
    {
        CheckForLicenseWithProxy("Smart Browser Power");
    }

    public static void CheckForSmartBrowserPowerLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartBrowserProLicense()
    {
        CheckForLicenseWithProxy("Smart Browser Pro");
    }

    public static void CheckForSmartBrowserProLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartBrowserSimpleLicense()
    {
        CheckForLicenseWithProxy("Smart Browser Simple");
    }

    public static void CheckForSmartBrowserSimpleLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForLibraryManagerLicense()
    {
        CheckForLicenseWithProxy("Smart Browser Manage");
    }

    public static void CheckForLibraryManagerLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForMepHangersNewLicense()
    {
        CheckForLicenseWithProxy("MEP Hangers New");
    }

    public static void CheckForMepHangersNewLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartviewsSipLicense()
    {
        CheckForLicenseWithProxy("SmartViews SIP");
    }

    public static void CheckForSmartviewsSipLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWallMLicense()
    {
        CheckForLicenseWithProxy("Wall+M");
    }

    public static void CheckForWallMLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWallLtLicense()
    {
        CheckForLicenseWithProxy("Wall+ LT");
    }

    public static void CheckForWallLtLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWallMRockzeroLicense()
    {
        CheckForLicenseWithProxy("Wall+M Rockzero");
    }

    public static void CheckForWallMRockzeroLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWallMSandwichPanelsLicense()
    {
        CheckForLicenseWithProxy("Wall+M Sandwich Panels");
    }

    public static void CheckForWallMSandwichPanelsLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWallSipLicense()
    {
        CheckForLicenseWithProxy("Wall+ SIP");
    }

    public static void CheckForWallSipLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWallOakLicense()
    {
        CheckForLicenseWithProxy("Wall+ OAK");
    }

    public static void CheckForWallOakLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWallMCurtainWallsLicense()
    {
        CheckForLicenseWithProxy("Wall+M Curtain Walls");
    }

    public static void CheckForWallMCurtainWallsLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForWallMVentilatedLicense()
    {
        CheckForLicenseWithProxy("Wall+M Ventilated");
    }

    public static void CheckForWallMVentilatedLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForTrussRtLicense()
    {
        CheckForLicenseWithProxy("Truss+RT");
    }

    public static void CheckForTrussRtLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForTrussMLicense()
    {
        CheckForLicenseWithProxy("Truss+M");
    }

    public static void CheckForTrussMLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForTrussLtLicense()
    {
        CheckForLicenseWithProxy("Truss+ LT");
    }

    public static void CheckForTrussLtLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForRafterLicense()
    {
        CheckForLicenseWithProxy("Rafter+");
    }

    public static void CheckForRafterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForRafterMLicense()
    {
        CheckForLicenseWithProxy("Rafter+M");
    }

    public static void CheckForRafterMLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartCodeLicense()
    {
        CheckForLicenseWithProxy("SmartCode");
    }

    public static void CheckForSmartCodeLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartCoordinatesLicense()
    {
        CheckForLicenseWithProxy("SmartCoordinates");
    }

    public static void CheckForSmartCoordinatesLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartFilterLicense()
    {
        CheckForLicenseWithProxy("SmartFilter");
    }

    public static void CheckForSmartFilterLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    public static void CheckForSmartReviewLicense()
    {
        CheckForLicenseWithProxy("SmartReview");
    }

    public static void CheckForSmartReviewLicenseWithoutProxy()
    {
        // Stays for compatibility reasons
    }

    /// <summary>
    /// Attempts to launch a protected tool after verifying the licensing stores.
    /// Displays a message if the user does not have a valid license and shows any other exceptions.
    /// </summary>
    /// <param name="startMethod">The action to execute if the tool is authorized.</param>
    public static void LaunchProtectedTool(Action startMethod)
    {
        try
        {
            if (startMethod is null) return;

            VerifyStores();
            startMethod();
        }
        catch (Exception e) when (e is NotLicensedException or LicenseProxyException)
        {
            MessageBoxUtilities.ShowMessage1(
                "You don't have a license for this feature. Please check your Licensing Status.",
                System.Windows.Forms.MessageBoxIcon.Warning,
                true,
                false);
        }
        catch (Exception e)
        {
            ExceptionHandler.Show(e);
        }
    }

    /// <summary>
    /// Attempts to launch a protected tool after verifying the licensing stores,
    /// and returns whether the tool ran without a licensing failure or exception.
    /// Displays a message if the user does not have a valid license and shows any other exceptions.
    /// </summary>
    /// <param name="startMethod">The function to execute if the tool is authorized.</param>
    /// <returns>True if the tool was run; otherwise, false.</returns>
    public static bool LaunchProtectedToolFunction(Func<bool> startMethod)
    {
        try
        {
            if (startMethod is null) return false;

            VerifyStores();
            startMethod();
            return true;
        }
        catch (Exception e) when (e is NotLicensedException or LicenseProxyException)
        {
            MessageBoxUtilities.ShowMessage1(
                "You don't have a license for this feature. Please check your Licensing Status.",
                System.Windows.Forms.MessageBoxIcon.Warning,
                true,
                false);
        }
        catch (Exception e)
        {
            ExceptionHandler.Show(e);
        }

        return false;
    }

    /// <summary>
    ///  Check if the licence is valid for the current Sp Client.
    /// </summary>
    /// <param name="checkLicence">The action to check the licence and throw an exception if it's not.</param>
    /// <returns>If the Sp Client has valid Sp Licences</returns>
    public static bool IsSpLicenceValid(Action checkLicence)
    {
        try
        {
            if (checkLicence is null) return false;

            VerifyStores();
            checkLicence();

            return true;
        }
        catch (Exception e) when (e is NotLicensedException or LicenseProxyException)
        {
            MessageBoxUtilities.ShowMessage1(
                "You don't have a license for this feature. Please check your Licensing Status.",
                System.Windows.Forms.MessageBoxIcon.Warning,
                true,
                false);
        }

        return false;
    }

    private static void VerifyStores()
    {
        // No psi-stores verification anymore
    }

    private static void CheckForLicenseWithProxy(string featureName)
    {
        try
        {
            HttpMessageHandler httpMessageHandler = new SocketsHttpHandler
            {
                ConnectCallback = static async (_, ct) =>
                {
                    var stream = new NamedPipeClientStream(
                        ".",
                        "64ec2906d3ea42289a13b750e52da7c8-2026",
                        PipeDirection.InOut,
                        PipeOptions.None);

                    await stream.ConnectAsync(ct);
                    return stream;
                }
            };

            using var httpClient = new HttpClient(httpMessageHandler);
            httpClient.BaseAddress = new Uri("http://localhost");
            httpClient.Timeout = TimeSpan.FromSeconds(5);

            using var response = httpClient.GetAsync($"/licenses/{featureName}").Result;
            response.EnsureSuccessStatusCode();
        }
        catch
        {
            throw new LicenseProxyException();
        }
    }

    private class LicenseProxyException : Exception { }
}
