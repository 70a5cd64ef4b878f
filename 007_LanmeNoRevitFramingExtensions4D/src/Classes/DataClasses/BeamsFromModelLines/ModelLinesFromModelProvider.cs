/*
 * The model lines the user picks in the model, for framing by lines when none were selected before
 * the command. Written from its caller (FrameByLinesService).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using static LanmeNo.ElementUtils.SelectionFilter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines
{
    public class ModelLinesFromModelProvider : IProvider<IEnumerable<ModelLine>>
    {
        private readonly UIDocument _uiDoc;

        public ModelLinesFromModelProvider(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>The picked model lines; none when the user cancels.</summary>
        public IEnumerable<ModelLine> Provide()
        {
            return SelectionUtils.PromptUserToSelectInModelMulti(_uiDoc, ObjectType.Element, new ModelLineFilter(),
                    FramingLocalizationUtils.GetString("messageSelectModelLines", "Select model lines"))
                .OfType<ModelLine>();
        }
    }
}
