using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>The join of two walls as the framing reads it: the join as a whole and each wall's side of it.</summary>
    public class WallJoinInfoTests
    {
        [Fact]
        public void A_T_join_keeps_its_overall_type_and_the_free_wall_becomes_a_T_butt()
        {
            var info = new WallJoinInfo(null, null, WallConnectionType.TType, WallJoinType.T, WallJoinType.T, WallJoinType.F, 0, 1);

            Assert.Equal(WallJoinType.T, info.WallJoinType);
            Assert.Equal(WallJoinType.T, info.Wall0JoinType);
            Assert.Equal(WallJoinType.FTI, info.Wall1JoinType);
        }
    }
}
