/*
 * Runs the stud update for one frame in a fixed sequence, gated by
 * StudBoxDbBlock.UpdateStudSegmentsBoardFrameMembers, which receives this updater and must return
 * true before anything is built. Outer stud segments are always checked first. Middle stud work
 * and the T-join and frame end protection segments follow only when the middle stud segment has
 * gypsum board members. Opening member segments are built only when the frame has interruptions.
 * All three properties are fixed at construction and shared by every step.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Constructor;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class StudsUpdaterCustom : IStudsUpdater
    {
        public WallFramingManager FrameManager { get; }
        public FrameBoxes FrameBoxes { get; }
        public CustomConnectionBase StudBoxDbBlock { get; }

        public StudsUpdaterCustom(WallFramingManager frameManager, FrameBoxes frameBoxes, CustomConnectionBase studBoxDbBlock)
        {
            FrameManager = frameManager;
            FrameBoxes = frameBoxes;
            StudBoxDbBlock = studBoxDbBlock;
        }

        public void UpdateStuds()
        {
            Studs_Start();
        }
        /// <summary>
        /// Создавать и обновлять шпильки
        /// </summary>
        private void Studs_Start()
        {
            if (StudBoxDbBlock.UpdateStudSegmentsBoardFrameMembers(this))
            {
                UpdateOuterStudSegments();
                // The four calls below run in this order and are skipped together when the middle
                // stud segment holds no gypsum board members.
                if(FrameManager.Frame.MiddleStudManager.Segment.GypsumBoardFrameMembers.Count > 0)
                {
                    ConstructGypsumBoardFrameMember();
                    ConstructStudBlock();
                    UpdateStudBlockMiddleStudSegments();
                    ConstructTJoinAndFrameEndIntersectionProtectionAdditionalSegments();
                }
                // This is checked independently of the middle stud branch, so opening member
                // segments can be built even when that branch was skipped.
                if (FrameManager.Frame.HasInterruptions)
                {
                    ConstructOpeningMemberSegments();
                }
            }
        }

        private void ConstructOpeningMemberSegments()
        {
            OpeningMemberSegmentConstructor.ConstructOpeningMemberSegments(FrameManager);
        }

        private void ConstructTJoinAndFrameEndIntersectionProtectionAdditionalSegments()
        {
            TJoinAndFrameEndIntersectionProtectionConstructor.ConstructTJoinAndFrameEndIntersectionProtectionAdditionalSegments(FrameManager.Frame, FrameBoxes, StudBoxDbBlock);

        }

        public void ConstructStudBlock()
        {
            MiddleStudSegmentConstructor.ConstructBlock(FrameManager.FrameHost.Document, FrameManager.Frame, StudBoxDbBlock);
        }

        private void UpdateStudBlockMiddleStudSegments()
        {
            MiddleStudSegmentConstructor.UpdateMiddleStudSegments(FrameManager.Frame, StudBoxDbBlock);
        }

        public void UpdateOuterStudSegments()
        {
            OuterStudSegmentConstructor.CheckOuterStudSegments(FrameManager.Frame);
        }

        private void ConstructGypsumBoardFrameMember()
        {
            // Convertable to ARC in StudsUpdaterCustomFixPoints
            GypsumBoardFrameMemberConstructor.Construct(FrameManager.FrameHost.Document, FrameManager.Frame);
        }

    }
}
