/*
 * Tab whose inner and outer images change while the mouse is over a setting group and return to
 * defaults when it leaves. It builds the image paths from BaseImagePath and BaseImageName,
 * swapping the image root to match the shared host type and steel-tool state. Subclasses set both
 * fields and then call SetDefaultImages.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.Base;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using Ac.Gui;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class MouseMoveChangeImageTabBase : TreeViewTabProviderBase
    {
        /// <summary>
        /// Folder that must end with a separator, because image names are appended to it directly.
        /// </summary>
        public string BaseImagePath = "";
        public string BaseImageName = "";

        /// <summary>
        /// Created lazily by the properties below.
        /// </summary>
        private ICommand _mouseEnterCommand;
        private ICommand _mouseLeaveCommand;

        /// <summary>
        /// Resets both images to the names with no group suffix; also used on mouse leave.
        /// </summary>
        public void SetDefaultImages()
        {
            this.SetSecondaryImage("");
            this.SetPrimaryImage("");
        }

        /// <summary>
        /// Sets the outer image with "_3D", plus "_" and the parameter when the parameter is not
        /// blank.
        /// </summary>
        void SetSecondaryImage(string parameter)
        {
            if (!string.IsNullOrWhiteSpace(parameter))
            {
                TabOutterImage = GetBaseImagePath() + BaseImageName + "_3D_" + parameter + ".png";
            }
            else
            {
                TabOutterImage = GetBaseImagePath() + BaseImageName + "_3D.png";
            }
        }

        /// <summary>
        /// Builds the image folder from the shared host type and steel-tool state, read on every
        /// call, so images follow the current tool. Example: ".../Resources\\Images\\Tabs\\T\\"
        /// with a non-wall host and a steel tool becomes
        /// ".../Resources\\ImagesFloorMetal\\Tabs\\T\\".
        /// </summary>
        private string GetBaseImagePath()
        {
            const string defaultBaseImagePath ="pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images";
            string partsBaseImagePath = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images";
            // Each prefix occurs only in its own kind of path, so this check decides which prefix
            // Replace can match.
            if (this.BaseImagePath.Contains("NonSheathingParts"))
            {
                // Any host type other than Wall uses the floor image roots, metal or wood by tool.
                if (Classes.DataClasses.FrameHostType.WallFrame != GLOBAL_STATE.FRAME_HOST_TYPE)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        return BaseImagePath.Replace(partsBaseImagePath, "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorMetal");
                    }
                    else
                    {
                        return BaseImagePath.Replace(partsBaseImagePath, "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorWood");
                    }
                }
                else
                {
                    // A wall with a non-steel tool has no branch here and falls through to the
                    // unchanged path.
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        return BaseImagePath.Replace(partsBaseImagePath, "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesM");
                    }
                }
            }
            else
            {
                if (Classes.DataClasses.FrameHostType.WallFrame != GLOBAL_STATE.FRAME_HOST_TYPE)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        return BaseImagePath.Replace(defaultBaseImagePath, "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesFloorMetal");
                    }
                    else
                    {
                        return BaseImagePath.Replace(defaultBaseImagePath, "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesFloorWood");
                    }
                }
                else
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        return BaseImagePath.Replace(defaultBaseImagePath, "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesM");
                    }                    
                }
            }
            // Also reached whenever Replace found no prefix, because Replace then returns the
            // string as it was.
            return BaseImagePath;
        }

        /// <summary>
        /// Sets the inner image with "_2D", so for DisplayImage "A" it ends in BaseImageName +
        /// "_2D_A.png".
        /// </summary>
        void SetPrimaryImage(string parameter)
        {
            if (!string.IsNullOrWhiteSpace(parameter))
            {
                TabInnerImage = GetBaseImagePath() + BaseImageName + "_2D_" + parameter + ".png";
            }
            else
            {
                TabInnerImage = GetBaseImagePath() + BaseImageName + "_2D.png";
            }
        }

        /// <summary>
        /// Kept out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public ICommand MouseEnterCommand
        {
            get
            {
                if (_mouseEnterCommand == null)
                {
                    // Created on first read and reused afterwards; the setter can replace it.
                    _mouseEnterCommand = new RelayCommandWithRS((param) => this.MouseEnter(param));
                }
                return _mouseEnterCommand;
            }
            set { _mouseEnterCommand = value; }
        }

        [XmlIgnore]
        public ICommand MouseLeaveCommand
        {
            get
            {
                if (_mouseLeaveCommand == null)
                {
                    _mouseLeaveCommand = new RelayCommandWithRS((param) => this.MouseLeave(param));
                }
                return _mouseLeaveCommand;
            }
            set { _mouseLeaveCommand = value; }
        }


        /// <summary>
        /// Only a UiGroupCaption changes the images, and anything else is ignored. Each image falls
        /// back to its default on its own. For DisplayImage "A" and a blank secondary, the inner
        /// image gets "_2D_A.png" and the outer "_3D.png".
        /// </summary>
        private void MouseEnter(Object param)
        {
            try
            {
                if (param != null)
                {
                    UiGroupCaption uiGroupCaption = param as UiGroupCaption;
                    if (uiGroupCaption != null)
                    {
                        if (!string.IsNullOrWhiteSpace(uiGroupCaption.DisplayImage))
                        {
                            SetPrimaryImage(uiGroupCaption.DisplayImage);
                        }
                        else
                        {
                            SetPrimaryImage("");
                        }
     
                        if (!string.IsNullOrWhiteSpace(uiGroupCaption.DisplayImageSecondary))
                        {
                            SetSecondaryImage(uiGroupCaption.DisplayImageSecondary);
                        }                            
                        else 
                        {
                            SetSecondaryImage("");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void MouseLeave(Object param)
        {
            // Ignores the parameter and restores both default images.
            SetDefaultImages();
        }
    }
}
