/*
 * Lets a user pick rebar in the model one after another. Each bar's shape image is generated into
 * a fixed folder, attached to the bar and shown in a preview window.
 */
using System;
using System.Drawing;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.WorkshopDrawings.Image.CurvesTo2DProvider;

using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.WorkshopDrawings.Image
{
    public class ImageGeneratorTest
    {
        public static void Test(UIDocument uiDoc, Func<double, string> lengthProvider)
        {
            try
            {
                Rebar rebar = null;
                // The loop ends when the prompt returns nothing or the picked element is not a
                // Rebar. Any exception also ends it, silently.
                while ((rebar = SelectionUtils.PromptUserToSelectInModel(uiDoc,
                            ObjectType.Element,
                            new ElementCategoryFilter(BuiltInCategory.OST_Rebar),
                            "pick REBAR", true) as Rebar) != null)
                {
                    var generator = RebarImageGenerator.Create(lengthProvider, uiDoc.Document, @"D:\tmp",
                        new ImageGeneratorOptions());
                    var image = generator.Generate(rebar);
                    Preview(image);
                }
            }
            catch { }
        }
        static void Preview(Bitmap bmp)
        {
            var form = new TmpImagePreview();
            form.pictureBox1.Image = bmp;
            // Show is non-modal, so each pick opens another preview window while selection goes
            // on.
            form.Show();
        }
    }
}
