using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Garsania.Allergenius;
using Garsania.Data;

namespace Garsania.Storage
{
    /// <summary>
    /// Lets the binary formatter build only the types a stored measurement holds, with lists,
    /// arrays and nullables of them: the measurement and its data set (whose own serialization adds
    /// a Version), its enums and drawing structs, the interpretation inputs and the legacy Api types
    /// of older files. Any other type named in a file throws before it is built.
    /// </summary>
    public sealed class MeasurementSerializationBinder : SerializationBinder
    {
        private static readonly Type[] AllowedTypes =
        {
            typeof(MeasurementResult), typeof(AnalysisDataSet), typeof(ActionMode), typeof(DrawingMode),
            typeof(Point), typeof(PointF), typeof(Rectangle), typeof(RectangleF), typeof(Version),
            typeof(AllergeniusGender), typeof(AllergeniusEnvironment), typeof(AllergeniusSymptom), typeof(AllergeniusSymptomName), typeof(AllergeniusSymptomValue),
            typeof(Api.ReportResponse), typeof(Api.ReportResponse.ReportPart), typeof(Api.ReportResponse.SubReportPart),
            typeof(Api.RequestGender), typeof(Api.RequestEnvironment), typeof(Api.ReportRequest.RequestPatient.RequestSymptom),
            typeof(Api.RequestSymptomName), typeof(Api.RequestSymptomValue),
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

        private static bool IsAllowed(Type type) =>
            AllowedTypes.Contains(type)
            || (type.IsArray && IsAllowed(type.GetElementType()))
            || (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Nullable<>))
                && IsAllowed(type.GetGenericArguments()[0]));
    }
}
