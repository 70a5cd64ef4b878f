/*
 * Shows a dialog for choosing an area calculation method and turns a confirmed choice into an area
 * calculator. CreateWitUiPrompt opens the window over a view model built from the document. Only
 * when the dialog is confirmed does it read the updated model and the view model's filter
 * predicate, then hand the chosen calculation type to Create. A cancelled dialog, any exception,
 * or a type that Create does not map all end in null.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area.View;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Text;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public static class AssemblyAreaCalculatorFactory
    {
        public static IAssemblyAreaCalculator CreateWitUiPrompt(string title, Document doc, out Predicate<Element> validToDimensionPredicate, out bool userPickedConfig)
        {
            // Both out values are assigned before the try, so the caller has them even when the
            // dialog throws or is cancelled. The default predicate accepts every element.
            userPickedConfig = false;
            validToDimensionPredicate = x => true;
            try
            {
                var vm = new SelectAreaCalculationMethodVm(doc);

                var win = new SelectAreaCalculationMethod();
                win.DataContext = vm;
                win.Title = title;
                win.SelectMethodCombobox.LabelSelectValue.Text = Ac.Mui.Localization.GetString("globalCaptionSelectAreaCalculationMethod");
                var result = win.ShowDialog();

                // ShowDialog returns a nullable bool, and GetValueOrDefault treats null the same
                // as false, so only an explicit OK counts as confirmed.
                if (result.GetValueOrDefault())
                {
                    // The flag is set before UpdateModel runs. If a later step throws, the catch
                    // returns null while the flag stays true.
                    userPickedConfig = true;
                    var model = vm.UpdateModel();

                    validToDimensionPredicate = vm.GetFilterPredicate();

                    return Create(model.DefaultCalculationType);
                }

            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Maps only the two opening-related calculation types to an AssemblyAreaCalculator. Each
        /// one wraps a lambda that builds a calculator for one host and frame pair. Every other
        /// value, including AreaByLengthAndHeight (the settings default), falls through to null.
        /// </summary>
        private static IAssemblyAreaCalculator Create(FrameAreaCalculationType areaCalculationType)
        {
            switch (areaCalculationType)
            {
                case FrameAreaCalculationType.AreaIncludingOpenings:
                    return new AssemblyAreaCalculator((host, frame) => new FrameAreaIncludingOpeningsCalculator(host, frame));
                case FrameAreaCalculationType.AreaExcludingOpenings:
                    return new AssemblyAreaCalculator((host, frame) => new FrameAreaExcludingOpeningsCalculator(host, frame));
                default:
                    break;
            }
            return null;
        }
    }
}
