/*
 * Adjusts the first and last stud spacing of a frame whose wall ends have an L or FLE join, so the
 * studs follow the sheathing that extends past the outer corner.
 * RecalculateLExternalJoinFreeSpacing walks the host's layers outward from the frame's layer to
 * the first sheathing layer. It reads that layer's corner extension and builds a
 * FrameEndPreviousSheathingState for each joined end. It then shifts the spacing values on
 * CommonWallFrameInfo by the stored state minus the new one and saves the new state on the end
 * segments. IsRecalculateLCornersEnabled is a separate static check of whether a frame qualifies.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using static LanmeNo.Geometry.CurveUtils;
using static LanmeNo.Geometry.LocationUtils;
using static LanmeNo.Geometry.PointUtils;
using DefaultConfig = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;

/// <summary>
/// Рекалькуляция фрейма в зависимости от типа соединения угловых элементов(L).
/// </summary>
public class RecalculateLCorners
{
    /// <summary>
    /// Supplies the wall connection info, host, profile and document used throughout; with a null
    /// manager the recalculation throws inside its catch and returns false.
    /// </summary>
    private readonly WallFramingManager _framingManager;
    /// <summary>
    /// Holds the manager's frame as it was at construction; if the manager's Frame is later
    /// replaced by another object, this field keeps the old reference.
    /// </summary>
    private readonly TotalFrame _frame;

    /// <summary>
    /// Initializes a new instance of the <see cref="RecalculateLCorners"/> class.
    /// </summary>
    /// <param name="framingManager">Менеджер фрейма.</param>
    public RecalculateLCorners(WallFramingManager framingManager)
    {
        _framingManager = framingManager;
        _frame = _framingManager?.Frame;
    }

    /// <summary>
    /// Пересчитывает размеры последних стоек во фрейме для L угла, при необходимости. Возвращяет, нужно
    /// ли надпись перенести на угол.
    /// </summary>
    /// <returns>Нужно ли перенести надпись на угол.</returns>
    public bool RecalculateLExternalJoinFreeSpacing()
    {
        // Becomes true only when an end (not a start) picks up a sheathing extension, and is what
        // the method returns.
        bool extendAnnotation = false;
        // Any exception ends in the outer catch, and the method returns whatever extendAnnotation
        // holds by then; spacing changes made before the failure stay in place.
        try
        {

            if (_framingManager.WallConnectionInfo != null)
            {
                // Used as the corner thickness instead of the adjoining wall's core width when the
                // configuration is not Wood.
                var fHostCurrentLayerWidth = _framingManager.FrameHostProfile.GetCurrentLayerWidth();

                bool isConfigWood = _frame.GetConfigurationType() == DefaultConfig.Config.ConfigurationType.Wood;

                // The Wall1 flags mark an FLE join and the Wall2 flags an L join; both pairs read
                // the same Wall0JoinType, so at most one start flag and one end flag can be true.
                var isWall1Start = _framingManager.WallConnectionInfo.CoreStartInfo.Wall0JoinType == WallJoinType.FLE;
                var isWall1End = _framingManager.WallConnectionInfo.CoreEndInfo.Wall0JoinType == WallJoinType.FLE;
                var isWall2Start = _framingManager.WallConnectionInfo.CoreStartInfo.Wall0JoinType == WallJoinType.L;
                var isWall2End = _framingManager.WallConnectionInfo.CoreEndInfo.Wall0JoinType == WallJoinType.L;

                // These mean the start, respectively the end, has either kind of join, and they
                // select which side's spacing is changed below.
                var isOnlyOneWall1 = isWall1Start | isWall2Start;
                var isOnlyOneWall2 = isWall1End | isWall2End;

                var isWallStartOrEnd = isWall1Start | isWall2End | isWall2Start | isWall1End;
                var isWall1StartAndEnd = isOnlyOneWall1 & isOnlyOneWall2;

                // && binds tighter than ||, so this is true for Both spacing with at least one
                // joined end, for two joined ends with any spacing type, or for FreeBoth. When it
                // is false and a sheathing is found, exactly one end is joined, and the single-end
                // branch below handles it.
                var isRecalculateLEnabled = isWallStartOrEnd && _frame.CommonWallFrameInfo.StudSpacingType == DefaultConfig.Config.SpacingType.Both ||
                                             isWall1StartAndEnd ||
                                             _frame.CommonWallFrameInfo.StudSpacingType == DefaultConfig.Config.SpacingType.FreeBoth;


                double wall1StartSheatingWidth = 0;
                double wall1EndSheatingWidth = 0;
                double totalSheetsThickness = 0;


                // Ends without an L or FLE join drop their stored state, so a join removed since
                // the last run leaves no old offset to add back later.
                if (!isOnlyOneWall1)
                {
                    _frame.GetLeftEndFrameSegment().PreviousSheathingState = null;
                }

                if (!isOnlyOneWall2)
                {
                    _frame.GetRightEndFrameSegment().PreviousSheathingState = null;
                }


                // Becomes true once a sheathing layer with a configuration is found outside the
                // frame; every spacing change below depends on it.
                bool cornerPutOnOne = false;
                double totalSheetsArea = 0;
                if (isWallStartOrEnd)
                {
                    bool whileCondition = true;
                    try
                    {
                        // Host-type layer configurations and the full layer list are matched with
                        // LayerComparer, and mainLayerIndex is the position of the frame's own
                        // layer.
                        var listOfExtentions1 = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(_framingManager.FrameHost.ParentHost.GetHostObjectType(), null);
                        var frameHostAllLayers = _framingManager.FrameHost.ParentHost.GetAllLayers();
                        int mainLayerIndex = frameHostAllLayers.FindIndex(x => LayerComparer.IsEqual(_framingManager.FrameHost.Document, _frame.LayerInfo, x));
                        int counter = 1;
                        HostObjectLayerConfigVM currentLayerConfigVm;

                        // The walk moves to lower indexes, one layer per pass, and stops after the
                        // first sheathing layer or after index 0. Example: layers [sheathing 12,
                        // membrane 2, frame 145] with the frame at index 2 give
                        // totalSheetsThickness 2 and totalSheetsArea 14.
                        do
                        {
                            currentLayerConfigVm = listOfExtentions1.LayerInfo.Find(layer =>
                                    LayerComparer.IsEqual(_framingManager.FrameHost.Document, layer, frameHostAllLayers[mainLayerIndex - counter]));

                            // A sheathing layer with no configuration in the repository still ends
                            // the walk but leaves cornerPutOnOne false.
                            if (currentLayerConfigVm != null && FrameLayerTypeUtils.IsSheathing(currentLayerConfigVm.FramingLayerType))
                            {
                                var globalSheathingConfData1 = Forms.PartConfiguration.VM.PartConfiguration.PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository().GetConfiguration(currentLayerConfigVm);
                                if (globalSheathingConfData1 != null)
                                {
                                    cornerPutOnOne = true;
                                    // FLE ends take the butt connection extension and L ends the L
                                    // connection extension. Start values go to
                                    // wall1StartSheatingWidth and end values go to
                                    // wall1EndSheatingWidth, whichever join it is.
                                    if (isWall1Start)
                                    {
                                        wall1StartSheatingWidth = globalSheathingConfData1.LConnectionSettings.OuterCornerOuterSheatingSettings.ButtConnectionFirstLayerSettings.PartExtension;
                                    }

                                    if (isWall1End)
                                    {
                                        wall1EndSheatingWidth = globalSheathingConfData1.LConnectionSettings.OuterCornerOuterSheatingSettings.ButtConnectionFirstLayerSettings.PartExtension;
                                        extendAnnotation = true;
                                    }

                                    if (isWall2Start)
                                    {
                                        wall1StartSheatingWidth = globalSheathingConfData1.LConnectionSettings.OuterCornerOuterSheatingSettings.LConnectionFirstLayerSettings.PartExtension;
                                    }

                                    if (isWall2End)
                                    {
                                        wall1EndSheatingWidth = globalSheathingConfData1.LConnectionSettings.OuterCornerOuterSheatingSettings.LConnectionFirstLayerSettings.PartExtension;
                                        extendAnnotation = true;
                                    }
                                }
                            }
                            else
                            {
                                // Layers between the frame and the sheathing that are not
                                // sheathing form the thickness added to the corner width for FLE
                                // joins.
                                totalSheetsThickness += frameHostAllLayers[mainLayerIndex - counter].Layer.Width;
                            }

                            // This sum counts every visited layer, the sheathing too, and is the
                            // corner width used for L joins.
                            totalSheetsArea += frameHostAllLayers[mainLayerIndex - counter].Layer.Width;
                            counter++;
                        }
                        while ((currentLayerConfigVm == null || !FrameLayerTypeUtils.IsSheathing(currentLayerConfigVm.FramingLayerType)) && whileCondition && (mainLayerIndex - counter) >= 0);

                        // Without a configured sheathing layer the sums are cleared, and nothing
                        // below changes the frame.
                        if (!cornerPutOnOne)
                        {
                            totalSheetsArea = 0;
                            totalSheetsThickness = 0;
                        }
                    }
                    catch
                    {
                    }
                }

                if (cornerPutOnOne)
                {
                    double distanceToOutercorner1Start = 0;
                    double distanceToOutercorner1End = 0;
                    FrameEndPreviousSheathingState previousSheatinStart = null;
                    FrameEndPreviousSheathingState previousSheatinEnd = null;
                    FrameEndPreviousSheathingState currentSheatinStart = null;
                    FrameEndPreviousSheathingState currentSheatinEnd = null;

                    if (isOnlyOneWall1)
                    {
                        bool shiftStudSpacing = true;
                        double totalSheetsAreaForCorner;

                        //  Узнаем толщину угла стены и расстояния до внешней части угловой стойки.
                        if (isWall1Start)
                        {
                            // For an FLE start, the corner width starts from the adjoining wall's
                            // core layer width, which comes back through the out parameter; the
                            // returned curve is not used.
                            _framingManager.WallConnectionInfo.CoreStartInfo.Wall1.GetCoreLayerCurve(out totalSheetsAreaForCorner);

                            // Non-wood configurations replace that width with the current layer
                            // width of this frame's host profile before the intermediate layers
                            // are added.
                            if (!isConfigWood)
                            {
                                totalSheetsAreaForCorner = fHostCurrentLayerWidth;
                            }

                            totalSheetsAreaForCorner += totalSheetsThickness;

                            // A V connection stores the distance from Wall0's curve end at the
                            // joint to the real core start, less half the corner width, and turns
                            // shifting off. Example: 300 with a width of 160 gives 220; other FLE
                            // connections keep 0.
                            if (_framingManager.WallConnectionInfo.CoreStartInfo.ConnectionType == WallConnectionType.VConnection)
                            {
                                distanceToOutercorner1Start = PointUtils.Get2DDistance(_framingManager.WallConnectionInfo.CoreStartInfo.Wall0.GetLocationCurveCurve().GetEndPoint(_framingManager.WallConnectionInfo.CoreStartInfo.Wall0End),
                                    _framingManager.WallConnectionInfo.RealCoreStart) - totalSheetsAreaForCorner / 2;

                                shiftStudSpacing = false;
                            }
                        }
                        else
                        {
                            // L starts use the whole stack up to and including the sheathing as
                            // the corner width.
                            totalSheetsAreaForCorner = totalSheetsArea;
                        }

                        //  Создаем информацию предыдущего состояния
                        try
                        {
                            // The state saved by the last run is read before it is replaced, so
                            // its offset can be undone below; if the segment cannot be read, it
                            // stays null and nothing is added back.
                            previousSheatinStart = _frame.GetLeftEndFrameSegment().PreviousSheathingState;
                        }
                        catch
                        {
                        }

                        // The combination of extension, corner width, left side offset, V distance
                        // and shift flag into one end-to-sheet distance is left to
                        // GetDistanceFromWallEndToSheetEnd.
                        currentSheatinStart = new FrameEndPreviousSheathingState(wall1StartSheatingWidth, totalSheetsAreaForCorner, _frame.GetSideOffset(FrameSide.Left), distanceToOutercorner1Start, shiftStudSpacing);
                    }
                    
                    // Mirrors the start branch for the end, using CoreEndInfo, RealCoreEnd and the
                    // right side offset.
                    if (isOnlyOneWall2)
                    {
                        bool shiftStudSpacing = true;
                        double totalSheetsAreaForCorner;

                        if (isWall1End)
                        {
                            _framingManager.WallConnectionInfo.CoreEndInfo.Wall1.GetCoreLayerCurve(out totalSheetsAreaForCorner);

                            if (!isConfigWood)
                            {
                                totalSheetsAreaForCorner = fHostCurrentLayerWidth;
                            }

                            totalSheetsAreaForCorner += totalSheetsThickness;

                            if (_framingManager.WallConnectionInfo.CoreEndInfo.ConnectionType == WallConnectionType.VConnection)
                            {
                                distanceToOutercorner1End = PointUtils.Get2DDistance(_framingManager.WallConnectionInfo.CoreEndInfo.Wall0.GetLocationCurveCurve().GetEndPoint(_framingManager.WallConnectionInfo.CoreEndInfo.Wall0End),
                                    _framingManager.WallConnectionInfo.RealCoreEnd) - totalSheetsAreaForCorner / 2;

                                shiftStudSpacing = false;
                            }
                        }
                        else
                        {
                            totalSheetsAreaForCorner = totalSheetsArea;
                        }

                        try
                        {
                            previousSheatinEnd = _frame.GetRightEndFrameSegment().PreviousSheathingState;
                        }
                        catch
                        {
                        }

                        currentSheatinEnd = new FrameEndPreviousSheathingState(wall1EndSheatingWidth, totalSheetsAreaForCorner, _frame.GetSideOffset(FrameSide.Right), distanceToOutercorner1End, shiftStudSpacing);
                    }

                    if (isRecalculateLEnabled)
                    {
                        // Forces FreeBoth; the flag is true when the type was different before,
                        // and then the general Spacing, not the stored end value, is the base to
                        // shift from.
                        var isRadialSpacing = AssignStudSpacingType(_frame, DefaultConfig.Config.SpacingType.FreeBoth);
                        if (isOnlyOneWall1)
                        {
                            double dstudSpacing = _frame.CommonWallFrameInfo.DGL1;
                            if (isRadialSpacing)
                            {
                                dstudSpacing = _frame.CommonWallFrameInfo.Spacing;
                            }

                            // Adding back the previous distance before subtracting the current one
                            // makes the result independent of earlier runs. Example: Spacing 600,
                            // no previous state and distance 20 give DGL1 580; a rerun gives 580 +
                            // 20 - 20 = 580.
                            if (previousSheatinStart != null)
                            {
                                dstudSpacing += previousSheatinStart.GetDistanceFromWallEndToSheetEnd();
                            }

                            _frame.CommonWallFrameInfo.DGL1 = dstudSpacing - currentSheatinStart.GetDistanceFromWallEndToSheetEnd();
                        }

                        if (isOnlyOneWall2)
                        {
                            // Same computation for the right end, written to DGR1.
                            double dstudSpacing = _frame.CommonWallFrameInfo.DGR1;
                            if (isRadialSpacing)
                            {
                                dstudSpacing = _frame.CommonWallFrameInfo.Spacing;
                            }

                            if (previousSheatinEnd != null)
                            {
                                dstudSpacing += previousSheatinEnd.GetDistanceFromWallEndToSheetEnd();
                            }

                            _frame.CommonWallFrameInfo.DGR1 = dstudSpacing - currentSheatinEnd.GetDistanceFromWallEndToSheetEnd();
                        }

                        // Runs once, after both ends have been set, with the side segments and the
                        // document's first stud data.
                        _frame.RecalculateDGR1(_framingManager.FrameHost.Document, _frame.SideSegments, _framingManager.FrameHostProfile, _frame,
                            _framingManager.GetFirstStudData(_framingManager.FrameHost.Document));
                    }
                    else
                    {
                        // Exactly one end is joined here, and the start is checked first. The type
                        // becomes Start and the general Spacing itself is shifted by the previous
                        // distance minus the current one.
                        if (isOnlyOneWall1)
                        {
                            double dstudSpacing = _frame.CommonWallFrameInfo.Spacing;
                            if (previousSheatinStart != null)
                            {
                                dstudSpacing += previousSheatinStart.GetDistanceFromWallEndToSheetEnd();
                            }

                            AssignStudSpacingType(_frame, DefaultConfig.Config.SpacingType.Start);
                            _frame.CommonWallFrameInfo.Spacing = dstudSpacing - currentSheatinStart.GetDistanceFromWallEndToSheetEnd();

                            _frame.RecalculateDGR1(_framingManager.FrameHost.Document, _frame.SideSegments, _framingManager.FrameHostProfile, _frame,
                                _framingManager.GetFirstStudData(_framingManager.FrameHost.Document));
                        }
                        else if (isOnlyOneWall2)
                        {
                            // An end-only join sets the type to End and shifts Spacing the same
                            // way.
                            double dstudSpacing = _frame.CommonWallFrameInfo.Spacing;
                            if (previousSheatinEnd != null)
                            {
                                dstudSpacing += previousSheatinEnd.GetDistanceFromWallEndToSheetEnd();
                            }

                            AssignStudSpacingType(_frame, DefaultConfig.Config.SpacingType.End);
                            _frame.CommonWallFrameInfo.Spacing = dstudSpacing - currentSheatinEnd.GetDistanceFromWallEndToSheetEnd();

                            _frame.RecalculateDGR1(_framingManager.FrameHost.Document, _frame.SideSegments, _framingManager.FrameHostProfile, _frame,
                                _framingManager.GetFirstStudData(_framingManager.FrameHost.Document));
                        }
                    }

                    // The new states are saved only after the spacing change, because the next run
                    // reads them as the previous state to undo this run's offset.
                    if (isOnlyOneWall1)
                    {
                        //  Записываем информацию в предыдущее состояние.
                        try
                        {
                            _frame.GetLeftEndFrameSegment().PreviousSheathingState = currentSheatinStart;
                        }
                        catch
                        {
                        }
                    }

                    if (isOnlyOneWall2)
                    {
                        try
                        {
                            _frame.GetRightEndFrameSegment().PreviousSheathingState = currentSheatinEnd;
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        catch
        {
        }

        return extendAnnotation;
    }

    /// <summary>
    /// Compares before setting, so the result tells whether the stud spacing type differed from
    /// spacingType prior to this call.
    /// </summary>
    private bool AssignStudSpacingType(TotalFrame frame, DefaultConfig.Config.SpacingType spacingType)
    {
        bool isRadialSpacing = frame.CommonWallFrameInfo.StudSpacingType != spacingType;
        frame.SetStudSpacingTypeFromAlignOperation(spacingType);
        return isRadialSpacing;
    }

    /// <summary>
    /// Cоответствует ли условиям фрейм для выполнения операции пересчета L-соединения угловых стоек.
    /// </summary>
    /// <param name="frame"> Фрейм. </param>
    /// <returns> Соответствует ли. </returns>
    public static bool IsRecalculateLCornersEnabled(TotalFrame frame)
    {
        // True only for a non-null frame that is not aligned with the grid, has
        // RecalculateFirstLastStudSpacing set to true (null counts as off) and has a Timber or
        // SecondaryFrame configuration; any exception yields false.
        try
        {
            if (frame != null &&
                !frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid)
            {
                var framingType = frame.GetConfigurationType();

                return frame.CommonWallFrameInfo.ToolsSettings.RecalculateFirstLastStudSpacing is true &&
                       (framingType == DefaultConfig.Config.ConfigurationType.Wood ||
                        framingType == DefaultConfig.Config.ConfigurationType.SecondaryFrame);
            }
        }
        catch
        {
        }

        return false;
    }
}
