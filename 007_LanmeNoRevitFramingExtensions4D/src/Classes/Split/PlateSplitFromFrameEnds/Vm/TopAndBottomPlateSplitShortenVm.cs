/*
 * Exposes a connection's plate split and shorten settings for top plate, bottom plate, top cover
 * and bottom pad as a bindable view model. Its two flags read and write the connection's
 * PlatesSplitInfo directly. CreateSplitParameters marks the default top and bottom plate blocks
 * with their stud types, builds one child view model per plate block, and subscribes to events
 * that report plate block items being added or removed. Each handler first syncs the stored split
 * info with the changed block and then refreshes the matching child, so CreateSplitParameters must
 * run before any of those events are handled.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Wpf.Extensions.Base;
using Prism.Events;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds.Vm
{
    public class TopAndBottomPlateSplitShortenVm : BindableBase
    {
        private readonly DefaultFrameInfo _defaultFrameInfo;
        private readonly RotatableConnectionBase _connectionConfig;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Set by CreateSplitParameters and reused by the handlers, which refresh child items after
        /// the block changes.
        /// </summary>
        private bool _isTJoin;
        public PlateBlockSplitShortenVm TopPlate { get; set; }
        public PlateBlockSplitShortenVm BottomPlate { get; set; }
        public PlateBlockSplitShortenVm TopCover { get; set; }
        public PlateBlockSplitShortenVm BottomPad { get; set; }

        /// <summary>
        /// Reads and writes the connection's split info rather than a local field, so the value
        /// stays with the connection and is shared with anything else holding that config.
        /// </summary>
        public bool IsExpanded
        {
            get => _connectionConfig.PlatesSplitInfo.IsExpanded;
            set
            {
                _connectionConfig.PlatesSplitInfo.IsExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        public bool CutEndByConnectionAngle
        {
            get => _connectionConfig.PlatesSplitInfo.CutEndByConnectionAngle;
            set
            {
                _connectionConfig.PlatesSplitInfo.CutEndByConnectionAngle = value;
                OnPropertyChanged("CutEndByConnectionAngle");
            }
        }

        public TopAndBottomPlateSplitShortenVm(RotatableConnectionBase connectionConfig, DefaultFrameInfo defaultFrameInfo, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _connectionConfig = connectionConfig;
            _defaultFrameInfo = defaultFrameInfo;
        }

        /// <summary>
        ///     Called only when added to RP from Joins. where all of the plates and studs are presenetd.
        ///     it makes plate blcok - the parameter.
        /// </summary>
        public RuleParameterExtended CreateSplitParameters(bool isVJoin, bool isTJoin, CustomConnectionBaseUiData uiData, WallJoinType connectionType)
        {
            // Setting the stud types on the default frame info changes that shared object, not a
            // copy held by this view model.
            _isTJoin = isTJoin;
            _defaultFrameInfo.TopPlateSettings.Block.UiData.Identity.StudType = LanmeNo.Revit.FramingExtensions4D.Classes.Mark.StudType.TopStud;
            _defaultFrameInfo.BottomPlateSettings.Block.UiData.Identity.StudType = LanmeNo.Revit.FramingExtensions4D.Classes.Mark.StudType.BottomStud;
            // Each child pairs the connection's split info for one plate block with that block's
            // default settings and a localized caption.
            TopPlate = new PlateBlockSplitShortenVm(_connectionConfig.PlatesSplitInfo.TopPlate, _defaultFrameInfo.TopPlateSettings, FramingLocalizationUtils.GetString("globalCaptionTopPlate", ""));
            BottomPlate = new PlateBlockSplitShortenVm(_connectionConfig.PlatesSplitInfo.BottomPlate, _defaultFrameInfo.BottomPlateSettings, FramingLocalizationUtils.GetString("globalCaptionBottomPlate", ""));
            TopCover = new PlateBlockSplitShortenVm(_connectionConfig.PlatesSplitInfo.TopCover, _defaultFrameInfo.TopCoverSettings, FramingLocalizationUtils.GetString("globalCaptionTopCover", ""));
            BottomPad = new PlateBlockSplitShortenVm(_connectionConfig.PlatesSplitInfo.BottomPad, _defaultFrameInfo.BottomPadSettings, FramingLocalizationUtils.GetString("globalCaptionBottomPad", ""));
            //these are plate block split, but don't need length settings
            TopCover.SplitLengthenColumnIsEnabled = BottomPad.SplitLengthenColumnIsEnabled = false;

            // All four children get the same join flags, UI data and connection type.
            TopPlate.CreateSplitParameters(isVJoin, isTJoin, uiData, connectionType);
            BottomPlate.CreateSplitParameters(isVJoin, isTJoin, uiData, connectionType);
            TopCover.CreateSplitParameters(isVJoin, isTJoin, uiData, connectionType);
            BottomPad.CreateSplitParameters(isVJoin, isTJoin, uiData, connectionType);

            // Subscriptions are made after the children exist because every handler calls
            // RefreshItems on one of them.
            _eventAggregator.GetEvent<TopPlateBlockItemsAddedOrRemovedEvent>().Subscribe(TopPlateBlockChanged);
            _eventAggregator.GetEvent<BottomPlateBlockItemsAddedOrRemovedEvent>().Subscribe(BottomPlateBlockChanged);
            _eventAggregator.GetEvent<TopCoverBlockItemsAddedOrRemovedEvent>().Subscribe(TopCoverBlockChanged);
            _eventAggregator.GetEvent<BottomPadBlockItemsAddedOrRemovedEvent>().Subscribe(BottomPadBlockChanged);

            // The returned parameter carries this view model itself as its value under the fixed
            // name PlateSplitShortenSettings.
            return new RuleParameterExtended
            {
                Name = "PlateSplitShortenSettings",
                ValueObject = this
            };
        }

        /// <summary>
        /// Syncs the connection's top plate split info to the changed block before refreshing the
        /// top plate child, so the refreshed items reflect the new block contents.
        /// </summary>
        public void TopPlateBlockChanged(CustomConnectionBase plateBlock)
        {
            _connectionConfig.PlatesSplitInfo.TopPlate.Synch(plateBlock);
            TopPlate.RefreshItems(_isTJoin);
        }

        public void BottomPlateBlockChanged(CustomConnectionBase plateBlock)
        {
            _connectionConfig.PlatesSplitInfo.BottomPlate.Synch(plateBlock);
            BottomPlate.RefreshItems(_isTJoin);
        }

        public void TopCoverBlockChanged(CustomConnectionBase plateBlock)
        {
            _connectionConfig.PlatesSplitInfo.TopCover.Synch(plateBlock);
            TopCover.RefreshItems(_isTJoin);
        }

        public void BottomPadBlockChanged(CustomConnectionBase plateBlock)
        {
            _connectionConfig.PlatesSplitInfo.BottomPad.Synch(plateBlock);
            BottomPad.RefreshItems(_isTJoin);
        }
    }
}
