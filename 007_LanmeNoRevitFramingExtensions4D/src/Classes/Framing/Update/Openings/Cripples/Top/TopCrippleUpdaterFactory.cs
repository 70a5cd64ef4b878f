/*
 * Chooses the top cripple updater for an opening: the diagonal-placing updater when the stud
 * manager asks for diagonal placement, otherwise the custom block-driven updater. Both are built
 * from the same frame manager, opening and header.
 */
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    public static  class TopCrippleUpdaterFactory
    {
        public static ITopCrippleUpdater Create(WallFramingManager frameManager,
            FrameOpening fOpening,          
            IProfileIntersectionProvider intersectManager,
            FamilySymbol topCrippleSymbol,
            SharedSegmentAndHeader openingHeader,
            CrippleStudManager topCrippleStudsManager,
           string openingUid,
            double topOffset,
            bool useVerticalSegments,
            List<VerticalFrameSegment> verticalSegments)
        {
            // The diagonal branch ignores the uid, offset and vertical segment arguments and works
            // with the given symbol.
            if (topCrippleStudsManager.DiagonalPlacingCripple)
            {
               return TopCrippleUpdater.GetTopCrippleUpdater(frameManager.FrameHost,
                    frameManager.Frame,
                      fOpening,
                      intersectManager,
                      frameManager.FrameHostLevel,
                      topCrippleSymbol,
                      openingHeader, topCrippleStudsManager);

            }
            else
            {
                // Needs a top cripple block on the opening settings; the shared overlay manager
                // and shared alignment list are passed in, and the trimmer type resolves to null
                // if any step of its chain is missing.
                return new TopCrippleUpdaterCustom(frameManager,
                            OpeningUpdater.OverlayManagerSingelton,
                            fOpening,
                            intersectManager,
                            openingHeader, topCrippleStudsManager,
                            openingUid, topOffset,
                            fOpening.OpeningSettings.TopCrippleBlock.CustomConnection, verticalSegments,
                            useVerticalSegments,
                             OpeningUpdater._topCripplesFroBottomCrippleAllign,
                             fOpening?.OpeningSettings?.CustomTopTrimmerType?.Left?.Definition?.Items?.FirstOrDefault()?.TypeDefinition);
                            
            }

        }

    }
}
