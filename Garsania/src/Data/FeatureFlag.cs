/*
 * Quality flags for a feature; NotSet is 0, the default value.
 */
namespace Garsania.Data
{
    public enum FeatureFlag
    {
        NotSet = 0,
        Bad = 1,
        Absent = 2,
        Present = 3,
        Good = 4,
        Warning = 5
    }
}
