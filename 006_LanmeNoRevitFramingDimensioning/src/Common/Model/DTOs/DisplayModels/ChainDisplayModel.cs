/*
 * Chain element used for display, linking to the next display model in the chain through the base
 * constructor.
 */
using LanmeNo.Revit.FramingDimensioning.Common.Structures;

namespace LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels
{
    public class ChainDisplayModel : ChainElement
    {
        public ChainDisplayModel(ChainDisplayModel next) : base(next)
        {

        }
    }
}
