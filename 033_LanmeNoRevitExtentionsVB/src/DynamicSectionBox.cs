/*
 * Narrows the active 3D view's section box to the vertical range of the levels a selection spans,
 * and can later restore the box it replaced. BoxLevelsWithSelectedElements works inside the
 * caller's transaction through a SubTransaction when the document is already modifiable, and opens
 * its own transaction otherwise. It saves the first box it changes in a static field.
 * ResetSectionBox puts that box back and clears the field, so the next narrowing saves a fresh
 * original.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB;

public class DynamicSectionBox
{
    /// <summary>
    /// One saved box for the whole process, not one per view or document.
    /// </summary>
    private static BoundingBoxXYZ _originalBox = null;

    public static void ResetSectionBox(UIDocument doc)
    {
        if (doc.Document.ActiveView is View3D view3D && _originalBox != null)
        {
            BoundingBoxUtils.SetSectionBox(view3D, _originalBox);
            _originalBox = null;
        }
    }

    public static void BoxLevelsWithSelectedElements(UIDocument doc, ElementFilterInfo filter, IEnumerable<ElementInfo> elementSet)
    {
        try
        {
            if (doc.Document.ActiveView is View3D view3D)
            {
                // flag records that this method opened a top-level transaction. flag2 stays true
                // only if whichever transaction was started actually began.
                bool flag = false;
                using Transaction transaction = new Transaction(doc.Document);
                using SubTransaction subTransaction = new SubTransaction(doc.Document);
                bool flag2 = true;
                if (doc.Document.IsModifiable)
                {
                    flag2 = subTransaction.Start() == TransactionStatus.Started;
                }
                else
                {
                    flag = true;
                    flag2 = transaction.Start("SectionBox") == TransactionStatus.Started;
                }
                if (!flag2)
                {
                    return;
                }

                // Saved only on the first narrowing, so repeated calls keep the user's box rather
                // than an already narrowed one.
                if (_originalBox == null)
                {
                    _originalBox = BoundingBoxUtils.GetSectionBox(view3D);
                }

                var definedBox = new BoundingBoxXYZ()
                {
                    Min = BoundingBoxUtils.GetSectionBox(view3D).Min,
                    Max = BoundingBoxUtils.GetSectionBox(view3D).Max,
                    Enabled = false
                };

                IEnumerable<Level> enumerable = MyBid.GetLevels(filter, elementSet);
                HashSet<ElementInfo> elements = MyBid.GetElements(doc.Application, typeof(Level));
                IEnumerable<Level> source = elements.Select((ElementInfo el) => (Level)el.Element);
                enumerable = enumerable.OrderBy<Level, double>((Level level) => level.ProjectElevation);
                // When the selection yields no levels, every level in the document is used
                // instead.
                if (enumerable.Count() == 0)
                {
                    enumerable = source.OrderBy<Level, double>((Level level) => level.ProjectElevation);
                }
                double num = enumerable.ElementAtOrDefault(0).ProjectElevation;
                double num2 = enumerable.ElementAtOrDefault(enumerable.Count() - 1).ProjectElevation;
                // The top of the box is the nearest level strictly above the highest selected one,
                // or 100.0 when no level is higher.
                IEnumerable<Level> enumerable2 = source.Where((Level level) => level.ProjectElevation > num2);
                enumerable2 = enumerable2.Select((Level level) => level);
                double num3;
                if (enumerable2.Count() > 0)
                {
                    IEnumerable<Level> bla = enumerable2;
                    num3 = bla.OrderBy<Level, double>(level => level.ProjectElevation).ElementAt(0).ProjectElevation;
                }
                else
                {
                    num3 = 100.0;
                }
                // Both ends drop by 2.0. For example, selected levels at 0 and 10 with one more
                // level at 20 give Z from -2 to 18. If the document has no levels at all,
                // ElementAtOrDefault returns null, the elevation read throws, and the outer catch
                // swallows the exception.
                num -= 2.0;
                num3 -= 2.0;
                // X and Y are copied from the current box; only Z changes.
                var section = new BoundingBoxXYZ()
                {
                    Min = new XYZ(BoundingBoxUtils.GetSectionBox(view3D).Min.X, BoundingBoxUtils.GetSectionBox(view3D).Min.Y, num),
                    Max = new XYZ(BoundingBoxUtils.GetSectionBox(view3D).Max.X, BoundingBoxUtils.GetSectionBox(view3D).Max.Y, num3),
                    Enabled = true
                };

                // The copy with Enabled false is applied first, and the final box then replaces
                // it.
                BoundingBoxUtils.SetSectionBox(view3D, definedBox);
                BoundingBoxUtils.SetSectionBox(view3D, section);
                if (flag)
                {
                    transaction.Commit();
                }
                else
                {
                    subTransaction.Commit();
                }
                // Failures to regenerate or refresh the view are swallowed, so the committed box
                // stays even if redrawing fails.
                try
                {
                    doc.Document.Regenerate();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex2 = ex;
                    ProjectData.ClearProjectError();
                }
                try
                {
                    doc.RefreshActiveView();
                }
                catch (Exception ex3)
                {
                    ProjectData.SetProjectError(ex3);
                    Exception ex4 = ex3;
                    ProjectData.ClearProjectError();
                }
            }
        }
        catch (Exception ex5)
        {
            ProjectData.SetProjectError(ex5);
            Exception ex6 = ex5;
            ProjectData.ClearProjectError();
        }
    }
}
