/*
 * Extension methods that turn SDK response models, and a few UI models, into the database model
 * classes the app stores. Most single-item mappers share one shape: null input gives null, an
 * optional existing record passed as result is filled in place instead of a new one, ids are
 * stored as strings and enums as ints, and the record is returned. Each list mapper runs its
 * single-item mapper once per element. Some mappers also keep the whole source object as JSON next
 * to the flat columns. Nothing is shared between calls, so they can run in any order.
 */
using System.Collections.Generic;

using SuzyModels = Suzy.SDK.Models;
using UIModels = Obvetix.Native.Data.Models.UI;
using DbModels = Obvetix.Native.Data.Models.Database;

using Obvetix.Native.Data.Models.Database;
using Obvetix.Native.Data.Models.UI;
using Newtonsoft.Json;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Holds only static extension methods and no fields, so a call leaves no state behind for the
    /// next one.
    /// </summary>
    public static class _AppMapping
    {
        /// <summary>
        /// Passing an existing record as result updates it in place; any field this method doesn't
        /// assign keeps its earlier value, and a new record is created only when result is null.
        /// </summary>
        public static DbModels.Country ToAppModel(this SuzyModels.Country country, DbModels.Country result = null)
        {
            if (country == null)
                return null;

            if (result == null)
                result = new DbModels.Country();

            // The id is stored in its ToString form, as are most ids in this class, so the
            // database columns hold text rather than the SDK's id type.
            result.country_id = country.country_id.ToString();
            result.country_name = country.country_name;
            result.priority = country.priority;
            result.code = country.code;

            return result;
        }

        /// <summary>
        /// A null list gives an empty list, never null. A null element still adds an entry, which
        /// is null, because ToAppModel returns null for it.
        /// </summary>
        public static List<DbModels.Country> ToAppModels(this List<SuzyModels.Country> countries)
        {
            List<DbModels.Country> output = new List<DbModels.Country>();

            if (countries != null)
                foreach (var country in countries)
                    output.Add(country.ToAppModel());

            return output;
        }

        /// <summary>
        /// Flat columns carry the user fields the app reads directly, and json keeps the whole
        /// source object. Reusing an existing record overwrites most columns, with the exceptions
        /// noted below.
        /// </summary>
        public static DbModels.User ToAppModel(this SuzyModels.UserSlim user, DbModels.User result = null)
        {
            if (user == null)
                return null;

            if (result == null)
                result = new DbModels.User();

            result.user_id = user.user_id.ToString();
            result.user_profile_id = user.user_profile_id.ToString();
            result.first_name = user.first_name;
            result.last_name = user.last_name;
            result.handle = user.handle;
            result.email = user.email;
            result.api_key = user.api_key;
            result.api_secret = user.api_secret;
            result.current_points = user.total_points;
            result.phone_number = user.mobile_phone;
            result.display_name = user.display_name;
            // Enum values are stored as their integer values, so the stored number follows the
            // enum's numbering.
            result.verification_status = (int)user.verification_status;
            result.verification_attempt = user.verification_attempts;
            result.onboarding_status = (int)user.onboarding_status;
            result.last_reward_utc = user.last_reward_utc;
            result.created_utc = user.created_utc;

            // Without a profile, profile_state is not assigned: a new record keeps the default,
            // and a reused record keeps its previous value.
            if (user.profile != null)
                result.profile_state = (int)user.profile.profile_state;

            // The pattern matches any non-null thumbnail. If the thumbnail has no size, width and
            // height fall back to the default value while the url is still copied.
            if (user.GetThumbnail() is { } avatar)
            {
                result.avatar_width = avatar.size?.width ?? default;
                result.avatar_height = avatar.size?.height ?? default;
                result.avatar_url = avatar.url;
            }
            else
            {
                // Clearing all three avatar fields here keeps a reused record from holding the
                // avatar of an earlier mapping when the user now has no thumbnail.
                result.avatar_width = default;
                result.avatar_height = default;
                result.avatar_url = default;
            }

            // tutorial_status is written only when the source value is at or above NotStarted;
            // otherwise the record keeps what it had. tutorial_points on the next line is written
            // every time.
            if (user.tutorial_status >= SuzyModels.TutorialStatus.NotStarted)
                result.tutorial_status = (int)user.tutorial_status;
            result.tutorial_points = user.tutorial_points;

            // The full source user is serialized with Newtonsoft.Json, so fields that have no
            // column here are still kept in the stored record.
            result.json = JsonConvert.SerializeObject(user);

            return result;
        }

        /// <summary>
        /// Config gets no flat columns: the whole app config is stored only as JSON, so reading it
        /// back means deserializing json.
        /// </summary>
        public static DbModels.Config ToAppModel(this SuzyModels.AppConfig config, DbModels.Config result = null)
        {
            if (config == null)
                return null;

            if (result == null)
                result = new DbModels.Config();

            result.json = JsonConvert.SerializeObject(config);

            return result;
        }

        /// <summary>
        /// has_started comes from the caller, not from the mission. The fields that can be queried
        /// are copied into columns, and the full mission is kept as JSON.
        /// </summary>
        public static DbModels.Mission ToAppModel(this SuzyModels.MissionSlim mission, bool has_started, DbModels.Mission result = null)
        {
            if (mission == null)
                return null;

            if (result == null)
                result = new DbModels.Mission();

            result.has_started = has_started;
            result.mission_id = mission.mission_id.ToString();
            result.mission_kind = (int)mission.mission_kind;
            result.stamp_utc = mission.stamp_utc;
            result.weight = mission.weight;

            result.json = JsonConvert.SerializeObject(mission);

            return result;
        }

        /// <summary>
        /// Fills the same record type, with the same columns, as the MissionSlim overload above, so
        /// tutorial missions and regular missions are stored side by side.
        /// </summary>
        public static DbModels.Mission ToAppModel(this SuzyModels.TutorialMissionSlim mission, bool has_started, DbModels.Mission result = null)
        {
            if (mission == null)
                return null;

            if (result == null)
                result = new DbModels.Mission();

            result.has_started = has_started;
            result.mission_id = mission.mission_id.ToString();
            result.mission_kind = (int)mission.mission_kind;
            result.stamp_utc = mission.stamp_utc;
            result.weight = mission.weight;

            result.json = JsonConvert.SerializeObject(mission);

            return result;
        }

        /// <summary>
        /// Maps a UI tile, not an SDK model: its grid place, completion flags and current
        /// translation, drop, opacity, scale and rotation are captured as they are at call time.
        /// </summary>
        public static DbModels.Tile ToAppModel(this UIModels.Tile tile, DbModels.Tile result = null)
        {
            if (tile is null)
                return null;

            if (result is null)
                result = new DbModels.Tile();

            result.position = tile.Position;
            // The record stores the colour as text, so the MAUI Color is turned into its hex
            // string form with ToHex.
            result.color = tile.Color.ToHex();
            result.column = tile.Column;
            result.row = tile.Row;
            result.complete = tile.Complete;
            result.blank = tile.Blank;
            result.is_visible = tile.IsVisible;
            result.current_translation_x = tile.CurrentTranslationX;
            result.current_translation_y = tile.CurrentTranslationY;
            result.current_drop = tile.CurrentDrop;
            result.current_opacity = tile.CurrentOpacity;
            result.current_scale = tile.CurrentScale;
            result.current_rotation = tile.CurrentRotation;
            // A tile with no mission id gets null here, not an empty string; otherwise the value's
            // ToString form is stored.
            result.mission_id = tile.mission_id.HasValue ? tile.mission_id.ToString() : null;

            return result;
        }

        /// <summary>
        /// Both state_id and country_id go through ToString, the same way Country.country_id is
        /// stored in the country mapper.
        /// </summary>
        public static DbModels.StateProvience ToAppModel(this SuzyModels.State state, DbModels.StateProvience result = null)
        {
            if (state == null)
                return null;

            if (result == null)
                result = new DbModels.StateProvience();

            result.state_id = state.state_id.ToString();
            result.country_id = state.country_id.ToString();
            result.state_long = state.state_long;
            result.state_short = state.state_short;
            result.code = state.code;

            return result;
        }

        /// <summary>
        /// Same contract as the country list mapper: null gives an empty list, and a null element
        /// gives a null entry.
        /// </summary>
        public static List<DbModels.StateProvience> ToAppModels(this List<SuzyModels.State> states)
        {
            List<DbModels.StateProvience> output = new List<DbModels.StateProvience>();

            if (states != null)
                foreach (var country in states)
                    output.Add(country.ToAppModel());

            return output;
        }

        /// <summary>
        /// Unlike the mappers that take result, this one always builds a new record, so it can't
        /// update an existing one in place.
        /// </summary>
        public static DbModels.Parenting ToAppModel(this SuzyModels.Parenting parenting)
        {
            if (parenting == null)
                return null;

            return new DbModels.Parenting()
            {
                parenting_id = parenting.parenting_id.ToString(),
                external_identifier = parenting.external_identifier,
                parenting_name = parenting.parenting_name,
                priority = parenting.priority
            };
        }

        /// <summary>
        /// Null input gives an empty list. Each element goes through the Parenting mapper above, so
        /// a null element gives a null entry.
        /// </summary>
        public static List<DbModels.Parenting> ToAppModels(this List<SuzyModels.Parenting> parenting)
        {
            List<DbModels.Parenting> output = new List<DbModels.Parenting>();

            if (parenting != null)
                foreach (var item in parenting)
                    output.Add(item.ToAppModel());

            return output;
        }

        /// <summary>
        /// Follows the reuse pattern: fields are written onto result when one is given.
        /// </summary>
        public static DbModels.Ethnicity ToAppModel(this SuzyModels.Ethnicity ethnicity, DbModels.Ethnicity result = null)
        {
            if (ethnicity == null)
                return null;

            if (result == null)
                result = new DbModels.Ethnicity();

            result.ethnicity_id = ethnicity.ethnicity_id.ToString();
            result.ethnicity_name = ethnicity.ethnicity_name;
            result.external_identifier = ethnicity.external_identifier;
            result.priority = ethnicity.priority;

            return result;
        }

        public static List<DbModels.Ethnicity> ToAppModels(this List<SuzyModels.Ethnicity> ethnicities)
        {
            List<DbModels.Ethnicity> output = new List<DbModels.Ethnicity>();

            if (ethnicities != null)
                foreach (var country in ethnicities)
                    output.Add(country.ToAppModel());

            return output;
        }

        /// <summary>
        /// Always returns a new record; relationship_id is stored in its ToString form.
        /// </summary>
        public static DbModels.Relationship ToAppModel(this SuzyModels.Relationship relationship)
        {
            if (relationship == null)
                return null;

            return new DbModels.Relationship()
            {
                external_identifier = relationship.external_identifier,
                priority = relationship.priority,
                relationship_id = relationship.relationship_id.ToString(),
                relationship_name = relationship.relationship_name
            };
        }

        public static List<DbModels.Relationship> ToAppModels(this List<SuzyModels.Relationship> relationships)
        {
            List<DbModels.Relationship> output = new List<DbModels.Relationship>();

            if (relationships != null)
                foreach (var item in relationships)
                    output.Add(item.ToAppModel());

            return output;
        }

        /// <summary>
        /// Same shape as the relationship mapper: a new record each time, with the id stored as a
        /// string.
        /// </summary>
        public static DbModels.Education ToAppModel(this SuzyModels.Education education)
        {
            if (education == null)
                return null;

            return new DbModels.Education()
            {
                education_id = education.education_id.ToString(),
                education_name = education.education_name,
                external_identifier = education.external_identifier,
                priority = education.priority
            };
        }

        public static List<DbModels.Education> ToAppModels(this List<SuzyModels.Education> educations)
        {
            List<DbModels.Education> output = new List<DbModels.Education>();

            if (educations != null)
                foreach (var item in educations)
                    output.Add(item.ToAppModel());

            return output;
        }

        /// <summary>
        /// A new record each time; household_id is stored in its ToString form.
        /// </summary>
        public static DbModels.Household ToAppModel(this SuzyModels.Household household)
        {
            if (household == null)
                return null;

            return new DbModels.Household()
            {
                external_identifier = household.external_identifier,
                priority = household.priority,
                household_id = household.household_id.ToString(),
                household_name = household.household_name
            };
        }

        public static List<DbModels.Household> ToAppModels(this List<SuzyModels.Household> households)
        {
            List<DbModels.Household> output = new List<DbModels.Household>();

            if (households != null)
                foreach (var item in households)
                    output.Add(item.ToAppModel());

            return output;
        }

        /// <summary>
        /// A new record each time; income_level_id is stored in its ToString form.
        /// </summary>
        public static DbModels.IncomeLevel ToAppModel(this SuzyModels.IncomeLevel incomeLevel)
        {
            if (incomeLevel == null)
                return null;

            return new DbModels.IncomeLevel()
            {
                external_identifier = incomeLevel.external_identifier,
                priority = incomeLevel.priority,
                income_level_id = incomeLevel.income_level_id.ToString(),
                income_level_name = incomeLevel.income_level_name
            };
        }

        public static List<DbModels.IncomeLevel> ToAppModels(this List<SuzyModels.IncomeLevel> incomeLevels)
        {
            List<DbModels.IncomeLevel> output = new List<DbModels.IncomeLevel>();

            if (incomeLevels != null)
                foreach (var item in incomeLevels)
                    output.Add(item.ToAppModel());

            return output;
        }

        /// <summary>
        /// The source type is EmploymentInfo, and an existing record can be passed as result to
        /// update it in place.
        /// </summary>
        public static DbModels.Employment ToAppModel(this SuzyModels.EmploymentInfo employment, DbModels.Employment result = null)
        {
            if (employment == null)
                return null;

            if (result == null)
                result = new DbModels.Employment();

            result.employment_id = employment.employment_id.ToString();
            result.priority = employment.priority;
            result.external_identifier = employment.external_identifier;
            result.employment_name = employment.employment_name;

            return result;
        }

        /// <summary>
        /// Null input gives an empty list; otherwise one entry is added per element.
        /// </summary>
        public static List<DbModels.Employment> ToAppModels(this List<SuzyModels.Employment> employments)
        {
            List<DbModels.Employment> output = new List<DbModels.Employment>();

            if (employments != null)
                foreach (var item in employments)
                    output.Add(item.ToAppModel());

            return output;
        }

        /// <summary>
        /// Unlike the other list mappers, null input returns null rather than an empty list, and
        /// null elements are left out rather than added as null entries, because ToRealm returns
        /// null for them.
        /// </summary>
        public static List<DbModels.RedeemStatusCard> ToAppModels(this List<UIModels.RedeemStatusCard> uiRedeemStatusCardList)
        {
            if (uiRedeemStatusCardList is null)
                return null;

            var realmRedeemStatusCardList = new List<DbModels.RedeemStatusCard>();

            foreach (var item in uiRedeemStatusCardList)
            {
                var realmItem = item.ToRealm();
                if (realmItem is not null)
                    realmRedeemStatusCardList.Add(realmItem);
            }

            return realmRedeemStatusCardList;
        }

        /// <summary>
        /// Always builds a new record: the id becomes a string, and Status and RewardCategory are
        /// stored as ints.
        /// </summary>
        public static DbModels.RedeemStatusCard ToRealm(this UIModels.RedeemStatusCard uiItem)
        {
            if (uiItem is null)
                return null;

            return new DbModels.RedeemStatusCard()
            {
                UserTrackRewardId = uiItem.UserTrackRewardId.ToString(),
                Name = uiItem.Name,
                Value = uiItem.Value,
                RequestDate = uiItem.RequestDate,
                Year = uiItem.Year,
                Points = uiItem.Points,
                Photo = uiItem.Photo,
                Status = (int)uiItem.Status,
                Email = uiItem.Email,
                RewardCategory = (int)uiItem.RewardCategory,
                StatusText = uiItem.StatusText,
            };
        }

        /// <summary>
        /// Only the first track reward decides reward_category; the categories of later rewards are
        /// not read. Example: a group whose track_rewards hold categories A then B stores (int)A,
        /// and a group with a null or empty array stores 3.
        /// </summary>
        public static DbModels.RewardGroupInfo ToAppModel(this SuzyModels.RewardGroup rewardGroup, DbModels.RewardGroupInfo result = null)
        {
            if (rewardGroup == null)
                return null;

            if (result == null)
                result = new DbModels.RewardGroupInfo();

            result.max_points = rewardGroup.max_points;
            result.min_points = rewardGroup.min_points;
            result.reward_group_id = rewardGroup.reward_group_id;
            result.reward_group_name = rewardGroup.reward_group_name;
            // photo_url is null when GetAssetThumb returns nothing.
            result.photo_url = rewardGroup.GetAssetThumb()?.url;
            result.reward_category = 3;
            if (rewardGroup.track_rewards is not null && rewardGroup.track_rewards.Length > 0)
                result.reward_category = (int)rewardGroup.track_rewards[0].reward_category;

            return result;
        }

        /// <summary>
        /// Null input gives an empty list; a null group gives a null entry.
        /// </summary>
        public static List<DbModels.RewardGroupInfo> ToAppModels(this List<SuzyModels.RewardGroup> rewardGroups)
        {
            List<DbModels.RewardGroupInfo> output = new List<DbModels.RewardGroupInfo>();

            if (rewardGroups != null)
                foreach (var rewardGroup in rewardGroups)
                    output.Add(rewardGroup.ToAppModel());

            return output;
        }

        /// <summary>
        /// Unlike most mappers here, track_id and track_reward_id are copied as they are, with no
        /// ToString conversion.
        /// </summary>
        public static DbModels.TrackReward ToAppModel(this SuzyModels.TrackReward reward, DbModels.TrackReward result = null)
        {
            if (reward == null)
                return null;

            if (result == null)
                result = new DbModels.TrackReward();

            result.enabled = reward.enabled;
            result.external_identifier = reward.external_identifier;
            result.points_required = reward.points_required;
            result.priority = reward.priority;
            result.reward_value = reward.reward_value;
            result.track_id = reward.track_id;
            result.track_reward_id = reward.track_reward_id;
            result.reward_name = reward.reward_name;

            return result;
        }

        /// <summary>
        /// Null input gives an empty list; each element goes through the SpecialTileInfo mapper
        /// below, so a null element gives a null entry.
        /// </summary>
        public static List<DbModels.SpecialTileInfo> ToAppModels(this List<SuzyModels.SpecialTileInfo> specialTileInfos)
        {
            List<DbModels.SpecialTileInfo> output = new List<DbModels.SpecialTileInfo>();

            if (specialTileInfos != null)
                foreach (var item in specialTileInfos)
                    output.Add(item.ToAppModel());

            return output;
        }

        /// <summary>
        /// Copies the tile's display settings, tooltip and auto-launch flags, with the id stored as
        /// a string, onto a new record or onto the one passed as result.
        /// </summary>
        public static DbModels.SpecialTileInfo ToAppModel(this SuzyModels.SpecialTileInfo specialTile, DbModels.SpecialTileInfo result = null)
        {
            if (specialTile == null)
                return null;

            if (result == null)
                result = new DbModels.SpecialTileInfo();

            result.special_tile_id = specialTile.special_tile_id.ToString();
            result.name = specialTile.name;
            result.thumbnail_url = specialTile.thumbnail_url;
            result.show_tooltip = specialTile.show_tooltip;
            result.auto_launch = specialTile.auto_launch;

            return result;
        }
    }
}
