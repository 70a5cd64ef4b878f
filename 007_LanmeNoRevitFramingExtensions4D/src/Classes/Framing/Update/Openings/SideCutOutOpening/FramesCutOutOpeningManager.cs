/*
 * Keeps one SideCutOutOpeningManager per frame opening, keyed by opening UID, all sharing the
 * frame, host, document and intersection provider given once. Add builds each manager with the
 * side-specific family symbol and applies its constraints immediately. PostOpeningsUpdate runs
 * after all openings are added and adds cripple sides for each.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    public class FramesCutOutOpeningManager
    {
        private readonly TotalFrame _frame;

        private readonly FramingHost _frameHost;
        
        private readonly Document _doc;
        
        private readonly IProfileIntersectionProvider _intersectManager;
        
        private readonly FamilySymbol _studFs;

        /// <summary>
        /// Keyed by OpeningUID, so adding the same opening again is ignored and its constraints are
        /// applied only once.
        /// </summary>
        private readonly Dictionary<string,SideCutOutOpeningManager> _openingsSideCutOutManagersMap = new Dictionary<string, SideCutOutOpeningManager>();

        public FramesCutOutOpeningManager(TotalFrame frame, FramingHost frameHost, Document doc, IProfileIntersectionProvider intersectManager, FamilySymbol studFs)
        {
            _studFs = studFs;
            _intersectManager = intersectManager;
            _doc = doc;
            _frameHost = frameHost;
            _frame = frame;
        }

        public void Add(FrameOpening fOpening)
        {
            // Null openings are skipped, and a UID already in the map keeps its first manager.
            if(fOpening!=null && !_openingsSideCutOutManagersMap.ContainsKey(fOpening.OpeningInfo.OpeningUID))
            {
                var familySymbol = SideCutOutOpeningManager.GetFamilySymbolOnFrameSide(fOpening, _doc, _frame);
                var m = new SideCutOutOpeningManager(fOpening, _frame, _frameHost, _doc, _intersectManager,familySymbol);
                // The manager is registered before its constraints run, so it stays in the map for
                // PostOpeningsUpdate even if applying them throws.
                _openingsSideCutOutManagersMap.Add(fOpening.OpeningInfo.OpeningUID, m);
                m.ApplyConstraintsIfSideCutOutOpening();
            }
        }

        public void PostOpeningsUpdate()
        {
            // Cripple sides are added in one pass over all managers, after every opening has
            // been constrained.
            foreach (var m in _openingsSideCutOutManagersMap.Values)
            {
                try
                {
                    m.AddCrippleSides();
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            }
        }
    }
}
