using System.Drawing;
using System.Drawing.Imaging;

namespace Service.Helpers
{
    /// <summary>
    /// Chainable options and outputs of ImageHelper. Options only record what to do; an output
    /// call builds the image once.
    /// </summary>
    public interface IImageHelper
    {
        IImageHelperResized Resize(int minWidth, int minHeight);
        IImageHelperResized ResizeMax(int maxDimension);
        IImageHelperResized ResizeMin(int minDimension);
        IImageHelperResized Compress(long compressionLevel);
        IImageHelper As(ImageFormat imageFormat);
        IImageHelper AsJpeg();
        IImageHelper AsPng();
        IImageHelper AsBmp();
        IImageHelper AsGif();
        IImageHelper ThrowOnConvertError();
        ImageHelper MakeImageThumbnails(long compressionLevel = 80, int[]? sizePool = null);
        ImageThumbnail[] GetImageThumbnails(long compressionLevel = 80, int[]? sizePool = null);
        MemoryStream ToStream();
        Image ToImage();
        byte[] ToByteArray();
        string ToBase64();
        void WriteAll(string name, string attachFolder);
    }

    /// <summary>
    /// ImageHelper after a resize option was set.
    /// </summary>
    public interface IImageHelperResized : IImageHelper
    {
    }

    /// <summary>
    /// ImageHelper after a compression option was set.
    /// </summary>
    public interface IImageHelperCompressed : IImageHelper
    {
    }

    /// <summary>
    /// Width and height in pixels.
    /// </summary>
    public class ImageSize
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    /// <summary>
    /// Thumbnail image with the edge length it was made for.
    /// </summary>
    public class ImageThumbnail
    {
        public Image Image { get; set; }
        public int Size { get; set; }
    }
}
