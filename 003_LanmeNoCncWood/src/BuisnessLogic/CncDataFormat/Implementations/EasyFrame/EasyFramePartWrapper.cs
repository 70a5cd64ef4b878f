/*
 * Pairs an EasyFrame Part with the BeamAsPartProviderArgs used to parse it, so both travel as one
 * object. The constructor stores each as given, and neither can be reassigned from outside the
 * class.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using EasyFrameEzf;
using EasyFrameEzf.EasyFrameEzf;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrame
{
    public class EasyFramePartWrapper
    {
        public Part P {get; private set;}
        public BeamAsPartProviderArgs PartParsingArgs {get; private set;}

        public EasyFramePartWrapper(Part part, BeamAsPartProviderArgs partParsingArgs)
        {
            this.P = part;
            this.PartParsingArgs = partParsingArgs;
        }
    }
}
