/*
 * Gates the identical-host commands on two model conditions. A host whose direct frame host has
 * the IsUniqueFrame parameter set blocks propagation. Frames whose assembly instance is not a main
 * assembly block the command. Each blocked case shows a localized warning and returns false, while
 * null input and any exception both count as permission to proceed. The WallAndFrames and
 * FramingHost overloads forward to each other, so callers can pass either form.
 */
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using static LanmeNo.ElementUtils.SelectionUtils;
using System.Windows.Forms;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public static class UniqueFrameFilter
    {
        public static bool IsUniqueFrame(this FramingHost frameHost)
        {
            // Reads the flag from DirectFrameHost rather than from the host itself, using the
            // getter that yields a plain bool.
            return FramingParameterUtils.GetParameterValueAsBooleanNotNullable(frameHost.DirectFrameHost, GLOBAL_PARAMETERS.IsUniqueFrame);
        }

        /// <summary>
        /// Reads IsUniqueFrameInGroup from the given element itself, with no host indirection.
        /// </summary>
        public static bool IsUniqueFrameInGroup(Element element)
        {
            return FramingParameterUtils.GetParameterValueAsBooleanNotNullable(element, GLOBAL_PARAMETERS.IsUniqueFrameInGroup);
        }

        internal static bool IsCommandAllowedToProceed(WallAndFrames sourceHostAndFrame)
        {
            try
            {
                if (sourceHostAndFrame != null)
                {
                    return IsCommandAllowedToProceed(sourceHostAndFrame.FrameHost);
                }
            }
            catch { }

            // A null argument or any exception thrown by the check falls through to true.
            return true;
        }

        internal static bool IsCommandAllowedToProceedMainSecondaryAssemblySituation(WallAndFrames sourceHostAndFrame)
        {
            try
            {
                if (sourceHostAndFrame != null)
                {
                    // When no assembly is found there is nothing to restrict. Only a found
                    // assembly that is not the main one by its owning views stops the command.
                    var assemblyInstance = FrameAssemblyUtils.GetAssemblyInstanceFromFrame(sourceHostAndFrame.Frames, sourceHostAndFrame.FrameHost.Document);
                    if ((assemblyInstance is not null) && (!FramingAssemblyManagerUtils.IsMainAssemblieByOwningViews(assemblyInstance)))
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageIdenticalFramesDoesNotWorkWithSecondaryAssembly"), MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            catch { }

            return true;
        }

        internal static bool IsCommandAllowedToProceedMainSecondaryAssemblySituation(FramingHost element)
        {
            try
            {
                if (element != null)
                {
                    // Builds a WallAndFrames from the host so the frame-based assembly lookup in
                    // the other overload can run.
                    return IsCommandAllowedToProceedMainSecondaryAssemblySituation(WallAndFrames.Get(element));
                }
            }
            catch { }

            return true;
        }

        internal static bool IsCommandAllowedToProceed(FramingHost element)
        {
            try
            {
                if (element != null)
                {
                    // The warning is shown here, so every caller that receives false has already
                    // informed the user.
                    if (IsUniqueFrame(element))
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageUniqueFrameCommandDisabled"), MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            catch { }

            return true;
        }


    }
}
