/*
 * Enums used in API requests and reports. Each EnumMember value gives the text a member takes when
 * a serializer honours that attribute. ReportType fixes its numbers at 0 to 2; the other enums
 * number their members implicitly from 0 in declaration order, so reordering members changes their
 * numeric values.
 */
using System;
using System.Runtime.Serialization;

namespace Garsania.Api
{
    public enum ReportType
    {
        [EnumMember(Value = "short")]
        Short = 0,

        [EnumMember(Value = "long")]
        Long = 1,

        [EnumMember(Value = "main")]
        Main = 2
    }

    [Serializable]
    public enum RequestEnvironment
    {
        [EnumMember(Value = "maritime")]
        Maritime,
        [EnumMember(Value = "mediterranean")]
        Mediterranean,
        [EnumMember(Value = "subtropical")]
        Subtropical,
        [EnumMember(Value = "continental")]
        Continental
    }

    [Serializable]
    public enum RequestGender
    {
        [EnumMember(Value = "male")]
        Male,

        [EnumMember(Value = "female")]
        Female
    }

    [Serializable]
    public enum RequestSymptomName
    {
        [EnumMember(Value = "asthma")]
        Asthma,
        [EnumMember(Value = "rhinitis")]
        Rhinitis,
        [EnumMember(Value = "conjunctivitis")]
        Conjunctivitis,
        [EnumMember(Value = "urticaria")]
        Urticaria,
        [EnumMember(Value = "angioedema")]
        Angioedema,
        /// <summary>
        /// The serialized text contains spaces ('oral allergy syndrome'), so it differs from the
        /// member name by more than letter case.
        /// </summary>
        [EnumMember(Value = "oral allergy syndrome")]
        OralAllergySyndrome,
        [EnumMember(Value = "eczema")]
        Eczema,
        [EnumMember(Value = "anaphylaxis")]
        Anaphylaxis,
        [EnumMember(Value = "gastroenteric symptoms")]
        GastroentericSymptoms
    }

    [Serializable]
    public enum RequestSymptomValue
    {
        [EnumMember(Value = "seasonal")]
        Seasonal,
        [EnumMember(Value = "perennial")]
        Perennial
    }
}
