/*
 * Extends the base wall or floor type info with the Revit type object, a small preview image and a
 * curtain-wall setting, keeping the Revit objects out of XML serialization. The constructor asks
 * the type for a 256 by 256 preview and turns it into a 32 by 32 WPF bitmap for display.
 */
using Autodesk.Revit.DB;
using System;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.FrameHost.HostObjAttributes;
using System.Windows;

namespace Tallenex.Revit.Framing4D.UI.ViewModels
{
    public class HostObjAttributesInfoExtended : HostObjAttributesInfoBase
    {
        [XmlIgnore]
        public BitmapSource PreviewImage { get; set; }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Leaves FrameHostType and PreviewImage null, so IsCurtainWallSettingsVisible returns
        /// Collapsed.
        /// </summary>
        public HostObjAttributesInfoExtended() { }

        [XmlIgnore]
        public HostObjAttributes FrameHostType { get; set; }

        [XmlIgnore]
        public Visibility IsCurtainWallSettingsVisible
        {
            get
            {
                // Visible only for a wall type whose kind is Curtain. Floors, other wall kinds and
                // a null type give Collapsed.
                if (FrameHostType is WallType wt && wt.Kind == WallKind.Curtain)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }
        public bool CurtainWallCenterlineIsInCoreLayer { get; set; }

        public HostObjAttributesInfoExtended(HostObjAttributes frameHostType, bool curtainWallCenterlineIsInCoreLayer) : base(frameHostType)
        {
            CurtainWallCenterlineIsInCoreLayer = curtainWallCenterlineIsInCoreLayer;
            FrameHostType = frameHostType;
            Bitmap wallTypeImage = frameHostType.GetPreviewImage(new System.Drawing.Size(256, 256));
            // When the type yields no preview bitmap, PreviewImage stays null.
            if (wallTypeImage != null)
            {

                IntPtr hBitmap = wallTypeImage.GetHbitmap();
                try
                {
                PreviewImage = Imaging.CreateBitmapSourceFromHBitmap(
      hBitmap,
      IntPtr.Zero,
      Int32Rect.Empty,
      BitmapSizeOptions.FromWidthAndHeight(32, 32));
                }
                finally
                {
                    DeleteObject(hBitmap);
                    wallTypeImage.Dispose();
                }
            }

        }
    }
}
