/*
 * Enumerations used as status results, option sets and dialog outcomes across the program. Members
 * with no explicit value count up from zero in declaration order, so the first member is the
 * default of such an enum: default(State) is None and default(RevitProduct) is Architecture.
 */
using System;

namespace LanmeNo.Global
{
    public enum ElementsExtractResult
    {
        OK,
        Canceled,
        NoElements
    }

    /// <summary>
    /// Each member has a power-of-two value, so members combine bitwise: Common | Host is 9, (value
    /// &amp; Cost) != 0 tests for Cost, and None (0) means no group is set.
    /// </summary>
    [Flags]
    public enum ElementFieldGroups
    {
        None = 0,
        Common = 1,
        Architectural = 2,
        Mechanical = 4,
        Host = 8,
        Cost = 16,
        Assembly = 32,
        BID = 64
    }

    public enum ArrayDirection
    {
        Undefined,
        HorizontalRight,
        VerticalDown
    }

    public enum RevitProduct
    {
        Architecture,
        Structure,
        MEP
    }

    public enum State
    {
        None,
        Proccesing,
        Loaded
    }

    public enum PerformAction
    {
        None,
        Add,
        AddAndMark,
        Mark
    }

    public enum FormState
    {
        Full,
        Edit,
        Review,
        ReviewAndAgree
    }

    /// <summary>
    /// Values are explicit and do not follow declaration order (Continue is 76 but is declared
    /// after SortStarted, which is 81). default(FormExitCodes) is Undefined (0), not None, which is
    /// 46.
    /// </summary>
    public enum FormExitCodes
    {
        Undefined = 0,

        Action1 = 1,

        Cancel = 2,

        RefreshData = 10,

        DataRefresh = 100,

        AdjustView = 99,

        MaleConnection = 11,
        FemaleConnection = 12,
        OpenEndNear = 13,

        AllowJoinCustom = 20,
        DisallowJoinCustom = 21,

        ChangeGapDistance = 22,

        DecomposeWall = 30,

        PickElement = 40,

        InsertSpatialElement = 41,

        SelectElement = 42,

        GoToView = 43,

        Ok = 44,

        Fail = 45,

        None = 46,

        NoRoomSelected = 47,
        
        ReselectXmlFile = 60,

        DeleteFrame = 70,

        ShowElements = 71,

        /// <summary>
        /// Alias of Ok, so both names hold 44 and compare equal.
        /// </summary>
        OK = Ok,

        PickNewWall = 72,

        PickNewWallById = 73,

        SelectValues = 74,

        ConfigurationChanged = 75,

        MultiConfigStarted = 80,

        SortStarted = 81,

        Continue = 76,

        GotoDataManager = 77,

        Refresh = 78,

        RefreshList = 79,

        CloseForSelectionInModel = 82

    }

    public enum FormDialogType
    {
        Modal,
        Modeless
    }
}
