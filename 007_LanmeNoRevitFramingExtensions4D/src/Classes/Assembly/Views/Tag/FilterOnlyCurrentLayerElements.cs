/*
 * Decides whether an element belongs to frames on the framing layers that a view shows. Init picks
 * the host type's layers whose framing layer type matches the view's, or all layers when the
 * view's type is Undefined. It keeps the frames lying on those layers, or in reverse mode every
 * frame not on them. The multi-host class wraps one filter per host and accepts an element if any
 * host's filter does.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Tag
{
    public class FilterOnlyCurrentLayerElements
    {
        private readonly WallAndFrames _hostWithFrames;
        /// <summary>
        /// Filled once by Init. For example, with frames on layers L1, L2 and L3 and a view
        /// matching L2, normal mode keeps the L2 frames and reverse mode keeps the L1 and L3
        /// frames.
        /// </summary>
        private readonly List<TotalFrame> _allowedFrames=new List<TotalFrame>();
        private readonly bool _reverse;
        public FilterOnlyCurrentLayerElements(WallAndFrames hostWithFrames,View view,bool reverse=false)
        {
            _hostWithFrames = hostWithFrames;
            _reverse = reverse;
            this.Init(view);
        }

        private void Init(View v)
        {

            FrameLayerType frameLayerType = AssemblyViewConfigItem.GetLayerType(v);

            HostObjAttributes hostObjAttributes = HostObjectUtilities.GetHostObjectType(this._hostWithFrames.FrameHost.ParentHost);
            HostObjectAttrbutesAndLayerInfo hostTypeLayerInfo = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostObjAttributes);
            var layers = hostTypeLayerInfo.LayerInfo.FindAll(x => x.FramingLayerType == frameLayerType);


            if (frameLayerType == FrameLayerType.Undefined)
            {
                layers = hostTypeLayerInfo.LayerInfo;
            }

            if (frameLayerType == FrameLayerType.Undefined)
            {
                layers = hostTypeLayerInfo.LayerInfo;
            }

            // Reverse mode starts from every frame and removes those on each selected layer;
            // normal mode starts empty and adds the matching frames.
            if (_reverse)
            {
                _allowedFrames.AddRange(this._hostWithFrames.Frames);
            }

            // Layer infos are mapped back to the compound structure layers of the host type so
            // that LayerComparer can compare them with each frame's layer.
            foreach (CompoundStructureLayerInfo compoundStructureLayerInfo in layers.Select(x => x.FindInType(hostObjAttributes)).ToList())
            {
                List<TotalFrame> fr; 

                if (_reverse)
                {
                   _allowedFrames.RemoveAll(x => LayerComparer.IsEqual(this._hostWithFrames.FrameHost.Document, x.LayerInfo, compoundStructureLayerInfo));
                   fr = new List<TotalFrame>();
                }
                else
                {
                    fr = this._hostWithFrames.Frames.FindAll(x =>LayerComparer.IsEqual(this._hostWithFrames.FrameHost.Document, x.LayerInfo, compoundStructureLayerInfo));
                }

                _allowedFrames.AddRange(fr);
            }
        }

        /// <summary>
        /// True when any allowed frame contains the element; an exception during the search counts
        /// as passing.
        /// </summary>
        public bool Passes(Element element)
        {
            try
            {
               return this._allowedFrames.Any(x => SearchInFrameUtils.IsFrameContainingElement(x, element));
            }
            catch
            {
            }

            return true;
        }
    }




    public class FilterOnlyCurrentLayerElementsMultiHost
    {
        private readonly List<FilterOnlyCurrentLayerElements> _filters;
        /// <summary>
        /// A null host list creates no filters, and Passes then returns false for every element.
        /// </summary>
        public FilterOnlyCurrentLayerElementsMultiHost(List<WallAndFrames> hostsAndFrames, View view, bool reverse = false)
        {
            _filters = new List<FilterOnlyCurrentLayerElements>();
            if (hostsAndFrames != null)
            {
                foreach (var hostsAndFrame in hostsAndFrames)
                {
                    _filters.Add(new FilterOnlyCurrentLayerElements(hostsAndFrame, view, reverse));
                }
            }
        }

        /// <summary>
        /// Passes when any host's filter accepts the element; an exception also counts as passing.
        /// </summary>
        public bool Passes(Element element)
        {

            try
            {
                return _filters.Any(x=>x.Passes(element));
            }
            catch
            {
            }

            return true;
        }
    }

}
