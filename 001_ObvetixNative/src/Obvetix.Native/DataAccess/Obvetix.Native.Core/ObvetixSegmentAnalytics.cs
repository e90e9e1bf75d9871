/*
 * Records user activity as analytics events. Most Track methods copy fields from the app's
 * mission, action, reward, challenge, profile or error models into a string-keyed property
 * dictionary and pass it to TrackEvent. TrackEvent adds app_version and sends that same dictionary
 * to both the Segment client and the AppsFlyer wrapper. Initialize must run first, because it
 * builds the Segment client held in _analytics and seeds the AppsFlyer user id; Flush, Reset,
 * Identify and ScreenView then use that client without testing it for null. Identify attaches
 * traits to a user id, and sign-in aliases the earlier identity before identifying. Each public
 * method body runs inside the base class's ExecuteMethod wrapper, which is given the method's
 * name.
 */
using System.Collections.Concurrent;
using System.Drawing;

using Newtonsoft.Json;

using RestSharp;

using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;

using Segment.Analytics;
using Suzy.SDK.Models;

using Action = Suzy.SDK.Models.Action;
using ChallengeType = Suzy.SDK.Models.ChallengeType;

namespace Obvetix.Native.Core {
    /// <summary>
    /// Holds one Segment client per instance and the AppsFlyer wrapper passed to the constructor.
    /// The wrapper receives every event and screen view that goes to Segment. Initialize, Identify
    /// and TrackSignupInitiated rewrite its UserId so that both services report activity under the
    /// same id.
    /// </summary>
    public class ObvetixSegmentAnalytics : BaseClass, IObvetixSegmentAnalytics {
        /// <summary>
        /// Null until Initialize runs. TrackEvent and AnonymousId use null-conditional access on
        /// it, while Flush, Reset, Identify and ScreenView dereference it directly.
        /// </summary>
        Segment.Analytics.Analytics _analytics;
        /// <summary>
        /// Chosen from the device platform in Initialize. It is assigned only for Android and iOS
        /// and otherwise keeps its default.
        /// </summary>
        string _segmentAPIKey;
        /// <summary>
        /// A new GUID string, made once when this instance is constructed and separate from the
        /// anonymous id the Segment client generates. Only TrackSignedUp reads it, sending it as
        /// the anonymous_id property.
        /// </summary>
        private string _anonymousID = Guid.NewGuid().ToString()!;
        /// <summary>
        /// The AppsFlyer side of every event. Its UserId property is set here and read back in
        /// Initialize.
        /// </summary>
        private readonly IAppsFlyerAnalytics _appsFlyerAnalytics;

        /// <summary>
        /// Passes the class name to the base class, which also receives each method's name through
        /// ExecuteMethod.
        /// </summary>
        public ObvetixSegmentAnalytics(IAppsFlyerAnalytics appsFlyerAnalytics) : base(nameof(ObvetixSegmentAnalytics)) {
            _appsFlyerAnalytics = appsFlyerAnalytics;
        }


        public bool DebugOnly { get; set; }
        /// <summary>
        /// Empty string, not null, when no user is signed in. The null-conditional yields null, and
        /// ?? substitutes string.Empty. Initialize relies on this to fall back to AnonymousId, and
        /// Identify calls that use UserId send an empty id in that state.
        /// </summary>
        public string UserId => API.Application.UserProtocol.CurrentUser?.user_id.ToString() ?? string.Empty;
        /// <summary>
        /// Null before Initialize has created the client; after that it is the anonymous id the
        /// Segment client holds for this device.
        /// </summary>
        public string AnonymousId => _analytics?.AnonymousId();
        /// <summary>
        /// Stamped as app_version onto every dictionary that passes through TrackEvent, ScreenView
        /// and Identify, unless the caller already set that key.
        /// </summary>
        public string AppVersion => ViewPlatform.VersionNumber;

        public void Initialize() {
            ExecuteMethod(nameof(Initialize), () => {
                // Selects the write key by platform. Android and iOS each have their own key, and
                // any other platform leaves the key unassigned.
                if (DeviceInfo.Platform.Equals(DevicePlatform.Android)) {
                    _segmentAPIKey = AppAssumptions.SEGMENT_ANDROID_API_KEY;
                } else if (DeviceInfo.Platform.Equals(DevicePlatform.iOS)) {
                    _segmentAPIKey = AppAssumptions.SEGMENT_IOS_API_KEY;
                }

                // The storage provider is created with null and receives its Configuration only
                // after the Configuration exists. This order is needed because the Configuration
                // takes the provider as a constructor argument; the later assignment closes that
                // loop.
                ObvetixSegmentStorageProvider storageProvider = new ObvetixSegmentStorageProvider(null);

                // In Segment's client, flushAt and flushInterval bound the event queue: a batch is
                // sent once 20 events are queued or 30 seconds have passed, whichever comes first.
                // autoAddSegmentDestination adds Segment's own destination so queued events are
                // delivered there.
                Configuration configuration = new Configuration(
                    writeKey: _segmentAPIKey,
                    flushAt: 20,
                    flushInterval: 30,
                    autoAddSegmentDestination: true,
                    storageProvider: storageProvider
                );

                // Set before the client is built from this configuration, so the provider holds
                // the same settings the client uses.
                storageProvider.Configuration = configuration;

                // Every later Segment call goes through this instance. Calling Initialize again
                // replaces it with a new client.
                _analytics = new Segment.Analytics.Analytics(configuration: configuration);
                // Gives AppsFlyer the signed-in user's id. With nobody signed in, UserId is an
                // empty string, so the following test substitutes the Segment anonymous id and
                // AppsFlyer is not left blank.
                _appsFlyerAnalytics.UserId = UserId;

                if (string.IsNullOrWhiteSpace(_appsFlyerAnalytics.UserId)) {
                    _appsFlyerAnalytics.UserId = AnonymousId;
                }
            });
        }

        /// <summary>
        /// Sends queued events now instead of waiting for the 20-event or 30-second threshold. It
        /// needs Initialize to have run first.
        /// </summary>
        public void Flush() {
            ExecuteMethod(nameof(Flush), () => {
                _analytics.Flush();
            });
        }

        /// <summary>
        /// Clears the identity held by the Segment client. The AppsFlyer user id is not touched
        /// here; the next Identify or Initialize sets it again.
        /// </summary>
        public void Reset() {
            ExecuteMethod(nameof(Reset), () => {
                _analytics.Reset();
            });
        }

        /// <summary>
        /// Sends traits under userID and makes that id the AppsFlyer user id. A null dictionary is
        /// replaced by a new empty one, and the caller's dictionary is modified in place when
        /// app_version is added, so every identify carries at least app_version. With
        /// shouldSendAnonymousID set, Segment's Alias call runs first. It links the identity the
        /// client held until now to userID before the traits are sent.
        /// </summary>
        public void Identify(string userID, Dictionary<string, object> traits = null, bool shouldSendAnonymousID = false) {
            ExecuteMethod(nameof(Identify), () => {
                traits ??= new Dictionary<string, object>();

                if (shouldSendAnonymousID) {
                    _analytics.Alias(userID);
                }

                traits ??= new Dictionary<string, object>();
                // TryAdd keeps a caller-supplied app_version rather than overwriting it or
                // throwing on the duplicate key, as Add would.
                traits.TryAdd("app_version", AppVersion);

                _analytics.Identify(userID, traits);
                // Set after the Segment identify, so both services end up on the same id for the
                // events that follow.
                _appsFlyerAnalytics.UserId = userID;
            });
        }

        /// <summary>
        /// Records that sign-up began with the chosen auth method. It then identifies the device
        /// under the Segment anonymous id rather than a user id, adding an email trait only when a
        /// non-empty email was given.
        /// </summary>
        public void TrackSignupInitiated(AuthProvider authProvider, string email) {
            ExecuteMethod(nameof(TrackSignupInitiated), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "method" , authProvider.ToString() }
                };

                // Tracked before the identify, so the event is recorded under whatever identity
                // the client held at that moment.
                TrackEvent("Sign Up Initiated", eventProperties);

                Dictionary<string, object> identifyTraits = new();
                if (!string.IsNullOrEmpty(email)) {
                    identifyTraits.Add("email", email);
                }

