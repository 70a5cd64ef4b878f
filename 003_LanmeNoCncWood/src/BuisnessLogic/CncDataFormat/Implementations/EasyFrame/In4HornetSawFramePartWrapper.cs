/*
 * Pairs a Board with the BeamAsPartProviderArgs it was built from. Both are set once in the
 * constructor and cannot be changed from outside the class.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.iN4HornetSaw.DTO;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrame
{
    public class In4HornetSawFramePartWrapper
    {
        public Board P { get; private set; }
        public BeamAsPartProviderArgs PartParsingArgs { get; private set; }
        public In4HornetSawFramePartWrapper(Board part, BeamAsPartProviderArgs partParsingArgs)
        {
            P = part;
            PartParsingArgs = partParsingArgs;
        }
    }
}
