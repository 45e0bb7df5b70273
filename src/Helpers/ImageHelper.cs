/*
 * Wraps one image, held either as a MemoryStream of encoded bytes or as a System.Drawing Image,
 * and lets callers chain resize, compression, format and error settings before reading a result.
 * The fluent methods only record settings in fields. Every output method calls Build, which runs
 * the conversion once, replaces Stream with the re-encoded bytes and sets IsBuilt. When a stream
 * exists and no setting asks for a change, Build leaves the bytes as they are. Thumbnails are
 * decoded from the built stream as JPEG copies at each pool size, and WriteAll saves them beside
 * the main file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace Service.Helpers
{
    public class ImageHelper : IImageHelperResized, IImageHelperCompressed, IImageHelper
    {
        /// <summary>
        /// Source bitmap: set by FromImage, or decoded from Stream the first time Build needs it.
        /// </summary>
        private Image Image;
        /// <summary>
        /// Current encoded bytes: holds the input until Build swaps in the converted output, and
        /// every output method reads from here.
        /// </summary>
        private MemoryStream Stream;
        /// <summary>
        /// True for ResizeMax and ResizeMin, false for Resize; when false, CalcDimensions returns
        /// WidthMin by HeightMin exactly.
        /// </summary>
        private bool IsSaveAspectRatio;
        /// <summary>
        /// Chooses the shorter edge (true) or the longer edge (false) as the one scaled to
        /// WidthMin.
        /// </summary>
        private bool IsResizeMin;
        /// <summary>
        /// Encoder quality, read only when HasCompression is set.
        /// </summary>
        private long CompressionLevel;

        /// <summary>
        /// Default thumbnail edge lengths, used when MakeImageThumbnails is given no pool.
        /// </summary>
        private static int[] SizePool = [50, 150, 300]; 

        /// <summary>
        /// Case-insensitive, and the leading dot is required, so "png" returns false; a null
        /// extension throws on ToLower.
        /// </summary>
        public static bool IsImage(string fileExtension) => fileExtension.ToLower() switch
        {
            ".png" or ".jpg" or ".jpeg" or ".bmp" or ".gif" => true,
            _ => false
        };


        /// <summary>
        /// Copies the upload into a new stream and rewinds it, so the helper owns bytes that do not
        /// depend on the request stream.
        /// </summary>
        public static ImageHelper FromFormFile(IFormFile formFile)
        {
            var stream = new MemoryStream();
            formFile.CopyTo(stream);
            stream.Position = 0;
            return new(stream);
        }

        /// <summary>
        /// Copies from the source's current position to its end, and leaves the caller's stream
        /// open and owned by the caller.
        /// </summary>
        public static ImageHelper FromStream(Stream stream)
        {
            var clone = new MemoryStream();
            stream.CopyTo(clone);
            clone.Position = 0;
            return new(clone);
        }

        /// <summary>
        /// Overload resolution picks this for a MemoryStream argument, so the caller's stream is
        /// kept as is, not copied or rewound, and ToStream can hand back that same object.
        /// </summary>
        public static ImageHelper FromStream(MemoryStream stream) => new(stream);
        
        /// <summary>
        /// MemoryStream wraps the array without copying it.
        /// </summary>
        public static ImageHelper FromByteArray(byte[] imageBytes) => new(new MemoryStream(imageBytes));

        public static ImageHelper FromImage(Image image) => new(image);
        
        
        /// <summary>
        /// Convert.FromBase64String throws FormatException on malformed input, before any helper is
        /// created.
        /// </summary>
        public static ImageHelper FromBase64(string base64)
        {
            return FromByteArray(Convert.FromBase64String(base64));
        }
                

        /// <summary>
        /// In the aspect-ratio modes both fields hold the same edge, and CalcDimensions reads only
        /// WidthMin.
        /// </summary>
        int WidthMin = 0;
        int HeightMin = 0;
        /// <summary>
        /// When all three flags are false and a stream exists, Build skips conversion entirely.
        /// </summary>
        bool HasResize = false;
        bool HasCompression = false;
        bool HasFormat = false;
        /// <summary>
        /// Defaults to JPEG, so a Resize with no As* call still re-encodes the output as JPEG.
        /// </summary>
        ImageFormat ImageFormat = ImageFormat.Jpeg;
        /// <summary>
        /// Set only after a successful conversion, so repeated output calls do not re-encode.
        /// </summary>
        bool IsBuilt = false;
        /// <summary>
        /// Stays null until MakeImageThumbnails succeeds; WriteAll writes thumbnails only when it
        /// is set.
        /// </summary>
        ImageThumbnail[] Thumbnails = null;
        /// <summary>
        /// While false, decode and convert failures are swallowed and the unconverted bytes are
        /// kept.
        /// </summary>
        private bool IsThrowOnConvertError = false;

        private ImageHelper(Image image)
        {
            Image = image;
        }
        
        private ImageHelper(MemoryStream stream)
        {
            Stream = stream;
        }

        /// <summary>
        /// Returns the codec whose FormatID matches the format's Guid, or null when none matches;
        /// ImageConvert passes it to Image.Save along with the quality parameter.
        /// </summary>
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            var encoders = ImageCodecInfo.GetImageDecoders();
            foreach (var encoder in encoders)
            {
                if (encoder.FormatID == format.Guid)
                {
                    return encoder;
                }
            }
            return null;
        }



        /// <summary>
        /// With the aspect ratio off, the result is exactly minWidth by minHeight. Otherwise the
        /// chosen edge is scaled down to minWidth and the other edge keeps the ratio. For example,
        /// 4000x3000 with the max edge and 300 gives a scale of 0.075 and a size of 300x225, while
        /// the min edge gives a scale of 0.1 and a size of 400x300.
        /// </summary>
        private static ImageSize CalcDimensions(Image image, int minWidth, int minHeight, bool saveAspectRatio, bool isMinDimension)
        {
            if (!saveAspectRatio)
            {
                return new()
                {
                    Width = minWidth,
                    Height = minHeight
                };
            }
            else
            {
                int newWidth = image.Width;
                int newHeight = image.Height;
                Func<int, int, int> pickEdge = isMinDimension ? Math.Min : Math.Max;

                var edge = pickEdge(image.Height, image.Width);
                // Images whose chosen edge is already at or below the target keep their original
                // size, so nothing is upscaled.
                if (edge > minWidth)
                {
                    var scale = (double)minWidth / edge;
                    // Flooring can shrink the other edge by up to one pixel; for example, 1000x333
                    // scaled by 0.3 gives 300x99.
                    newWidth = (int)Math.Floor(image.Width * scale);
                    newHeight = (int)Math.Floor(image.Height * scale);
                }

                return new()
                {
                    Width = newWidth,
                    Height = newHeight
                };
            }
        }


        /// <summary>
        /// Returns a new, rewound stream that the caller owns; the source Image is not disposed
        /// here.
        /// </summary>
        private static MemoryStream ImageConvert(Image source, bool hasResize, int widthMin, int heightMin, bool isSaveAspectRatio, bool isMinDimension, ImageFormat imageFormat, bool hasCompression, long compressionLevel)
        {
            int newWidth = source.Width;
            int newHeight = source.Height;

            if (hasResize)
            {
                var size = CalcDimensions(source, widthMin, heightMin, isSaveAspectRatio, isMinDimension);
                newWidth = size.Width;
                newHeight = size.Height;
            }

            // Always redraws, even without a resize, so the output is a fresh bitmap encoded in
            // imageFormat.
            using var image = DrawImage(source, newWidth, newHeight);
            var stream = new MemoryStream();
            if (hasCompression == false)
            {
                image.Save(stream, imageFormat);
            }
            else
            {
                var enc = new EncoderParameters(1);
                enc.Param[0] = new(Encoder.Quality, compressionLevel);
                var ecInfo = GetEncoder(imageFormat);
                image.Save(stream, ecInfo, enc);
            }
            // Rewound so that Image.FromStream, CopyTo and similar readers start from the first
            // byte.
            stream.Position = 0;
            return stream;
        }


        void Build()
        {
            if (IsBuilt)
                return;

            // Already built     
            // No convert required
            if (Stream != null && HasResize == false && HasCompression == false && HasFormat == false)
                return;
            
            // The decoded Image is kept in the field, so a later Build or ToImage does not need to
            // decode the source again.
            try
            {
                Image ??= Image.FromStream(Stream);
            }
            catch
            {
                // Without the throw flag, the method returns with IsBuilt still false and Stream
                // unchanged, so outputs yield the original bytes and the next output call tries
                // again.
                if (IsThrowOnConvertError) 
                    throw;
                return;
            }


            Stream = ImageConvert(Image, HasResize, WidthMin, HeightMin, IsSaveAspectRatio, IsResizeMin, ImageFormat,
                                  HasCompression, CompressionLevel);
            
            IsBuilt = true;
        }
        
        /// <summary>
        /// SourceCopy replaces the target pixels, alpha included, instead of blending with the
        /// empty bitmap; the caller must dispose the returned bitmap.
        /// </summary>
        private static Image DrawImage(Image image, int newWidth, int newHeight)
        {
            var destImage = new Bitmap(newWidth, newHeight);
            using var graphics = Graphics.FromImage(destImage);
            graphics.CompositingMode = CompositingMode.SourceCopy;
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.DrawImage(image, 0, 0, newWidth, newHeight);
            return destImage;
        }

        private static Image ResizeImage(Image image, int minWidth, int minHeight, bool saveAspectRatio, bool isMinDimension)
        {
            var size = CalcDimensions(image, minWidth, minHeight, saveAspectRatio, isMinDimension);
            return DrawImage(image, size.Width, size.Height);
        }
        
        /// <summary>
        /// Sets an exact output size and ignores the aspect ratio; IsResizeMin is left as it is but
        /// has no effect in this mode.
        /// </summary>
        public IImageHelperResized Resize(int minWidth, int minHeight)
        {
            WidthMin = minWidth;
            HeightMin = minHeight;
            IsSaveAspectRatio = false;
            HasResize = true;
            return this;
        }

        /// <summary>
        /// Scales the longer edge down to maxDimension.
        /// </summary>
        public IImageHelperResized ResizeMax(int maxDimension)
        {
            WidthMin = maxDimension;
            HeightMin = maxDimension;
            HasResize = true;
            IsSaveAspectRatio = true;
            IsResizeMin = false;
            return this;
        }
        
        /// <summary>
        /// Scales the shorter edge down to minDimension.
        /// </summary>
        public IImageHelperResized ResizeMin(int minDimension)
        {
            WidthMin = minDimension;
            HeightMin = minDimension;
            HasResize = true;
            IsResizeMin = true;
            IsSaveAspectRatio = true;
            return this;
        }
        
        /// <summary>
        /// Order matters: a later As* call replaces the JPEG format while compression stays on.
        /// </summary>
        public IImageHelperResized Compress(long compressionLevel)
        {
            HasCompression = true;
            CompressionLevel = compressionLevel;
            // Only Jpeg supports setting a level of compression.
            ImageFormat = ImageFormat.Jpeg;
            return this;
        }


        /// <summary>
        /// Build runs first, so the thumbnails come from the converted output. Each size is made
        /// with the shorter edge set to that size and encoded as JPEG at the given quality; for
        /// example, 4000x3000 at size 150 gives 200x150. A failure leaves Thumbnails at its
        /// previous value unless the throw flag is set.
        /// </summary>
        public ImageHelper MakeImageThumbnails(long compressionLevel = 80, int[]? sizePool = null)
        {
            sizePool ??= SizePool;
            Build();
            try
            {
                var image = Image.FromStream(Stream); // source image full size
                Thumbnails = sizePool.Select(size => new ImageThumbnail()
                {
                    Image = Image.FromStream(ImageConvert(image, true, size, size, true, true, ImageFormat.Jpeg, true, compressionLevel)),
                    Size = size
                }).ToArray();
            }
            catch
            {
                if (IsThrowOnConvertError)
                    throw;
            }
            return this;
        }
        
        
        /// <summary>
        /// Regenerates the thumbnails on every call rather than reusing earlier ones.
        /// </summary>
        public ImageThumbnail[] GetImageThumbnails(long compressionLevel = 80, int[]? sizePool = null)
        {
            MakeImageThumbnails(compressionLevel, sizePool);
            return Thumbnails;
        }



        /// <summary>
        /// Setting HasFormat forces a re-encode even when no resize or compression is requested.
        /// </summary>
        public IImageHelper As(ImageFormat imageFormat)
        {
            ImageFormat = imageFormat;
            HasFormat = true;
            return this;
        }

        public IImageHelper AsJpeg()
        {
            ImageFormat = ImageFormat.Jpeg;
            HasFormat = true;
            return this;
        }

        public IImageHelper AsPng()
        {
            ImageFormat = ImageFormat.Png;
            HasFormat = true;
            return this;
        }

        public IImageHelper AsBmp()
        {
            ImageFormat = ImageFormat.Bmp;
            HasFormat = true;
            return this;
        }

        public IImageHelper AsGif()
        {
            ImageFormat = ImageFormat.Gif;
            HasFormat = true;
            return this;
        }

        /// <summary>
        /// Returns the helper's own stream, not a copy; its position is wherever the last read left
        /// it, for example at the end after WriteAll.
        /// </summary>
        public MemoryStream ToStream()
        {
            Build();
            return Stream;
        }

        /// <summary>
        /// Decodes a new Image from the stream on each call.
        /// </summary>
        public Image ToImage()
        {
            Build();
            return Image.FromStream(Stream);
        }
        
        /// <summary>
        /// ToArray copies the whole buffer, whatever the stream's position.
        /// </summary>
        public byte[] ToByteArray()
        {
            Build();
            return Stream.ToArray();
        }
        public string ToBase64()
        {
            // ToByteArray calls Build again, but that second call returns at once.
            Build();
            return Convert.ToBase64String(ToByteArray());
        }
        
        
        public IImageHelper ThrowOnConvertError()
        {
            IsThrowOnConvertError = true;
            return this;
        }
        
        /// <summary>
        /// Thumbnails are written first as name_size.jpg, so "photo" at size 150 becomes
        /// "photo_150.jpg"; the folder is created if it is missing.
        /// </summary>
        public void WriteAll(string name, string attachFolder)
        {
            Build();
            // The main file is written under the given name, with no extension added.

            if (Thumbnails != null)
            {
                Directory.CreateDirectory(attachFolder);
                foreach (var thumbnail in Thumbnails)
                {
                    var path = Path.Combine(attachFolder, ($"{name}_{thumbnail.Size}.jpg"));
                    using var thumbnailStream = File.Create(path);
                    
                    thumbnail.Image.Save(thumbnailStream, ImageFormat.Jpeg); // Thumbnail are always jpeg
                }
            }

            {
                var path = Path.Combine(attachFolder, name);
                Directory.CreateDirectory(attachFolder);                
                using var fileStream = File.Create(path);
                // Rewinds first, because an earlier read such as a previous WriteAll can leave the
                // position at the end, and the copy would then write an empty file.
                Stream.Position = 0;
                Stream.CopyTo(fileStream);
                fileStream.Close();
            }


        }
        

    }
}
