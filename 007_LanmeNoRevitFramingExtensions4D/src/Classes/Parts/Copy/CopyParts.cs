using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Copy
{
    /// <summary>
    ///     Copies the sheathing/paneling split of a host to an identical host: each layer of the source whose part was
    ///     split (it holds the split's configuration and opening settings) hands that split info to the same layer's part
    ///     of the target, and the target part is reset and split again.
    /// </summary>
    public class CopyParts
    {
        private readonly FramingHost _source;
        private readonly FramingHost _target;

        public CopyParts(FramingHost source, FramingHost target)
        {
            _source = source;
            _target = target;
        }

        public void Copy()
        {
            var provider = new PartSplitInfoProvider();
            var targetLayers = AssemblyPartsByConfigUtilities.GetLayersWithPartsBinding(_target);

            foreach (var sourceLayer in AssemblyPartsByConfigUtilities.GetLayersWithPartsBinding(_source))
            {
                try
                {
                    var sourcePart = sourceLayer.Item2.FirstOrDefault()?.GetPartsMostParentPart();
                    var splitInfo = sourcePart != null ? provider.Provide(sourcePart) : null;
                    if (splitInfo == null)
                    {
                        continue;
                    }

                    var targetLayer = targetLayers.FirstOrDefault(x => x.Item1.EqualsTo(sourceLayer.Item1));
                    var targetPart = targetLayer?.Item2.FirstOrDefault()?.GetPartsMostParentPart();
                    if (targetPart == null)
                    {
                        continue;
                    }

                    provider.SetValue(targetPart, splitInfo);
                    new PartSplitter(_target.Document).ResetAndSplitSelectedPart(targetPart, _target.Document);
                }
                catch
                {
                    // ignored: the layer is left as it was
                }
            }
        }
    }
}
