/*
 * Frames one opening again without updating the whole frame: its info is refreshed from the model
 * and its members are updated as the full update does for every opening (OpeningUpdater), with the
 * frame manager of the updater the caller initialized. Cancelled when the user cancels. Written
 * from its caller (OpeningModifyer).
 */
using System.Collections.Generic;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters
{
    public class SingleOpeningShortUpdater
    {
        private readonly FramingUpdater _framingUpdater;

        public SingleOpeningShortUpdater(FramingUpdater framingUpdater)
        {
            _framingUpdater = framingUpdater;
        }

        public Result UpdateSingleOpening(FrameOpening fOpening)
        {
            var frameManager = _framingUpdater._frameManager;
            var frame = _framingUpdater._frame;
            var doc = frameManager.FrameHost.Document;

            OpeningUpdater.RefreshOpeningInfo(fOpening, doc, frame, frameManager);

            if (OpeningUpdater.UpdateOpenings(frameManager.FrameHost, doc, new List<FrameOpening> { fOpening },
                    frameManager.FramingSymbols.VerticalStudSymbol.Symbol, frameManager.FrameHostLevel, frame,
                    _framingUpdater, frameManager.FrameHostProfile, frameManager))
                return Result.Cancelled;

            return Progress.IsShown && Progress.WasTerminatedByUser ? Result.Cancelled : Result.Succeeded;
        }
    }
}
