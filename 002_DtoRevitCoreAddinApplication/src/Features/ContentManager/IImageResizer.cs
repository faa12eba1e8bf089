/*
 * Resizes an image file to a bitmap of the given size. Padding defaults to 0 and the fill colour
 * defaults to null.
 */
using System.Drawing;

namespace Dto.Revit.Core.Addin.Application.Features.ContentManager;

public interface IImageResizer
{
    Bitmap ResizeAndFill(
        string imagePathToResize,
        int newWidth,
        int newHeight,
        int padding = 0,
        Color? color = default);
}
