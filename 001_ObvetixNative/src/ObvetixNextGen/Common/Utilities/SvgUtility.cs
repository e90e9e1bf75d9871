using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Maui.Storage;

namespace Obvetix.Native.Core.Utilities;

public class SvgUtility
{
    /// <summary>
    /// Takes the uri and parses it for the element Id.
    /// It then uses the search text to find a replaces with the replace with text.
    /// It returns a string that represents the svg with new text injected.
    /// If the Element Id is not found it will return the full unmodified svg.
    /// </summary>
    /// <returns>Svg with new text injected.</returns>
    public static Task<string> InjectTextAsync(string resourcePath, string elementId, string searchText, string replaceWith)
    {
        return CoreUtility.ExecuteFunctionAsync<string>(
            $"{nameof(SvgUtility)}.{nameof(InjectTextAsync)}",
            async () =>
            {
                var sb = new StringBuilder();
                //open SVG
                await using var stream = await FileSystem.OpenAppPackageFileAsync(resourcePath);
                using var reader = new StreamReader(stream);

                //iterate over lines of svg
                while (!reader.EndOfStream)
                {
                    // Only lines that hold both the exact id attribute and "<text" are changed, so
                    // the id and the text element must share one line.
                    var line = await reader.ReadLineAsync();

                    //if svg path and has element id string
                    if (!string.IsNullOrWhiteSpace(line) && line.Contains($"id=\"{elementId}\"") && line.Contains("<text"))
                    {
                        //replace with new string 

                        //regex with segregation group
                        Regex r = new("(>" + Regex.Escape(searchText) + "<)");
                        //split with regex segregation
                        var matches = r.Split(line);
                        //should only split results if regex was matched and found more in enumerable
                        if (matches.Length > 1)
                        {
                            //replace only the text 
                            var modified = matches[1].Replace(searchText, replaceWith);
                            // The capture group keeps each match in the Split output. With
                            // searchText "Old", `<text id="a">Old</text>` gives [`<text id="a"`,
                            // `>Old<`, `/text>`], so only the first match on a line is rewritten.
                            matches[1] = modified;

                            //rebuild string from array
                            line = string.Concat(matches);

                        }
                    }
                    //add line to file
                    sb.AppendLine(line);

                }
                // AppendLine re-adds every line, so line endings become Environment.NewLine and
                // the result ends with one.
                return sb.ToString();

            });
    }


}
