/*
 * Describes one runnable command for display: it holds the action with a name, group, tooltip and
 * optional image, and Execute runs the action with the given UIApplication. Every constructor ends
 * in the full one. That constructor shows the image only when both a path and a size are given, so
 * the shorter overloads leave the image collapsed.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using System;
using System.Windows;


namespace LanmeNo.Revit.FramingDimensioning.Common.Executors
{
    public class TaskAction
    {
        Action<UIApplication> _action;
        string _imageSize = "0";

        public TaskAction(Action<UIApplication> action): this(action, String.Empty)
        {

        }

        public TaskAction(Action<UIApplication> action, string name): this(action, name, String.Empty)
        {

        }

        /// <summary>
        /// The chain passes an empty group onward, then this body overwrites Group with the given
        /// value, so the caller's group is the one kept.
        /// </summary>
        public TaskAction(Action<UIApplication> action, string name, string group): this(action, name, String.Empty, null, "" ,"")
        {
            _action = action;
            Name = name;
            Group = group;
        }

        public string ImageSize
        {
            get { return _imageSize; }
            set { _imageSize = value; }
        }

        Visibility _imageVisibility = Visibility.Collapsed;

        public Visibility ImageVisibility
        {
            get { return _imageVisibility; }
            set { _imageVisibility = value; }
        }

        public TaskAction(Action<UIApplication> action, string name, string group, LanmeNo.Wpf.Controls.CustomControls.ToolTips.CustomTooltip customTooltip, string imagePath = "", string imageSize = "")
        {
            _action = action;
            Name = name;
            Group = group;
            CustomTooltip = customTooltip;

            ImagePath = imagePath;
            ImageSize = imageSize;

            // Both strings must be non-empty; for example, a path with no size leaves
            // ImageVisibility at Collapsed.
            if (!string.IsNullOrEmpty(imagePath) && !string.IsNullOrEmpty(imageSize))
            {
                ImageVisibility = Visibility.Visible;
            }
        }

        public string Name { get; set; }
        public string Group { get; set; }

        public LanmeNo.Wpf.Controls.CustomControls.ToolTips.CustomTooltip CustomTooltip { get; set; }
        public string ImagePath { get; set; }

        public void Execute(UIApplication uiApp)
        {
            _action(uiApp);
        }
    }
}