                // Calls the client directly instead of Identify, so this identify has no
                // app_version trait and makes no alias call. The AppsFlyer user id is then set to
                // the same anonymous id.
                _analytics.Identify(AnonymousId, identifyTraits);
                _appsFlyerAnalytics.UserId = AnonymousId;
            });
        }


        /// <summary>
        /// A null or empty page name sends nothing. Otherwise the properties, created if null,
        /// receive app_version and go to Segment as a screen call and to AppsFlyer as a screen
        /// view. As in Identify, the caller's dictionary is changed in place.
        /// </summary>
        public void ScreenView(string pageName, Dictionary<string, object> properties = null) {
            ExecuteMethod(nameof(ScreenView), () => {
                if (string.IsNullOrEmpty(pageName)) {
                    return;
                }

                properties ??= new Dictionary<string, object>();

                properties.TryAdd("app_version", AppVersion);

                _analytics.Screen(pageName, properties);
                _appsFlyerAnalytics.TrackScreenView(pageName, properties);
            });
        }

        /// <summary>
        /// Common exit for nearly every Track method. Null properties become an empty dictionary,
        /// and app_version is added unless the caller already set it, as TrackDeepLinkOpened does.
        /// The same dictionary object then goes to both services. The null-conditional calls mean
        /// an event sent before Initialize, or with no AppsFlyer wrapper, goes nowhere instead of
        /// failing.
        /// </summary>
        public void TrackEvent(string eventName, Dictionary<string, object> properties = null) {
            ExecuteMethod(nameof(TrackEvent), () => {
                properties ??= new Dictionary<string, object>();

                properties.TryAdd("app_version", AppVersion);

                _analytics?.Track(eventName, properties);
                _appsFlyerAnalytics?.TrackEvent(eventName, properties);
            });
        }

        /// <summary>
        /// Sends the mission's core fields for a started mission. has_cover is true whenever
        /// mission_caption is non-empty, so a caption made only of spaces still counts as a cover
        /// here.
        /// </summary>
        public void TrackMissionStarted(MissionSlim mission, Tile tile) {
            ExecuteMethod(nameof(TrackMissionStarted), () => {
                bool hasCover = !string.IsNullOrEmpty(mission.mission_caption);

                Dictionary<string, object> eventProperties = new() {
                    { "action_count" , mission.action_count },
                    { "brand_id" , mission.brand_id },
                    { "has_cover" , hasCover },
                    { "mission_id" , mission.mission_id },
                    { "mission_kind" , mission.mission_kind.ToString() },
                    { "points_available" , mission.points },
                    { "weight" , mission.weight }
                };

                // Only monadic surveys with a non-null variant array report a variant count. A
                // survey with three variants sends monadic_variant_quantity 3, while any other
                // kind, or a null array, leaves the key out.
                if (mission.mission_kind == MissionKind.MonadicSurvey && mission.monadic_variants is not null) {
                    eventProperties.Add("monadic_variant_quantity", mission.monadic_variants.Length);
                }

                // The tag is added last and only when the tile carries special-tile info with a
                // non-empty name. A null tile gives an empty tag, so no key is added.
                string tag = GetTagForSpecialTile(tile);
                if (!string.IsNullOrEmpty(tag)) {
                    eventProperties.Add("tag", tag);
                }

                TrackEvent("Mission Started", eventProperties);
            });
        }

        /// <summary>
        /// Uses the same core fields as Mission Started, minus has_cover and the variant count.
        /// mission.points is reported as points_earned instead of points_available.
        /// </summary>
        public void TrackMissionCompleted(MissionSlim mission, Tile tile) {
            ExecuteMethod(nameof(TrackMissionCompleted), () => {
                Dictionary<string, object> eventProperties = new() {
                    { "action_count" , mission.action_count },
                    { "brand_id" , mission.brand_id },
                    { "mission_id" , mission.mission_id },
                    { "mission_kind" , mission.mission_kind.ToString() },
                    { "points_earned" , mission.points },
                    { "weight" , mission.weight }
                };

                string tag = GetTagForSpecialTile(tile);
                if (!string.IsNullOrEmpty(tag)) {
                    eventProperties.Add("tag", tag);
                }

                TrackEvent("Mission Completed", eventProperties);
            });
        }

        /// <summary>
        /// Mirrors Mission Started except for the cover test. IsNullOrWhiteSpace means a caption of
        /// only spaces counts as no cover for this event.
        /// </summary>
        public void TrackMissionSkipped(MissionSlim mission, Tile tile) {
            ExecuteMethod(nameof(TrackMissionSkipped), () => {
                bool hasCover = !string.IsNullOrWhiteSpace(value: mission.mission_caption);

                Dictionary<string, object> eventProperties = new() {
                    { "action_count" , mission.action_count },
                    { "brand_id" , mission.brand_id },
                    { "has_cover" , hasCover },
                    { "mission_id" , mission.mission_id },
                    { "mission_kind" , mission.mission_kind.ToString() },
                    { "points_available" , mission.points },
                    { "weight" , mission.weight }
                };

                if (mission.mission_kind == MissionKind.MonadicSurvey && mission.monadic_variants is not null) {
                    eventProperties.Add("monadic_variant_quantity", mission.monadic_variants.Length);
                }

                string tag = GetTagForSpecialTile(tile);
                if (!string.IsNullOrEmpty(tag)) {
                    eventProperties.Add("tag", tag);
                }

                TrackEvent("Mission Skipped", eventProperties);
            });
        }

        /// <summary>
        /// Describes an action inside a mission, then adds keys that depend on action_kind.
        /// Dictionary.Add throws on a repeated key, and only one kind-specific branch can match a
        /// given action_kind. So grid_kind, although it appears in two branches, is added at most
        /// once per event.
        /// </summary>
        public void TrackActionStarted(MissionSlim mission, ActionSlim action, Tile tile) {
            ExecuteMethod(nameof(TrackActionStarted), () => {
                // A one-action mission reports the whole mission's points; otherwise the action's
                // extra points are used. Example: action_count 1 with points 50 gives 50, and
                // action_count 3 with points_extra 10 gives 10.
                int pointsAvailable = mission.action_count == 1 ? mission.points : action.points_extra;

                Dictionary<string, object> eventProperties = new() {
                    { "action_id" , action.action_id },
                    { "action_kind" , action.action_kind.ToString() },
                    { "brand_id" , mission.brand_id },
                    { "mission_id" , mission.mission_id },
                    { "passive_preroll_enabled" , action.passive_preroll_enabled },
                    { "points_available" , pointsAvailable }
                };

                // Image-selection grids report only their grid_kind, read from action.grid.
                if (action.action_kind == ActionKind.GridSelectImage) {
                    eventProperties.Add("grid_kind", action.grid.grid_kind.ToString());
                }

                // For multiple-select grids, the first column flagged is_none, if any, supplies
                // none_prompt_columns, and include_none_columns records whether such a column was
                // found. Example: columns A, B and a none column with the text 'None of these'
                // send include_none_columns true with that text. A grid with no none column sends
                // false and no prompt key. randomize_columns is always copied from the grid.
                if (action.action_kind == ActionKind.GridSelectMultiple && action.grid is not null) {
                    eventProperties.Add("grid_kind", action.grid.grid_kind.ToString());
                    ActionStructureGridItem noneColumnData = action.grid.columns.FirstOrDefault(x => x.is_none);
                    if (noneColumnData is not null) {
                        eventProperties.Add("include_none_columns", true);
                        eventProperties.Add("none_prompt_columns", noneColumnData.answer_text);
                    } else {
                        eventProperties.Add("include_none_columns", false);
                    }
                    eventProperties.Add("randomize_columns", action.grid.randomize_columns);
                }

                // Only the first monadic variant's id is sent, as text, and only when the array is
                // non-null and non-empty.
                if (action.action_kind == ActionKind.GridRadio && action.monadic_variants != null && action.monadic_variants.Length > 0) {
                    eventProperties.Add("monadic_variant_id", action.monadic_variants[0].monadic_variant_id.ToString());
                }

                // Multiple-choice actions report whether their answers are images and which
                // multiple-choice kind they are.
                if (action.action_kind == ActionKind.MultipleChoice && action.multiple_choice is not null) {
                    eventProperties.Add("image_answers", action.multiple_choice.image_answers);
                    eventProperties.Add("multiple_choice_kind", action.multiple_choice.multiple_choice_kind.ToString());
                }

                string tag = GetTagForSpecialTile(tile);
                if (!string.IsNullOrEmpty(tag)) {
                    eventProperties.Add("tag", tag);
                }

                TrackEvent("Action Started", eventProperties);
            });
        }

        /// <summary>
        /// Sends the same kind-specific keys as Action Started except image_answers, and omits
        /// points and the preroll flag. For the two grid kinds it reads action.grid and its columns
        /// directly, so callers must pass an action whose grid is set.
        /// </summary>
        public void TrackActionCompleted(MissionSlim mission, ActionSlim action, Tile tile) {
            ExecuteMethod(nameof(TrackActionCompleted), () => {
                Dictionary<string, object> eventProperties = new() {
                    { "action_id" , action.action_id },
                    { "action_kind" , action.action_kind.ToString() },
                    { "brand_id" , mission.brand_id },
                    { "mission_id" , mission.mission_id }
                };

                if (action.action_kind == ActionKind.GridSelectImage) {
                    eventProperties.Add("grid_kind", action.grid.grid_kind.ToString());
                }

                // The none-column search and randomize_columns follow the same rules as in Action
                // Started.
                if (action.action_kind == ActionKind.GridSelectMultiple) {
                    eventProperties.Add("grid_kind", action.grid.grid_kind.ToString());
                    ActionStructureGridItem noneColumnData = action.grid.columns.FirstOrDefault(x => x.is_none);
                    if (noneColumnData is not null) {
                        eventProperties.Add("include_none_columns", true);
                        eventProperties.Add("none_prompt_columns", noneColumnData.answer_text);
                    } else {
                        eventProperties.Add("include_none_columns", false);
                    }
                    eventProperties.Add("randomize_columns", action.grid.randomize_columns);
                }

                // As in Action Started, only the first variant id of a non-empty array is sent.
                if (action.action_kind == ActionKind.GridRadio && action.monadic_variants != null && action.monadic_variants.Length > 0) {
                    eventProperties.Add("monadic_variant_id", action.monadic_variants[0].monadic_variant_id.ToString());
                }

                if (action.action_kind == ActionKind.MultipleChoice && action.multiple_choice is not null) {
                    eventProperties.Add("multiple_choice_kind", action.multiple_choice.multiple_choice_kind.ToString());
                }

                string tag = GetTagForSpecialTile(tile);
                if (!string.IsNullOrEmpty(tag)) {
                    eventProperties.Add("tag", tag);
                }

                TrackEvent("Action Completed", eventProperties);
            });
        }

        /// <summary>
        /// Takes the extended mission so it can also report the points multiplier and the tile's
        /// points. Both are optional keys, added on top of the fields shared with Mission Started.
        /// </summary>
        public void TrackMissionOpened(MissionSlimEx mission, Tile tile) {
            ExecuteMethod(nameof(TrackMissionOpened), () => {
                bool hasCover = !string.IsNullOrEmpty(value: mission.mission_caption);

                Dictionary<string, object> eventProperties = new() {
                    { "action_count" , mission.action_count },
                    { "brand_id" , mission.brand_id },
                    { "has_cover" , hasCover },
                    { "mission_id" , mission.mission_id },
                    { "mission_kind" , mission.mission_kind.ToString() },
                    { "points_available" , mission.points },
                    { "weight" , mission.weight }
                };                

                // Same rule as Mission Started: the variant count is sent only for monadic surveys
                // that have a variant array.
                if (mission.mission_kind == MissionKind.MonadicSurvey && mission.monadic_variants is not null) {
                    eventProperties.Add("monadic_variant_quantity", mission.monadic_variants.Length);
                }

                // A multiplier of 0 or less counts as none and is left out; a multiplier of 2
                // sends points_multiplier 2.
                if (mission.PointsMultiplier > 0) {
                    eventProperties.Add("points_multiplier", mission.PointsMultiplier);
                }

                // The null test on the tile comes first, so a missing tile never reaches the
                // ShouldShowPointsOnTile lookup. tile_points is sent only when the tile says its
                // points are shown.
                if (tile is not null && tile.ShouldShowPointsOnTile) {
                    eventProperties.Add("tile_points", tile.TotalPointsAvailable);
                }

                string tag = GetTagForSpecialTile(tile);
                if (!string.IsNullOrEmpty(tag)) {
                    eventProperties.Add("tag", tag);
                }

                TrackEvent("Mission Opened", eventProperties);
            });
        }

        /// <summary>
        /// Core mission fields with points_available and the optional tile tag. It has no cover
        /// flag, no variant count and no multiplier.
        /// </summary>
        public void TrackMissionClosed(MissionSlim mission, Tile tile) {
            ExecuteMethod(nameof(TrackMissionClosed), () => {
                Dictionary<string, object> eventProperties = new() {
                    { "action_count" , mission.action_count },
                    { "brand_id" , mission.brand_id },
                    { "mission_id" , mission.mission_id },
                    { "mission_kind" , mission.mission_kind.ToString() },
                    { "points_available" , mission.points },
                    { "weight" , mission.weight }
                };

                string tag = GetTagForSpecialTile(tile);
                if (!string.IsNullOrEmpty(tag)) {
                    eventProperties.Add("tag", tag);
                }

                TrackEvent("Mission Closed", eventProperties);
            });
        }

        /// <summary>
        /// Describes an action's preroll media. asset_id is always present but is null when the
        /// action has no preroll object. asset_url (the preroll body) and image_attribution are
        /// added only when they contain text.
        /// </summary>
        public void TrackMediaOpened(MissionSlim mission, ActionSlim action, bool isOnQuestion, string imageAttribution = null) {
            ExecuteMethod(nameof(TrackMediaOpened), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("action_id", action.action_id);
                eventProperties.Add("action_kind", action.action_kind.ToString());
                eventProperties.Add("asset_id", action.preroll?.asset_id);

                // An empty or null preroll body leaves out asset_url; a body made only of
                // whitespace is still sent here.
                if (!string.IsNullOrEmpty(action.preroll_body)) {
                    eventProperties.Add("asset_url", action.preroll_body);
                }

                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("is_on_question", isOnQuestion);
                eventProperties.Add("mission_id", mission.mission_id);
                eventProperties.Add("preroll_kind", action.preroll_kind.ToString());

                // Attribution is skipped when null, empty or whitespace, so the key appears only
                // for real text.
                if (!string.IsNullOrWhiteSpace(imageAttribution)) {
                    eventProperties.Add("image_attribution", imageAttribution);
                }

                TrackEvent("Media Opened", eventProperties);
            });
        }

        /// <summary>
        /// Sends the same fields as Media Opened minus is_on_question and image_attribution. Here
        /// asset_url needs a body with some non-whitespace text.
        /// </summary>
        public void TrackMediaClosed(MissionSlim mission, ActionSlim action) {
            ExecuteMethod(nameof(TrackMediaClosed), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("action_id", action.action_id);
                eventProperties.Add("action_kind", action.action_kind.ToString());
                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("asset_id", action.preroll?.asset_id);

                if (!string.IsNullOrWhiteSpace(action.preroll_body)) {
                    eventProperties.Add("asset_url", action.preroll_body);
                }

                eventProperties.Add("preroll_kind", action.preroll_kind.ToString());
                eventProperties.Add("mission_id", mission.mission_id);

                TrackEvent("Media Closed", eventProperties);
            });
        }

        /// <summary>
        /// image_attribution is always a key here, even when the caller passes null or empty text.
        /// </summary>
        public void TrackMediaExpanded(MissionSlim mission, ActionSlim action, string imageAttribution) {
            ExecuteMethod(nameof(TrackMediaExpanded), () => {
                var eventProperties = new Dictionary<string, object>() {
                    { "action_id" , action.action_id },
                    { "action_kind" , action.action_kind.ToString() },
                    { "brand_id" , mission.brand_id },
                    { "mission_id" , mission.mission_id },
                    { "image_attribution", imageAttribution }
                };

                TrackEvent("Media Expanded", eventProperties);
            });
        }

        /// <summary>
        /// Sends the same fields as Media Expanded, including an always-present image_attribution,
        /// under the Media Collapsed event name.
        /// </summary>
        public void TrackMediaCollapsed(MissionSlim mission, ActionSlim action, string imageAttribution) {
            ExecuteMethod(nameof(TrackMediaCollapsed), () => {
                var eventProperties = new Dictionary<string, object>() {
                    { "action_id" , action.action_id },
                    { "action_kind" , action.action_kind.ToString() },
                    { "brand_id" , mission.brand_id },
                    { "mission_id" , mission.mission_id },
                    { "image_attribution", imageAttribution }
                };

                TrackEvent("Media Collapsed", eventProperties);
            });
        }

        /// <summary>
        /// Order matters here. Signed In is tracked while the client still holds the previous
        /// identity. Identify then runs with shouldSendAnonymousID set, so Alias links that
        /// identity to userId before the app_version trait is sent and AppsFlyer switches to
        /// userId.
        /// </summary>
        public void TrackSignInAndIdentify(string userId, AuthProvider authProvider, string email) {
            ExecuteMethod(nameof(TrackSignInAndIdentify), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("method", authProvider.ToString());

                TrackEvent("Signed In", eventProperties);
                Identify(userId, shouldSendAnonymousID: true);
            });
        }

        /// <summary>
        /// All four keys are always present. Message arguments left at their defaults are sent as
        /// null values rather than omitted.
        /// </summary>
        public void TrackSignInError(AuthProvider authProvider, ErrorSource errorSource, string errorMessage = null, string errorUiMessage = null) {
            ExecuteMethod(nameof(TrackSignInError), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("method", authProvider.ToString());
                eventProperties.Add("error_source", errorSource.ToString());
                eventProperties.Add("error_message", errorMessage);
                eventProperties.Add("error_ui_message", errorUiMessage);

                TrackEvent("Sign In Error", eventProperties);
            });
        }

        /// <summary>
        /// Sends the same four always-present keys as Sign In Error under the Sign Up Error event
        /// name.
        /// </summary>
        public void TrackSignUpError(AuthProvider authProvider, ErrorSource errorSource, string errorMessage = null, string errorUiMessage = null) {
            ExecuteMethod(nameof(TrackSignUpError), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "method" , authProvider.ToString() },
                    { "error_source" , errorSource.ToString() },
                    { "error_message" , errorMessage },
                    { "error_ui_message" , errorUiMessage },
                };

                TrackEvent("Sign Up Error", eventProperties);
            });
        }

        /// <summary>
        /// Reward fields come straight from the card item. When the card carries a reward goal,
        /// reward_goal is the string yes, and the goal keys repeat the card's points and brand as
        /// the goal cost and reward name. reward_photo is added only when a photo exists. Without a
        /// goal, reward_goal is no and no goal keys are sent.
        /// </summary>
        public void TrackRewardOrderViewed(RedeemCardItem redeemCardItem) {
            ExecuteMethod(nameof(TrackRewardOrderViewed), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("points_cost", redeemCardItem.PointsRequired);
                eventProperties.Add("retailer", redeemCardItem.Brand);
                eventProperties.Add("reward_id", redeemCardItem.RewardId.ToString());
                eventProperties.Add("reward_category", redeemCardItem.Category.ToString());
                eventProperties.Add("reward_value", redeemCardItem.RewardValue);

                if (redeemCardItem.UserTrackRewardGoal is not null) {
                    eventProperties.Add("reward_goal", "yes");
                    eventProperties.Add("reward_goal_points_cost", redeemCardItem.PointsRequired);
                    eventProperties.Add("reward_name", redeemCardItem.Brand);

                    if (redeemCardItem.Photo is not null) {
                        eventProperties.Add("reward_photo", redeemCardItem.Photo.ToString());
                    }

                    // The goal id is sent as text from the attached goal record.
                    eventProperties.Add("user_track_reward_goal_id", redeemCardItem.UserTrackRewardGoal.user_track_reward_goal_id.ToString());
                } else {
                    eventProperties.Add("reward_goal", "no");
                }

                TrackEvent("Reward Order Viewed", eventProperties);
            });
        }

        /// <summary>
        /// The caller chooses the event name. The three error keys are always sent, whether or not
        /// their values are null.
        /// </summary>
        public void TrackErrorEvent(string errorEventName, ErrorSource errorSource, string erroMessage, string errorUiMessage) {
            ExecuteMethod(nameof(TrackErrorEvent), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("error_message", erroMessage);
                eventProperties.Add("error_ui_message", errorUiMessage);
                eventProperties.Add("error_source", errorSource.ToString());

                TrackEvent(errorEventName, eventProperties);
            });
        }

        /// <summary>
        /// Builds the same properties as Reward Order Viewed, with the same yes/no goal branch,
        /// under the Reward Order Submitted event name.
        /// </summary>
        public void TrackRewardOrderSubmitted(RedeemCardItem redeemCardItem) {
            ExecuteMethod(nameof(TrackRewardOrderSubmitted), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("points_cost", redeemCardItem.PointsRequired);
                eventProperties.Add("retailer", redeemCardItem.Brand);
                eventProperties.Add("reward_id", redeemCardItem.RewardId.ToString());
                eventProperties.Add("reward_category", redeemCardItem.Category.ToString());
                eventProperties.Add("reward_value", redeemCardItem.RewardValue);

                if (redeemCardItem.UserTrackRewardGoal is not null) {
                    eventProperties.Add("reward_goal", "yes");
                    eventProperties.Add("reward_goal_points_cost", redeemCardItem.PointsRequired);
                    eventProperties.Add("reward_name", redeemCardItem.Brand);

                    if (redeemCardItem.Photo is not null) {
                        eventProperties.Add("reward_photo", redeemCardItem.Photo.ToString());
                    }

                    eventProperties.Add("user_track_reward_goal_id", redeemCardItem.UserTrackRewardGoal.user_track_reward_goal_id.ToString());
                } else {
                    eventProperties.Add("reward_goal", "no");
                }

                TrackEvent("Reward Order Submitted", eventProperties);
            });
        }

        /// <summary>
        /// verification_id is left out when null or empty; verification_kind is always sent as the
        /// enum's name.
        /// </summary>
        public void TrackVerificationSubmitted(VerificationKind verificationKind, string verificationID = null) {
            ExecuteMethod(nameof(TrackVerificationSubmitted), () => {
                var eventProperties = new Dictionary<string, object>();

                if (!string.IsNullOrEmpty(verificationID)) {
                    eventProperties.Add("verification_id", verificationID);
                }

                eventProperties.Add("verification_kind", verificationKind.ToString());

                TrackEvent("Account Verification Submitted", eventProperties);
            });
        }

        /// <summary>
        /// The verification id and the UI message are optional and dropped when empty.
        /// error_message, verification_kind and error_source are always present, even if
        /// error_message is null.
        /// </summary>
        public void TrackVerificationError(VerificationKind verificationKind, string errorMessage, ErrorSource errorSource, string errorUIMessage, string verificationID = null) {
            ExecuteMethod(nameof(TrackVerificationError), () => {
                var eventProperties = new Dictionary<string, object>();
                if (!string.IsNullOrEmpty(verificationID)) {
                    eventProperties.Add("verification_id", verificationID);
                }

                if (!string.IsNullOrEmpty(errorUIMessage)) {
                    eventProperties.Add("error_ui_message", errorUIMessage);
                }

                eventProperties.Add("error_message", errorMessage);
                eventProperties.Add("verification_kind", verificationKind.ToString());
                eventProperties.Add("error_source", errorSource.ToString());

                TrackEvent("Account Verification Error", eventProperties);
            });
        }

        /// <summary>
        /// The dismiss-forever text is added only when non-empty, under the key
        /// permamently_disable_text. Key strings are sent exactly as written, so changing one
        /// renames the property in the analytics data.
        /// </summary>
        public void TrackReviewPopUpViewed(string title, string messageBody, string positiveActionText, string negativeActionText, string dismissForeverText) {
            ExecuteMethod(nameof(TrackReviewPopUpViewed), () => {
                var eventProperties = new Dictionary<string, object>();
                eventProperties.Add("title", title);
                eventProperties.Add("positive_action_text", positiveActionText);
                eventProperties.Add("negative_action_text", negativeActionText);
                eventProperties.Add("body", messageBody);

                if (!string.IsNullOrEmpty(dismissForeverText)) {
                    eventProperties.Add("permamently_disable_text", dismissForeverText);
                }

                TrackEvent("Review Popup Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Sends the same content as Review Popup Viewed plus action_type, which carries the choice
        /// the caller reports.
        /// </summary>
        public void TrackReviewPopUpTapped(string title, string messageBody, string positiveActionText, string negativeActionText, string dismissForeverText, string action) {
            ExecuteMethod(nameof(TrackReviewPopUpTapped), () => {
                var eventProperties = new Dictionary<string, object>();
                eventProperties.Add("title", title);
                eventProperties.Add("action_type", action);
                eventProperties.Add("positive_action_text", positiveActionText);
                eventProperties.Add("negative_action_text", negativeActionText);
                eventProperties.Add("body", messageBody);

                if (!string.IsNullOrEmpty(dismissForeverText)) {
                    eventProperties.Add("permamently_disable_text", dismissForeverText);
                }

                TrackEvent("Review Popup Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Sends three counts and the empty-dashboard message. The mission total is a long, and
        /// weighted_missions is 0 when the caller does not pass it.
        /// </summary>
        public void TrackDashboardViewed(int activeTilesCount, string emptyDashboardMessage, long totalAvailableMissions, List<Tile> tiles = null, int weightedMissionsCount = 0) {
            ExecuteMethod(nameof(TrackDashboardViewed), () => {
                var eventProperties = new Dictionary<string, object>() {
                    { "actions_available" , activeTilesCount },
                    { "empty_dashboard_message" , emptyDashboardMessage },
                    { "api_missions_total_available", totalAvailableMissions },
                    { "weighted_missions", weightedMissionsCount }
                };

                TrackEvent("Dashboard Viewed", eventProperties);
            });

        }

        /// <summary>
        /// Compares two profiles field by field and collects only the changed fields. It then sends
        /// a bare Profile Updated event and an Identify for the current user whose traits are those
        /// changes plus app_version. If nothing changed, the identify still goes out with only
        /// app_version. city and zip_code are compared by calling Equals on the new profile's
        /// values, so both must be non-null there.
        /// </summary>
        public void TrackProfileUpdated(UserProfile oldProfile, UserProfile newProfile) {
            ExecuteMethod(nameof(TrackProfileUpdated), () => {
                var eventProperties = new Dictionary<string, object> { };

                // -- Nullable stuff

                // City
                if (!newProfile.city.Equals(oldProfile.city, StringComparison.InvariantCultureIgnoreCase)) {
                    // Letter case is ignored, so Springfield to SPRINGFIELD counts as unchanged
                    // and sends nothing.
                    eventProperties.Add("city", newProfile.city);
                }

                // State
                if (!newProfile.state_id.ToString().Equals(oldProfile.state_id.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                    // The change is detected on state_id, compared as text, but the value sent is
                    // state_short.
                    eventProperties.Add("state", newProfile.state_short);
                }

                // Zip code
                if (!newProfile.zip_code.Equals(oldProfile.zip_code, StringComparison.InvariantCultureIgnoreCase)) {
                    // Zip codes are compared ignoring case; a changed one is sent under the key
                    // postal_code.
                    eventProperties.Add("postal_code", newProfile.zip_code);
                }

                // Address 1
                if (newProfile.address1 is not null && oldProfile.address1 is null) {
                    // An address that appears where there was none sends the new value.
                    eventProperties.Add("address1", newProfile.address1);
                }
                if (newProfile.address1 is  null && oldProfile.address1 is not null) {
                    // A removed address is sent as an empty string, so the trait is overwritten
                    // instead of keeping its old value.
                    eventProperties.Add("address1", "");
                }

                // When both addresses are present, the new one is sent only if they differ beyond
                // letter case; 12 Main St to 12 MAIN ST sends nothing. When both are null, nothing
                // is sent.
                if (newProfile.address1 is not null && oldProfile.address1 is not null && !newProfile.address1.Equals(oldProfile.address1, StringComparison.InvariantCultureIgnoreCase)) {
                    eventProperties.Add("address1", newProfile.address1);
                }

                // Address 2
                if (newProfile.address2 is not null && oldProfile.address2 is null) {
                    // Handles address2 with the same three cases as address1: newly set, removed
                    // (sent as empty string), or changed beyond letter case.
                    eventProperties.Add("address2", newProfile.address2);
                }
                if (newProfile.address2 is null && oldProfile.address2 is not null) {
                    eventProperties.Add("address2", "");
                }

                if (newProfile.address2 is not null && oldProfile.address2 is not null && !newProfile.address2.Equals(oldProfile.address2, StringComparison.InvariantCultureIgnoreCase)) {
                    eventProperties.Add("address2", newProfile.address2);
                }

                // -- Non Nullable stuff

                // Ethnicity
                if (!newProfile.ethnicity_id.ToString().Equals(oldProfile.ethnicity_id.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                    // For each remaining field, the id decides whether it changed, compared
                    // through its text form, and the readable name is the value sent. Ids 3 and 3
                    // send nothing; 3 and 4 send the new name.
                    eventProperties.Add("ethnicity_name", newProfile.ethnicity_name);
                }

                // Education
                if (!newProfile.education_id.ToString().Equals(oldProfile.education_id.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                    eventProperties.Add("education_name", newProfile.education_name);
                }

                // Employment
                if (!newProfile.employment_id.ToString().Equals(oldProfile.employment_id.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                    eventProperties.Add("employment_name", newProfile.employment_name);
                }

                // Household income
                if (!newProfile.income_level_id.ToString().Equals(oldProfile.income_level_id.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                    // An income id change is reported under household_income with the level name.
                    eventProperties.Add("household_income", newProfile.income_level_name);
                }

                // Relationship status
                if (!newProfile.relationship_id.ToString().Equals(oldProfile.relationship_id.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                    eventProperties.Add("relationship_status", newProfile.relationship_name);
                }

                // Household size
                if (!newProfile.household_id.ToString().Equals(oldProfile.household_id.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                    // A household id change goes out as size_of_household with the household name.
                    eventProperties.Add("size_of_household", newProfile.household_name);
                }

                // Parenting status
                if (!newProfile.parenting_id.ToString().Equals(oldProfile.parenting_id.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                    eventProperties.Add("parenting_name", newProfile.parenting_name);
                }

                // The event itself carries no changed fields, only app_version. The changes travel
                // as traits in the Identify that follows, applied to UserId, which is an empty
                // string when nobody is signed in.
                TrackEvent("Profile Updated");
                Identify(UserId, traits: eventProperties);
                return;
            });
        }

        /// <summary>
        /// anonymous_id here is the GUID this instance created at construction, not the Segment
        /// client's AnonymousId.
        /// </summary>
        public void TrackSignedUp(string userId) {
            ExecuteMethod(nameof(TrackSignedUp), () => {
                Dictionary<string, object> eventProperties = new();

                eventProperties.Add("user_id", userId);
                eventProperties.Add("anonymous_id", _anonymousID);

                TrackEvent("Signed Up", eventProperties);
            });
        }

        /// <summary>
        /// Stores the point balance as a trait on the current user through Identify. As a side
        /// effect, AppsFlyer's user id is also set to UserId.
        /// </summary>
        public void IdentifyWithPoints(int totalPoints) {
            ExecuteMethod(nameof(IdentifyWithPoints), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "points_available" , totalPoints }
                };

                Identify(UserId, traits: eventProperties);
            });
        }

        /// <summary>
        /// Has no properties of its own; TrackEvent adds app_version.
        /// </summary>
        public void TrackShareReferralTapped() {
            ExecuteMethod(nameof(TrackShareReferralTapped), () => {
                TrackEvent("Referral Button Tapped");
            });
        }

        /// <summary>
        /// brand_id is taken from the action rather than the mission. The three error keys are
        /// always sent, and error_code is added only when it has non-whitespace text.
        /// </summary>
        public void TrackActionErrored(ActionSlim action, MissionSlim mission, SegmentError error) {
            ExecuteMethod(nameof(TrackActionErrored), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "brand_id" , action.brand_id },
                    { "error_message" , error.ErrorMessage },
                    { "error_source" , error.ErrorSource.ToString() },
                    { "error_ui_message" , error.UiErrorMessage },
                    { "action_id" , action.action_id  },
                    { "mission_id" , mission.mission_id }
                };

                if (!string.IsNullOrWhiteSpace(error.ErrorCode)) {
                    eventProperties.Add("error_code", error.ErrorCode);
                }

                TrackEvent("Action Errored", eventProperties);
            });
        }

        /// <summary>
        /// Counts read from the local database are sent under cache_ key names, alongside the count
        /// fetched from the API.
        /// </summary>
        public void TrackMissionsFetched(int apiMissionsNotStartedCount, int databaseMissionsNotStartedCount, int missionsReplacedCount) {
            ExecuteMethod(nameof(TrackMissionsFetched), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("api_missions_not_started_count", apiMissionsNotStartedCount);
                eventProperties.Add("cache_missions_replaced_count", missionsReplacedCount);
                eventProperties.Add("cache_missions_not_started_count", databaseMissionsNotStartedCount);

                TrackEvent("Missions Fetched", eventProperties);
            });
        }

        /// <summary>
        /// Sent under the event name Tiles Processed. Dashboard counts keep dashboard_ keys,
        /// database counts map to cache_ keys, and every key spelling is sent as written.
        /// </summary>
        public void TrackTilesInitialized(int dashboardVisibleTilesCount, int dashboardVisibleTilesWithMissionCount, int dashboardVisibleTilesWithoutMissionCount, int dashboardCompletedTilesCount, int dashboardInvisibleTilesCount, int databaseTilesWithoutMissionCount, int databaseTilesWithMissionCount, int databaseMissionsNotAssignedToTileCount, int databaseMissionsAssignedToTileCount) {
            ExecuteMethod(nameof(TrackTilesInitialized), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("dashboard_visible_tiles_count", dashboardVisibleTilesCount);
                eventProperties.Add("dashboard_visible_tiles_with_mission_count", dashboardVisibleTilesWithMissionCount);
                eventProperties.Add("dashboard_visible_tiles_without_mission_count", dashboardVisibleTilesWithoutMissionCount);
                eventProperties.Add("dashboard_completed_tiles_count", dashboardCompletedTilesCount);
                eventProperties.Add("dashboard_invisible_tiles_count", dashboardInvisibleTilesCount);
                eventProperties.Add("cache_tiles_without_mission_count", databaseTilesWithoutMissionCount);
                eventProperties.Add("cache_tiles_with_misison_count", databaseTilesWithMissionCount);
                eventProperties.Add("cache_mission_not_assinged_to_tile_count", databaseMissionsNotAssignedToTileCount);
                eventProperties.Add("cache_mission_assigned_to_tile_count", databaseMissionsAssignedToTileCount);

                TrackEvent("Tiles Processed", eventProperties);
            });
        }

        /// <summary>
        /// Records the button text together with the empty-dashboard message that was on screen.
        /// </summary>
        public void TrackEmptyDashboardButtonTapped(string buttonText, string message) {
            ExecuteMethod(nameof(TrackTilesInitialized), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("button_text", buttonText);
                eventProperties.Add("empty_dashboard_message", message);

                TrackEvent("Empty Dashboard Button Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Every field comes from the mission and its first_action, which must be non-null.
        /// </summary>
        public void TrackUpdateSettingsTapped(MissionSlimEx mission) {
            ExecuteMethod(nameof(TrackUpdateSettingsTapped), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("action_id", mission.first_action.action_id);
                eventProperties.Add("action_kind", mission.first_action.action_kind.ToString());
                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("mission_id", mission.mission_id);
                eventProperties.Add("mission_kind", mission.mission_kind.ToString());

                TrackEvent("Update Settings Tapped", eventProperties);
            });
        }

        /// <summary>
        /// asset_id is the first action's asset_id_preroll and is added even when it has no value,
        /// so the key may carry null.
        /// </summary>
        public void TrackRecordingScreenViewed(MissionSlimEx mission) {
            ExecuteMethod(nameof(TrackRecordingScreenViewed), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("action_id", mission.first_action.action_id);
                eventProperties.Add("action_kind", mission.first_action.action_kind.ToString());
                eventProperties.Add("asset_id", mission.first_action.asset_id_preroll);
                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("mission_id", mission.mission_id);
                eventProperties.Add("mission_kind", mission.mission_kind.ToString());

                TrackEvent("Recording Screen Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Sends the same properties as Recording Screen Viewed under a different event name.
        /// </summary>
        public void TrackRecordingQuestionViewed(MissionSlimEx mission) {
            ExecuteMethod(nameof(TrackRecordingQuestionViewed), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("action_id", mission.first_action.action_id);
                eventProperties.Add("action_kind", mission.first_action.action_kind.ToString());
                eventProperties.Add("asset_id", mission.first_action.asset_id_preroll);
                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("mission_id", mission.mission_id);
                eventProperties.Add("mission_kind", mission.mission_kind.ToString());

                TrackEvent("Recording Question Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Adds the caller's camera orientation string to the shared recording properties.
        /// </summary>
        public void TrackRecordingCameraToggled(MissionSlimEx mission, string cameraOrientation) {
            ExecuteMethod(nameof(TrackRecordingCameraToggled), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("action_id", mission.first_action.action_id);
                eventProperties.Add("action_kind", mission.first_action.action_kind.ToString());
                eventProperties.Add("asset_id", mission.first_action.asset_id_preroll);
                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("camera_orientation", cameraOrientation);
                eventProperties.Add("mission_id", mission.mission_id);
                eventProperties.Add("mission_kind", mission.mission_kind.ToString());

                TrackEvent("Recording Camera Toggled", eventProperties);
            });
        }

        /// <summary>
        /// One property set serves two events: isToggledOn true sends Recording Started, false
        /// sends Recording Stopped.
        /// </summary>
        public void TrackRecordingToggled(MissionSlimEx mission, string cameraOrientation, bool isToggledOn) {
            ExecuteMethod(nameof(TrackRecordingToggled), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("action_id", mission.first_action.action_id);
                eventProperties.Add("action_kind", mission.first_action.action_kind.ToString());
                eventProperties.Add("asset_id", mission.first_action.asset_id_preroll);
                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("camera_orientation", cameraOrientation);
                eventProperties.Add("mission_id", mission.mission_id);
                eventProperties.Add("mission_kind", mission.mission_kind.ToString());

                if (isToggledOn) {
                    TrackEvent("Recording Started", eventProperties);
                } else {
                    TrackEvent("Recording Stopped", eventProperties);
                }
            });
        }

        /// <summary>
        /// Sends the shared recording properties with the first action's possibly-null asset id.
        /// </summary>
        public void TrackRecordingPlayed(MissionSlimEx mission) {
            ExecuteMethod(nameof(TrackRecordingPlayed), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("action_id", mission.first_action.action_id);
                eventProperties.Add("action_kind", mission.first_action.action_kind.ToString());
                eventProperties.Add("asset_id", mission.first_action.asset_id_preroll);
                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("mission_id", mission.mission_id);
                eventProperties.Add("mission_kind", mission.mission_kind.ToString());

                TrackEvent("Recording Played", eventProperties);
            });
        }

        /// <summary>
        /// Uses the same recording properties, recorded when delete is tapped.
        /// </summary>
        public void TrackRecordingDeleteTapped(MissionSlimEx mission) {
            ExecuteMethod(nameof(TrackRecordingDeleteTapped), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("action_id", mission.first_action.action_id);
                eventProperties.Add("action_kind", mission.first_action.action_kind.ToString());
                eventProperties.Add("asset_id", mission.first_action.asset_id_preroll);
                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("mission_id", mission.mission_id);
                eventProperties.Add("mission_kind", mission.mission_kind.ToString());

                TrackEvent("Recording Delete Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Uses the same recording properties, recorded when retake is tapped.
        /// </summary>
        public void TrackRecordingRetakeTapped(MissionSlimEx mission) {
            ExecuteMethod(nameof(TrackRecordingRetakeTapped), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("action_id", mission.first_action.action_id);
                eventProperties.Add("action_kind", mission.first_action.action_kind.ToString());
                eventProperties.Add("asset_id", mission.first_action.asset_id_preroll);
                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("mission_id", mission.mission_id);
                eventProperties.Add("mission_kind", mission.mission_kind.ToString());

                TrackEvent("Recording Retake Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Unlike the other recording events, asset_id is included only when asset_id_preroll has a
        /// value. video_file_size is passed through as the caller's text.
        /// </summary>
        public void TrackRecordingSubmitted(MissionSlimEx mission, string videoFileSize) {
            ExecuteMethod(nameof(TrackRecordingSubmitted), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("action_id", mission.first_action.action_id);
                eventProperties.Add("action_kind", mission.first_action.action_kind.ToString());
                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("mission_id", mission.mission_id);
                eventProperties.Add("mission_kind", mission.mission_kind.ToString());
                eventProperties.Add("video_file_size", videoFileSize);

                if (mission.first_action.asset_id_preroll.HasValue) {
                    eventProperties.Add("asset_id", mission.first_action.asset_id_preroll);
                }

                TrackEvent("Recording Submitted", eventProperties);
            });
        }

        /// <summary>
        /// Sends five fixed keys, with no action or asset fields; both messages are sent even when
        /// null.
        /// </summary>
        public void TrackVideoUploadError(MissionSlimEx mission, string videoFileSize, string errorMessage, string uiMessage) {
            ExecuteMethod(nameof(TrackVideoUploadError), () => {
                Dictionary<string, object> eventProperties = new() {
                    { "video_file_size", videoFileSize },
                    { "brand_id", mission.brand_id },
                    { "mission_id", mission.mission_id },
                    { "error_message", errorMessage },
                    { "error_ui_message", uiMessage },
                };

                TrackEvent("Video Upload Error", eventProperties);
            });
        }

        /// <summary>
        /// brand and mission ids come from the mission, and action_id comes from the separate
        /// action argument.
        /// </summary>
        public void TrackValidationErrorViewed(string errorMessage, string screenName, MissionSlimEx mission, ActionSlim action) {
            ExecuteMethod(nameof(TrackValidationErrorViewed), () => {
                var eventProperties = new Dictionary<string, object> { };
                eventProperties.Add("error_message", errorMessage);
                eventProperties.Add("screen", screenName);
                eventProperties.Add("brand_id", mission.brand_id);
                eventProperties.Add("action_id", action.action_id);
                eventProperties.Add("mission_id", mission.mission_id);

                TrackEvent("Validation Error Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Reports the toggle state and the permission's name.
        /// </summary>
        public void TrackPermissionTapped(bool isEnabled, string permissionName) {
            ExecuteMethod(nameof(TrackPermissionTapped), () => {
                Dictionary<string, object> eventProperties = new();
                eventProperties.Add("is_enabled", isEnabled);
                eventProperties.Add("permission_name", permissionName);

                TrackEvent("Permission Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Action fields are added only when an action is given, using that action's own brand and
        /// mission ids. The two permission keys are always sent.
        /// </summary>
        public void TrackInAppPermissionPopupTapped(string permissionName, bool permissionResponse, ActionSlim action = null) {
            ExecuteMethod(nameof(TrackInAppPermissionPopupTapped), () => {
                Dictionary<string, object> eventProperties = new();

                if (action is not null) {
                    eventProperties.Add("action_id", action.action_id);
                    eventProperties.Add("action_kind", action.action_kind.ToString());
                    eventProperties.Add("brand_id", action.brand_id);
                    eventProperties.Add("mission_id", action.mission_id);
                }
                eventProperties.Add("permission_name", permissionName);
                eventProperties.Add("permission_response", permissionResponse);

                TrackEvent("In-App Permission Popup Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Has the same shape as the in-app popup event, with the settings response stored under
        /// permission_response.
        /// </summary>
        public void TrackSettingsPermissionPopupTapped(string permissionName, bool settingsResponse, ActionSlim action = null) {
            ExecuteMethod(nameof(TrackSettingsPermissionPopupTapped), () => {
                Dictionary<string, object> eventProperties = new();

                if (action is not null) {
                    eventProperties.Add("action_id", action.action_id);
                    eventProperties.Add("action_kind", action.action_kind.ToString());
                    eventProperties.Add("brand_id", action.brand_id);
                    eventProperties.Add("mission_id", action.mission_id);
                }

                eventProperties.Add("permission_name", permissionName);
                eventProperties.Add("permission_response", settingsResponse);

                TrackEvent("Settings Permission Popup Tapped", eventProperties);
            });
        }

        /// <summary>
        /// app_version comes from the caller and is set first, so TrackEvent's TryAdd leaves it as
        /// given. Every other link parameter is sent only when it has non-whitespace text. A link
        /// carrying only a campaign sends app_version, provider and campaign.
        /// </summary>
        public void TrackDeepLinkOpened(string appVersion, string provider, string campaign, string deepLinkValue, string mediaSource, string brandID, string missionID, string promotionToken, string referralToken, string rewardID, string rewardGroupID) {
            ExecuteMethod(nameof(TrackDeepLinkOpened), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "app_version" , appVersion },
                    { "provider" , provider }
                };

                if (!string.IsNullOrWhiteSpace(rewardID)) {
                    eventProperties.Add("reward_id", rewardID);
                }

                if (!string.IsNullOrWhiteSpace(rewardGroupID)) {
                    eventProperties.Add("reward_group_id", rewardGroupID);
                }

                if (!string.IsNullOrWhiteSpace(referralToken)) {
                    eventProperties.Add("referral_token", referralToken);
                }

                if (!string.IsNullOrWhiteSpace(brandID)) {
                    eventProperties.Add("brand_id", brandID);
                }

                if (!string.IsNullOrWhiteSpace(campaign)) {
                    eventProperties.Add("campaign", campaign);
                }

                if (!string.IsNullOrWhiteSpace(deepLinkValue)) {
                    eventProperties.Add("deep_link_value", deepLinkValue);
                }

                if (!string.IsNullOrWhiteSpace(mediaSource)) {
                    eventProperties.Add("media_source", mediaSource);
                }

                if (!string.IsNullOrWhiteSpace(missionID)) {
                    eventProperties.Add("mission_id", missionID);
                }

                if (!string.IsNullOrWhiteSpace(promotionToken)) {
                    eventProperties.Add("promotion_token", promotionToken);
                }

                TrackEvent("Deep Link Opened", eventProperties);
            });
        }

        /// <summary>
        /// Reports the permission name and its new state.
        /// </summary>
        public void TrackPermissionToggled(string permissionName, bool isEnabled) {
            ExecuteMethod(nameof(TrackPermissionToggled), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "permission_name" , permissionName },
                    { "is_enabled" , isEnabled }
                };

                TrackEvent("Permission Toggled", eventProperties);
            });
        }

        /// <summary>
        /// Reports the popup's title and body as shown.
        /// </summary>
        public void TrackAppUpdatePopupViewed(string title, string body) {
            ExecuteMethod(nameof(TrackAppUpdatePopupViewed), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "title" , title },
                    { "body" , body }
                };

                TrackEvent("App Update Popup Viewed", eventProperties);
            });
        }

        /// <summary>
        /// The tapped button's text is sent as choice_made.
        /// </summary>
        public void TrackAppUpdatePopupTapped(string title, string body, string buttonText) {
            ExecuteMethod(nameof(TrackAppUpdatePopupTapped), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "title" , title },
                    { "body" , body },
                    { "choice_made" , buttonText },
                };

                TrackEvent("App Update Popup Tapped", eventProperties);
            });
        }


        /// <summary>
        /// Reports where the reward-goal button was tapped and the user's point total.
        /// </summary>
        public void TrackSetRewardGoalTapped(string location, int totalPoints) {
            ExecuteMethod(nameof(TrackSetRewardGoalTapped), () => {
                Dictionary<string, object> eventProperties = new();

                eventProperties.Add("reward_goal_location", location);
                eventProperties.Add("total_points", totalPoints);

                TrackEvent("Set Reward Goal Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Sends only the point total.
        /// </summary>
        public void TrackRewardGoalNamesViewed(int totalPoints) {
            ExecuteMethod(nameof(TrackRewardGoalNamesViewed), () => {
                Dictionary<string, object> eventProperties = new();

                eventProperties.Add("total_points", totalPoints);

                TrackEvent("Reward Goal Names Viewed", eventProperties);
            });
        }

        /// <summary>
        /// reward_id here is the item's RewardGroupId. reward_category and reward_photo are skipped
        /// when null.
        /// </summary>
        public void TrackRewardGoalAmountsViewed(Data.Models.UI.Rewards.RewardGoalItem item, int totalPoints) {
            ExecuteMethod(nameof(TrackRewardGoalAmountsViewed), () => {
                Dictionary<string, object> eventProperties = new();

                if (item.Category is not null) {
                    eventProperties.Add("reward_category", item.Category.ToString());
                }

                eventProperties.Add("reward_id", item.RewardGroupId);
                eventProperties.Add("reward_name", item.RewardName);

                if (item.Photo is not null) {
                    eventProperties.Add("reward_photo", item.Photo.ToString()!);
                }

                eventProperties.Add("total_points", totalPoints);

                TrackEvent("Reward Goal Amounts Viewed", eventProperties);
            });
        }

        /// <summary>
        /// reward_id is the item's RewardId. reward_value is cast to int, which drops any
        /// fractional part (12.75 becomes 12). The two goal ids are added only when the item
        /// already has a user goal.
        /// </summary>
        public void TrackRewardGoalConfirmationViewed(Data.Models.UI.Rewards.RewardGoalItem item, int totalPoints) {
            ExecuteMethod(nameof(TrackRewardGoalConfirmationViewed), () => {
                Dictionary<string, object> eventProperties = new();

                if (item.Category is not null) {
                    eventProperties.Add("reward_category", item.Category.ToString());
                }
                eventProperties.Add("reward_goal_points_cost", item.PointsRequired);
                eventProperties.Add("reward_id", item.RewardId);
                eventProperties.Add("reward_name", item.RewardName);

                if (item.Photo is not null) {
                    eventProperties.Add("reward_photo", item.Photo.ToString()!);
                }

                eventProperties.Add("reward_value", (int)item.RewardValue);
                eventProperties.Add("total_points", totalPoints);

                if (item.UserTrackRewardGoal is not null) {
                    eventProperties.Add("track_reward_id", item.UserTrackRewardGoal.track_reward_id.ToString());
                    eventProperties.Add("user_track_reward_goal_id", item.UserTrackRewardGoal.user_track_reward_goal_id.ToString());
                }

                TrackEvent("Reward Goal Confirmation Viewed", eventProperties);
            });
        }

        /// <summary>
        /// A null item sends only total_points. For a present item, reward_id and track_reward_id
        /// both carry track_reward_id, and reward_category needs the TrackReward object to be set.
        /// </summary>
        public void TrackPointsPillTapped(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, int totalPoints) {
            ExecuteMethod(nameof(TrackPointsPillTapped), () => {
                Dictionary<string, object> eventProperties = new();

                if (item is not null) {
                    if (item.TrackReward is not null) {
                        eventProperties.Add("reward_category", item.TrackReward.reward_category.ToString());
                    }

                    eventProperties.Add("reward_goal_points_cost", item.points_required);
                    eventProperties.Add("reward_id", item.track_reward_id.ToString());
                    eventProperties.Add("reward_name", item.reward_name);
                    eventProperties.Add("reward_photo", item.RewardPhotoUrl);
                    eventProperties.Add("reward_value", (int)item.reward_value);
                    eventProperties.Add("track_reward_id", item.track_reward_id.ToString());
                    eventProperties.Add("user_track_reward_goal_id", item.user_track_reward_goal_id.ToString());
                }

                eventProperties.Add("total_points", totalPoints);

                TrackEvent("Points Pill Tapped", eventProperties);
            });
        }

        /// <summary>
        /// The item itself must be non-null; only its TrackReward is tested before use.
        /// reward_value is truncated to int.
        /// </summary>
        public void TrackRewardGoalReachedModalViewed(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, int totalPoints) {
            ExecuteMethod(nameof(TrackRewardGoalReachedModalViewed), () => {
                Dictionary<string, object> eventProperties = new();

                if (item.TrackReward is not null) {
                    eventProperties.Add("reward_category", item.TrackReward.reward_category.ToString());
                }
                eventProperties.Add("reward_goal_points_cost", item.points_required);
                eventProperties.Add("reward_id", item.track_reward_id.ToString());
                eventProperties.Add("reward_name", item.reward_name);
                eventProperties.Add("reward_photo", item.RewardPhotoUrl);
                eventProperties.Add("reward_value", (int)item.reward_value);
                eventProperties.Add("total_points", totalPoints);
                eventProperties.Add("track_reward_id", item.track_reward_id.ToString());
                eventProperties.Add("user_track_reward_goal_id", item.user_track_reward_goal_id.ToString());

                TrackEvent("Reward Goal Reached Modal Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Sends the same fields as the reached modal except reward_id, which is not included.
        /// </summary>
        public void TrackRewardGoalDeleteModalViewed(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, int totalPoints) {
            ExecuteMethod(nameof(TrackRewardGoalDeleteModalViewed), () => {
                Dictionary<string, object> eventProperties = new();

                if (item.TrackReward is not null) {
                    eventProperties.Add("reward_category", item.TrackReward.reward_category.ToString());
                }
                eventProperties.Add("reward_goal_points_cost", item.points_required);
                eventProperties.Add("reward_name", item.reward_name);
                eventProperties.Add("reward_photo", item.RewardPhotoUrl);
                eventProperties.Add("reward_value", (int)item.reward_value);
                eventProperties.Add("total_points", totalPoints);
                eventProperties.Add("track_reward_id", item.track_reward_id.ToString());
                eventProperties.Add("user_track_reward_goal_id", item.user_track_reward_goal_id.ToString());

                TrackEvent("Reward Goal Delete Modal Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Sent as Reward Goal Delete Modal Tapped, with the same fields as the delete-modal view.
        /// </summary>
        public void TrackRewardGoalDeleteTapped(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, int totalPoints) {
            ExecuteMethod(nameof(TrackRewardGoalDeleteTapped), () => {
                Dictionary<string, object> eventProperties = new();

                if (item.TrackReward is not null) {
                    eventProperties.Add("reward_category", item.TrackReward.reward_category.ToString());
                }
                eventProperties.Add("reward_goal_points_cost", item.points_required);
                eventProperties.Add("reward_name", item.reward_name);
                eventProperties.Add("reward_photo", item.RewardPhotoUrl);
                eventProperties.Add("reward_value", (int)item.reward_value);
                eventProperties.Add("total_points", totalPoints);
                eventProperties.Add("track_reward_id", item.track_reward_id.ToString());
                eventProperties.Add("user_track_reward_goal_id", item.user_track_reward_goal_id.ToString());

                TrackEvent("Reward Goal Delete Modal Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Replaces reward_goal_points_cost with reward_goal_location and leaves out reward_id.
        /// </summary>
        public void TrackRewardGoalEditTapped(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, string location, int totalPoints) {
            ExecuteMethod(nameof(TrackRewardGoalEditTapped), () => {
                Dictionary<string, object> eventProperties = new();

                if (item.TrackReward is not null) {
                    eventProperties.Add("reward_category", item.TrackReward.reward_category.ToString());
                }
                eventProperties.Add("reward_goal_location", location);
                eventProperties.Add("reward_name", item.reward_name);
                eventProperties.Add("reward_photo", item.RewardPhotoUrl);
                eventProperties.Add("reward_value", (int)item.reward_value);
                eventProperties.Add("total_points", totalPoints);
                eventProperties.Add("track_reward_id", item.track_reward_id.ToString());
                eventProperties.Add("user_track_reward_goal_id", item.user_track_reward_goal_id.ToString());

                TrackEvent("Reward Goal Edit Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Reads reward_category from TrackReward without a test, so that object must be set for
        /// this event.
        /// </summary>
        public void TrackRewardGoalMilestoneViewed(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, int totalPoints) {
            ExecuteMethod(nameof(TrackRewardGoalMilestoneViewed), () => {
                Dictionary<string, object> eventProperties = new();

                eventProperties.Add("reward_category", item.TrackReward.reward_category.ToString());
                eventProperties.Add("reward_name", item.reward_name);
                eventProperties.Add("reward_photo", item.RewardPhotoUrl);
                eventProperties.Add("reward_value", (int)item.reward_value);
                eventProperties.Add("total_points", totalPoints);
                eventProperties.Add("track_reward_id", item.track_reward_id.ToString());
                eventProperties.Add("user_track_reward_goal_id", item.user_track_reward_goal_id.ToString());

                TrackEvent("Reward Goal Milestone Modal Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Built from the challenge definition alone, so it has no user-specific ids or status.
        /// end_utc is sent as expires_utc, and times go out as their ToString text.
        /// </summary>
        public void TrackChallengeIntroModalViewed(TrackChallenge trackChallenge) {
            ExecuteMethod(nameof(TrackChallengeIntroModalViewed), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "track_challenge_id", trackChallenge.track_challenge_id },
                    { "track_id", trackChallenge.track_id },
                    { "challenge_name", trackChallenge.challenge_name },
                    { "challenge_description", trackChallenge.description },
                    { "challenge_period", trackChallenge.challenge_period.ToString() },
                    { "challenge_points", trackChallenge.award_points },
                    { "challenge_type", trackChallenge.challenge_type.ToString() },
                    { "start_utc", trackChallenge.start_utc.ToString() },
                    { "expires_utc", trackChallenge.end_utc.ToString() }
                };

                TrackEvent("Challenge Intro Modal Viewed", eventProperties);
            });
        }

        /// <summary>
        /// challenge_status is fixed to started. Start and expiry times come from the user's
        /// challenge record, not from the definition.
        /// </summary>
        public void TrackChallengeButtonTapped(UserTrackChallenge userTrackChallenge) {
            ExecuteMethod(nameof(TrackChallengeButtonTapped), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "track_challenge_id", userTrackChallenge.track_challenge_id },
                    { "user_track_challenge_id", userTrackChallenge.user_track_challenge_id },
                    { "user_track_challenge_key", userTrackChallenge.user_track_challenge_key },
                    { "track_id", userTrackChallenge.track_challenge.track_id },
                    { "challenge_name", userTrackChallenge.track_challenge.challenge_name },
                    { "challenge_description", userTrackChallenge.track_challenge.description },
                    { "challenge_period", userTrackChallenge.track_challenge.challenge_period.ToString() },
                    { "challenge_status", "started" },
                    { "challenge_points", userTrackChallenge.track_challenge.award_points },
                    { "challenge_type", userTrackChallenge.track_challenge.challenge_type.ToString() },
                    { "start_utc", userTrackChallenge.start_utc.ToString() },
                    { "expires_utc", userTrackChallenge.expires_utc.ToString() }
                };

                TrackEvent("Challenge Button Tapped", eventProperties);
            });
        }

        /// <summary>
        /// The status comes from the caller, and completed and awarded times are included.
        /// award_points repeats the challenge_points value.
        /// </summary>
        public void TrackChallengePillTapped(UserTrackChallenge userTrackChallenge, string challengeStatus) {
            ExecuteMethod(nameof(TrackChallengePillTapped), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "track_challenge_id", userTrackChallenge.track_challenge_id },
                    { "user_track_challenge_id", userTrackChallenge.user_track_challenge_id },
                    { "user_track_challenge_key", userTrackChallenge.user_track_challenge_key },
                    { "track_id", userTrackChallenge.track_challenge.track_id },
                    { "challenge_name", userTrackChallenge.track_challenge.challenge_name },
                    { "challenge_description", userTrackChallenge.track_challenge.description },
                    { "challenge_period", userTrackChallenge.track_challenge.challenge_period.ToString() },
                    { "challenge_status", challengeStatus },
                    { "challenge_points", userTrackChallenge.track_challenge.award_points },
                    { "challenge_type", userTrackChallenge.track_challenge.challenge_type.ToString() },
                    { "start_utc", userTrackChallenge.start_utc.ToString() },
                    { "completed_utc", userTrackChallenge.completed_utc.ToString() },
                    { "awarded_utc", userTrackChallenge.awarded_utc.ToString() },
                    { "expires_utc", userTrackChallenge.expires_utc.ToString() },
                    { "award_points", userTrackChallenge.track_challenge.award_points }
                };

                TrackEvent("Challenge Pill Tapped", eventProperties);
            });
        }

        /// <summary>
        /// After the common fields with a fixed started status and the modal text, milestone
        /// progress is added according to challenge type.
        /// </summary>
        public void TrackChallengeInProgressMilestoneModalViewed(UserTrackChallenge userTrackChallenge, string modalText) {
            ExecuteMethod(nameof(TrackChallengeInProgressMilestoneModalViewed), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "track_challenge_id", userTrackChallenge.track_challenge_id },
                    { "user_track_challenge_id", userTrackChallenge.user_track_challenge_id },
                    { "user_track_challenge_key", userTrackChallenge.user_track_challenge_key },
                    { "track_id", userTrackChallenge.track_challenge.track_id },
                    { "challenge_name", userTrackChallenge.track_challenge.challenge_name },
                    { "challenge_description", userTrackChallenge.track_challenge.description },
                    { "challenge_period", userTrackChallenge.track_challenge.challenge_period.ToString() },
                    { "challenge_status", "started" },
                    { "challenge_points", userTrackChallenge.track_challenge.award_points },
                    { "challenge_type", userTrackChallenge.track_challenge.challenge_type.ToString() },
                    { "start_utc", userTrackChallenge.start_utc.ToString() },
                    { "expires_utc", userTrackChallenge.expires_utc.ToString() },
                    { "milestone_modal_text", modalText }
                };

                // MissionStreak reports streak count over challenge duration, so a streak of 3
                // against a duration of 7 sends numerator 3 and denominator 7. TotalMissions
                // reports missions done over missions required, for example 4 and 10. Phase and
                // any other type add no milestone keys.
                switch (userTrackChallenge.track_challenge.challenge_type) {
                    case ChallengeType.MissionStreak:
                        eventProperties.Add("challenge_milestone_numerator", userTrackChallenge.streak_count);
                        eventProperties.Add("challenge_milestone_denominator", userTrackChallenge.track_challenge.challenge_duration);
                        break;
                    case ChallengeType.TotalMissions:
                        eventProperties.Add("challenge_milestone_numerator", userTrackChallenge.progress.mission.mission_count);
                        eventProperties.Add("challenge_milestone_denominator", userTrackChallenge.track_challenge.track_challenge_config.mission.required_mission_count);
                        break;
                    case ChallengeType.Phase:
                    default:
                        break;
                }

                TrackEvent("Challenge In-Progress Milestone Modal Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Works like the in-progress modal, but with status completed, a completed_utc time and no
        /// modal text.
        /// </summary>
        public void TrackChallengeCompletedModalViewed(UserTrackChallenge userTrackChallenge) {
            ExecuteMethod(nameof(TrackChallengeCompletedModalViewed), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "track_challenge_id", userTrackChallenge.track_challenge_id },
                    { "user_track_challenge_id", userTrackChallenge.user_track_challenge_id },
                    { "user_track_challenge_key", userTrackChallenge.user_track_challenge_key },
                    { "track_id", userTrackChallenge.track_challenge.track_id },
                    { "challenge_name", userTrackChallenge.track_challenge.challenge_name },
                    { "challenge_description", userTrackChallenge.track_challenge.description },
                    { "challenge_period", userTrackChallenge.track_challenge.challenge_period.ToString() },
                    { "challenge_status", "completed" },
                    { "challenge_points", userTrackChallenge.track_challenge.award_points },
                    { "challenge_type", userTrackChallenge.track_challenge.challenge_type.ToString() },
                    { "start_utc", userTrackChallenge.start_utc.ToString() },
                    { "completed_utc", userTrackChallenge.completed_utc.ToString() },
                    { "expires_utc", userTrackChallenge.expires_utc.ToString() },
                };

                // Uses the same milestone rules as the in-progress modal.
                switch (userTrackChallenge.track_challenge.challenge_type) {
                    case ChallengeType.MissionStreak:
                        eventProperties.Add("challenge_milestone_numerator", userTrackChallenge.streak_count);
                        eventProperties.Add("challenge_milestone_denominator", userTrackChallenge.track_challenge.challenge_duration);
                        break;
                    case ChallengeType.TotalMissions:
                        eventProperties.Add("challenge_milestone_numerator", userTrackChallenge.progress.mission.mission_count);
                        eventProperties.Add("challenge_milestone_denominator", userTrackChallenge.track_challenge.track_challenge_config.mission.required_mission_count);
                        break;
                    case ChallengeType.Phase:
                    default:
                        break;
                }

                TrackEvent("Challenge Completed Modal Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Phase challenges send nothing. Other types send the completed fields with the awarded
        /// time and the milestone keys.
        /// </summary>
        public void TrackChallengeCompletedModalTapped(UserTrackChallenge userTrackChallenge) {
            ExecuteMethod(nameof(TrackChallengeCompletedModalTapped), () => {
                if (userTrackChallenge.track_challenge.challenge_type == ChallengeType.Phase) {
                    return;
                }

                var eventProperties = new Dictionary<string, object> {
                    { "track_challenge_id", userTrackChallenge.track_challenge_id },
                    { "user_track_challenge_id", userTrackChallenge.user_track_challenge_id },
                    { "user_track_challenge_key", userTrackChallenge.user_track_challenge_key },
                    { "track_id", userTrackChallenge.track_challenge.track_id },
                    { "challenge_name", userTrackChallenge.track_challenge.challenge_name },
                    { "challenge_description", userTrackChallenge.track_challenge.description },
                    { "challenge_period", userTrackChallenge.track_challenge.challenge_period.ToString() },
                    { "challenge_status", "completed" },
                    { "challenge_points", userTrackChallenge.track_challenge.award_points },
                    { "challenge_type", userTrackChallenge.track_challenge.challenge_type.ToString() },
                    { "start_utc", userTrackChallenge.start_utc.ToString() },
                    { "completed_utc", userTrackChallenge.completed_utc.ToString() },
                    { "awarded_utc", userTrackChallenge.awarded_utc.ToString() },
                    { "expires_utc", userTrackChallenge.expires_utc.ToString() },
                    { "award_points", userTrackChallenge.track_challenge.award_points }
                };

                switch (userTrackChallenge.track_challenge.challenge_type) {
                    case ChallengeType.MissionStreak:
                        eventProperties.Add("challenge_milestone_numerator", userTrackChallenge.streak_count);
                        eventProperties.Add("challenge_milestone_denominator", userTrackChallenge.track_challenge.challenge_duration);
                        break;
                    case ChallengeType.TotalMissions:
                        eventProperties.Add("challenge_milestone_numerator", userTrackChallenge.progress.mission.mission_count);
                        eventProperties.Add("challenge_milestone_denominator", userTrackChallenge.track_challenge.track_challenge_config.mission.required_mission_count);
                        break;
                    case ChallengeType.Phase:
                    default:
                        break;
                }

                TrackEvent("Challenge Completed Modal Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Crash details from the report are sent as the Application Crashed event, together with
        /// the platform string.
        /// </summary>
        public void TrackCrashedLastSession(CrashReport crashReport, string platform) {
            ExecuteMethod(nameof(TrackCrashedLastSession), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "app_start_time", crashReport.AppStartTime },
                    { "app_error_time", crashReport.AppErrorTime },
                    { "appcenter_crash_id", crashReport.CrashID },
                    { "stack_trace", crashReport.StackTrace },
                    { "device_os", platform }
                };

                TrackEvent("Application Crashed", eventProperties);
            });
        }

        /// <summary>
        /// Reports the message shown and the points earned.
        /// </summary>
        public void TrackDashboardCleared(string uiMessage, int pointsEarned) {
            ExecuteMethod(nameof(TrackDashboardCleared), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "ui_message", uiMessage },
                    { "points_earned", pointsEarned }
                };

                TrackEvent("Dashboard Cleared", eventProperties);
            });
        }


        /// <summary>
        /// Reward details come from the user's reward record, while reward_id comes from the card.
        /// reward_photo is added only when there is a photo with thumb data, and track_reward_id
        /// only when the card has a TrackReward.
        /// </summary>
        public void TrackSmsVerificationUponRedemptionViewed(RedeemCardItem redeemCardItem, UserTrackRewardSlim userTrackReward, string phoneNumber) {
            ExecuteMethod(nameof(TrackSmsVerificationUponRedemptionViewed), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "points_cost", userTrackReward.points_requested },
                    { "reward_category", userTrackReward.reward_category.ToString() },
                    { "reward_name", userTrackReward.reward_name },
                    { "reward_value", userTrackReward.reward_value },
                    { "reward_id", redeemCardItem.RewardId.ToString() },
                    { "track_phone_number", phoneNumber },
                    { "user_track_reward_id", userTrackReward.user_track_reward_id.ToString() }
                };

                if (userTrackReward.reward_photo is not null) {
                    var photoThumbData = userTrackReward.reward_photo.GetThumbData();
                    if (photoThumbData is not null) {
                        eventProperties.Add("reward_photo", photoThumbData.url);
                    }
                }

                if (redeemCardItem.TrackReward is not null) {
                    eventProperties.Add("track_reward_id", redeemCardItem.TrackReward.TrackRewardID.ToString());
                }

                TrackEvent("Sms Verification Upon Redemption Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Adds the error fields and the SMS error type to the same reward properties used by the
        /// view event.
        /// </summary>
        public void TrackSmsVerificationUponRedemptionCodeErrorViewed(RedeemCardItem redeemCardItem, UserTrackRewardSlim userTrackReward, string phoneNumber, SegmentError error) {
            ExecuteMethod(nameof(TrackSmsVerificationUponRedemptionCodeErrorViewed), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "error_message" , error.ErrorMessage },
                    { "error_source" , error.ErrorSource.ToString() },
                    { "error_ui_message" , error.UiErrorMessage },
                    { "points_cost", userTrackReward.points_requested },
                    { "reward_category", userTrackReward.reward_category.ToString() },
                    { "reward_name", userTrackReward.reward_name },
                    { "reward_value", userTrackReward.reward_value },
                    { "reward_id", redeemCardItem.RewardId.ToString() },
                    { "track_phone_number", phoneNumber },
                    { "sms_verification_error_type", error.SMSVerificationError.ToString() },
                    { "user_track_reward_id", userTrackReward.user_track_reward_id.ToString() }
                };

                if (userTrackReward.reward_photo is not null) {
                    var photoThumbData = userTrackReward.reward_photo.GetThumbData();
                    if (photoThumbData is not null) {
                        eventProperties.Add("reward_photo", photoThumbData.url);
                    }
                }

                if (redeemCardItem.TrackReward is not null) {
                    eventProperties.Add("track_reward_id", redeemCardItem.TrackReward.TrackRewardID.ToString());
                }

                TrackEvent("Sms Verification Upon Redemption Code Error Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Uses the same reward properties and optional photo and track ids as the view event.
        /// </summary>
        public void TrackSmsVerificationUponRedemptionResendCodeTapped(RedeemCardItem redeemCardItem, UserTrackRewardSlim userTrackReward, string phoneNumber) {
            ExecuteMethod(nameof(TrackSmsVerificationUponRedemptionResendCodeTapped), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "points_cost", userTrackReward.points_requested },
                    { "reward_category", userTrackReward.reward_category.ToString() },
                    { "reward_name", userTrackReward.reward_name },
                    { "reward_value", userTrackReward.reward_value },
                    { "reward_id", redeemCardItem.RewardId.ToString() },
                    { "track_phone_number", phoneNumber },
                    { "user_track_reward_id", userTrackReward.user_track_reward_id.ToString() }
                };

                if (userTrackReward.reward_photo is not null) {
                    var photoThumbData = userTrackReward.reward_photo.GetThumbData();
                    if (photoThumbData is not null) {
                        eventProperties.Add("reward_photo", photoThumbData.url);
                    }
                }

                if (redeemCardItem.TrackReward is not null) {
                    eventProperties.Add("track_reward_id", redeemCardItem.TrackReward.TrackRewardID.ToString());
                }

                TrackEvent("Sms Verification Upon Redemption Resend Code Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Uses the same reward properties, recorded when the code is submitted.
        /// </summary>
        public void TrackSmsVerificationUponRedemptionCodeSubmissionTapped(RedeemCardItem redeemCardItem, UserTrackRewardSlim userTrackReward, string phoneNumber) {
            ExecuteMethod(nameof(TrackSmsVerificationUponRedemptionCodeSubmissionTapped), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "points_cost", userTrackReward.points_requested },
                    { "reward_category", userTrackReward.reward_category.ToString() },
                    { "reward_name", userTrackReward.reward_name },
                    { "reward_value", userTrackReward.reward_value },
                    { "reward_id", redeemCardItem.RewardId.ToString() },
                    { "track_phone_number", phoneNumber },
                    { "user_track_reward_id", userTrackReward.user_track_reward_id.ToString() }
                };

                if (userTrackReward.reward_photo is not null) {
                    var photoThumbData = userTrackReward.reward_photo.GetThumbData();
                    if (photoThumbData is not null) {
                        eventProperties.Add("reward_photo", photoThumbData.url);
                    }
                }

                if (redeemCardItem.TrackReward is not null) {
                    eventProperties.Add("track_reward_id", redeemCardItem.TrackReward.TrackRewardID.ToString());
                }

                TrackEvent("Sms Verification Upon Redemption Code Submission Tapped", eventProperties);
            });
        }

        /// <summary>
        /// Reports the modal type, its message and whether it was dismissed.
        /// </summary>
        public void TrackModalViewed(string type, string uiMessage, bool dismissed) {
            ExecuteMethod(nameof(TrackModalViewed), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "dismissed", dismissed },
                    { "type", type },
                    { "ui_message", uiMessage },
                };

                TrackEvent("Modal Viewed", eventProperties);
            });
        }

        /// <summary>
        /// Reads the first action's id and kind, so first_action must be set. The optional tile tag
        /// follows the same rule as the mission events.
        /// </summary>
        public void TrackMissionFlagged(MissionSlimEx mission, Tile tile, string flagReason) {
            ExecuteMethod(nameof(TrackMissionFlagged), () => {
                var eventProperties = new Dictionary<string, object> {
                    { "action_id" , mission.first_action.action_id },
                    { "action_kind" , mission.first_action.action_kind.ToString() },
                    { "brand_id" , mission.brand_id },
                    { "flag_reason" , flagReason },
                    { "mission_id" , mission.mission_id },
                    { "mission_kind" , mission.mission_kind.ToString() },
                    { "points_available" , mission.points },
                    { "weight" , mission.weight }
                };

                string tag = GetTagForSpecialTile(tile);
                if (!string.IsNullOrEmpty(tag)) {
                    eventProperties.Add("tag", tag);
                }

                TrackEvent("Mission Flagged", eventProperties);
            });
        }

        /// <summary>
        /// Only the screen name is always sent. Mission keys need a mission, and action keys need
        /// that mission's first_action.
        /// </summary>
        public void TrackScreenshotTaken(MissionSlimEx mission, string screenName, string prerollUrl) {
            ExecuteMethod(nameof(TrackScreenshotTaken), () => {
                Dictionary<string, object> eventProperties = new() {
                    { "name", screenName }
                };
                if (mission is not null) {
                    eventProperties.Add("mission_id", mission.mission_id);
                    if (mission.first_action is not null) {
                        eventProperties.Add("action_id", mission.first_action.action_id);
                        eventProperties.Add("action_kind", mission.first_action.action_kind.ToString());
                        // Image prerolls send the asset id and thumbnail url, either of which can
                        // be null. Video prerolls send the url passed in. Any other kind adds no
                        // asset keys, but preroll_kind is still sent.
                        switch (mission.first_action.preroll_kind) {
                            case PreRollKind.Image:
                                eventProperties.Add("asset_id", mission.first_action.preroll?.asset_id);
                                eventProperties.Add("asset_url", mission.first_action.preroll?.GetThumbData()?.url);
                                break;
                            case PreRollKind.Video:
                                eventProperties.Add("asset_url", prerollUrl);
                                break;
                        }
                        eventProperties.Add("preroll_kind", mission.first_action.preroll_kind.ToString());
                    }
                    eventProperties.Add("brand_id", mission.brand_id);
                }
                // Sent through API.SegmentAnalytics.TrackEvent rather than by calling this
                // instance's TrackEvent directly.
                API.SegmentAnalytics.TrackEvent("Screenshot Taken", eventProperties);
            });
        }

        /// <summary>
        /// Returns the segment event property value for the tag for any special tiles
        /// </summary>
        /// <param name="tile"></param>
        /// <returns></returns>
        private string GetTagForSpecialTile(Tile tile) {
            // Returns an empty string when the tile or its special info is missing. Callers treat
            // empty as no tag, and their IsNullOrEmpty test also covers a null name.
            return ExecuteFunction(nameof(GetTagForSpecialTile), () => {
                string tag = string.Empty;
                if (tile?.SpecialTileInfo is not null) {
                    tag = tile.SpecialTileInfo.name;
                }

                return tag;
            });
        }
    }
}
