/*
 * Asks the user which hip/valley configuration of the repository's frame layer to place with and returns
 * it with the layer's mark configuration; null when the user cancels. The choice is the one
 * HipValleyConfigSelectionProvider offers; the configuration's family types were already looked up in the
 * document when the repository was made (HipValleyConfigRepository.GetRepository), so the document
 * container is not read here. Written from its caller (HipValleyInserterForMultiRoofs).
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection
{
    public class RafterInsertionConfigBySelectionProvider : IProvider<RafterInsertionConfig>
    {
        private readonly HipValleyConfigSelectionProvider _selectionProvider;

        public RafterInsertionConfigBySelectionProvider(DocumentContainer documentContainer, string formCaption,
            HipValleyConfigRepository hipValleyConfigRepository)
        {
            _selectionProvider = new HipValleyConfigSelectionProvider(formCaption, hipValleyConfigRepository);
        }

        public RafterInsertionConfig Provide()
        {
            return _selectionProvider.Provide();
        }
    }
}
