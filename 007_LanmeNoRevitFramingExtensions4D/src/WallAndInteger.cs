namespace LanmeNo.Revit.FramingExtensions4D;

using Autodesk.Revit.DB;

using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

using Wall = Autodesk.Revit.DB.Wall;

/// <summary>
///     מבוסס על WallJoinInfo
/// </summary>
public class WallAndInteger : WallJoinInfo
{
    #region Fields

    private bool _isCrossJoin;

    private List<TJoinCrossMember> _crossJoins;
    private Wall _wall;
    private int _wallEnd;

    #endregion

    #region Constructors

    /// <summary>
    ///     אתחול יחידת WallAndInteger
    /// </summary>
    /// <param name="wall"></param>
    /// <param name="end"></param>
    public WallAndInteger(Wall wall, int end)
    {
        Wall = wall;
        WallEnd = end;
    }

    /// <summary>
    ///     WALL's Auto Join,
    /// </summary>
    /// <param name="wall0"></param>
    /// <param name="wall1"></param>
    /// <param name="wct"></param>
    /// <param name="wallJoinType"></param>
    /// <param name="wall0jt"></param>
    /// <param name="wall1jt"></param>
    /// <param name="wall0End"></param>
    /// <param name="wall1End"></param>
    public WallAndInteger(Wall wall0, Wall wall1, LanmeNo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType wct, WallJoinType wallJoinType,
                          WallJoinType wall0jt, WallJoinType wall1jt, int wall0End, int wall1End) :
        base(wall0, wall1, wct, wallJoinType, wall0jt, wall1jt, wall0End, wall1End)
    {
        Wall = wall0;
        WallEnd = wall0End;
    }

    #endregion

    #region Properties

    /// <summary>
    ///     Wall
    /// </summary>
    public Wall Wall
    {
        get => _wall;
        set => _wall = value;
    }

    /// <summary>
    ///     Start , End
    /// </summary>
    public int WallEnd
    {
        get => _wallEnd;
        set => _wallEnd = value;
    }

    /// <summary>
    ///     Is Cross Join
    /// </summary>
    public bool IsCrossJoin
    {
        get => _isCrossJoin;
        set => _isCrossJoin = value;
    }

    /// <summary>
    ///     Cross Join List
    /// </summary>
    public List<TJoinCrossMember> CrossJoins
    {
        get => _crossJoins;
        set => _crossJoins = value;
    }

    /// <summary>
    ///     Core line of the widest cross join member
    /// </summary>
    /// <returns></returns>
    public Curve GetCrossJoinMainCoreLine(out Wall wall)
    {
        wall = null;
        Curve result = null;
        try
        {
            if (IsCrossJoin)
            {
                var minWidth = double.MinValue;

                foreach (var item in CrossJoins)
                {
                    if (item != null)
                    {
                        var width = item.CoreWidth;
                        if (width > minWidth)
                        {
                            try
                            {
                                minWidth = width;
                                result = item.CoreCurve;
                                wall = item.Info.Wall0;
                            }
                            catch
                            {
                                //ignored
                            }
                        }
                    }
                }
            }
        }
        catch
        {
            //ignored
        }

        return result;
    }

    #endregion
}
