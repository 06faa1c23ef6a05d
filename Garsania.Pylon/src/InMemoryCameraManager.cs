/*
 * Serves frames cut from a fixed in-memory 8-bit image instead of a physical device, behind the
 * ICameraManager calls. Every acquisition crops the requested rectangle out of ImageBytes, which
 * falls back to an embedded resource when nothing was assigned. Continuous acquisition repeats
 * that crop once per requested frame, and the manager reports itself as available with a 1280 x
 * 960 sensor.
 */
using System;
using System.IO;
using System.Reflection;

namespace Garsania.Pylon
{
    public class InMemoryCameraManager : ICameraManager, IDisposable
    {
        /// <summary>
        /// Row length used to index ImageBytes; it has to match the width of whatever image is
        /// stored there.
        /// </summary>
        public int ImageWidth { get; set; } = 1280;

        private byte[] _bytes = null;
        
        /// <summary>
        /// While no value has been assigned, each get reads the embedded resource into a new array
        /// and throws if the resource is missing; after a set, the assigned array is returned.
        /// </summary>
        public byte[] ImageBytes 
        {
            get
            {
                if (_bytes == null)
                {
                    using Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Garsania.Pylon.sample_full_1500exp.bin");
                    using var memoryStream = new MemoryStream();
                    if (stream == null)
                    {
                        throw new Exception("Unable to find embedded image.");
                    }
                    stream.CopyTo(memoryStream);
                    return memoryStream.ToArray();
                }

                return _bytes;
            }
            set => _bytes = value;
        }

        /// <summary>
        /// The exposure argument is not used, so every call returns the same bytes for the same
        /// region.
        /// </summary>
        public byte[] AcquireSingle(int offsetX, int offsetY, int width, int height, int usExposure)
        {
            return AcquireSingle(offsetX, offsetY, width, height);
        }

        public byte[] AcquireSingle(int offsetX, int offsetY, int width, int height)
        {
            var img = ImageBytes;
            byte[] bytes = new byte[width * height];

            for (int x = offsetX; x < offsetX + width; x++)
            {
                for (int y = offsetY; y < offsetY + height; y++)
                {
                    // Maps a source pixel into the row-major crop: with offsetX 10, offsetY 2 and
                    // width 4, pixel (12, 3) at 12 + 3 * 1280 goes to 2 + 1 * 4 = 6.
                    bytes[x - offsetX + (y - offsetY) * width] = img[x + y * ImageWidth];
                }
            }

            return bytes;
        }

        /// <summary>
        /// Calls the callback synchronously nImages times, passing the given exposure back as its
        /// first argument; nImages of zero or less makes no calls.
        /// </summary>
        public void AcquireContinuous(int nImages, int offsetX, int offsetY, int width, int height, int usExposure, Action<int, byte[]> callback)
        {
            for (int i = 1; i <= nImages; i++)
            {
                callback(usExposure, AcquireSingle(offsetX, offsetY, width, height, usExposure));
            }
        }

        public void AcquireContinuous(int nImages, int offsetX, int offsetY, int width, int height, Action<int, byte[]> callback)
        {
            AcquireContinuous(nImages, offsetX, offsetY, width, height, 0, callback);
        }

        /// <summary>
        /// A new random value is produced on every read, so two reads of the property differ.
        /// </summary>
        public string SerialNumber => Guid.NewGuid().ToString().Replace("-", "");
        public string FriendlyName => "In-Memory Camera";

        public CameraAvailableResult IsCameraAvailable()
        {
            return CameraAvailableResult.Available;
        }

        public int XResolution => 1280;
        public int YResolution => 960;
        public int Dpi => PylonCameraManager.DpiForLowResolution;

        public IDisposable Open() => null;

        public void Dispose()
        {
            
        }
    }
}
