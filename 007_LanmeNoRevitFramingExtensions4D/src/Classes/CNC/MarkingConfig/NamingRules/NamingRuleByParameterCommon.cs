/*
 * Holds the shared options for marking framing members on CNC layouts: flags that turn marks and
 * member positions on or off, the side each label or projection goes on, and lists of the side
 * choices that may be offered. Every side starts at Outer, and most print flags start as true, so
 * a new instance marks members and prints positions on the outer side. Flags and side values are
 * public read/write properties that XmlSerializer writes out. The three choice lists are
 * XmlIgnore, so they always come from the field initializers whenever an instance is created,
 * including on deserialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;

/// <summary>
/// Adds settings only; it holds no logic and overrides nothing from NamingRuleByParameter.
/// </summary>
public class NamingRuleByParameterCommon : NamingRuleByParameter
{
    #region Fields

    private bool _enableMarkPositionMembers = true;
    /// <summary>
    /// The general, left and right projection sides are independent of each other; each starts at
    /// Outer and can be set on its own.
    /// </summary>
    private LayoutMarkingSideEnum _membersPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;
    private LayoutMarkingSideEnum _membersLeftPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;
    private LayoutMarkingSideEnum _membersRightPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;
    /// <summary>
    /// MarkingSide and MarkPositionSide also start at Outer; nothing here checks them against
    /// MarkLabelSides or PositionMarkLabelSides, so any enum value is accepted.
    /// </summary>
    private LayoutMarkingSideEnum _markingSide = LayoutMarkingSideEnum.Outer;
    private LayoutMarkingSideEnum _markPositionSide = LayoutMarkingSideEnum.Outer;
    /// <summary>
    /// Projection choices hold only Outer and Inner, with no Left or Right, unlike the two label
    /// lists below.
    /// </summary>
    private List<LayoutMarkingSideEnum> _projectionSides = new()
    {
        LayoutMarkingSideEnum.Outer,
        LayoutMarkingSideEnum.Inner
    };
    /// <summary>
    /// Offers the four plain sides for placing a mark.
    /// </summary>
    private List<LayoutMarkingSideEnum> _markLabelSides = new()
    {
        LayoutMarkingSideEnum.Left,
        LayoutMarkingSideEnum.Right,
        LayoutMarkingSideEnum.Inner,
        LayoutMarkingSideEnum.Outer
    };
    /// <summary>
    /// Offers the same four sides as mark labels plus ByConnectedMember, a choice that only
    /// position labels get.
    /// </summary>
    private List<LayoutMarkingSideEnum> _positionMarkLabelSides = new ()
    {
        LayoutMarkingSideEnum.Left,
        LayoutMarkingSideEnum.Right,
        LayoutMarkingSideEnum.Inner,
        LayoutMarkingSideEnum.Outer,
        LayoutMarkingSideEnum.ByConnectedMember
    };

    #endregion

    #region Properties

    /// <summary>
    /// Укрупнение марки по группам.
    /// </summary>
    public bool MarkMembers { get; set; } = true;

    /// <summary>
    /// Unlike MarkMembers, this flag has no initializer and so starts as false.
    /// </summary>
    public bool MarkPositionMembers { get; set; }

    /// <summary>
    /// Укрупнение марки по позициям.
    /// </summary>
    public bool EnableMarkPositionMembers
    {
        get => _enableMarkPositionMembers;
        set => _enableMarkPositionMembers = value;
    }

    /// <summary>
    /// Печатать позиции.
    /// </summary>
    public bool PrintMembersPositions { get; set; } = true;

    /// <summary>
    /// Печатать проекции позиций у конструкций с опциями Повернуть и Развернуть.
    /// </summary>
    public bool PrintMembersPositionsProjectedToSide { get; set; } = default;

    /// <summary>
    /// Включить у проекций с опцией Повернуть принадлежность слева.
    /// </summary>
    public bool ProjectMembersLeftSidePositionsToSide { get; set; } = default;

    /// <summary>
    /// Включить у проекций с опцией Повернуть принадлежность справа.
    /// </summary>
    public bool ProjectMembersRightSidePositionsToSide { get; set; } = default;

    /// <summary>
    /// Печатать позиции у конструкций с опциями Развернуть и Повернуть.
    /// </summary>
    public bool IncludeRotatedPrintElementPositions { get; set; } = true;

    /// <summary>
    /// Печатать позиции у конструкций с опциями Разрезать.
    /// </summary>
    public bool IncludeWithCutEndsPrintElementPositions { get; set; } = true;

    /// <summary>
    /// Сторона для проекции позиции, к которой прислонить метку.
    /// </summary>
    public LayoutMarkingSideEnum MembersPositionsProjectedToSide
    {
        get => _membersPositionsProjectedToSide;
        set => _membersPositionsProjectedToSide = value;
    }

    /// <summary>
    /// Сторона для левой проекции позиции, к которой прислонить метку.
    /// </summary>
    public LayoutMarkingSideEnum MembersLeftPositionsProjectedToSide
    {
        get => _membersLeftPositionsProjectedToSide;
        set => _membersLeftPositionsProjectedToSide = value;
    }

    /// <summary>
    /// Сторона для правой проекции позиции, к которой прислонить метку.
    /// </summary>
    public LayoutMarkingSideEnum MembersRightPositionsProjectedToSide
    {
        get => _membersRightPositionsProjectedToSide;
        set => _membersRightPositionsProjectedToSide = value;
    }

    public LayoutMarkingSideEnum MarkingSide
    {
        get => _markingSide;
        set => _markingSide = value;
    }

    public LayoutMarkingSideEnum MarkPositionSide
    {
        get => _markPositionSide;
        set => _markPositionSide = value;
    }

    /// <summary>
    /// Печатать боковые стрелки у рабочей части конструкций, если включена печать позиции
    /// и включен ShowPrintElementWerkLineSide.SidePositionLines.
    /// </summary>
    public bool PrintSidePositionArrows { get; set; }

    /// <summary>
    /// Выполнить смещение пересекающихся меток позиций.
    /// </summary>
    public bool MoveOverlappingPositionMarks { get; set; }

    /// <summary>
    /// Варианты сторон для 3-х проекционного размещения.
    /// </summary>
    [XmlIgnore]
    public List<LayoutMarkingSideEnum> ProjectionSides
    {
        // The getter returns the live list, so a caller that adds or removes items changes the
        // choices of this instance; the setter replaces the whole list. Because of XmlIgnore,
        // neither change is saved with the settings.
        get => _projectionSides;
        set => _projectionSides = value;
    }

    /// <summary>
    /// Варианты сторон для размещения марки.
    /// </summary>
    [XmlIgnore]
    public List<LayoutMarkingSideEnum> MarkLabelSides
    {
        // Same sharing as ProjectionSides: edits to the returned list affect this instance, and
        // they are not saved.
        get => _markLabelSides;
        set => _markLabelSides = value;
    }

    /// <summary>
    /// Варианты сторон для размещения метки с позицией.
    /// </summary>
    [XmlIgnore]
    public List<LayoutMarkingSideEnum> PositionMarkLabelSides
    {
        // Same sharing and no saving as the other choice lists; replacing the list also drops the
        // ByConnectedMember choice unless the new list includes it.
        get => _positionMarkLabelSides;
        set => _positionMarkLabelSides = value;
    }

    #endregion
}
