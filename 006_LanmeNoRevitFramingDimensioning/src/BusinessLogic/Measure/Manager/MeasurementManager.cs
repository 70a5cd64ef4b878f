/*
 * Sorts dimension measurements by the axis they run along into horizontal, vertical and diagonal
 * groups, keeps separate collections of overall totals, and places dimension lines relative to
 * those totals. The totals act as the frame: their first and last points are the sides that the
 * side providers and offset builders aim at, so totals should be added with AddTotal before
 * MoveToSides, MoveToSide, OffsetDiagonal, JoinAllToTotals or GetBoundOfMesurement run. A side
 * provider is built fresh for each call from a dictionary keyed by the chosen side, and each one
 * is wrapped by a crop-aware provider. After a move, each measurement records a simplified
 * text-note position for the side it ended on.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils.DimensionsUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using TextNote = LanmeNo.WorkshopDrawings.TextNote;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager
{
    /// <summary>
    /// The manager only ever adds measurements and never removes them, so one instance holds the
    /// state for one dimensioning pass over one view.
    /// </summary>
    public class MeasurementManager
    {
        /// <summary>
        /// Factories keyed by the chosen side. Horizontal measurements are keyed by a vertical side
        /// (bottom or top) and vertical ones by a horizontal side (left or right). Each call builds
        /// a new provider, so it reads the totals' first and last points as they are when the move
        /// runs, not as they were at construction.
        /// </summary>
        private IDictionary<VerticalDirection, Func<IMeasurementSideProvider>> _horizontalMeasurementSideProviders;
        private IDictionary<HorizontalDirection, Func<IMeasurementSideProvider>> _verticalMeasurementSideProviders;

        /// <summary>
        /// Map the chosen side to the text-note position stored on a moved measurement. Fixed sides
        /// map to a constant, ByElement asks the side provider which end it picked, and the
        /// by-measure options map to an out-of-bound marker.
        /// </summary>
        private IDictionary<HorizontalDirection, Func<Measurement, TextNote.PositionType>> _verticalMesurementToSimplifiedPositionProvider;
        private Dictionary<VerticalDirection, Func<Measurement, TextNote.PositionType>> _horizontalMesurementToSimplifiedPositionProvider;

        /// <summary>
        /// Public read-only axes of the view. _upDirection is derived from the other two in the
        /// constructor.
        /// </summary>
        public readonly XYZ _horizontalDirection;
        public readonly XYZ _verticalDirection;
        public readonly XYZ _upDirection;


        /// <summary>
        /// Non-total measurements, classified by Add according to which axis their OrderDirection
        /// is parallel to.
        /// </summary>
        private readonly MeasurementCollection _horizontalMeasurements;
        private readonly MeasurementCollection _verticalMeasurements;

        /// <summary>
        /// Overall totals. The FirstMeasure and LastMeasure points of the horizontal totals mark
        /// the left and right sides, and those of the vertical totals mark the bottom and top.
        /// </summary>
        private readonly MeasurementCollection _horizontalTotalMeasurements;
        private readonly MeasurementCollection _verticalTotalMeasurements;
        private readonly MeasurementCollection _diagonalTotalMeasurements;

        /// <summary>
        /// Diagonal measurements are kept in a plain list because no first, last or center point of
        /// them is ever read.
        /// </summary>
        private readonly List<Measurement> _diagonalMeasurements;

        private readonly MeasurementSorter _horizontalMeasurementSorter;
        private readonly MeasurementSorter _verticalMeasurementSorter;
        private readonly MeasurementSorter _diagonalMeasurementSorter;

        /// <summary>
        /// Wraps an inner side provider in one built from the crop bounds. The flag is true for
        /// vertical measurements and false for horizontal ones, matching the calls in
        /// InitializeSideProviders.
        /// </summary>
        private Func<IMeasurementSideProvider, bool, IMeasurementSideProvider> _nestedSideProvider;

        /// <summary>
        /// Stays null when the view is null or its crop box is inactive. Every consumer receives it
        /// as it is, and GetBoundOfMesurement guards with ?. before using it.
        /// </summary>
        private HeightAndWidthBoundingPlanes _cropBounds;

        /// <summary>
        /// Uses the same sorter for all three groups.
        /// </summary>
        public MeasurementManager(XYZ horizontalDirection, XYZ verticalDirection, MeasurementSorter measurementSorter, View view)
            : this(horizontalDirection, verticalDirection, measurementSorter, measurementSorter, measurementSorter, view)
        {
        }

        public MeasurementManager(XYZ horizontalDirection, XYZ verticalDirection, MeasurementSorter horizontalMeasurementSorter, MeasurementSorter verticalMeasurementSorter, MeasurementSorter diagonalMeasurementSorter, View view)
        {
            // The null-conditional comparison treats a null view and an inactive crop box the same
            // way and leaves _cropBounds null.
            if (view?.CropBoxActive == true)
            {
                _cropBounds = DimensionNotFartherThanCropOfViewFactory.GetCropBounds(view);
            }
            // Create runs even when the bounds are null, so _nestedSideProvider is always set
            // before any provider lambda invokes it.
            _nestedSideProvider = DimensionNotFartherThanCropOfViewFactory.Create(_cropBounds);

            _horizontalDirection = horizontalDirection;
            _verticalDirection = verticalDirection;

            // The cross product is the normal of the view plane. For example, horizontal (1,0,0)
            // and vertical (0,1,0) give (0,0,1). Offset builders use it as the normal of planes
            // that flatten points into a measurement's plane.
            _upDirection = _horizontalDirection.CrossProduct(_verticalDirection);

            _horizontalMeasurements = new MeasurementCollection();
            _verticalMeasurements = new MeasurementCollection();

            _horizontalTotalMeasurements = new MeasurementCollection();
            _verticalTotalMeasurements = new MeasurementCollection();
            _diagonalTotalMeasurements = new MeasurementCollection();

            _diagonalMeasurements = new List<Measurement>();

            _horizontalMeasurementSorter = horizontalMeasurementSorter;
            _verticalMeasurementSorter = verticalMeasurementSorter;
            _diagonalMeasurementSorter = diagonalMeasurementSorter;

            // The dictionaries hold only lambdas that read fields when they are invoked, so totals
            // added after construction are still seen.
            InitializeSideProviders();
        }

        /// <summary>
        /// These return the stored collections themselves rather than copies, so measurements added
        /// later appear through a reference already handed out.
        /// </summary>
        public IEnumerable<Measurement> HorizontalMeasurements
        {
            get
            {
                return _horizontalMeasurements;
            }
        }

        public IEnumerable<Measurement> VerticalMeasurements
        {
            get
            {
                return _verticalMeasurements;
            }
        }

        public IEnumerable<Measurement> HorizontalTotalMeasurements
        {
            get
            {
                return _horizontalTotalMeasurements;
            }
        }
        public IEnumerable<Measurement> VerticalTotalMeasurements
        {
            get
            {
                return _verticalTotalMeasurements;
            }
        }
        public IEnumerable<Measurement> DiagonalMeasurements
        {
            get
            {
                return _diagonalMeasurements;
            }
        }

        /// <summary>
        /// Re-enumerates lazily on each access and includes no totals.
        /// </summary>
        public IEnumerable<Measurement> AllMeasurements
        {
            get
            {
                return GetAllMeasurements();
            }
        }

        /// <summary>
        /// Builds a new set on every access. Duplicates are judged by MeasurementEqualityComparer.
        /// </summary>
        public ISet<Measurement> UniqueMeasurements
        {
            get
            {
                return FilterUniqueMeasurements(GetAllMeasurements());
            }
        }

        public void AddRange(IEnumerable<Measurement> measurements)
        {
            foreach (Measurement m in measurements)
            {
                Add(m);
            }
        }

        /// <summary>
        /// Horizontal is tested first. Anything whose OrderDirection is parallel to neither axis
        /// goes to the diagonal list. For example, with axes (1,0,0) and (0,1,0), a direction of
        /// (1,1,0) normalized ends up diagonal.
        /// </summary>
        public void Add(Measurement measurement)
        {
            if (IsHorizontal(measurement))
            {
                _horizontalMeasurements.Add(measurement);
            }
            else if (IsVertical(measurement))
            {
                _verticalMeasurements.Add(measurement);
            }
            else
            {
                _diagonalMeasurements.Add(measurement);
            }
        }

        /// <summary>
        /// Ignores null totals and totals with no segments. A total parallel to neither axis is not
        /// stored anywhere by this method.
        /// </summary>
        public void AddTotal(Measurement measurement)
        {
            if (measurement == null || measurement.TotalSegements == 0)
            {
                return;
            }

            if (measurement.OrderDirection.IsParallel(_horizontalDirection))
            {
                _horizontalTotalMeasurements.Add(measurement);
            }
            else if (measurement.OrderDirection.IsParallel(_verticalDirection))
            {
                _verticalTotalMeasurements.Add(measurement);
            }
        }

        public void AddTotalRange(IEnumerable<Measurement> measurements)
        {
            foreach (var measurement in measurements)
            {
                AddTotal(measurement);
            }
        }

        /// <summary>
        /// HashSet.Add keeps the first element when a later one compares equal, so the earliest
        /// occurrence in the sequence survives.
        /// </summary>
        public ISet<Measurement> FilterUniqueMeasurements(IEnumerable<Measurement> measurements)
        {
            HashSet<Measurement> uniqueMeasurements = new HashSet<Measurement>(new MeasurementEqualityComparer());

            measurements.ForEachExt(m =>
            {
                uniqueMeasurements.Add(m);
            });

            return uniqueMeasurements;
        }

        public void OffsetDiagonal(double snapDist)
        {
            OffsetDiagonal(GetOffsetDirectionFromCenter, snapDist);
        }

        /// <summary>
        /// Does nothing without vertical totals. Otherwise the sorter pushes each diagonal
        /// measurement away from the center of the horizontal totals. Any exception is caught, and
        /// the method returns with the measurements as far as they had been moved.
        /// </summary>
        public void OffsetDiagonal(Func<Measurement, XYZ, XYZ> directionProvider, double snapDist)
        {
            try
            {
                if (_verticalTotalMeasurements.Count == 0)
                {
                    return;
                }

                // When a crop is active, the center is recalculated against the crop bounds. The
                // false flag is the same one MoveVerticals passes for the horizontal center.
                XYZ center = SideNotFartherThanCropProvider.RecalculateCenterIfCropBoxActive(_horizontalTotalMeasurements.Center, _cropBounds, false);


                // The offset points from the center toward the measure line. For example, with the
                // center at the origin and a line y = x + 2, the foot of the perpendicular is
                // (-1,1), so the offset direction is (-1,1)/√2, away from the center.
                _diagonalMeasurementSorter.MoveToSide(
                    _diagonalMeasurements,
                    snapDist,
                    new SideProviderByMeasurment(),
                    (side, m) => GetOffsetDirectionFromCenter(side, m, center));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves one measurement straight onto a total end, with no stacking and no crop check. A
        /// horizontal measurement goes to the first vertical total point for Bottom and the last
        /// for Top. A vertical measurement goes to the first horizontal total point for Left and
        /// the last for Right. A diagonal measurement, or a null side point, leaves it where it is.
        /// </summary>
        public void MoveToSide(Measurement measurement, HorizontalDirection horizontalSide, VerticalDirection verticalSide)
        {
            XYZ side = null;
            if (IsHorizontal(measurement))
            {
                side = verticalSide == VerticalDirection.Bottom ? _verticalTotalMeasurements.FirstMeasure : _verticalTotalMeasurements.LastMeasure;
            }
            else if (IsVertical(measurement))
            {
                side = horizontalSide == HorizontalDirection.Left ? _horizontalTotalMeasurements.FirstMeasure : _horizontalTotalMeasurements.LastMeasure;
            }

            if (side != null)
            {
                measurement.MoveTo(side);
            }
        }

        public void MoveToSides(IEnumerable<Measurement> measurements, HorizontalDirection horizontalSide, VerticalDirection verticalSide)
        {
            MoveToSides(measurements, null, horizontalSide, verticalSide);
        }

        /// <summary>
        /// Diagonal measurements pass neither filter and are not moved. Where is lazy, so each
        /// filter runs again whenever MoveVerticals or MoveHorizontals enumerates its sequence.
        /// </summary>
        public void MoveToSides(IEnumerable<Measurement> measurements, DimensionType dimensionType, HorizontalDirection horizontalSide, VerticalDirection verticalSide)
        {
            MoveVerticals(measurements.Where(m => IsVertical(m)), dimensionType, horizontalSide);
            MoveHorizontals(measurements.Where(m => IsHorizontal(m)), dimensionType, verticalSide);
        }

        public Measurement GetVerticalTotal()
        {
            return _verticalTotalMeasurements.GetTotalMeasurement();
        }

        public Measurement GetHorizontalTotal()
        {
            return _horizontalTotalMeasurements.GetTotalMeasurement();
        }

        public Measurement GetDiagonalTotal()
        {
            return _horizontalTotalMeasurements.GetTotalMeasurement();
        }

        /// <summary>
        /// Appends the end points and references of the totals to every measurement on the same
        /// axis, as chosen by that measurement's AddTotalMeasurementsMode. An axis without totals
        /// is skipped.
        /// </summary>
        public void JoinAllToTotals()
        {
            if (_horizontalTotalMeasurements.Count > 0)
            {
                AddSegemntToMeasurements(HorizontalMeasurements, _horizontalTotalMeasurements.FirstMeasure, _horizontalTotalMeasurements.FirstMeasureReference, _horizontalTotalMeasurements.LastMeasure, _horizontalTotalMeasurements.LastMeasureReference);
            }

            if (_verticalTotalMeasurements.Count > 0)
            {
                AddSegemntToMeasurements(VerticalMeasurements, _verticalTotalMeasurements.FirstMeasure, _verticalTotalMeasurements.FirstMeasureReference, _verticalTotalMeasurements.LastMeasure, _verticalTotalMeasurements.LastMeasureReference);
            }
        }

        /// <summary>
        /// Vertical measurements get their sides from the horizontal totals and pass true to the
        /// crop wrapper. Horizontal measurements get theirs from the vertical totals and pass
        /// false. Left and Bottom use FirstMeasure, Right and Top use LastMeasure, and ByElement
        /// lets SideProviderByCenter choose between the two. A side value missing from a map makes
        /// the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private void InitializeSideProviders()
        {
            _verticalMeasurementSideProviders = new Dictionary<HorizontalDirection, Func<IMeasurementSideProvider>>
            {
                {
                    HorizontalDirection.Left,
                    () => _nestedSideProvider.Invoke(
                        new StandardSideProvider(_horizontalTotalMeasurements.FirstMeasure), true)
                },
                {
                    HorizontalDirection.Right,
                    () => _nestedSideProvider.Invoke(
                        new StandardSideProvider(_horizontalTotalMeasurements.LastMeasure), true)
                },
                {
                    HorizontalDirection.ByElement,
                    () => _nestedSideProvider.Invoke(
                        new SideProviderByCenter(_horizontalTotalMeasurements.FirstMeasure,
                            _horizontalTotalMeasurements.LastMeasure), true)
                },
                {
                    HorizontalDirection.ByMeasure,
                    () => _nestedSideProvider.Invoke(
                        new SideProviderByMeasurment(), true)
                },
                {
                    HorizontalDirection.LeftByMeasure,
                    () => _nestedSideProvider.Invoke(
                        new SideProviderByMeasurmentLeft(), true)
                },
                {
                    HorizontalDirection.RightByMeasure,
                    () => _nestedSideProvider.Invoke(
                        new SideProviderByMeasurmentRight(), true)
                },
            };

            _horizontalMeasurementSideProviders = new Dictionary<VerticalDirection, Func<IMeasurementSideProvider>>
            {
                {
                    VerticalDirection.Bottom,
                    () => _nestedSideProvider.Invoke(
                        new StandardSideProvider(_verticalTotalMeasurements.FirstMeasure), false)
                },
                {
                    VerticalDirection.Top,
                    () => _nestedSideProvider.Invoke(
                        new StandardSideProvider(_verticalTotalMeasurements.LastMeasure), false)
                },
                {
                    VerticalDirection.ByElement,
                    () => _nestedSideProvider.Invoke(
                        new SideProviderByCenter(_verticalTotalMeasurements.FirstMeasure,
                            _verticalTotalMeasurements.LastMeasure), false)
                },
                {
                    VerticalDirection.ByMeasure,
                    () => _nestedSideProvider.Invoke(
                        new SideProviderByMeasurment(), false)
                },
                {
                    VerticalDirection.BottomByMeasure,
                    () => _nestedSideProvider.Invoke(
                        new SideProviderByMeasurmentBottom(), false)
                },
                {
                    VerticalDirection.TopByMeasure,
                    () => _nestedSideProvider.Invoke(
                        new SideProviderByMeasurmentTop(), false)
                }
            };

            // ByElement rebuilds the provider and asks it for this measurement's side. If that
            // point almost equals the first horizontal total point, the position is Left; any
            // other point gives Right.
            _verticalMesurementToSimplifiedPositionProvider = new Dictionary<HorizontalDirection, Func<Measurement, TextNote.PositionType>>
            {
                {
                    HorizontalDirection.Left,
                    (measurement) => TextNote.PositionType.Left
                },
                {
                    HorizontalDirection.Right,
                    (measurement) => TextNote.PositionType.Right
                },
                {
                    HorizontalDirection.ByElement,
                    (measurement) => _verticalMeasurementSideProviders[HorizontalDirection.ByElement].Invoke().Provide(measurement).IsAlmostEqualTo(_horizontalTotalMeasurements.FirstMeasure) ? TextNote.PositionType.Left : TextNote.PositionType.Right
                },
                {
                    HorizontalDirection.ByMeasure,
                    (measurements) => TextNote.PositionType.OutOfBoundHorizontal
                },
                {
                    HorizontalDirection.LeftByMeasure,
                    (measurements) => TextNote.PositionType.OutOfBoundHorizontal
                },
                {
                    HorizontalDirection.RightByMeasure,
                    (measurements) => TextNote.PositionType.OutOfBoundHorizontal
                },
            };
            // Mirrors the vertical map: a ByElement side matching the first vertical total point
            // means Bottom, and any other point means Top.
            _horizontalMesurementToSimplifiedPositionProvider = new Dictionary<VerticalDirection, Func<Measurement, TextNote.PositionType>>
            {
                {
                    VerticalDirection.Bottom,
                    (measurement) => TextNote.PositionType.Bottom
                },
                {
                    VerticalDirection.Top,
                    (measurement) => TextNote.PositionType.Top
                },
                {
                    VerticalDirection.ByElement,
                    (measurement) => _horizontalMeasurementSideProviders[VerticalDirection.ByElement].Invoke().Provide(measurement).IsAlmostEqualTo(_verticalTotalMeasurements.FirstMeasure) ? TextNote.PositionType.Bottom : TextNote.PositionType.Top
                },
                {
                    VerticalDirection.ByMeasure,
                    (measurements) => TextNote.PositionType.OutOfBoundVertical
                },
                {
                    VerticalDirection.BottomByMeasure,
                    (measurements) => TextNote.PositionType.OutOfBoundVertical
                },
                {
                    VerticalDirection.TopByMeasure,
                    (measurements) => TextNote.PositionType.OutOfBoundVertical
                },
            };
        }

        /// <summary>
        /// Without horizontal totals there is no left or right frame. Only measurements that have a
        /// Gabarit and whose config's VerticalDirection is IsToSideByMeasure go on, and the method
        /// returns if none remain.
        /// </summary>
        private void MoveVerticals(IEnumerable<Measurement> measurements, DimensionType dimensionType, HorizontalDirection horizontalSide)
        {
            if (_horizontalTotalMeasurements.Count == 0)
            {
                measurements = measurements.Where(x => x.Gabarit == null ? false : x.MeasurementSettingsFromDimensionConfig?.VerticalDirection.IsToSideByMeasure() == true);
                if (!measurements.Any())
                {
                    return;
                }
            }

            // Both stay null when there are no horizontal totals or when computing them throws.
            XYZ horizontalCenter = null;
            Plane sidePlane = null;
            if (_horizontalTotalMeasurements.Count != 0)
            {
                try
                {
                    horizontalCenter = SideNotFartherThanCropProvider.RecalculateCenterIfCropBoxActive(_horizontalTotalMeasurements.Center, _cropBounds, false);
                    // A plane normal to the vertical direction through the center. Projecting a
                    // side point onto it drops the point's vertical position, so only its left or
                    // right offset from the center counts.
                    sidePlane = PlaneUtils.NewPlane(_verticalDirection, horizontalCenter);
                }
                catch
                {
                }
            }

            // The provider is built here, at move time, so it reads the current totals. The sorter
            // stacks the measurements using the dimension type's snap distance.
            _verticalMeasurementSorter.MoveToSide(
                    measurements,
                    dimensionType.GetSnapDistance(),
                    _verticalMeasurementSideProviders[horizontalSide].Invoke(),
                    (side, m) => CreateVerticalOffset(side, horizontalCenter, horizontalSide, sidePlane));

            // This runs after the move, so ByElement reports the side each measurement now sits
            // on. The lazy filter is enumerated again here.
            measurements.ForEachExt(measurement =>
            {
                measurement.SimplifiedDimensionPositionOnSide = _verticalMesurementToSimplifiedPositionProvider[horizontalSide].Invoke(measurement);
            });
        }

        /// <summary>
        /// Mirror of MoveVerticals with the axes swapped. The vertical totals give the center, the
        /// flag passed for the center is true, and the plane normal is the horizontal direction.
        /// </summary>
        private void MoveHorizontals(IEnumerable<Measurement> measurements, DimensionType dimensionType, VerticalDirection verticalSide)
        {
            if (_verticalTotalMeasurements.Count == 0)
            {
                measurements = measurements.Where(x => x.Gabarit == null ? false : x.MeasurementSettingsFromDimensionConfig?.HorizontalDirection.IsToSideByMeasure() == true);
                if (!measurements.Any())
                {
                    return;
                }
            }

            XYZ verticalCenter = null;
            Plane sidePlane = null;
            if (_verticalTotalMeasurements.Count != 0)
            {
                try
                {
                    verticalCenter = SideNotFartherThanCropProvider.RecalculateCenterIfCropBoxActive(_verticalTotalMeasurements.Center, _cropBounds, true);
                    sidePlane = PlaneUtils.NewPlane(_horizontalDirection, verticalCenter);
                }
                catch
                {
                }
            }

            _horizontalMeasurementSorter.MoveToSide(
                measurements,
                dimensionType?.GetSnapDistance() ?? 0,
                _horizontalMeasurementSideProviders[verticalSide].Invoke(),
                (side, m) => CreateHorizontalOffset(side, verticalCenter, verticalSide, sidePlane));

            measurements.ForEachExt(measurement =>
            {
                measurement.SimplifiedDimensionPositionOnSide = _horizontalMesurementToSimplifiedPositionProvider[verticalSide].Invoke(measurement);
            });
        }

        /// <summary>
        /// Gives the same position that MoveVerticals would record, without moving anything.
        /// </summary>
        public TextNote.PositionType GetVerticalDimensionSide(HorizontalDirection horizontalSide, Measurement measurement)
        {
            return _verticalMesurementToSimplifiedPositionProvider[horizontalSide].Invoke(measurement);
        }

        public TextNote.PositionType GetHorizontalDimensionSide(VerticalDirection verticalSide, Measurement measurement)
        {
            return _horizontalMesurementToSimplifiedPositionProvider[verticalSide].Invoke(measurement);
        }

        /// <summary>
        /// Yields horizontals, then verticals, then diagonals. Because it is an iterator, nothing
        /// is read until it is enumerated.
        /// </summary>
        private IEnumerable<Measurement> GetAllMeasurements()
        {
            foreach (Measurement horizontal in HorizontalMeasurements)
            {
                yield return horizontal;
            }
            foreach (Measurement vertical in VerticalMeasurements)
            {
                yield return vertical;
            }
            foreach (Measurement diagonal in DiagonalMeasurements)
            {
                yield return diagonal;
            }
        }

        /// <summary>
        /// For example, a measurement with points A and B in FirstAndLast mode becomes first, A, B,
        /// last in terms of its points, with each total point carrying its reference. First and
        /// Last add one end each, while None and Unspecified add nothing.
        /// </summary>
        private void AddSegemntToMeasurements(IEnumerable<Measurement> measurements, XYZ firstTotalMeasurementPoint, Reference firstTotalMeasurementReference, XYZ lastTotalMeasurementPoint, Reference lastTotalMeasurementReference)
        {
            foreach (Measurement measurement in measurements)
            {
                switch (measurement.AddTotalMeasurementsMode)
                {
                    case AddTotalMeasurementMode.FirstAndLast:
                        measurement.Add(firstTotalMeasurementPoint, firstTotalMeasurementReference);
                        measurement.Add(lastTotalMeasurementPoint, lastTotalMeasurementReference);
                        break;
                    case AddTotalMeasurementMode.First:
                        measurement.Add(firstTotalMeasurementPoint, firstTotalMeasurementReference);
                        break;
                    case AddTotalMeasurementMode.Last:
                        measurement.Add(lastTotalMeasurementPoint, lastTotalMeasurementReference);
                        break;
                    case AddTotalMeasurementMode.None:
                        break;
                    case AddTotalMeasurementMode.Unspecified:
                        break;
                }
            }
        }

        /// <summary>
        /// Any exception while reading the settings, such as null settings, yields false.
        /// </summary>
        private bool IsJoinMeasures(Measurement measurement)
        {
            try
            {
                return measurement.MeasurementSettingsFromDimensionConfig.JoinMeasures;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// A diagonal measurement, or settings that throw when read, yields false.
        /// </summary>
        private bool IsMeasurementByElement(Measurement measurement)
        {
            try
            {
                if (IsVertical(measurement))
                {
                    return measurement.MeasurementSettingsFromDimensionConfig.HorizontalDirection == HorizontalDirection.ByElement;
                }
                else if (IsHorizontal(measurement))
                {
                    return measurement.MeasurementSettingsFromDimensionConfig.VerticalDirection == VerticalDirection.ByElement;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Classification rests only on OrderDirection being parallel to the given axis.
        /// </summary>
        private bool IsVertical(Measurement measurement)
        {
            return measurement.OrderDirection.IsParallel(_verticalDirection);
        }

        private bool IsHorizontal(Measurement measurement)
        {
            return measurement.OrderDirection.IsParallel(_horizontalDirection);
        }

        /// <summary>
        /// Unit vector from the center to its foot on the measure line.
        /// </summary>
        private XYZ GetOffsetDirectionFromCenter(Measurement measurment, XYZ center)
        {
            return (measurment.MeasureLine.GetPointProjected(center) - center).Normalize();
        }

        /// <summary>
        /// The center is first flattened onto the plane through the measurement's center with the
        /// up normal, so any difference along the view depth does not tilt the direction. The
        /// Offset flag is true only for measurements tagged "DiagonalTotalInTab".
        /// </summary>
        private Offset GetOffsetDirectionFromCenter(XYZ side, Measurement measurement, XYZ center)
        {
            XYZ centerProjection = PlaneUtils.NewPlane(_upDirection, measurement.Center).Project(center);
            Offset offset = new Offset((measurement.MeasureLine.GetPointProjected(centerProjection) - centerProjection).Normalize(), measurement.Tag == "DiagonalTotalInTab");
            return offset;
        }

        /// <summary>
        /// By-measure sides use a fixed axis: LeftByMeasure gives the negative horizontal
        /// direction, while ByMeasure and RightByMeasure give the positive one. Other sides point
        /// from the center toward the side. For example, with horizontal (1,0,0) and center
        /// (5,0,0), a left side point (0,3,0) flattens to (0,0,0) and gives the direction (-1,0,0).
        /// </summary>
        private Offset CreateVerticalOffset(XYZ side, XYZ horizontalCenter, HorizontalDirection horizontalSide, Plane sidePlane)
        {
            var sideProjection = sidePlane?.Project(side) ?? side;

            Plane toMeasureCenterPlane = PlaneUtils.NewPlane(_upDirection, sideProjection);

            XYZ direction;
            // The same flag both selects the fixed-axis branch and becomes the Offset's second
            // argument.
            var isMeasurement = horizontalSide.IsByMeasure();
            if (isMeasurement)
            {
                if (horizontalSide == HorizontalDirection.LeftByMeasure)
                {
                    direction = _horizontalDirection.Negate();
                }
                else
                {
                    direction = _horizontalDirection;
                }
            }
            else
            {
                direction = (sideProjection - toMeasureCenterPlane.Project(horizontalCenter)).Normalize();
            }

            return new Offset(direction, isMeasurement);
        }

        /// <summary>
        /// Mirror of CreateVerticalOffset. BottomByMeasure gives the negative vertical direction,
        /// ByMeasure and TopByMeasure give the positive one, and other sides point from the
        /// vertical center toward the side.
        /// </summary>
        private Offset CreateHorizontalOffset(XYZ side, XYZ verticalCenter, VerticalDirection verticalSide, Plane sidePlane)
        {
            var sideProjection = sidePlane?.Project(side) ?? side;

            Plane toMeasureCenterPlane = PlaneUtils.NewPlane(_upDirection, sideProjection);

            XYZ direction;
            var isMeasurement = verticalSide.IsByMeasure();
            if (isMeasurement)
            {
                if (verticalSide == VerticalDirection.BottomByMeasure)
                {
                    direction = _verticalDirection.Negate();
                }
                else
                {
                    direction = _verticalDirection;
                }
            }
            else
            {
                direction = (sideProjection - toMeasureCenterPlane.Project(verticalCenter)).Normalize();
            }

            return new Offset(direction, isMeasurement);
        }

        /// <summary>
        /// Builds four planes through the total end points: two normal to the vertical direction at
        /// the last and first vertical totals, then two normal to the horizontal direction at the
        /// first and last horizontal totals. When a crop is active, the planes are passed to the
        /// crop bounds. If building them throws, the method returns null.
        /// </summary>
        public FourBoundingPlanes GetBoundOfMesurement()
        {
            FourBoundingPlanes fourBoundingPlanes = null;
            try
            {
                fourBoundingPlanes = new FourBoundingPlanes(Plane.CreateByNormalAndOrigin(_verticalDirection, _verticalTotalMeasurements.LastMeasure),
                    Plane.CreateByNormalAndOrigin(_verticalDirection, _verticalTotalMeasurements.FirstMeasure),
                    Plane.CreateByNormalAndOrigin(_horizontalDirection, _horizontalTotalMeasurements.FirstMeasure),
                    Plane.CreateByNormalAndOrigin(_horizontalDirection, _horizontalTotalMeasurements.LastMeasure));

                _cropBounds?.Crop(fourBoundingPlanes);
            }
            catch
            {
            }
            return fourBoundingPlanes;
        }
    }
}
