// Stand-in for the Basler pylon camera SDK (not served by any registry; see README, "Stand-ins").
// Parameter names and a parameter store; only the parameters the camera manager sets or reads.
using System.Collections.Generic;

namespace Basler.Pylon
{
    public class IntegerName
    {
        public IntegerName(string name) { Name = name; }
        internal string Name { get; }
    }

    public class FloatName
    {
        public FloatName(string name) { Name = name; }
        internal string Name { get; }
    }

    public class BooleanName
    {
        public BooleanName(string name) { Name = name; }
        internal string Name { get; }
    }

    public class EnumName
    {
        public EnumName(string name) { Name = name; }
        internal string Name { get; }
    }

    public class AutoName : EnumName
    {
        public AutoName(string name) : base(name) { }
        public string Off => "Off";
        public string Once => "Once";
    }

    public class LineSelectorName : EnumName
    {
        public LineSelectorName() : base("LineSelector") { }
        public string Line2 => "Line2";
    }

    public class LineModeName : EnumName
    {
        public LineModeName() : base("LineMode") { }
        public string Output => "Output";
    }

    public class UserOutputSelectorName : EnumName
    {
        public UserOutputSelectorName() : base("UserOutputSelector") { }
        public string UserOutput2 => "UserOutput2";
    }

    public class LineSourceName : EnumName
    {
        public LineSourceName() : base("LineSource") { }
        public string UserOutput2 => "UserOutput2";
    }

    public static class PLCamera
    {
        public static readonly IntegerName SensorWidth = new IntegerName("SensorWidth");
        public static readonly IntegerName SensorHeight = new IntegerName("SensorHeight");
        public static readonly IntegerName Width = new IntegerName("Width");
        public static readonly IntegerName Height = new IntegerName("Height");
        public static readonly IntegerName OffsetX = new IntegerName("OffsetX");
        public static readonly IntegerName OffsetY = new IntegerName("OffsetY");
        public static readonly FloatName Gamma = new FloatName("Gamma");
        public static readonly FloatName Gain = new FloatName("Gain");
        public static readonly FloatName ExposureTime = new FloatName("ExposureTime");
        public static readonly AutoName GainAuto = new AutoName("GainAuto");
        public static readonly AutoName ExposureAuto = new AutoName("ExposureAuto");
        public static readonly LineSelectorName LineSelector = PLUsbCamera.LineSelector;
        public static readonly LineModeName LineMode = PLUsbCamera.LineMode;
        public static readonly UserOutputSelectorName UserOutputSelector = PLUsbCamera.UserOutputSelector;
        public static readonly LineSourceName LineSource = PLUsbCamera.LineSource;
        public static readonly BooleanName LineInverter = new BooleanName("LineInverter");
        public static readonly BooleanName UserOutputValue = new BooleanName("UserOutputValue");
    }

    public static class PLUsbCamera
    {
        public static readonly LineSelectorName LineSelector = new LineSelectorName();
        public static readonly LineModeName LineMode = new LineModeName();
        public static readonly UserOutputSelectorName UserOutputSelector = new UserOutputSelectorName();
        public static readonly LineSourceName LineSource = new LineSourceName();
    }

    public static class PLCameraInstance
    {
        public static readonly IntegerName MaxNumBuffer = new IntegerName("MaxNumBuffer");
    }

    /// <summary>
    /// One value of the store.
    /// </summary>
    public class Parameter<T>
    {
        private readonly Dictionary<string, object> _values;
        private readonly string _name;

        internal Parameter(Dictionary<string, object> values, string name)
        {
            _values = values;
            _name = name;
        }

        public T GetValue()
        {
            // A parameter that was never set reads as default(T), so Gain, for example, reads 0
            // and an enum reads null. Pylon instead reads the camera's current value.
            return _values.TryGetValue(_name, out var value) ? (T)value : default(T);
        }

        public void SetValue(T value)
        {
            // Any value is stored without checks here, whereas pylon rejects a value outside the
            // parameter's range or a name that is not among the enum's entries.
            _values[_name] = value;
        }
    }

    public class ParameterCollection
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        internal ParameterCollection(long sensorWidth, long sensorHeight, double exposureTime)
        {
            _values[PLCamera.SensorWidth.Name] = sensorWidth;
            _values[PLCamera.SensorHeight.Name] = sensorHeight;
            _values[PLCamera.Width.Name] = sensorWidth;
            _values[PLCamera.Height.Name] = sensorHeight;
            _values[PLCamera.OffsetX.Name] = 0L;
            _values[PLCamera.OffsetY.Name] = 0L;
            _values[PLCamera.ExposureTime.Name] = exposureTime;
        }

        public Parameter<long> this[IntegerName name] => new Parameter<long>(_values, name.Name);
        public Parameter<double> this[FloatName name] => new Parameter<double>(_values, name.Name);
        public Parameter<bool> this[BooleanName name] => new Parameter<bool>(_values, name.Name);
        public Parameter<string> this[EnumName name] => new Parameter<string>(_values, name.Name);
    }
}
