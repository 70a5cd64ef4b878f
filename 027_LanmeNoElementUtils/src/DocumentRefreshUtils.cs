using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using Autodesk.Revit.ApplicationServices;

namespace LanmeNo.ElementUtils
{
    public static class DocumentRefreshUtils
    {
        //optimizes work during series of actions; work will be faster by switching on sets to true
        public static bool OPTIMIZATION_DISABLE_REGENERATE = false;

        /// <summary>
        /// Join Document Elements
        /// </summary>
        /// <param name="document"></param>
        public static void AutoJoinDocumentElements(Document document)
        {
            try
            {
                if (document != null)
                {
                    document.AutoJoinElements();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Regenerate the entire model
        /// </summary>
        /// <param name="document"></param>
        public static void RegenerateDocument(this Document document)
        {
            try
            {
                if (!OPTIMIZATION_DISABLE_REGENERATE && document != null && document.IsModifiable)
                {
                    document.Regenerate();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Regenerate the entire model
        /// </summary>
        /// <param name="uiApp"></param>
        public static void RegenerateDocument(UIApplication uiApp)
        {
            RegenerateDocument(uiApp.ActiveUIDocument.Document);
        }

        /// <summary>
        /// Regenerates model and refreshes active view
        /// </summary>
        /// <param name="document"></param>
        public static void RegenerateWithRefreshActiveView(this UIDocument document)
        {
            try
            {
                RegenerateDocument(document.Document);
                document.RefreshActiveView();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Regenerates model and refreshes active view
        /// </summary>
        /// <param name="uiApp"></param>
        public static void RegenerateWithRefreshActiveView(UIApplication uiApp)
        {
            RegenerateWithRefreshActiveView(uiApp.ActiveUIDocument);
        }

        /// <summary>
        /// Regenerates model and refreshes active view
        /// </summary>
        /// <param name="document"></param>
        public static void RegenerateWithRefreshActiveView(this Document document)
        {
            try
            {
                RegenerateWithRefreshActiveView(new UIDocument(document));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Refreshes active view.
        /// </summary>
        /// <param name="document"></param>
        public static void RefreshActiveView(this Document document)
        {
            try
            {
                if (document != null)
                {
                    RefreshActiveView(new UIDocument(document));
                }
            }
            catch { }
        }

        /// <summary>
        /// Refreshes active view.
        /// </summary>
        /// <param name="uIDocument"></param>
        public static void RefreshActiveView(UIDocument uIDocument)
        {
            try
            {
                if (uIDocument != null)
                {
                    uIDocument.RefreshActiveView();
                }
            }
            catch { }
        }
    }
}
