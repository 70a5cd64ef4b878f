namespace HundeggerScValueObject {

    /// <summary>Element name of each operation of a part (the choice of OperationsType.Items).</summary>
    [System.SerializableAttribute()]
    public enum ItemsChoiceType {

        ArchCut,

        BirdsMouth,

        BraceShoulder,

        Contour,

        DovetailMortise,

        DovetailTenon,

        Drilling,

        HipRidgeCut,

        Housing,

        Lap,

        LayoutLine,

        Marking,

        Mortise,

        ProfileContour,

        SawCut,

        SlopingBirdsmouth,

        Tenon,

        TextOutput,

        VCut,

        ValleyRafterBirdsmouth,
    }
}
