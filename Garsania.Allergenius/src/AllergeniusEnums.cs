/*
 * Defines the fixed value sets the Allergenius request carries: report type, gender, patient
 * environment, symptom names and symptom values. Each enum uses StringEnumConverter, so Json.NET
 * writes the EnumMember text instead of the number. For example, Environment NotStated is sent as
 * "not_stated". Changing a wire name changes what the service receives. Renaming a member breaks
 * the by-name match with older stored values.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Garsania.Allergenius
{
    /// <summary>
    /// The EnumMember values are the wire names; the member names are matched by name against
    /// the legacy Garsania.Api enums when older measurements are read.
    /// </summary>
    [Serializable]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AllergeniusReportType
    {
        /// <summary>
        /// Raven is the only report type, so every request carries "raven". The patient's
        /// raven_include_total_ige flag belongs to this report.
        /// </summary>
        [EnumMember(Value = "raven")]
        Raven
    }

    [Serializable]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AllergeniusGender
    {
        [EnumMember(Value = "male")]
        Male,
        [EnumMember(Value = "female")]
        Female
    }

    /// <summary>
    /// The last four are the legacy Garsania.Api.RequestEnvironment names, kept so that older
    /// measurements can be read.
    /// </summary>
    [Serializable]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AllergeniusEnvironment
    {
        /// <summary>
        /// NotStated is member 0, so a patient whose Environment is never set sends "not_stated".
        /// </summary>
        [EnumMember(Value = "not_stated")]
        NotStated,
        [EnumMember(Value = "pollen")]
        Pollen,
        [EnumMember(Value = "companion")]
        Companion,
        [EnumMember(Value = "farming")]
        Farming,
        /// <summary>
        /// Maritime starts the four legacy names. Their member names must keep matching the older
        /// enum exactly, or older measurements no longer map onto them.
        /// </summary>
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
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AllergeniusSymptomName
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
        /// The wire text is sent exactly as written, spaces included.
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
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AllergeniusSymptomValue
    {
        /// <summary>
        /// AllergeniusSymptom.Value is a collection, so one symptom can carry several of these, for
        /// example Severe together with Seasonal.
        /// </summary>
        [EnumMember(Value = "mild")]
        Mild,
        [EnumMember(Value = "severe")]
        Severe,
        [EnumMember(Value = "seasonal")]
        Seasonal,
        [EnumMember(Value = "perennial")]
        Perennial,
        /// <summary>
        /// This wire name uses underscores, unlike the spaced symptom names.
        /// </summary>
        [EnumMember(Value = "seasonal_and_perennial")]
        SeasonalAndPerennial
    }
}
