/*
 * The split and shorten rows of one kind of plate (top plate, bottom plate, top cover or bottom pad) in a
 * join's plate split settings: one row for each item of the plate block, each editing that item's
 * FrameJoinSplitData. Written from its caller, TopAndBottomPlateSplitShortenVm.
 */
using System.Collections.ObjectModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    public class PlateBlockSplitShortenVm : BindableBase
    {
        private readonly PlateSplitShortenSettings _splitSettings;
        private readonly PlateSettings _plateSettings;
        private bool _splitLengthenColumnIsEnabled = true;

        public PlateBlockSplitShortenVm(PlateSplitShortenSettings splitSettings, PlateSettings plateSettings, string name)
        {
            _splitSettings = splitSettings;
            _plateSettings = plateSettings;
            Name = name;
        }

        public string Name { get; }

        public ObservableCollection<FrameJoinSplitData> Items { get; } = new ObservableCollection<FrameJoinSplitData>();

        /// <summary>Whether the lengthen/shorten column is shown editable (top covers and bottom pads have none).</summary>
        public bool SplitLengthenColumnIsEnabled
        {
            get => _splitLengthenColumnIsEnabled;
            set => SetProperty(ref _splitLengthenColumnIsEnabled, value);
        }

        /// <summary>
        /// Brings the stored rows in step with the plate block and shows them.
        /// </summary>
        public void CreateSplitParameters(bool isVJoin, bool isTJoin, CustomConnectionBaseUiData uiData, WallJoinType connectionType)
        {
            _splitSettings.Synch(_plateSettings.Block);
            RefreshItems(isTJoin);
        }

        /// <summary>
        /// Shows the stored rows again, after the plate block's items were added or removed.
        /// </summary>
        public void RefreshItems(bool isTJoin)
        {
            Items.Clear();
            foreach (var splitData in _splitSettings.PlateSplitData)
            {
                Items.Add(splitData);
            }
        }
    }
}
