using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Diagnostics;

namespace Service.Utils.Images
{
    /// <summary>
    /// Resized output is always JPEG, whatever the input format was.
    /// </summary>
    public static class ImageProcessor
    {
        /// <summary>
        /// Resizes the input image so that its larger dimension is a multiple of the base size while maintaining aspect ratio.
        /// For example, if input is 40x100 and base is 20, output will be 40x100.
        /// If input is 35x85 and base is 20, output will be 32x80.
        /// </summary>
        public static byte[] ResizeImageToMultiple(byte[] imageData, int baseSize)
        {
            // Null or empty input is returned as is, without decoding.
            if (imageData == null || imageData.Length == 0)
                return imageData;

            // Any decode, resize or encode exception returns the original bytes unchanged. A
            // baseSize of zero also ends up here through integer division by zero.
            try
            {
                using (var ms = new MemoryStream(imageData))
                using (var original = Image.FromStream(ms))
                {
                    // If image is already smaller than base size in both dimensions, return original
                    if (original.Width <= baseSize && original.Height <= baseSize)
                        return imageData;

                    // Calculate new dimensions
                    int newWidth, newHeight;
                    
                    // Round down to the nearest base size multiple
                    if (original.Width > original.Height)
                    {
                        // Wider image: round down width to multiple of base
                        newWidth = (original.Width / baseSize) * baseSize;
                        // Maintain aspect ratio for height
                        newHeight = (int)(original.Height * ((double)newWidth / original.Width));
                    }
                    else
                    {
                        // Taller image: round down height to multiple of base
                        newHeight = (original.Height / baseSize) * baseSize;
                        // Maintain aspect ratio for width
                        newWidth = (int)(original.Width * ((double)newHeight / original.Height));
                    }
                    
                    // Ensure minimum size of baseSize x baseSize
                    newWidth = Math.Max(newWidth, baseSize);
                    // Clamping to baseSize can break the aspect ratio for very elongated images.
                    // For example, 1000x20 with base 64 gives width 960 and height 19, and the
                    // height is raised to 64. A square image takes the height branch.
                    newHeight = Math.Max(newHeight, baseSize);

                    // Create new bitmap with calculated dimensions
                    using (var resized = new Bitmap(newWidth, newHeight))
                    {
                        using (var graphics = Graphics.FromImage(resized))
                        {
                            // Set high quality rendering
                            graphics.CompositingQuality = CompositingQuality.HighQuality;
                            // These settings only affect drawing quality, not the output
                            // dimensions.
                            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            graphics.SmoothingMode = SmoothingMode.HighQuality;

                            // Draw resized image
                            graphics.DrawImage(original, 0, 0, newWidth, newHeight);
                            
                            // Save to byte array with appropriate quality
                            using (var resizedStream = new MemoryStream())
                            {
                                // Quality 75 is on the encoder's 0-100 scale and trades file size
                                // against detail.
                                var jpegEncoder = GetEncoder(ImageFormat.Jpeg);
                                var jpegParameters = new EncoderParameters(1);
                                jpegParameters.Param[0] = new EncoderParameter(
                                    System.Drawing.Imaging.Encoder.Quality, 75L);

                                resized.Save(resizedStream, jpegEncoder, jpegParameters);
                                // ToArray returns only the written bytes, not the stream's whole
                                // internal buffer.
                                return resizedStream.ToArray();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"Error resizing image: {ex.Message}");
                return imageData;
            }
        }

        /// <summary>
        /// Matches a codec by format GUID and returns null if none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }
    }
}
