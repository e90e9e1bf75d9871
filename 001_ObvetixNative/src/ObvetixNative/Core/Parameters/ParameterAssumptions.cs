/*
 * Holds two query parameter name constants and an enum of four parent action fragment kinds, with
 * OpenEnded as its default.
 */
namespace Obvetix.Native.Core.Parameters
{
    public static class ParameterAssumptions
    {
        public const string TRACK_PREFIX_QUERY_NAME = "track_prefix";
        public const string NAVIGATION_QUERY_NAME = "navigation";

    }

    public enum ParentActionFragmentType
    {
        OpenEnded,
        NumericOpenEnded,
        MaxDiff,
        Scale
    }
}
