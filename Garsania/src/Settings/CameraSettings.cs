/*
 * Base for camera window and exposure settings kept as a semicolon-separated key=value string.
 * ParseValue reads one integer per key, and ToString writes the same format back, so a value
 * round-trips.
 */
namespace Garsania.Settings
{
    public abstract class CameraSettings
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Exposure { get; set; }

        protected int ParseValue(string setting, string key, int defaultValue)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new System.ArgumentOutOfRangeException(nameof(key));
            }

            foreach (var part in (setting ?? "").Split(';'))
            {
                // The prefix match is case-sensitive, and a part that fails TryParse does not stop
                // the search, so "X=a;X=5" yields 5.
                if (part.StartsWith(key + "=") && int.TryParse(part.Substring(key.Length + 1), out var value))
                {
                    return value;
                }
            }

            return defaultValue;
        }

        public override string ToString()
        {
            return $"X={X};Y={Y};W={Width};H={Height};EXP={Exposure};";
        }
    }
}
