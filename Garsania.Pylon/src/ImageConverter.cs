/*
 * Builds 8-bit indexed bitmaps from camera data. One overload copies a byte frame straight into
 * the bitmap buffer and gives it a grayscale palette. The other scales 16-bit sums down to bytes
 * and writes them row by row through LockBitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Garsania.Pylon
{
    public static class ImageConverter
    {
        /// <summary>
        /// Each byte becomes a palette index, and the palette maps index i to gray level i, so byte
        /// values show directly as brightness.
        /// </summary>
        public static Bitmap ConvertToBitmap(byte[] pixels, int width, int height)
        {
            if(pixels == null)
            {
                throw new ArgumentNullException();
            }
	
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            // Lock the bitmap into system memory
            BitmapData bmd = bitmap.LockBits(new Rectangle(0, 0, width, height),
                ImageLockMode.ReadWrite, bitmap.PixelFormat);
            // GDI+ rounds each row up to a multiple of 4 bytes, so at 8 bits per pixel Padding is
            // Stride minus width: width 1280 gives 0, while width 1282 gives stride 1284 and
            // Padding 2, which takes the throwing branch.
            int Padding = bmd.Stride - (width * 8 + 7) / 8;

            if (Padding == 0)
            {
                //We can do straight copy of the source to destination
                // Copies pixels.Length bytes, which must not exceed Stride * height.
                Marshal.Copy(pixels, 0, bmd.Scan0, pixels.Length);
                bitmap.UnlockBits(bmd);
            }
            else
            {
                // The bitmap is unlocked and disposed before throwing, so the caller is never
                // handed a half-built image.
                bitmap.UnlockBits(bmd);
                bitmap.Dispose();
                throw new Exception("The specified image width would result in a skewed image. Image width should be devisible by 4.");
            }

            // Set the color palette to grayscale
            ColorPalette pal = bitmap.Palette;
            for (int i = 0; i <= 255; i++)
            {
                pal.Entries[i] = Color.FromArgb(i, i, i);
            }

            bitmap.Palette = pal;

            return bitmap;
        }
        
        /// <summary>
        /// Sizes of zero or less give null instead of a bitmap. Writing goes through LockBitmap,
        /// which indexes rows by stride, so this overload accepts widths that are not multiples of
        /// 4.
        /// </summary>
        public static Bitmap ConvertToBitmap(int width, int height, ushort[] pixels)
        {
            if (width <= 0 || height <= 0)
            {
                return null;
            }
             
            Bitmap bitmap = new Bitmap (width, height, PixelFormat.Format8bppIndexed);

            LockBitmap lbmp = new LockBitmap(bitmap);
            lbmp.LockBits();

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    int index = j * width + i;
                    // Dividing by 256 keeps the high byte: 65280 becomes 255 and 8160 becomes 31.
                    lbmp.SetPixel8BitGray(i, j, (byte) (pixels[index] / 256));
                }
            }
            
            lbmp.UnlockBits();
            
            return bitmap;
        }
    }
}
