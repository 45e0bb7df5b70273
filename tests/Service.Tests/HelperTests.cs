/*
 * Tests standalone helpers against generated pictures, temporary folders, the shared database
 * fixture and a JSON file of domain accounts. Pictures are drawn in memory by Picture and decoded
 * by Read, so image assertions compare decoded size and container format rather than raw bytes.
 * The image tests drive the fluent ImageHelper chain: a source factory, then resize, compression
 * or format steps, then an output call that yields the result. Other tests cover update packaging
 * from a versions.inf listing, module flags for a licence value, the next login stamp, and domain
 * sign-in read from the file named by DOMAIN_USERS_FILE.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Compression;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Service.Helpers;
using Service.Utils;
using Service.Utils.Images;
using Service.Utils.License;
using Service.Utils.Updater;

namespace Service.Tests;

public class HelperTests(ServiceFixture app) : IClassFixture<ServiceFixture>
{
    /// <summary>
    /// Draws an ellipse outline so the encoded picture has real content; width - 1 and height - 1
    /// keep the outline inside the last pixel column and row.
    /// </summary>
    private static byte[] Picture(int width, int height, ImageFormat format)
    {
        using var bitmap = new Bitmap(width, height);
        using (var graphics = Graphics.FromImage(bitmap))
            graphics.DrawEllipse(Pens.SteelBlue, 0, 0, width - 1, height - 1);
        using var stream = new MemoryStream();
        bitmap.Save(stream, format);
        return stream.ToArray();
    }

    /// <summary>
    /// Keeps only the pixel size and the format Guid, which tests compare with ImageFormat.*.Guid;
    /// bytes that are no image make this throw and fail the test.
    /// </summary>
    private static (Size Size, Guid Format) Read(byte[] bytes)
    {
        using var image = Image.FromStream(new MemoryStream(bytes));
        return (image.Size, image.RawFormat.Guid);
    }

    /// <summary>
    /// Each call creates a new uniquely named folder, so tests that list or write files never see
    /// each other's output.
    /// </summary>
    private static string NewFolder() => Directory.CreateTempSubdirectory("service-tests").FullName;

    [Fact]
    public void ImageHelperResizesFromEveryInputAndNeverEnlarges()
    {
        // A 2:1 source makes the ResizeMin and ResizeMax results below easy to predict.
        var png = Picture(400, 200, ImageFormat.Png);
        var form = new FormFile(new MemoryStream(png), 0, png.Length, "file", "a.png");
        IImageHelper[] inputs = [ImageHelper.FromByteArray(png), ImageHelper.FromBase64(Convert.ToBase64String(png)),
                                 ImageHelper.FromStream((Stream)new BufferedStream(new MemoryStream(png))), ImageHelper.FromFormFile(form),
                                 ImageHelper.FromImage(Image.FromStream(new MemoryStream(png)))];
        // Every source type must yield exactly 50 by 40, so Resize does not keep the 2:1 ratio.
        Assert.All(inputs, i => Assert.Equal(new Size(50, 40), Read(i.Resize(50, 40).ToByteArray()).Size));
        Stream[] unconverted = [ImageHelper.FromFormFile(new FormFile(new MemoryStream(png), 0, png.Length, "file", "a.png")).ToStream(),
                                ImageHelper.FromStream((Stream)new BufferedStream(new MemoryStream(png))).ToStream()];
        // With no step queued, form-file and stream sources return their original bytes; asking
        // for one byte more than png.Length proves nothing follows them.
        Assert.All(unconverted, s => Assert.Equal(png, new BinaryReader(s).ReadBytes(png.Length + 1)));

        // ResizeMin(100) scales the shorter edge to 100: 200 becomes 100, so 400 becomes 200.
        Assert.Equal(new Size(200, 100), ImageHelper.FromByteArray(png).ResizeMin(100).ToImage().Size);
        // ResizeMax(100) scales the longer edge: 400 becomes 100 and 200 becomes 50.
        Assert.Equal(new Size(100, 50), Read(ImageHelper.FromByteArray(png).ResizeMax(100).ToStream().ToArray()).Size);
        // Reaching 1000 on the shorter edge would enlarge the picture, so it stays 400 by 200.
        Assert.Equal(new Size(400, 200), Read(Convert.FromBase64String(ImageHelper.FromByteArray(png).ResizeMin(1000).ToBase64())).Size);
        // The extension check ignores case, since ".JPG" is accepted.
        Assert.True(ImageHelper.IsImage(".JPG"));
        Assert.False(ImageHelper.IsImage(".pdf"));
    }

    [Fact]
    public void ImageHelperCompressesConvertsAndBuildsOnce()
    {
        var png = Picture(300, 300, ImageFormat.Png);
        // Compress re-encodes the PNG as JPEG, and quality 5 must produce fewer bytes than quality
        // 95.
        var low = ImageHelper.FromByteArray(png).Compress(5).ToByteArray();
        var high = ImageHelper.FromByteArray(png).Compress(95).ToByteArray();
        Assert.Equal(ImageFormat.Jpeg.Guid, Read(low).Format);
        Assert.True(low.Length < high.Length);
        Assert.Equal(ImageFormat.Png.Guid, Read(ImageHelper.FromByteArray(png).Resize(30, 30).AsPng().ToByteArray()).Format);
        Assert.Equal(ImageFormat.Bmp.Guid, Read(ImageHelper.FromByteArray(png).ResizeMax(30).AsBmp().ToByteArray()).Format);
        Assert.Equal(ImageFormat.Gif.Guid, Read(ImageHelper.FromByteArray(png).AsGif().ToByteArray()).Format);

        // Once the first output is built the result is fixed: the later Resize and AsGif on the
        // same helper return the same bytes.
        var helper = ImageHelper.FromByteArray(png).Resize(20, 20);
        var first = helper.ToByteArray();
        Assert.Equal(first, helper.Resize(10, 10).AsGif().ToByteArray());
    }

    [Fact]
    public void ImageHelperWritesTheFileAndItsThumbnails()
    {
        var folder = NewFolder();
        // 600 by 400 under ResizeMax(500) becomes 500 by 333, since 400 * 500 / 600 = 333.3 is cut
        // down.
        var helper = ImageHelper.FromByteArray(Picture(600, 400, ImageFormat.Png)).ResizeMax(500).Compress(80);
        var thumbnails = helper.GetImageThumbnails();
        // Each default thumbnail size sets the shorter edge and the longer edge follows the ratio:
        // 150 * 500 / 333 = 225.2 gives 225.
        Assert.Equal([(50, new Size(75, 50)), (150, new Size(225, 150)), (300, new Size(450, 300))], thumbnails.Select(t => (t.Size, t.Image.Size)));

        // Only the requested size 20 is written; the main file keeps the given name with no
        // extension and the thumbnail becomes name_size.jpg.
        helper.MakeImageThumbnails(80, [20]).WriteAll("photo", folder);
        Assert.Equal(["photo", "photo_20.jpg"], Directory.GetFiles(folder).Select(Path.GetFileName).Order());
        Assert.Equal(new Size(500, 333), Read(File.ReadAllBytes(Path.Combine(folder, "photo"))).Size);
        // A height of 20 gives a width of 30 (20 * 500 / 333 = 30.03), saved as JPEG.
        Assert.Equal((new Size(30, 20), ImageFormat.Jpeg.Guid), Read(File.ReadAllBytes(Path.Combine(folder, "photo_20.jpg"))));
    }

    [Fact]
    public void NonImageKeepsItsBytesUnlessThrowIsAsked()
    {
        var text = "not an image"u8.ToArray();
        // Bytes that do not decode pass through the chain unchanged instead of failing.
        Assert.Equal(text, ImageHelper.FromByteArray(text).Resize(10, 10).ToByteArray());
        Assert.Null(ImageHelper.FromByteArray(text).GetImageThumbnails());
        // ThrowOnConvertError turns the same silent pass-through into an exception.
        Assert.ThrowsAny<Exception>(() => ImageHelper.FromByteArray(text).ThrowOnConvertError().Resize(10, 10).ToByteArray());
        Assert.Equal(text, ImageProcessor.ResizeImageToMultiple(text, 20));
    }

    [Fact]
    public void ImageProcessorRoundsTheLongerEdgeToTheBase()
    {
        // With base 20 the longer edge 85 drops to 80 and the shorter one follows: 35 * 80 / 85 =
        // 32.9 gives 32; the output is JPEG even from PNG.
        Assert.Equal((new Size(32, 80), ImageFormat.Jpeg.Guid), Read(ImageProcessor.ResizeImageToMultiple(Picture(35, 85, ImageFormat.Png), 20)));
        Assert.Equal(new Size(80, 32), Read(ImageProcessor.ResizeImageToMultiple(Picture(85, 35, ImageFormat.Bmp), 20)).Size);
        var small = Picture(15, 10, ImageFormat.Png);
        // When the longer edge is already below the base, the very same array is returned, not a
        // copy.
        Assert.Same(small, ImageProcessor.ResizeImageToMultiple(small, 20));
    }

    [Fact]
    public void UpdaterPacksTheFilesTheClientLacks()
    {
        var folder = NewFolder();
        // The empty line and "bad line" (no ';') must be skipped; "doc" points to a file that does
        // not exist.
        File.WriteAllText(Path.Combine(folder, "versions.inf"), "app;app.exe\nlib;bin/lib.dll\ndoc;missing.txt\n\nbad line\n");
        File.WriteAllText(Path.Combine(folder, "app.exe"), "app v2");
        Directory.CreateDirectory(Path.Combine(folder, "bin"));
        File.WriteAllText(Path.Combine(folder, "bin", "lib.dll"), "lib v2");

        Assert.True(Updater.UpdateCheck(folder, ["app;app.exe"]));
        // The client has only "app", and missing.txt cannot be packed, so the zip holds lib.dll
        // under Update/ without its bin/ folder, plus the listing itself.
        using var zip = new ZipArchive(Updater.Update(folder, ["app;app.exe"])!);
        Assert.Equal(["Update/lib.dll", "Update/versions.inf"], zip.Entries.Select(e => e.FullName).Order());
        Assert.Equal("lib v2", new StreamReader(zip.GetEntry("Update/lib.dll")!.Open()).ReadToEnd());

        List<string> all = ["app;app.exe", "lib;bin/lib.dll", "doc;missing.txt"];
        Assert.False(Updater.UpdateCheck(folder, all));
        Assert.Null(Updater.Update(folder, all));
        // Listed entries whose files do not exist are not counted as lacking, so a client without
        // "doc" still gets no update.
        Assert.Null(Updater.Update(folder, ["app;app.exe", "lib;bin/lib.dll"]));
        // A folder that does not exist gives no update rather than an error.
        Assert.False(Updater.UpdateCheck(Path.Combine(folder, "none"), []));
        Assert.Null(Updater.Update(Path.Combine(folder, "none"), []));
    }

    [Fact]
    public void LicenceOfAnotherOwnerEnablesNoModule()
    {
        var modules = VersionWorker.CheckVersion(0x7F007FFF, Guid.Empty);
        // Every property of the returned modules object is read by reflection and cast to bool,
        // and each must be false for this licence value.
        Assert.All(modules.GetType().GetProperties(), p => Assert.False((bool)p.GetValue(modules)!));
    }

    [Fact]
    public void NextStampIsOneAboveTheLargestStoredStamp()
    {
        using var db = app.NewContext();
        // The transaction is never committed, so clearing the stamps and the inserted rows are
        // rolled back when it is disposed.
        using var transaction = db.Database.BeginTransaction();
        db.Database.ExecuteSqlRaw("UPDATE auth_logins SET stamp = NULL");
        db.Database.ExecuteSqlRaw("INSERT INTO auth_logins (login, expired, owner_id) VALUES ('s', now(), gen_random_uuid())");
        // With no stamp stored the result is 1 as eight big-endian bytes.
        Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0, 1 }, Utils.StampGenerator.StampGenerator.NextStamp(db));

        foreach (var stamp in new byte[][] { [0, 0, 0, 0, 0, 0, 0, 0x64], [9, 9, 9, 9] })
            db.Database.ExecuteSqlRaw("INSERT INTO auth_logins (login, expired, owner_id, stamp) VALUES ('s', now(), gen_random_uuid(), {0})", stamp);
        // 0x64 is 100, so the next stamp is 101; the four-byte value is not taken as the largest
        // even though its first byte is higher.
        Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0, 101 }, Utils.StampGenerator.StampGenerator.NextStamp(db));
    }

    [Fact]
    public void WindowsDomainSignInThroughTheStandIn()
    {
        var file = Path.Combine(NewFolder(), "domain.json");
        File.WriteAllText(file, """
            { "corp.local": [
                { "SamAccountName": "ivanov", "Password": "secret", "DisplayName": "Иванов И.", "GivenName": "Иван",
                  "Surname": "Иванов", "EmailAddress": "ivanov@corp.local", "Enabled": true,
                  "Guid": "0b7c5f1e-2f43-4a55-9a39-6b0f3c2a1d11" },
                { "SamAccountName": "petrova", "Password": "pass", "Enabled": false } ] }
            """);
        // The variable is set for the whole process and is not reset after the test.
        Environment.SetEnvironmentVariable("DOMAIN_USERS_FILE", file);

        // The account name matches regardless of case, as "IVANOV" finds the lower-case entry.
        var user = AuthWindowsHelper.GetUser("IVANOV", "secret", "corp.local")!;
        Assert.Equal(("Иванов И.", "Иван", "ivanov@corp.local", true), (user.DisplayName, user.GivenName, user.Email, user.IsActive));
        Assert.Equal(Guid.Parse("0b7c5f1e-2f43-4a55-9a39-6b0f3c2a1d11"), user.WindowsGuid);
        Assert.Null(AuthWindowsHelper.GetUser("ivanov", "wrong", "corp.local"));
        Assert.Null(AuthWindowsHelper.GetUser("nobody", "secret", "corp.local"));

        Assert.True(AuthWindowsHelper.ValidateUserPassword("ivanov", "secret", "corp.local"));
        Assert.False(AuthWindowsHelper.ValidateUserPassword("ivanov", "wrong", "corp.local"));
        // A disabled account fails validation even with its correct password.
        Assert.False(AuthWindowsHelper.ValidateUserPassword("petrova", "pass", "corp.local"));
        // Disabled accounts are still listed, in file order.
        Assert.Equal(["ivanov", "petrova"], AuthWindowsHelper.GetAllUsers("corp.local").Select(u => u.SamAccountName));

        // A domain missing from the file gives an empty list and no user rather than an error.
        Assert.Empty(AuthWindowsHelper.GetAllUsers("other.local"));
        Assert.Null(AuthWindowsHelper.GetUser("ivanov", "secret", "other.local"));
    }
}
