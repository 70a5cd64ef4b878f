/*
 * Holds the list of nogging managers for a frame. The constructor chooses where that list comes
 * from: the frame's vertical manager, its cut-opening manager, its eight numbered managers, or new
 * managers built from the default nogging configuration. FindNoggingManagerContainingSegment then
 * locates the manager that owns a given segment UID.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class NoggingManagers
    {
        public List<NoggingsManager> Managers { get; set; }

        public NoggingManagers() : base() { }

        /// <summary>
        /// isVertical takes precedence over isCutOpening; each produces a list with a single
        /// manager.
        /// </summary>
        public NoggingManagers(TotalFrame frame, bool isVertical = false, bool isCutOpening = false)
        {
            if(isVertical)
            {
                Managers = new List<NoggingsManager>() { frame.VerticalNoggingManager };
                return;
            }
            if(isCutOpening)
            {
                Managers = new List<NoggingsManager>() { frame.CutOpeningsManager };
                return;
            }
            
            // Only NoggingManager2 and NoggingManager3 are tested. The other six are added as they
            // are, so the list can contain null entries.
            if(frame.NoggingManager2!=null&&frame.NoggingManager3!=null)
            {
                Managers = new List<NoggingsManager>() 
                { 
                    frame.NoggingManager,
                    frame.NoggingManager2,
                    frame.NoggingManager3,
                    frame.NoggingManager4,
                    frame.NoggingManager5,
                    frame.NoggingManager6,
                    frame.NoggingManager7,
                    frame.NoggingManager8,
                };
                return;
            }
            // Otherwise one new manager is created per configured nogging setting, in
            // configuration order.
            Managers = new List<NoggingsManager>();
            foreach (var noggingSettings in frame.DefaultFrameInfo.NoggingsConfiguration.Noggings)
            {
                Managers.Add(new NoggingsManager(noggingSettings));
            }
        }

        public NoggingsManager FindNoggingManagerContainingSegment(string segmentUid)
        {
            // Returns the first manager whose Noggings or Noggings2 segments contain the UID. It
            // returns null when Managers is null or nothing matches.
            return Managers?.FirstOrDefault(x => x.GetAllSegments().Any(y => y.UID == segmentUid));
        }
    }
}
