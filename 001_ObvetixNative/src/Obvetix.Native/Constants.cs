namespace Obvetix.Native
{
    /// <summary>
    /// Font sizes and line heights of the mission texts built in code.
    /// </summary>
    public static class Constants
    {
        public const double FONTSIZE_TWELVE = 12;
        public const double FONTSIZE_SIXTEEN = 16;
        public const double FONTSIZE_TWENTY = 20;
        public const double FONTSIZE_TWENTY_EIGHT = 28;

        public const double LINE_HEIGHT_1_5 = 1.5;
    }
}
