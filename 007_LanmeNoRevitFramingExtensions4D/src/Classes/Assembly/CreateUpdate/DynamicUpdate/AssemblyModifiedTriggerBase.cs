/*
 * Helps react to changes in assemblies: two prompts ask the user what to do about a changed
 * assembly, and three helpers turn UpdaterData id sets into element lists. Both prompts read the
 * assembly's info, main element, mark and family-and-type name, then put them into
 * SmartAssembliesMessageData for the WPF message box template. While the modal box is open, any
 * visible progress window is hidden and then shown again. The chosen answer string is returned as
 * is, except that a blank answer becomes "Cancel".
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.UI;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;
using LanmeNo.CommonControls.UI.MessageBoxEx;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.AppDomainUtils;
using Brite.Controls;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate
{
    public class AssemblyModifiedTriggerBase
    {
        /// <summary>
        /// The message joins two localized formats with a blank line between them; the data fields
        /// repeat the same arguments so the template can show them separately.
        /// </summary>
        public static string PromptToSelectAnswer(AssemblyInstance assemblie)
        {
            AssemblyInfo info = AssemblyInfo.Get(assemblie);

            Autodesk.Revit.DB.Element mainElement = assemblie.GetMainElementOfAssembly();
            string assemblyMark = mainElement.GetMark();
            string assemblyTypeName = mainElement.GetFamilyAndTypeName(false);

            string messageText
                = string.Format(Localization.GetString("globalMessageSecondaryAssemblyChangedBase"),
                        info.AssemblyName, mainElement.Category.Name, assemblyTypeName, assemblyMark) + "\n" + "\n" +
                    string.Format(Localization.GetString("globalMessageSecondaryAssemblyChangedVoid"),
                        assemblie.Name);

            SmartAssembliesMessageData data = new SmartAssembliesMessageData();
            data.Tag = "2";
            data.Zero = info.AssemblyName;
            data.One = mainElement.Category.Name;
            data.Two = assemblyTypeName;
            data.Three = assemblyMark;
            data.Four = assemblie.Name;
            // Depends on whether the main element's mark is still free as an assembly type name in
            // this document.
            data.AssemblyNameCanBeSetToDesired = AssemblyUtils.IsAssemblyTypeNameUnocuppied(assemblie.Document, assemblyMark);
            

            var buttons = new List<MessageBoxExButton>();
            buttons.Add(new MessageBoxExButton("Yes", "_" + Localization.GetString("globalCaptionYes")));
            buttons.Add(new MessageBoxExButton("No",
                "_" + string.Format(Localization.GetString("globalMessageNoAndShowOriginalAssembly"), info.AssemblyName)));
            buttons.Add(new MessageBoxExButton("Cancel", "_" + Localization.GetString("buttonCancel")));

            // The progress window is shown again only if it was visible before, so a prompt never
            // makes a progress bar appear that wasn't there.
            bool progressWasShown = false;
            if (Progress.IsShown)
            {
                progressWasShown = true;
                Progress.Hide(false);
            }

            string answer =
                MessageBoxExWPF.Show(new RevitOwnerWindowHandler(),
                    messageText, ConfigAppDomain.GetComponentDisplayName(), buttons, Brite.Controls.MessageBoxExIcons.Question,
                    null,
                    data);

            // Closing the box without choosing a button gives a blank answer, which is handled the
            // same as Cancel.
            if (string.IsNullOrWhiteSpace(answer))
            {
                answer = "Cancel";
            }

            if (progressWasShown)
            {
                Progress.Show(false, false);
            }

            return answer;
        }

        /// <summary>
        /// Unlike PromptToSelectAnswer, this passes empty message text and a different Tag, and
        /// Four holds a fixed English sentence instead of the assembly name.
        /// </summary>
        public static string PromptToSelectUpdateOrRecaluclateMain(AssemblyInstance assemblie)
        {
            AssemblyInfo info = AssemblyInfo.Get(assemblie);
            Autodesk.Revit.DB.Element mainElement = assemblie.GetMainElementOfAssembly();
            string assemblyMark = mainElement.GetMark();
            string assemblyTypeName = mainElement.GetFamilyAndTypeName(false);

            SmartAssembliesMessageData data = new SmartAssembliesMessageData();
            data.Zero = info.AssemblyName;
            data.One = mainElement.Category.Name;
            data.Two = assemblyTypeName;
            data.Three = assemblyMark;
            data.Four = "Assembly members have changed.";
            data.Tag = "PrimaryAssemblyUpdateOrRecalculate";

            var buttons = new List<MessageBoxExButton>();
            buttons.Add(new MessageBoxExButton("Yes", "_" + Localization.GetString("globalCaptionYes")));
            buttons.Add(new MessageBoxExButton("No", "_" + Localization.GetString("globalCaptionNo")));
            buttons.Add(new MessageBoxExButton("Cancel", "_" + Localization.GetString("buttonCancel")));

            bool progressWasShown = false;
            if (Progress.IsShown)
            {
                progressWasShown = true;
                Progress.Hide(false);
            }

            string answer =
                MessageBoxExWPF.Show(new RevitOwnerWindowHandler(), "",
                    ConfigAppDomain.GetComponentDisplayName(), buttons, Brite.Controls.MessageBoxExIcons.Question,
                    null, data);

            if (string.IsNullOrWhiteSpace(answer))
            {
                answer = "Cancel";
            }

            if (progressWasShown)
            {
                Progress.Show(false, false);
            }

            return answer;
        }

        /// <summary>
        /// Each modified id is mapped through CollectorUtils.GetElement with no filtering, so the
        /// list has one entry per id, in the updater's order.
        /// </summary>
        public static List<Element> GetModifiedElements(UpdaterData data, Document doc)
        {
            return data.GetModifiedElementIds().Select(eId => CollectorUtils.GetElement(doc, eId)).ToList();
        }

        /// <summary>
        /// Uses the same one-entry-per-id mapping as GetModifiedElements, over the added ids.
        /// </summary>
        public static List<Element> GetAddedElements(UpdaterData data, Document doc)
        {
            List<Element> added = new List<Element>();
            foreach (ElementId eId in data.GetAddedElementIds())
            {
                added.Add(CollectorUtils.GetElement(doc, eId));
            }

            return added;
        }

        /// <summary>
        /// Uses the same mapping over the deleted ids, so the list count always equals the number
        /// of deleted ids.
        /// </summary>
        public static List<Element> GetDeletedElements(UpdaterData data, Document doc)
        {
            List<Element> deleted = new List<Element>();
            foreach (ElementId eId in data.GetDeletedElementIds())
            {
                deleted.Add(CollectorUtils.GetElement(doc, eId));
            }

            return deleted;
        }
    }
}
