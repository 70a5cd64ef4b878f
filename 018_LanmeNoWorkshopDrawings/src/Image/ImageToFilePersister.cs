/*
 * Saves bitmaps as PNG files in one folder. The folder is created on construction, and the PNG
 * encoder and its parameters are looked up once and reused for every save.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

using LanmeNo.Utilities;

namespace LanmeNo.WorkshopDrawings.Image
{
    public class ImageToFilePersister
    {
        private readonly ImageCodecInfo _encoder;
        private readonly EncoderParameters _encParams;
        private readonly string _folderName;
        private long _quality = 100L;

        public ImageToFilePersister(string folder)
        {
            // First throws if no PNG encoder is installed, and that stops construction.
            _encoder = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Png.Guid);
            _encParams = new EncoderParameters(1);
            _encParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, _quality);
            _folderName = folder;
            InputOutputUtilities.CreateDirectory(_folderName);
        }

        public string Save(Bitmap bmp, string name)
        {
            var fullPath = string.Empty;
            try
            {
                fullPath = Path.Combine(_folderName, name + ".png");
                bmp.Save(fullPath, _encoder, _encParams);
            }
            catch { fullPath = string.Empty; }
            // The path is empty when saving failed, so callers that check File.Exists before
            // using it find no file.
            return fullPath;
        }
    }
}
