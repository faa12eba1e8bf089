using System.Drawing;
using System.Drawing.Drawing2D;
using Dto.Revit.Core.Addin.Application.Features.ContentManager;

namespace Dto.Revit.Core.Addin.Infrastructure.ContentManager;

internal sealed class ImageResizer : IImageResizer
{
    /// <summary>
    /// The caller owns the returned bitmap and must dispose it.
    /// </summary>
    public Bitmap ResizeAndFill(string imagePathToResize, int newWidth, int newHeight, int padding = 0, Color? color = default)
    {
        using var image = Image.FromFile(imagePathToResize);
        // Fits the image inside the padded box while keeping its aspect ratio. Example: 400x200
        // into 100x100 with padding 10 gives scale min(80/400, 80/200)=0.2, so an 80x40 image
        // drawn at (10,30).
        var scale = Math.Min((double)(newWidth - 2 * padding) / image.Width, (double)(newHeight - 2 * padding) / image.Height);
        var width = (int)(image.Width * scale);
        var height = (int)(image.Height * scale);

        var result = new Bitmap(newWidth, newHeight);
        using var graphics = Graphics.FromImage(result);
        graphics.Clear(color ?? Color.White);
        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        graphics.DrawImage(image, (newWidth - width) / 2, (newHeight - height) / 2, width, height);

        return result;
    }
}
