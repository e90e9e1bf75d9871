using Newtonsoft.Json;
using Suzy.SDK.Models;
using DbModels = Obvetix.Native.Data.Models.Database;
using UIModels = Obvetix.Native.Data.Models.UI;
using UIRewards = Obvetix.Native.Data.Models.UI.Rewards;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Stored models as the screens use them.
    /// </summary>
    public static class _UIMapping
    {
        static List<TOut> Map<TIn, TOut>(List<TIn> models, Func<TIn, TOut> map)
        {
            return models?.Where(x => x != null).Select(map).ToList() ?? new List<TOut>();
        }

        public static UIModels.Tile ToUIModel(this DbModels.Tile tile)
        {
            if (tile == null)
                return null;

            return new UIModels.Tile
            {
                Position = tile.position,
                Color = string.IsNullOrEmpty(tile.color) ? null : Color.FromArgb(tile.color),
                Column = tile.column,
                Row = tile.row,
                Complete = tile.complete,
                Blank = tile.blank,
                IsVisible = tile.is_visible,
                CurrentTranslationX = tile.current_translation_x,
                CurrentTranslationY = tile.current_translation_y,
                CurrentDrop = tile.current_drop,
                CurrentOpacity = tile.current_opacity,
                CurrentScale = tile.current_scale,
                CurrentRotation = tile.current_rotation,
                mission_id = Guid.TryParse(tile.mission_id, out Guid missionID) ? missionID : null
            };
        }

        public static List<UIModels.Tile> ToUIModels(this List<DbModels.Tile> tiles) => Map(tiles, ToUIModel);

        /// <summary>
        /// Maps the SDK's mission to the app's, keeping all its JSON fields.
        /// </summary>
        public static UIModels.MissionSlimEx ToUIModel(this MissionSlim mission)
        {
            return mission == null ? null : JsonConvert.DeserializeObject<UIModels.MissionSlimEx>(JsonConvert.SerializeObject(mission));
        }

        /// <summary>
        /// The stored mission as the SDK sent it (all its wire fields), with its local state.
        /// </summary>
        public static UIModels.MissionSlimEx ToUIModel(this DbModels.Mission mission)
        {
            if (mission == null || string.IsNullOrEmpty(mission.json))
                return null;

            var result = JsonConvert.DeserializeObject<UIModels.MissionSlimEx>(mission.json);
            result.has_started = mission.has_started;
            result.in_use = mission.in_use;

            return result;
        }

        public static List<UIModels.MissionSlimEx> ToUIModels(this List<DbModels.Mission> missions) => Map(missions, ToUIModel);

        public static UIModels.Monadic ToUIModel(this DbModels.Monadic monadic)
        {
            if (monadic == null)
                return null;

            return new UIModels.Monadic
            {
                MissionID = monadic.mission_id,
                MonadicVariantID = monadic.monadic_variant_id,
                AssignedStampUtc = monadic.assigned_stamp_utc
            };
        }

        public static UIModels.State ToUIModel(this DbModels.State state)
        {
            if (state == null)
                return null;

            return new UIModels.State
            {
                MissionsRetrievedUTC = state.MissionsRetrievedUTC,
                SwatchOffset = state.SwatchOffset
            };
        }

        public static UIRewards.RewardGroupInfo ToUIModel(this DbModels.RewardGroupInfo rewardGroup, UIRewards.RewardGroupInfo result)
        {
            if (rewardGroup == null)
                return null;

            result ??= new UIRewards.RewardGroupInfo();
            result.RewardGroupID = rewardGroup.reward_group_id;
            result.RewardGroupName = rewardGroup.reward_group_name;
            result.MinPoints = rewardGroup.min_points;
            result.MaxPoints = rewardGroup.max_points;
            result.RewardCategory = (RewardCategory)rewardGroup.reward_category;
            result.Photo = string.IsNullOrWhiteSpace(rewardGroup.photo_url) ? null : ImageSource.FromUri(new Uri(rewardGroup.photo_url));

            return result;
        }

        public static UIRewards.TrackReward ToUIModel(this DbModels.TrackReward reward)
        {
            if (reward == null)
                return null;

            return new UIRewards.TrackReward
            {
                TrackRewardID = reward.track_reward_id,
                TrackID = reward.track_id,
                RewardGroupID = reward.reward_group_id,
                RewardName = reward.reward_name,
                PointsRequired = reward.points_required,
                Enabled = reward.enabled,
                RewardValue = (decimal)reward.reward_value,
                ExternalIdentifier = reward.external_identifier,
                Priority = reward.priority
            };
        }

        public static List<UIRewards.TrackReward> ToUIModels(this List<DbModels.TrackReward> rewards) => Map(rewards, ToUIModel);

        public static UIRewards.TrackReward ToUIModel(this TrackReward reward, UIRewards.TrackReward defaultValue = null)
        {
            if (reward == null)
                return defaultValue;

            var result = defaultValue ?? new UIRewards.TrackReward();
            result.TrackRewardID = reward.track_reward_id;
            result.TrackID = reward.track_id;
            result.RewardGroupID = reward.reward_group_id;
            result.RewardName = reward.reward_name;
            result.PointsRequired = reward.points_required;
            result.Enabled = reward.enabled;
            result.RewardValue = (decimal)reward.reward_value;
            result.ExternalIdentifier = reward.external_identifier;
            result.Priority = reward.priority;
            result.RewardCategory = reward.reward_category;

            return result;
        }

        public static List<UIModels.RedeemStatusCard> ToUIModels(this List<DbModels.RedeemStatusCard> cards) =>
            Map(cards, x => new UIModels.RedeemStatusCard
            {
                UserTrackRewardId = Guid.TryParse(x.UserTrackRewardId, out Guid id) ? id : Guid.Empty,
                Name = x.Name,
                Value = x.Value,
                RequestDate = x.RequestDate,
                Year = x.Year,
                Points = x.Points,
                Photo = x.Photo,
                Status = (RewardStatus)x.Status,
                Email = x.Email,
                RewardCategory = (RewardCategory)x.RewardCategory,
                StatusText = x.StatusText
            });

        public static List<UIModels.Country> ToUIModels(this List<DbModels.Country> items) =>
            Map(items, x => new UIModels.Country { country_id = x.country_id, country_name = x.country_name, priority = x.priority, code = x.code });

        public static List<UIModels.StateProvience> ToUIModels(this List<DbModels.StateProvience> items) =>
            Map(items, x => new UIModels.StateProvience { state_id = x.state_id, country_id = x.country_id, state_long = x.state_long, state_short = x.state_short, code = x.code });

        public static List<UIModels.Parenting> ToUIModels(this List<DbModels.Parenting> items) =>
            Map(items, x => new UIModels.Parenting { parenting_id = x.parenting_id, parenting_name = x.parenting_name, external_identifier = x.external_identifier, priority = x.priority });

        public static List<UIModels.Ethnicity> ToUIModels(this List<DbModels.Ethnicity> items) =>
            Map(items, x => new UIModels.Ethnicity { ethnicity_id = x.ethnicity_id, ethnicity_name = x.ethnicity_name, external_identifier = x.external_identifier, priority = x.priority });

        public static List<UIModels.Relationship> ToUIModels(this List<DbModels.Relationship> items) =>
            Map(items, x => new UIModels.Relationship { relationship_id = x.relationship_id, relationship_name = x.relationship_name, external_identifier = x.external_identifier, priority = x.priority });

        public static List<UIModels.Education> ToUIModels(this List<DbModels.Education> items) =>
            Map(items, x => new UIModels.Education { education_id = x.education_id, education_name = x.education_name, external_identifier = x.external_identifier, priority = x.priority });

        public static List<UIModels.Household> ToUIModels(this List<DbModels.Household> items) =>
            Map(items, x => new UIModels.Household { household_id = x.household_id, household_name = x.household_name, external_identifier = x.external_identifier, priority = x.priority });

        public static List<UIModels.IncomeLevel> ToUIModels(this List<DbModels.IncomeLevel> items) =>
            Map(items, x => new UIModels.IncomeLevel { income_level_id = x.income_level_id, income_level_name = x.income_level_name, external_identifier = x.external_identifier, priority = x.priority });

        public static List<UIModels.Employment> ToUIModels(this List<DbModels.Employment> items) =>
            Map(items, x => new UIModels.Employment { employment_id = x.employment_id, employment_name = x.employment_name, external_identifier = x.external_identifier, priority = x.priority });

        public static List<UIModels.CountryCode> ToUIModels(this List<DbModels.CountryCode> items) =>
            Map(items, x => new UIModels.CountryCode { ID = x.id, Country = x.country, Code = x.code });

        public static List<UIModels.SpecialTileInfo> ToUIModels(this List<DbModels.SpecialTileInfo> items) =>
            Map(items, x => new UIModels.SpecialTileInfo { special_tile_id = x.special_tile_id, name = x.name, thumbnail_url = x.thumbnail_url, show_tooltip = x.show_tooltip, auto_launch = x.auto_launch });
    }
}
