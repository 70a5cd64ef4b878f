/*
 * Declares the option sets for exporting building elements to CNC machines as plain enums with no
 * logic of their own. Most members carry a Localized attribute with a key and a caption string, so
 * a settings screen can list them by caption. CncFrameHostType, ComponentOperationType,
 * ComponentType and LayerDesignationType have no attributes and serve as bare codes. C# numbers
 * members from zero in declaration order unless a value is written, so inserting or reordering a
 * member changes the integer behind every later member.
 */
using System;

namespace LanmeNo.CncWood
{
    /// <summary>
    /// SLx is first, so it is 0, the value a default-initialized field of this type holds.
    /// </summary>
    public enum AdditionalLayersType
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionSLx", "SLx")]
        SLx,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionPLx", "PLx")]
        PLx,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionPLxExceptSidings", "PLx except Sidings")]
        PLxExceptSidings,
    }

    /// <summary>
    /// Mixes direction choices with side choices in one list: LeftToRight is 0 and FenceOppsiteSide
    /// is 4.
    /// </summary>
    public enum BeamTableOrientation
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalLeftToRight", "Left to Right")]
        LeftToRight,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalRightToLeft", "Right to Left")]
        RightToLeft,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalFenceSide", "Fence Side")]
        FenceSide,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalTableSide", "Table Side")]
        TableSide,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalFenceOppositeSide", "Fence Opposite Side")]
        FenceOppsiteSide,
        Default
    }

    /// <summary>
    /// Host reuses the caption key globalCaptionByHost that LayersNumberingType.ByHost also uses,
    /// so changing that entry's text changes both lists.
    /// </summary>
    public enum CalculateDimensionsBy
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionByHost", "by Host")]
        Host,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionByElements", "by Elements")]
        Elements
    }

    /// <summary>
    /// The values are written out from 0 to 4, so reordering these lines does not change what each
    /// integer means. They equal the implicit numbering, so Assembly is 4 either way.
    /// </summary>
    public enum CncFrameHostType
    {
        View = 0,
        Element = 1,
        Truss = 2,
        HostObject = 3,
        Assembly = 4
    }

    /// <summary>
    /// Host is fixed at 0 and Assembly follows implicitly as 1; a member inserted between them
    /// would take 1 and push Assembly to 2.
    /// </summary>
    public enum CollectMemberBy
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalHost", "Host")]
        Host = 0,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalAssembly", "Assembly")]
        Assembly
    }

    /// <summary>
    /// None is 0, the value an unassigned field holds, and the other codes count up from it in
    /// order: SZ is 1 and NRYA is 26.
    /// </summary>
    public enum ComponentOperationType
    {
        None,
        SZ,
        KN,
        PP,
        PPXYDepth,
        PSF,
        PSG,
        PSGRef,
        PAF,
        PAFRef,
        PML,
        TXT,
        NR,
        NRSingle,
        FRY,
        FRZ,
        BOX,
        BOY,
        BOZ,
        /// <summary>
        /// Each Min variant comes after all three plain codes, so BOX is 16 while BOXMin is 19.
        /// </summary>
        BOXMin,
        BOYMin,
        BOZMin,
        SG,
        MPL,
        MP,
        KB,
        NRYA,
        // the hole of the innermost of overlapping round holes (SheetingLayersTrimmer)
        MPF
    }

    /// <summary>
    /// Invalid is 0, so a field that was never assigned reads as Invalid rather than as a real
    /// component. The last member, ZN, is 28.
    /// </summary>
    public enum ComponentType
    {
        Invalid,
        BottomPlate,
        TopPlate,
        VerticalStud,
        HorizontalStud,
        VerticalNailer,
        HorizontalNailer,
        VerticalSiding,
        HorizontalSiding,
        Sheathing,
        Membrane,
        Insulation,
        Panel,
        CorePanel,
        BT4,
        BT6,
        AngularStud,
        /// <summary>
        /// Stud, Nailer and Siding are separate values (17, 18, 19), not aliases of the vertical
        /// and horizontal members listed above.
        /// </summary>
        Stud,
        Nailer,
        Siding,
        BTn,
        EBT,
        Module,
        WIS,
        StructuralConnectionHanger,
        NailingPlane,
        TrimmingPlane,
        Mob2OptimizationPlane,
        ZN,
        // a short member between studs (a component with fewer than three end cut groups that is no horizontal stud)
        Block
    }

    /// <summary>
    /// BOx and PAF share spellings with ComponentOperationType codes, but they belong to a separate
    /// type, so a value cannot pass from one to the other without an explicit cast.
    /// </summary>
    public enum DrillingOperationType
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionBOx", "BOx")]
        BOx,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionPAFMP", "PAF/MP")]
        PAF
    }

    public enum DrillingOperationTypeBvxClt
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionContour", "Contour")]
        Contour,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionCommand", "Command")]
        Command
    }

    /// <summary>
    /// Millimeters is 0 and is therefore the default value of an unset field of this type.
    /// </summary>
    public enum ExportUnits
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionMM", "MM")]
        Millimeters,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionINCH", "INCH")]
        Inches
    }

    /// <summary>
    /// Twelve selections numbered 0 to 11, with All at 0. The panel and sheathing choices come
    /// last, from CLTPanel at 8 to SheathingWithCuts at 11.
    /// </summary>
    public enum ExporteLayersType
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionAllLayers", "All Layers")]
        All,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionMainFrame", "Main Frame")]
        MainFrame,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionMainFrameAndExternalLayers", "Main Frame and external layers")]
        MainFrameAndExternalLayers,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionMainFrameAndExternalLayersWithoutSiding", "Main Frame and external layers w/o siding")]
        MainFrameAndExternalLayersWithoutSiding,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionMainFrameAndInternalLayers", "Main Frame and internal layers")]
        MainFrameAndInternalLayers,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionMainFrameAndInternalLayersWithoutSiding", "Main Frame and internal layers w/o siding")]
        MainFrameAndInternalLayersWithoutSiding,
        /// <summary>
        /// Its caption is All Layers w/o siding, which makes it the siding-free counterpart of All,
        /// value 6.
        /// </summary>
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionMainFrameAndExternalAndInternalLayersWithoutSiding", "All Layers w/o siding")]
        MainFrameAndExternalAndInternalLayersWithoutSiding,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionMainFrameAndSheathing", "Main Frame and Sheathing")]
        MainFrameAndSheathing,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionCLTPanel", "CLT Panel")]
        CLTPanel,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionSheetingPanels", "Sheeting Panels")]
        SheetingPanels,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionPanelingPanels", "Paneling Panels")]
        PanelingPanels,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionSheathingOnly", "Sheathing only")]
        SheathingWithCuts
    }

    /// <summary>
    /// Lip is 0 and so the default; SawCut is 2.
    /// </summary>
    public enum FlatLongitudinalCutType
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalLip", "Lip")]
        Lip,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalHipRidgeCut", "Hip Ridge Cut")]
        HipRidgeCut,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalSawCut", "Saw Cut")]
        SawCut,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalSeatCut", "Seat Cut")]
        SeatCut
    }

    /// <summary>
    /// NoTranslation is 0, the value a default-initialized field takes.
    /// </summary>
    public enum FrameTranslationType
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionNoTranslation", "No translation")]
        NoTranslation,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionDownAndToLeft", "Down and to Left")]
        DownAndToLeft
    }

    public enum HeaderBooleanValuesType
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionNumeric", "Numeric")]
        Numeric,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionString", "String")]
        String
    }

    /// <summary>
    /// Like ComponentType, this starts with Invalid at 0. Several names appear in both enums but
    /// carry different numbers: Sheathing is 7 here and 9 in ComponentType. An integer cast between
    /// the two would therefore land on a different member.
    /// </summary>
    public enum LayerDesignationType
    {
        Invalid,
        MainFrame,
        SecondaryFrame,
        VerticalNailer,
        HorizontalNailer,
        VerticalSiding,
        HorizontalSiding,
        Sheathing,
        Membrane,
        NailersMarking,
        Panel,
        Insulation,
        RotatedPlatesNailing,
        Mob2Optimization,
        /// <summary>A layer left out of the frame.</summary>
        Skip
    }

    /// <summary>
    /// ByHost is 0 and Sequential is 1; ByHost shares its caption key with
    /// CalculateDimensionsBy.Host.
    /// </summary>
    public enum LayersNumberingType
    {
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionByHost", "by Host")]
        ByHost,
        [LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionSequential", "Sequential")]
        Sequential
    }
}
