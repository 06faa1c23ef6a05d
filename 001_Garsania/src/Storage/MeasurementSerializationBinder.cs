using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;

namespace Garsania.Storage
{
    /// <summary>
    /// Lets the binary formatter build only the types a stored measurement holds: the program's own
    /// (the Garsania assemblies), primitives, strings, dates, versions (the data set's), enums,
    /// System.Drawing's points and rectangles, and arrays, lists and nullables of these. Any other
    /// type named in a file throws before it is built.
    /// </summary>
    public sealed class MeasurementSerializationBinder : SerializationBinder
    {
        private static readonly Type[] AllowedTypes =
        {
            typeof(string), typeof(decimal), typeof(DateTime), typeof(TimeSpan), typeof(Guid), typeof(Version),
            typeof(Point), typeof(PointF), typeof(Rectangle), typeof(RectangleF), typeof(Size), typeof(SizeF),
            typeof(List<>), typeof(Nullable<>),
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            var type = Type.GetType(typeName + ", " + assemblyName);

            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException($"Type '{typeName}' from '{assemblyName}' is not allowed in a measurement.");
            }

            return type;
        }

        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }

            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                return IsAllowed(type.GetGenericTypeDefinition()) && Array.TrueForAll(type.GetGenericArguments(), IsAllowed);
            }

            return type.IsPrimitive || type.IsEnum || Array.IndexOf(AllowedTypes, type) >= 0
                   || type.Assembly.GetName().Name.StartsWith("Garsania", StringComparison.Ordinal);
        }
    }
}
