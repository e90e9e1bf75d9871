/*
 * Provides localized strings from an in-memory cache, filled on demand from JSON localization
 * files, with each entry stored under its section and token. CacheTokenValuesForSections skips
 * sections already cached. It then tries three sources in order, stopping once every requested
 * section is found: the downloaded file for the current culture, the app-data file for the current
 * culture, and the default-culture file. LoadTokensFromFile removes each section it loads from the
 * shared pending list, so later sources only fill in what is still missing. Localize reads only
 * the cache, so sections must be cached first or callers get their default text back.
 * MoveLocalizationFilesToLocal copies embedded localization resources into app data when the build
 * number rises.
 */
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Utilities;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Reflection;

namespace Obvetix.Native.Core
{
    public class ObvetixLanguage : BaseClass, IObvetixLanguage
    {
        /// <summary>
        /// Maps section to token name to text. A section that has a key here counts as loaded, so
        /// later cache calls never reread it.
        /// </summary>
        private readonly Dictionary<I18NTokenSection, Dictionary<string, string>> _languageTokens = new Dictionary<I18NTokenSection, Dictionary<string, string>>();

        /// <summary>
        /// Localizes the specified default text with no section.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="defaultText">The default text.</param>
        /// <returns>System.String.</returns>
        [Obsolete("Use Localize method that includes section")]
        public string Localize(I18NToken token, string defaultText)
        {
            // Forwards to the section overload using the general section.
            return CoreUtility.ExecuteFunction($"{nameof(ObvetixLanguage)}.{nameof(Localize)}", () => Localize(I18NTokenSection.general, token, defaultText));
        }

        /// <summary>
        /// Localizes the specified token.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="token">The token.</param>
        /// <param name="defaultText">The default text.</param>
        /// <returns>System.String.</returns>
        public string Localize(I18NTokenSection section, I18NToken token, string defaultText)
        {
            return CoreUtility.ExecuteFunction($"{nameof(ObvetixLanguage)}.{nameof(Localize)}", () =>
            {
                var result = defaultText;
                // Looks up by the token's enum name. If the section is not cached or the key is
                // absent, the caller's defaultText is returned unchanged.
                if (_languageTokens.TryGetValue(section, out var tokensForSection))
                {
                    if (tokensForSection.ContainsKey(token.ToString()))
                    {
                        result = tokensForSection[token.ToString()];
                    }
                }
                return result;
            });
        }

        /// <summary>
        /// Caches the token values for sections.
        /// </summary>
        /// <param name="sections">The sections.</param>
        public void CacheTokenValuesForSections(params I18NTokenSection[] sections)
        {
            CoreUtility.ExecuteMethod($"{nameof(ObvetixLanguage)}.{nameof(CacheTokenValuesForSections)}", () =>
            {
                // Wraps the array in a list. The list overload copies it again, so the caller's
                // array is not modified.
                CacheTokenValuesForSections(new List<I18NTokenSection>(sections));
            });
        }

        /// <summary>
        /// Caches the token values for sections.
        /// </summary>
        /// <param name="sections">The sections.</param>
        public void CacheTokenValuesForSections(List<I18NTokenSection> sections)
        {
            CoreUtility.ExecuteMethod($"{nameof(ObvetixLanguage)}.{nameof(CacheTokenValuesForSections)}", () =>
            {
                //copy the requested sections
                var internalSections = new List<I18NTokenSection>(sections);


                //remove any existing sections that we have already loaded
                for (var x = internalSections.Count - 1; x >= 0; x--)
                {
                    // Iterating backwards keeps the indices not yet visited stable while items are
                    // removed.
                    if (_languageTokens.ContainsKey(internalSections[x]))
                    {
                        internalSections.Remove(internalSections[x]);
                    }
                }

                //if all the sections are loaded then we are done
                if (internalSections.Count == 0)
                    return;

                //first use the tokens the backend sent for the present culture (saved by GetLocalizationTokensIfNecessaryAsync)
                var downloadedFileName = Path.Combine(FileSystem.AppDataDirectory, AppAssumptions.LOCALIZATION_FOLDER_NAME, string.Format(AppAssumptions.LOCALIZATION_FILE_CULTURE_FORMAT, API.Application.CurrentCultureName));
                // LoadTokensFromFile removes every section it finds from internalSections, which
                // is why the count checks between sources work.
                if (File.Exists(downloadedFileName))
                {
                    LoadTokensFromFile(downloadedFileName, internalSections);
                }

                //if all the sections are loaded then we are done
                if (internalSections.Count == 0)
                    return;

                //then attempt to find the localization file for the present culture
                var localizationFileName = Path.Combine(FileSystem.AppDataDirectory, string.Format(AppAssumptions.LOCALIZATION_FILE_PATH_FORMAT, API.Application.CurrentCultureName));
                if (File.Exists(localizationFileName))
                {
                    LoadTokensFromFile(localizationFileName, internalSections);
                }

                //if all the sections are loaded then we are done
                if (internalSections.Count == 0)
                    return;

                //the requested locale json file does not exist, so let's try to load the default locale file
                localizationFileName = string.Format(AppAssumptions.LOCALIZATION_FILE_PATH_FORMAT, AppAssumptions.DEFAULT_LOCALIZATION_CULTURE);

                // This path is not combined with AppDataDirectory. When File.Exists does not find
                // it, LoadTokensFromFile opens it from the app package instead. Sections still
                // missing after this stay uncached.
                LoadTokensFromFile(localizationFileName, internalSections);
            });
        }

