using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementUtils
{
    public class TextNoteUtils
    {
        public static bool InsertTextNotesBy2016Methods = true;
        /// <summary>
        /// Create new text note with given parameters
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="origin">Origin</param> 
        /// <param name="strText">Text</param>
        /// <param name="textNoteType">TextNoteType</param>
        public static TextNote NewTextNote(Document doc, View view, XYZ origin, TextAlignFlags textAlign, string strText, TextNoteType textNoteType, double rotation = 0)
        {
            TextNote textNote = null;
            try
            {
                TextNoteOptions options = new TextNoteOptions() { HorizontalAlignment = ConverToHorizontalTextAlignment(textAlign), Rotation=rotation };
                if (textNoteType != null)
                {
                    options.TypeId = textNoteType.Id;
                }
                else
                {
                    options.TypeId = doc.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);
                }
                textNote = TextNote.Create(doc, view.Id, origin, strText, options);
            }
            catch
            {

            }
            return textNote;
        }
        /// <summary>
        /// Method which converts text align flaggs to horizontal text align flaggs.
        /// </summary>
        /// <param name="textAlign">Text align flaggs</param>
        /// <returns>Returns horizontal text align flaggs</returns>
        private static HorizontalTextAlignment ConverToHorizontalTextAlignment(TextAlignFlags textAlign)
        {
            HorizontalTextAlignment textAlignmentFlaggs = HorizontalTextAlignment.Left;
            try
            {
                switch (textAlign)
                {
                    case TextAlignFlags.TEF_ALIGN_LEFT:
                        textAlignmentFlaggs = HorizontalTextAlignment.Left;
                        break;
                    case TextAlignFlags.TEF_ALIGN_CENTER:
                        textAlignmentFlaggs = HorizontalTextAlignment.Center;
                        break;
                    case TextAlignFlags.TEF_ALIGN_RIGHT:
                        textAlignmentFlaggs = HorizontalTextAlignment.Right;
                        break;
                    case TextAlignFlags.TEF_ALIGN_TOP:
                    case TextAlignFlags.TEF_ALIGN_MIDDLE:
                    case TextAlignFlags.TEF_ALIGN_BOTTOM:
                        textAlignmentFlaggs = HorizontalTextAlignment.Left;
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                textAlignmentFlaggs = HorizontalTextAlignment.Left;
            }
            return textAlignmentFlaggs;
        }
        /// <summary>
        /// Method for getting font from given text note type
        /// </summary>
        /// <param name="tnt">TextNotetype</param>
        public static System.Drawing.Font GetFont(Element tnt)
        {
            System.Drawing.Font font = null;
            //get the values for font definition
            string fontName = ParameterUtilsAc.GetParameterValueString(tnt, BuiltInParameter.TEXT_FONT);
            double fontSize = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(tnt, BuiltInParameter.TEXT_SIZE) * 12;
            //The font name may be saved as "revittext"
            if (String.IsNullOrWhiteSpace(fontName) || fontName == "Revittext")
            {
                fontName = "Arial";
            }
            System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
            bool fontBold = ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(tnt, BuiltInParameter.TEXT_STYLE_BOLD);
            bool fontItalic = ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(tnt, BuiltInParameter.TEXT_STYLE_ITALIC);
            bool fontUnderline = ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(tnt, BuiltInParameter.TEXT_STYLE_UNDERLINE);
            if (fontBold)
            {
                fontStyle |= System.Drawing.FontStyle.Bold;
            }
            if (fontItalic)
            {
                fontStyle |= System.Drawing.FontStyle.Italic;
            }
            if (fontUnderline)
            {
                fontStyle |= System.Drawing.FontStyle.Underline;
            }
            //the text size is converted from feet to inches, so the font size is given in inches
            font = new System.Drawing.Font(fontName, (float)fontSize, fontStyle, System.Drawing.GraphicsUnit.Inch);
            return font;
        }
        /// <summary>
        /// Method for Measuring which convert given text note type font and text to width and height of text.
        /// </summary>
        /// <param name="font">Font</param>
        /// <param name="text">Text</param>
        public static System.Drawing.SizeF GetTextWidth(System.Drawing.Font font, string text)
        {
            return System.Windows.Forms.TextRenderer.MeasureText(text, font);
        }
        /// <summary>
        /// Method for retrieving all text note types
        /// </summary>
        /// <param name="doc">Document</param>
        public static List<TextNoteType> GetAllTextNoteTypes(Document doc)
        {
            List<Element> elements = CollectorUtils.GetElementTypesOfClass(doc, typeof(TextNoteType));
            List<TextNoteType> textNoteTypesList = new List<TextNoteType>();
            if (elements != null && elements.Count > 0)
            {
                try
                {
                    textNoteTypesList = elements.Cast<TextNoteType>().ToList();
                }
                catch
                {
                }
            }
            return textNoteTypesList;
        }
        /// <summary>
        /// Method for getting available list of fonts in project.
        /// </summary>
        /// <param name="document">Project document</param>
        public static List<TextNoteType> CollectAllFonts(Document document)
        {
            List<TextNoteType> textNoteTypes = new List<TextNoteType>();
            try
            {
                FilteredElementCollector elementCollector = new FilteredElementCollector(document);
                foreach (TextNoteType textnote in elementCollector.OfClass(typeof(TextNoteType)).ToElements())
                {
                    if (!textNoteTypes.Contains(textnote))
                    {
                        textNoteTypes.Add(textnote);
                    }
                }
            }
            catch (Exception)
            {
            }
            return textNoteTypes;
        }
    }
}
