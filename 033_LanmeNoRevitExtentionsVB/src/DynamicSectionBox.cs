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
                // ownsTransaction records that this method opened a top-level transaction. started stays true
                // only if whichever transaction was started actually began.
                bool ownsTransaction = false;
                using Transaction transaction = new Transaction(doc.Document);
                using SubTransaction subTransaction = new SubTransaction(doc.Document);
                bool started = true;
                if (doc.Document.IsModifiable)
                {
                    started = subTransaction.Start() == TransactionStatus.Started;
                }
                else
                {
                    ownsTransaction = true;
                    started = transaction.Start("SectionBox") == TransactionStatus.Started;
                }
                if (!started)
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

                IEnumerable<Level> levels = MyBid.GetLevels(filter, elementSet);
                HashSet<ElementInfo> elements = MyBid.GetElements(doc.Application, typeof(Level));
                IEnumerable<Level> allLevels = elements.Select((ElementInfo el) => (Level)el.Element);
                levels = levels.OrderBy<Level, double>((Level level) => level.ProjectElevation);
                // When the selection yields no levels, every level in the document is used
                // instead.
                if (levels.Count() == 0)
                {
                    levels = allLevels.OrderBy<Level, double>((Level level) => level.ProjectElevation);
                }
                double bottom = levels.ElementAtOrDefault(0).ProjectElevation;
                double highestElevation = levels.ElementAtOrDefault(levels.Count() - 1).ProjectElevation;
                // The top of the box is the nearest level strictly above the highest selected one,
                // or 100.0 when no level is higher.
                IEnumerable<Level> levelsAbove = allLevels.Where((Level level) => level.ProjectElevation > highestElevation);
                levelsAbove = levelsAbove.Select((Level level) => level);
                double top;
                if (levelsAbove.Count() > 0)
                {
                    IEnumerable<Level> above = levelsAbove;
                    top = above.OrderBy<Level, double>(level => level.ProjectElevation).ElementAt(0).ProjectElevation;
                }
                else
                {
                    top = 100.0;
                }
                // Both ends drop by 2.0. For example, selected levels at 0 and 10 with one more
                // level at 20 give Z from -2 to 18. If the document has no levels at all,
                // ElementAtOrDefault returns null, the elevation read throws, and the outer catch
                // swallows the exception.
                bottom -= 2.0;
                top -= 2.0;
                // X and Y are copied from the current box; only Z changes.
                var section = new BoundingBoxXYZ()
                {
                    Min = new XYZ(BoundingBoxUtils.GetSectionBox(view3D).Min.X, BoundingBoxUtils.GetSectionBox(view3D).Min.Y, bottom),
                    Max = new XYZ(BoundingBoxUtils.GetSectionBox(view3D).Max.X, BoundingBoxUtils.GetSectionBox(view3D).Max.Y, top),
                    Enabled = true
                };

                // The copy with Enabled false is applied first, and the final box then replaces
                // it.
                BoundingBoxUtils.SetSectionBox(view3D, definedBox);
                BoundingBoxUtils.SetSectionBox(view3D, section);
                if (ownsTransaction)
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
