using System;
using System.Drawing;
using System.Drawing.Imaging;
using Garsania.Analysis;

namespace Garsania.Analysis
{
    public static class ImageConverter
    {
    /// <summary>
    /// Expects one byte per pixel, row after row, with no row padding.
    /// </summary>
    public static Bitmap ConvertToBitmap(byte[] pixels, int width, int height) {
      // Check arguments.
      if (pixels == null)
        throw new ArgumentNullException();

      // Create a new 8bpp indexed bitmap.
      var output = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

      // Lock bitmap bits and write bytes.
      var data = output.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, output.PixelFormat);
      // Stride minus the bytes one row needs at 8 bits per pixel; GDI+ pads rows to a multiple of
      // 4 bytes, so width 100 gives 0 and width 102 gives 2.
      var padding = data.Stride - ((width * 8 + 7) / 8);
      if(padding == 0)
      {
        // Copies the whole array; an array longer than width times height writes past the bitmap
        // buffer.
        System.Runtime.InteropServices.Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
        output.UnlockBits(data);
      }
      else
      {
        output.UnlockBits(data);
        output.Dispose();
        throw new Exception($"The specified image width would result in a skewed image. Image width should be devisible by 4.");
      }
      

      // Sets a gray scale color palette.
      var newPalette = output.Palette;
      // An 8bpp indexed bitmap starts with a palette not meant for grey, so index i is mapped to
      // grey level i.
      for (var i = 0; i <= 255; i++)
        newPalette.Entries[i] = Color.FromArgb(i, i, i);
      output.Palette = newPalette;

      // Return the bitmap.
      return output;
    }


        /// <summary>
        /// Width or height of zero or below gives null instead of throwing.
        /// </summary>
        public static Bitmap ConvertToBitmap(ushort[] pixels, int width, int height)
        {
            if (width <= 0 || height <= 0) return null;

            var output = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            var lockBitmap = new Analysis.LockBitmap(output);
            lockBitmap.LockBits();

            for (var i = 0; i < width; i++)
            {
                for (var j = 0; j < height; j++)
                {
                    unchecked
                    {
                        var index = j * width + i;
                        // Keeps only the high byte: 65535 becomes 255, 300 becomes 1.
                        lockBitmap.SetPixel8BitGray(i, j, (byte)(pixels[index] / 256));
                    }
                }
            }
            
            lockBitmap.UnlockBits();

      return output;
    }
    /// <summary>
    /// Converts an array of bytes to an array of 16-bit unsigned integers.
    /// </summary>
    /// <param name="bytes">The array to convert.</param>
    public static ushort[] BytesToPixels(byte[] bytes)
    {
      var output = new ushort[bytes.Length/2];
      // Byte order follows the machine; an odd trailing byte is dropped, since the output holds
      // Length/2 values and only those are copied.
      Buffer.BlockCopy(bytes, 0, output, 0, output.Length * 2);
      return output;
    }

    /// <summary>
    /// Converts an array of 16-bit unsigned integers to an array of bytes.
    /// </summary>
    /// <param name="pixels">The array to convert.</param>
    public static byte[] PixelsToBytes(ushort[] pixels)
    {
      var output = new byte[pixels.Length*2];
      var index = 0;
      foreach (var pixel in pixels)
      {
        // Machine byte order, the inverse of BytesToPixels on the same machine.
        var bytes = BitConverter.GetBytes(pixel);
        output[index++] = bytes[0];
        output[index++] = bytes[1];
      }
      return output;
    }
  }
}
