/*
 * Keeps the time of the last app review prompt in a file under the app data directory. Writing
 * replaces the whole file with the value's default string form, and reading parses the file's last
 * line back. Both sides therefore rely on the same culture's date format.
 */
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Core.Utilities
{
    public static class ReviewPromptUtility
    {
        /// <summary>
        /// The Review prompt file name
        /// </summary>
        public static string ReviewPromptFileName = "ReviewPromptFile";

        /// <summary>
        /// The path is rebuilt on each access, so a change to the public ReviewPromptFileName
        /// redirects both reading and writing.
        /// </summary>
        private static string ReviewPromptFilePath =>
            Path.Combine(FileSystem.AppDataDirectory, ReviewPromptFileName);

        /// <summary>
        /// Updates the last review prompt date.
        /// </summary>
        /// <param name="promptTimeOffsetUtc">The prompt time offset UTC.</param>
        public static void UpdateLastReviewPromptDate(this DateTimeOffset promptTimeOffsetUtc)
        {
            CoreUtility.ExecuteMethod(
                $"{nameof(ReviewPromptUtility)}.{nameof(UpdateLastReviewPromptDate)}",
                () =>
                {
                    // WriteAllText overwrites the file, so each call leaves just the latest prompt
                    // time in it.
                    File.WriteAllText(ReviewPromptFilePath, promptTimeOffsetUtc.ToString());
                }
            );
        }

        /// <summary>
        /// Retrieves the last review prompt date time offset.
        /// </summary>
        /// <returns>The last review prompt date time offset.</returns>
        public static DateTimeOffset? RetrieveLastReviewPromptDTO()
        {
            return CoreUtility.ExecuteFunction(
                $"{nameof(ReviewPromptUtility)}.{nameof(RetrieveLastReviewPromptDTO)}",
                () =>
                {
                    if (File.Exists(ReviewPromptFilePath))
                    {
                        var fileLines = File.ReadAllLines(ReviewPromptFilePath);
                        var count = fileLines.Length;

                        var lastLineValue = fileLines[count - 1];
                        // A last line that does not parse is logged and yields null, the same
                        // result as when the file does not exist.
                        try
                        {
                            return DateTimeOffset.Parse(lastLineValue);
                        }
                        catch (Exception ex)
                        {
                            CoreUtility.Logger.LogError("ReviewPromptUtility.RetrieveLastReviewPromptDTO", ex, null);
                            DateTimeOffset? datetimeOffset = default;
                            return datetimeOffset;
                        }

                    }

                    // With no file, default here is null for the nullable DateTimeOffset return
                    // type.
                    return default;
                }
            );
        }
    }
}
