using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.WorkshopDrawings.TextNote;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class SystemMeasurementInfo
    {
        public SystemMeasurementInfo(
            IEnumerable<ElementMeasureBase> totalMeasurables,
            IEnumerable<MeasurementInfo> measureInfos,
            bool addHorizontalTotal,
            bool addVerticalTotal,
            bool addDiagonalTotal,
            DimensionType verticalDimensionType,
            DimensionType horizontalDimensionType,
            DimensionType diagonalDimensionType,
            TextNoteType verticalTextNoteType,
            TextNoteType horizontalTextNoteType,
            TextNoteText verticalTextNoteText,
            TextNoteText horizontalTextNoteText,
            MainTextNoteSettings mainTextNoteSettings,
            HorizontalDirection verticalTotalDirection,
            VerticalDirection horizontalTotalDirection,
            bool joinSameDirectionDimensionsAcrossCategories
            )
        {
            this.TotalMeasurables = totalMeasurables;
            this.MeasureInfos = measureInfos.ToList();
            this.AddHorizontalTotal = addHorizontalTotal;
            this.AddVerticalTotal = addVerticalTotal;
            this.AddDiagonalTotal = addDiagonalTotal;
            this.VerticalDimensionType = verticalDimensionType;
            this.HorizontalDimensionType = horizontalDimensionType;
            this.DiagonalDimensionType = diagonalDimensionType;
            this.VerticalTextNoteType = verticalTextNoteType;
            this.HorizontalTextNoteType = horizontalTextNoteType;
            this.VerticalTotalDirection = verticalTotalDirection;
            this.HorizontalTotalDirection = horizontalTotalDirection;
            this.VerticalTextNoteText = verticalTextNoteText;
            this.HorizontalTextNoteText = horizontalTextNoteText;
            this.MainTextNoteSettings = mainTextNoteSettings;
            this.JoinSameDirectionDimensionsAcrossCategories = joinSameDirectionDimensionsAcrossCategories;
        }

        /// <summary>
        /// Gets the total measurables.
        /// </summary>
        /// <value>
        /// The total measurables.
        /// </value>
        public IEnumerable<ElementMeasureBase> TotalMeasurables { get; private set; }

        /// <summary>
        /// Gets the measurements.
        /// </summary>
        /// <value>
        /// The measurements.
        /// </value>
        public List<MeasurementInfo> MeasureInfos { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the total horizontal measurement should
        /// be added.
        /// </summary>
        /// <value>
        /// <c>true</c> to add the total measurement, otherwise, <c>false</c>.
        /// </value>
        public bool AddHorizontalTotal { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the total vertical measurement should
        /// be added.
        /// </summary>
        /// <value>
        /// <c>true</c> to add the total measurement, otherwise, <c>false</c>.
        /// </value>
        public bool AddVerticalTotal { get; private set; }

        public bool AddDiagonalTotal { get; private set; }

        /// <summary>
        /// Gets the type of the vertical dimension.
        /// </summary>
        /// <value>
        /// The type of the vertical dimension.
        /// </value>
        public DimensionType VerticalDimensionType { get; private set; }

        /// <summary>
        /// Gets the type of the horizontal dimension.
        /// </summary>
        /// <value>
        /// The type of the horizontal dimension.
        /// </value>
        public DimensionType HorizontalDimensionType { get; private set; }

        public DimensionType DiagonalDimensionType { get; private set; }

        /// <summary>
        /// Gets the type of the vertical reference text note.
        /// </summary>
        /// <value>
        /// The type of the vertical reference text note.
        /// </value>
        public TextNoteType VerticalTextNoteType { get; private set; }

        /// <summary>
        /// Gets the type of the horizontal reference text note.
        /// </summary>
        /// <value>
        /// The type of the horizontal reference text note.
        /// </value>
        public TextNoteType HorizontalTextNoteType { get; private set; }

        /// <summary>
        /// Gets the type of the vertical text note in case the element is horizontal.
        /// </summary>
        /// <value>
        /// The type of the vertical text note.
        /// </value>
        public TextNoteText VerticalTextNoteText { get; private set; }

        /// <summary>
        /// Gets the type of the horizontal text note in case the element is vertical.
        /// </summary>
        /// <value>
        /// The type of the horizontal text note.
        /// </value>
        public TextNoteText HorizontalTextNoteText { get; private set; }

        public MainTextNoteSettings MainTextNoteSettings { get; set; }

        /// <summary>
        /// Gets the vertical total direction.
        /// </summary>
        /// <value>
        /// The vertical total direction.
        /// </value>
        public HorizontalDirection VerticalTotalDirection { get; private set; }

        /// <summary>
        /// Gets the horizontal total direction.
        /// </summary>
        /// <value>
        /// The horizontal total direction.
        /// </value>
        public VerticalDirection HorizontalTotalDirection { get; private set; }

        public bool JoinSameDirectionDimensionsAcrossCategories { get; set; }
    }
}
