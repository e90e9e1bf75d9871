/*
 * Extends MissionSlim with monadic, start and tutorial fields, and reads extra settings from the
 * mission's external_json string. That string is deserialized on first access into ExternalJson
 * and cached. The points multiplier, adjusted points and special tile id are all read from the
 * cached object. TotalPoints and GetSpecialTileInfoAsync build on those values.
 */
using System;
using System.Threading.Tasks;
using Obvetix.Native.Core.Utilities;
using Newtonsoft.Json;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI
{
    public class MissionSlimEx : MissionSlim
    {
        ExternalJson _externalJson;

        public MissionSlimEx()
        {
        }
        
        public Guid? monadic_variant_id { get; set; }

        public bool has_started { get; set; }
        
        public DateTimeOffset? in_use { get; set; }
        
        public TutorialMapKind tutorial_map_kind { get; set; }

        public ExternalJson ExternalJson
        {
            get
            {
                // Parses once and caches the result, so changes to external_json after the first
                // successful read are not seen. A blank string leaves the cache null, and every
                // read checks the string again.
                if (_externalJson == null && !string.IsNullOrWhiteSpace(external_json))
                {
                    _externalJson = JsonConvert.DeserializeObject<ExternalJson>(external_json);
                }
                return _externalJson;
            }
        }

        public int TotalPoints
        {
            get
            {
                var totalPoints = points;
                // Only a positive multiplier applies: 50 points with multiplier 3 gives 150, and a
                // multiplier of 0 or a missing one leaves 50.
                if (this.PointsMultiplier > 0)
                {
                    totalPoints *= this.PointsMultiplier;
                }
                return totalPoints;
            }
        }

        public bool HasSpecialTile => !string.IsNullOrWhiteSpace(this.ExternalJson?.SpecialTileID);

        public string SpecialTileID => this.ExternalJson?.SpecialTileID;

        public int PointsMultiplier => this.ExternalJson?.PointsMultiplier ?? default;

        public int AdjustedPoints => this.ExternalJson?.AdjustedPoints ?? default;

        public bool ShouldShowPrerollForAction
        {
            get
            {
                // Extended-demographics missions that have a preroll show it unless passive
                // preroll is enabled. Monadic actions also hide it for hidden preroll. All other
                // missions show it whenever a preroll kind is set.
                if (mission_kind == MissionKind.ExtendedDemographics && first_action.preroll_kind != PreRollKind.NoPreroll)
                {
                    return !first_action.passive_preroll_enabled;
                }

                if (has_monadic && first_action.has_monadic)
                {
                    //Take into account specific actions in a monadic experience
                    return !first_action.passive_preroll_enabled && !first_action.hidden_preroll_enabled;
                }

                //Normal display
                return first_action.preroll_kind != PreRollKind.NoPreroll;
            }
        }

        public Task<SpecialTileInfo> GetSpecialTileInfoAsync()
        {
            return CoreUtility.ExecuteFunctionAsync("MissionSlimEx.GetSpecialTileInfoAsync", async () =>
            {
                // Returns null without calling the mission protocol when the external JSON has no
                // special tile id.
                if (!this.HasSpecialTile)
                {
                    return null;
                }
                return await (Microsoft.Maui.Controls.Application.Current as MainApp)
                    .ObvetixApplication.MissionProtocol.GetSpecialTileAsync(Guid.Parse(this.ExternalJson.SpecialTileID));
            });
        }

    }

    /// <summary>
    /// Maps the snake_case keys of external_json. The ints are nullable so a missing key stays
    /// null, and MissionSlimEx turns that into 0.
    /// </summary>
    public class ExternalJson
    {
        [JsonProperty ("adjusted_points")]
        public int? AdjustedPoints { get; set; }

        [JsonProperty ("points_multiplier")]
        public int? PointsMultiplier { get; set; }

        [JsonProperty ("special_tile_id")]
        public string SpecialTileID { get; set; }
    }
}
