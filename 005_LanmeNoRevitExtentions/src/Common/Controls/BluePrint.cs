/*
 * Holds three section views of one element, front, side and top, each exposed as a property that
 * stores and returns its field with no checks. The three-argument constructor assigns them as
 * given, and any of them may be null; the parameterless constructor leaves all three null.
 * ElementBluePrint keeps a list of these sets for one element.
 */
using sd = System.Drawing;
using swf = System.Windows.Forms;
using a = Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using sdat = System.Data;
using LanmeNo.CommonControls;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Класс, который определяет проекции элемента.
    /// </summary>
    public class BluePrint
    {
        #region Properties

        private ViewSection viewFront;
        public ViewSection ViewFront
        {
            get { return viewFront; }
            set { viewFront = value; }
        }

        private ViewSection viewSide;
        public ViewSection ViewSide
        {
            get { return viewSide; }
            set { viewSide = value; }
        }

        private ViewSection viewTop;
        public ViewSection ViewTop
        {
            get { return viewTop; }
            set { viewTop = value; }
        }

        #endregion Properties

        #region Constructors

        public BluePrint(ViewSection viewFront, ViewSection viewSide, ViewSection viewTop)
        {
            ViewFront = viewFront;
            ViewSide = viewSide;
            ViewTop = viewTop;
        }

        public BluePrint()
        {
        }

        #endregion Constructors
    }
}
