/*
 * Lists the CNC machines and export formats that a framing model can target. Each member takes an
 * implicit integer from its position, so inserting or reordering members changes the numbers of
 * later ones.
 */
namespace LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public enum CncType
    {
        Metroll,
        Howick,
        SimpleLog,
        HowickMetroll,
        HowickMetrollLog,
        /// <summary>
        /// None sits mid-list with value 5, so default(CncType) is Metroll rather than None.
        /// </summary>
        None,
        PinacleX5,
        HundeggerSC1,
        HundeggerBvx21,
        RandekCutSawSPL728,
        BTLX,
        WUP,
        CDT4,
        BTL,
        BtlCltPanels,
        MetCon,
        ScotSim,
        HowickV2,
        RoyalAMS_XL206,
        BvxCltPanels,
        Pinnacle,
        EasyFrameEstiFrame,
        SpidaCncMachine, 
        KnudsonKfsT1420,
        LormeNixEhxIN4HornetSaw,
        Arkitech,
        EasyFrameEzx,
        _6,
        Spida,
        BvxClt,
    }
}