        private void LoadTokensFromFile(string fileName, List<I18NTokenSection> internalSections)
        {
            CoreUtility.ExecuteMethod($"{nameof(ObvetixLanguage)}.{nameof(LoadTokensFromFile)}", () =>
            {
                // The package read is asynchronous and is waited on synchronously here. The reader
                // is disposed when the lambda ends.
                using var stream = File.Exists(fileName) ? File.OpenRead(fileName) : FileSystem.OpenAppPackageFileAsync(fileName).Result;
                using var streamReader = new StreamReader(stream);
                using var textReader = new JsonTextReader(streamReader);

                var serializer = new JsonSerializer();

                while (textReader.Read())
                {
                    I18NTokenSection section;
                    // Every token value is parsed, but only a property name counts as a section
                    // header, as checked on the next line.
                    var isSection = Enum.TryParse<I18NTokenSection>(textReader.Value?.ToString(), out section);

                    // Unrequested or unknown property names are skipped, and reading continues
                    // into their contents.
                    if (textReader.TokenType == JsonToken.PropertyName && isSection && internalSections.Contains(section))
                    {
                        while (textReader.Read())
                        {
                            // Advances past the section's property name to the object that holds
                            // its token/value pairs.
                            if (textReader.TokenType == JsonToken.StartObject)
                            {
                                //this is the section we are looking for, read its tokens
                                var sectionDictionary = serializer.Deserialize<Dictionary<string, string>>(textReader);
                                if (sectionDictionary != null)
                                {
                                    // Merges into any existing dictionary for the section, so keys
                                    // read later overwrite earlier ones.
                                    if (!_languageTokens.TryGetValue(section, out var tokensForSection))
                                    {
                                        tokensForSection = [];
                                    }

                                    foreach (var item in sectionDictionary)
                                    {
                                        tokensForSection[item.Key] = item.Value;
                                    }

                                    _languageTokens[section] = tokensForSection;

                                    // Marks the section as found, both for this file and for the
                                    // caller's remaining fallbacks. The break then returns to the
                                    // outer loop, which resumes after the deserialized object.
                                    internalSections.Remove(section);

                                    //break out of the inner while loop
                                    break;
                                }
                            }
                        }
                    }

                    //if all the sections are loaded then we are done
                    if (internalSections.Count == 0)
                        return;
                }
            });
        }

        public void MoveLocalizationFilesToLocal()
        {
            CoreUtility.ExecuteMethod($"{nameof(ObvetixLanguage)}.{nameof(MoveLocalizationFilesToLocal)}", () =>
            {
                // A build number that is not an integer parses as 0. That value is then both
                // compared and stored.
                int.TryParse(API.ViewPlatform.BuildNumber, out var intBuildNumber);

                var latestBuildNumber = AppPreferences.AppPreferencesUtility.GetLatestLocalizationBuildNumber();
                // Copies only when the stored build number is lower. For example, a stored 120
                // with a current 121 copies; a stored 121 returns at once.
                if (latestBuildNumber >= intBuildNumber)
                    return;

                var assembly = Assembly.GetExecutingAssembly();
                // Matches resource names containing the lowercase substring localization, compared
                // case-sensitively.
                var localizationFileNames = assembly.GetManifestResourceNames().Where(t => t.Contains("localization")).ToList();
                foreach(var localizationFileName in localizationFileNames)
                {
                    try
                    {
                        var fileNameParts = localizationFileName.Split('.');
                        if (fileNameParts.Length < 2)
                            continue;

                        var localLocalizationJsonDirectory = FileSystem.AppDataDirectory;
                        // The culture is the second-to-last dot segment. For example, a resource
                        // named X.localization.en-US.json yields en-US.
                        var cultureName = fileNameParts[^2];
                        var localLocalizationJsonFile = string.Format(AppAssumptions.LOCALIZATION_FILE_PATH_FORMAT, cultureName);
                        var localLocalizationPath = Path.Combine(localLocalizationJsonDirectory, localLocalizationJsonFile);

                        using Stream sourceStream = assembly.GetManifestResourceStream(localizationFileName);
                        if (sourceStream != null)
                        {
                            // File.Create overwrites any existing app-data copy for that culture.
                            using (Stream fileStream = File.Create(localLocalizationPath))
                            {
                                sourceStream.CopyTo(fileStream);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one resource is logged and the loop continues with the
                        // rest.
                        Logger.LogError($"{nameof(ObvetixLanguage)}.{nameof(MoveLocalizationFilesToLocal)}", e);
                    }
                }
                // Stored even if some copies failed, so those files are not retried until the
                // build number rises again.
                AppPreferences.AppPreferencesUtility.SetLatestLocalizationBuildNumber(intBuildNumber);
            });
        }
    }
}
