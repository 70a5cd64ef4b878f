/*
 * Numbered kinds of machining operation on a beam, ranging from start and end cuts through holes,
 * tenons, mortises and laps to nailing lines and a parametrized kind.
 */
namespace LanmeNo.GeometryAnalyzer.Enums;


    /// <summary>
    /// Every member carries an explicit number, running without gaps from 0 to 58, so moving lines
    /// does not change values, but renumbering would change what a cast integer maps to.
    /// </summary>
    public enum CutType {
        /// <summary>
        /// Zero, the default of an unset CutType field, means no kind is chosen.
        /// </summary>
        Undifiend = 0,
        StartCut = 1,
        EndCut = 2,
        Cut = 3,
        SlantwiseCut = 4,
        ArcCut = 5,
        RoundHole = 6,
        RectangularHole = 7,
        RoundOpening = 8,
        RectangularOpening = 9,
        SeatCut = 10,
        Housing = 11,
        BirdsMouth = 12,
        Mortise = 13,
        MortiseRadius = 14,
        TextMarking = 15,
        AlongSideCut = 16,
        ValleyRafterBirdsmouth = 17,
        HipRafterBirdsmouth = 18,
        VCut = 19,
        DovetailTenon = 20,
        DovetailMortiseTenon = 21,
        DovetailMortise = 22,
        DovetailRectangleMortise = 23,
        DovetailRectangleTenon = 24,
        RoundedTenon = 25,
        RoundedTenonByTenonMortise = 26,
        RoundedTenonMortise = 27,
        ProfileArchCotour = 28,
        DrillByDetail = 29,
        ProfileOpening = 30,
        EndRectCutout = 31,
        EndSlotCutout = 32,
        SlotCut = 33,
        SlotByDetail = 34,
        SlotByStructuralFramingDetail = 35,
        DovetailMortiseOnSideByDetail = 36,
        DovetailMortiseAlongSideByDetail = 37,
        DovetailMortiseFrontAlongSideByDetail = 38,
        FreeContourCut = 39,
        LongitudinalCut = 40,
        RidgeOrValleyCut = 41,
        HousingByDetail = 42,
        LapByDetail = 43,
        ShoulderLapByDetail = 44,
        MortiseShoulder = 45,
        BlockHouseHalfLapBTL = 46,
        BlockHouseHalfLapBTLByDetail = 47,
        PocketBTL = 48,
        LongitudinalRipCut = 49,
        NailingLine = 50,
        PadsNailingLine = 51,
        NailingLineBySingleNails = 52,
        ProfileCotour = 53,
        BraceShoulder = 54,
        SimpleScarf = 55,
        PositionLayoutMark = 56,
        AperturePocket = 57,
        /// <summary>
        /// Parametrized holds 58; the kind added after it takes 59 to keep the sequence unbroken.
        /// </summary>
        Parametrized = 58,
        /// <summary>A mortise for a rectangular tenon placed by detail.</summary>
        RectangularTenonMortise = 59,
        // Kinds the 003 writers and cut builders name that no other value covers.
        DoveTripleDecreasingStoppedHole = 60,
        DovetailWith45Rotation = 61,
        Window = 62,
        Door = 63,
        Corner2 = 64,
        Corner3 = 65,
        Ventilation = 66,
        Ink = 67,
        RemovableInk = 68,
        DrillCut0Opening = 69,
        DrillCut90Opening = 70,
        PIERCE_CUT_T = 71,
        FromMarkingCurves = 72,
        Manual = 73,
        Tenon = 74,
        Dovetail = 75,
        Half_joint = 76,
        EndHalfLapped = 77,
        Other = 78,
        TriangleCut = 79,
        Line = 80
    }
