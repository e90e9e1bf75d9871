/*
 * Keeps the app's local data in an encrypted Realm database, with methods for the user, app
 * config, app state, missions, monadic variant assignments, tiles, countries, states, reward
 * groups, track rewards and data caches. Each public method wraps its work in ExecuteFunction or
 * ExecuteMethod, passing its own name. Each method also opens its own Realm instance through
 * GenerateRealm and disposes it when done. Reads are returned through ToDisconnectedRealmObject(s)
 * rather than as the live objects of the closed instance. GenerateRealm depends on
 * EnsureEncryptionKey, which loads or creates a 64-byte key once per instance and caches it in a
 * shared field. EnsureAppState, EnsureAppConfig and EnsureDefaultData seed the single-record and
 * reference tables that the other methods read with Find.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Data.Interfaces;
using Obvetix.Native.Data.Models.Database;
using Realms;
using Suzy.SDK.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Country = Obvetix.Native.Data.Models.Database.Country;
using State = Obvetix.Native.Data.Models.Database.State;
using Tile = Obvetix.Native.Data.Models.Database.Tile;
using TrackReward = Obvetix.Native.Data.Models.Database.TrackReward;
using Ethnicity = Obvetix.Native.Data.Models.Database.Ethnicity;

namespace Obvetix.Native.Data
{
    /// <summary>
    /// Database layer for the app. Every public method returns data from an independently opened
    /// and disposed Realm, so callers never hold a Realm instance except the one
    /// CreateDatabaseIfNecessary hands back.
    /// </summary>
    public class ObvetixDatabase : BaseClass, IObvetixDatabase
    {
        #region Encryption
        /// <summary>
        /// Cached pair of a tag used in the database file name and the raw key bytes. It stays null
        /// until the first EnsureEncryptionKey call and is then reused for every Realm opened by
        /// this instance.
        /// </summary>
        private Tuple<string, byte[]>? _encryptionKey;
        /// <summary>
        /// Lock object for the double-checked creation of _encryptionKey, so concurrent first calls
        /// load or generate the key only once.
        /// </summary>
        private readonly object _encryptionSync;
        #endregion

        /// <summary>
        /// Passes the class name to the base class, and creates the lock object before any method
        /// can reach EnsureEncryptionKey.
        /// </summary>
        public ObvetixDatabase() : base(nameof(ObvetixDatabase))
        {
            _encryptionSync = new object();
        }

        #region Realm Boiler Plate

        /// <summary>
        /// Returns an open Realm to the caller, who must dispose it. With destroyFirst set, the
        /// existing database file is deleted first, so every stored record is lost and the schema
        /// is created fresh.
        /// </summary>
        public Realm CreateDatabaseIfNecessary(bool destroyFirst = false)
        {
            return ExecuteFunction(nameof(CreateDatabaseIfNecessary), () =>
            {
                return GenerateRealm(destroyFirst);
            });
        }

        /// <summary>
        /// Advances the stored swatch offset by one and wraps it back to zero once it would exceed
        /// uiConfigSwatchLength. With a length of 3, successive calls give 1, 2, 3, 0, 1, so the
        /// offset ranges from 0 to the length inclusive.
        /// </summary>
        public State UpdateAppStateSwatchOffset(int uiConfigSwatchLength)
        {
            return ExecuteFunction(nameof(UpdateAppStateSwatchOffset), () =>
            {
                // Creates the single State record if it is missing, so the Find below has a record
                // to work on.
                EnsureAppState();

                State existingAppState;
                using (var realm = GenerateRealm())
                {
                    existingAppState = realm.Find<State>(State.SINGLE_ID);

                    realm.Write(() =>
                    {
                        // The test is offset+1 > length rather than >=, which lets the offset
                        // reach the length itself before wrapping.
                        if (existingAppState.SwatchOffset + 1 > uiConfigSwatchLength)
                        {
                            existingAppState.SwatchOffset = 0;
                        }
                        else
                        {
                            existingAppState.SwatchOffset = existingAppState.SwatchOffset + 1;
                        }
                    });

                    // Converted while the Realm is still open, because the managed object cannot
                    // be read after the using block disposes the instance.
                    return existingAppState.ToDisconnectedRealmObject();
                }
            });
        }

        /// <summary>
        /// Stores when missions were last retrieved on the single State record. Passing null clears
        /// the value.
        /// </summary>
        public State SetAppStateMissionRetrievedDate(DateTimeOffset? utcDate)
        {
            return ExecuteFunction(nameof(SetAppStateMissionRetrievedDate), () =>
            {
                State existingAppState;
                // Ensures the State record exists before the lookup. The null check that follows
                // then guards only against a failed creation.
                EnsureAppState();

                using (var realm = GenerateRealm())
                {
                    existingAppState = realm.Find<State>(State.SINGLE_ID);
                    if (existingAppState != null)
                    {
                        realm.Write(() =>
                        {
                            existingAppState.MissionsRetrievedUTC = utcDate;
                        });
                    }
                    return existingAppState.ToDisconnectedRealmObject();
                }
            });
        }

        /// <summary>
        /// Returns current_points straight from the single User record. There is no null guard, so
        /// this call expects a user to have been stored already, for example by ReplaceUser.
        /// </summary>
        public int GetUserPoints()
        {
            return ExecuteFunction(nameof(GetUserPoints), () =>
            {
                using (var realm = GenerateRealm())
                {
                    return realm.Find<User>(User.SINGLE_ID).current_points;
                }
            });
        }

        /// <summary>
        /// Returns a detached copy of the single User record, keyed by User.SINGLE_ID.
        /// </summary>
        public User GetUser()
        {
            return ExecuteFunction(nameof(GetUser), () =>
            {
                using (var realm = GenerateRealm())
                {
                    return realm.Find<User>(User.SINGLE_ID).ToDisconnectedRealmObject();
                }
            });
        }

        /// <summary>
        /// Stores the incoming user through the mapping layer and returns a fresh read through
        /// GetUser. When shouldReplaceApiKeyAndSecret is false, the stored api_key and api_secret
        /// are copied onto the caller's object before mapping. That means the caller's instance is
        /// modified and the stored credentials survive the update.
        /// </summary>
        public User? ReplaceUser(Suzy.SDK.Models.UserSlim user, bool shouldReplaceApiKeyAndSecret)
        {
            return ExecuteFunction(nameof(ReplaceUser), () =>
            {
                using (var realm = GenerateRealm())
                {
                    // Materialises every User only to test for any record. The branch decides
                    // between mapping onto the existing record and adding a new one.
                    if (realm.All<User>().ToList().Count > 0)
                    {
                        var existingUser = realm.Find<User>(User.SINGLE_ID);
                        realm.Write(() =>
                        {
                            if (!shouldReplaceApiKeyAndSecret)
                            {
                                // We don't want API keys or Secrets overridden until we confirm
                                user.api_key = existingUser.api_key;
                                user.api_secret = existingUser.api_secret;
                            }
                            // The mapped model is added only when no record was found by id. When
                            // a record exists, nothing is added here.
                            var model = _AppMapping.ToAppModel(user, existingUser);
                            if (existingUser == null)
                            {
                                // May not exist, such as new users
                                realm.Add(model);
                            }
                        });
                    }
                    else
                    {
                        realm.Write(() =>
                        {
                            // No user is stored yet, so the mapping gets a null existing record
                            // and its result is added.
                            var model = _AppMapping.ToAppModel(user, (User)null);
                            realm.Add(model);
                        });
                    }

                    // GetUser opens its own Realm, so the returned user is read after this write
                    // has committed.
                    return GetUser();
                }
            });
        }

        /// <summary>
        /// Writes the verification status as its integer enum value, together with the attempt
        /// count, to the stored user. It does nothing when no user exists, and a null attempt count
        /// is stored as null.
        /// </summary>
        public void UserVerificationUpdate(VerificationStatus verificationStatus, int? verificaitonAttempts)
        {
            ExecuteMethod(nameof(UserVerificationUpdate), () =>
            {
                User existing;
                using (var realm = GenerateRealm())
                {
                    existing = realm.Find<User>(User.SINGLE_ID);
                    if (existing != null)
                    {
                        realm.Write(() =>
                        {
                            existing.verification_status = (int)verificationStatus;
                            existing.verification_attempt = verificaitonAttempts;
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Returns the single Config record, creating it from GenerateDefaultAppConfig when absent.
        /// It is safe to call repeatedly, because an existing config is never overwritten.
        /// </summary>
        public Config EnsureAppConfig()
        {
            return ExecuteFunction(nameof(EnsureAppConfig), () =>
            {
                using (var realm = GenerateRealm())
                {
                    var result = realm.Find<Config>(Config.SINGLE_ID);
                    if (result == null)
                    {
                        realm.Write(() =>
                        {
                            var model = _AppMapping.ToAppModel(GenerateDefaultAppConfig(), (Config)null);
                            // A freshly seeded default config has no check date, unlike
                            // ReplaceAppConfig, which stamps the current time.
                            model.checked_utc = null;
                            realm.Add(model);
                        });
                        // Read back after the write so the detached copy below comes from the
                        // stored record.
                        result = realm.Find<Config>(Config.SINGLE_ID);
                    }


                    return result.ToDisconnectedRealmObject();
                }
            });
        }

        /// <summary>
        /// Maps a config received by the caller onto the stored record and stamps checked_utc with
        /// the current UTC time. It then returns a detached copy read back from the database.
        /// </summary>
        public Config? ReplaceAppConfig(AppConfig config)
        {
            return ExecuteFunction(nameof(ReplaceAppConfig), () =>
            {
                Config existing;
                using (var realm = GenerateRealm())
                {
                    existing = realm.Find<Config>(Config.SINGLE_ID);
                    realm.Write(() =>
                    {
                        var model = _AppMapping.ToAppModel(config, existing);
                        model.checked_utc = DateTimeOffset.UtcNow;
                        // A newly mapped model is added only when there was no stored config.
                        // Otherwise nothing is added in this step.
                        if (existing == null)
                        {
                            // May not exist, such as new users
                            realm.Add(model);
                        }
                    });

                    return realm.Find<Config>(Config.SINGLE_ID).ToDisconnectedRealmObject();
                }
            });
        }

        /// <summary>
        /// Updates only the check date of the stored config and does nothing when no config exists
        /// yet.
        /// </summary>
        public void SetAppConfigDate(DateTimeOffset checked_utc)
        {
            ExecuteMethod(nameof(SetAppConfigDate), () =>
            {
                Config existing;
                using (var realm = GenerateRealm())
                {
                    existing = realm.Find<Config>(Config.SINGLE_ID);
                    if (existing != null)
                    {
                        realm.Write(() =>
                        {
                            existing.checked_utc = checked_utc;
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Seeds countries, states and the app config when their tables are empty. The force flag
        /// reseeds countries and states even when data exists. For the config, force only leads to
        /// EnsureAppConfig, which keeps an existing config, so force never replaces it.
        /// </summary>
        public void EnsureDefaultData(bool force)
        {
            ExecuteMethod(nameof(EnsureDefaultData), () =>
            {
                using (var realm = GenerateRealm())
                {
                    // FirstOrDefault over All is used as a cheap emptiness test. Each Replace call
                    // below opens its own Realm and write transaction.
                    if (force || realm.All<Country>().FirstOrDefault() == null)
                    {
                        // Set countries when first run
                        List<Suzy.SDK.Models.Country> countries = new DefaultData().DefaultCountries(AppAssumptions.IsProduction);
                        // The defaults differ by AppAssumptions.IsProduction, and
                        // ReplaceAllCountries clears the table before adding them.
                        this.ReplaceAllCountries(countries);
                    }

                    if (force || realm.All<StateProvience>().FirstOrDefault() == null)
                    {
                        // Set states when first run
                        var states = new DefaultData().DefaultStates(AppAssumptions.IsProduction);
                        this.ReplaceAllStateProvinces(states);
                    }

                    if (force || realm.Find<Config>(Config.SINGLE_ID) == null)
                    {
                        // Set AppConfig when first run
                        EnsureAppConfig();
                    }
                }
            });
        }

        /// <summary>
        /// Merges missions from the two incoming lists into the stored set in a single write
        /// transaction. Missions that are not started and were marked in use within the last
        /// fifteen minutes survive. All other stored missions are removed. Incoming missions are
        /// added unless a surviving or already-queued mission has the same mission_id. Example: 5
        /// stored unstarted missions, 2 of them marked in use 5 minutes ago, and 4 incoming
        /// unstarted missions including those 2. The 2 are kept, 2 are added, and the reported
        /// counts are 4, 5 and 2.
        /// </summary>
        public void ReplaceMissions(List<Mission> not_started_missions, List<Mission> have_started_missions)
        {
            ExecuteMethod(nameof(ReplaceMissions), () =>
            {
                // When the static ADHOC_DEBUGGING flag is set, stored missions are left untouched.
                if (ADHOC_DEBUGGING)
                {
                    return;
                }

                int apiMissionsNotStartedAddedToDatabaseCount = 0;
                int databaseMissionsNotStarted = 0;
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        // Both incoming lists are combined, so the not-started list is checked
                        // first. A duplicate mission_id in the started list is therefore skipped.
                        List<Obvetix.Native.Data.Models.Database.Mission> missions = new List<Obvetix.Native.Data.Models.Database.Mission>(not_started_missions);
                        missions.AddRange(have_started_missions);

                        DateTimeOffset nowUTC = DateTimeOffset.UtcNow;
                        // Both bounds are taken once, before the queries, so every mission is
                        // compared against the same fifteen-minute window.
                        DateTimeOffset fifteenMinutesAgoUTC = DateTimeOffset.UtcNow.AddMinutes(-15);

                        var all = realm.All<Mission>();

                        // Get count for tracking < and >= new API response
                        databaseMissionsNotStarted = all.Where(x => x.has_started == false).Count();

                        // Removes every mission with no in-use mark, a mark older than fifteen
                        // minutes, or a mark in the future. Only missions marked within the window
                        // (see MarkMissionInUse) stay.
                        var remove_not_started = all.Where(x => x.in_use == null || x.in_use < fifteenMinutesAgoUTC || x.in_use > nowUTC).ToList();
                        foreach (var mission in remove_not_started)
                        {
                            realm.Remove(mission);
                        }

                        // The query is re-run after the previous removals, so it only sees the
                        // survivors. It drops every started mission regardless of its in-use mark.
                        var remove_have_started = all.Where(x => x.has_started == true).ToList();
                        foreach (var mission in remove_have_started)
                        {
                            realm.Remove(mission);
                        }

                        // Snapshot of the survivors, used to skip incoming missions that are still
                        // held in use.
                        var after_removed = realm.All<Mission>().ToList();
                        List<Mission> toAdd = new List<Mission>();
                        foreach (Mission incoming_mission in missions)
                        {
                            Mission existing_mission = after_removed.FirstOrDefault(x => x.mission_id == incoming_mission.mission_id);
                            // Also checks the pending list, so two incoming missions with the same
                            // id add only the first.
                            Mission existing_toadd = toAdd.FirstOrDefault(x => x.mission_id == incoming_mission.mission_id);
                            if (existing_mission == null && existing_toadd == null)
                            {
                                toAdd.Add(incoming_mission);

                                // Counts only unstarted missions that actually get added, for the
                                // analytics call.
                                if (incoming_mission.has_started == false)
                                {
                                    // Track missions added to db, but API returned
                                    apiMissionsNotStartedAddedToDatabaseCount++;
                                }
                            }
                        }
                        if (toAdd.Count > 0)
                        {
                            // Passes update as true, so a primary key already present overwrites
                            // the stored object instead of throwing.
                            realm.Add(toAdd, true);
                        }
                    });

                    // Runs after the write has committed and reports the incoming unstarted count,
                    // the pre-merge stored unstarted count and the number of unstarted missions
                    // added.
                    API.SegmentAnalytics.TrackMissionsFetched(not_started_missions.Count, databaseMissionsNotStarted, apiMissionsNotStartedAddedToDatabaseCount);
                }
            });
        }

        /// <summary>
        /// Removes one mission by primary key. It does nothing for an unknown id or when
        /// ADHOC_DEBUGGING is set.
        /// </summary>
        public void DeleteMission(string mission_id)
        {
            ExecuteMethod(nameof(DeleteMission), () =>
            {
                if (ADHOC_DEBUGGING)
                {
                    return;
                }

                Mission found;
                using (var realm = GenerateRealm())
                {
                    found = realm.Find<Mission>(mission_id);
                    if (found != null)
                    {
                        realm.Write(() =>
                        {
                            realm.Remove(found);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Used for surveuy joining flow, do not use for vanity mission transformations
        /// </summary>
        /// <param name="mission"></param>
        /// <returns></returns>
        public Mission? UpsertMission(Mission mission)
        {
            // Adds the mission only when no mission with its id is stored, so an existing stored
            // mission is never overwritten. The return value is a detached copy of the argument,
            // not of the stored record, whether or not it was written.
            return ExecuteFunction(nameof(UpsertMission), () =>
            {
                using (var realm = GenerateRealm())
                {
                    var existingMission = realm.Find<Mission>(mission.mission_id);
                    // Upsert should only add something if it's not already there
                    if (existingMission == null)
                    {
                        realm.Write(() =>
                        {
                            realm.Add(mission, true);
                        });
                    }

                    return mission.ToDisconnectedRealmObject<Mission>();
                }
            });
        }

        /// <summary>
        /// Looks the mission up by primary key. There is no null guard before the conversion, so
        /// the id is expected to exist.
        /// </summary>
        public Mission GetMissionById(string mission_id)
        {
            return ExecuteFunction(nameof(GetMissionById), () =>
            {
                using (var realm = GenerateRealm())
                {
                    return realm.Find<Mission>(mission_id).ToDisconnectedRealmObject<Mission>();
                }
            });
        }

        /// <summary>
        /// Returns all unstarted missions, highest weight first, with newer stamp_utc breaking
        /// ties.
        /// </summary>
        public List<Mission> GetUnstartedMissions()
        {
            return ExecuteFunction(nameof(GetUnstartedMissions), () =>
            {
                using (var realm = GenerateRealm())
                {
                    var query = realm.All<Mission>()
                        .Where(x => x.has_started == false)
                        .OrderByDescending(x => x.weight)
                        .ThenByDescending(x => x.stamp_utc);
                    return query.ToList().ToDisconnectedRealmObjects<Mission>();
                }
            });
        }

        /// <summary>
        /// Returns started missions of the five listed kinds only; started missions of any other
        /// kind are left out. They are ordered by ascending weight, the opposite of
        /// GetUnstartedMissions, with newer stamp_utc first on ties.
        /// </summary>
        public List<Mission> GetMissionsInProgress()
        {
            return ExecuteFunction(nameof(GetMissionsInProgress), () =>
            {
                using (var realm = GenerateRealm())
                {
                    var query = realm.All<Mission>()
                        .Where(x => x.has_started == true && (
                            x.mission_kind == (int)MissionKind.Multiple
                            || x.mission_kind == (int)MissionKind.Monadic
                            || x.mission_kind == (int)MissionKind.Video
                            || x.mission_kind == (int)MissionKind.Share
                            || x.mission_kind == (int)MissionKind.VideoSDK
                            ))
                        .OrderBy(x => x.weight)
                        .ThenByDescending(x => x.stamp_utc);
                    return query.ToList().ToDisconnectedRealmObjects<Mission>();
                }
            });
        }

        /// <summary>
        /// Counts every stored mission, started or not.
        /// </summary>
        public int GetMissionsCount()
        {
            return ExecuteFunction(nameof(GetMissionsCount), () =>
            {
                using (var realm = GenerateRealm())
                {
                    return realm.All<Mission>().Count();
                }
            });
        }

        /// <summary>
        /// Sets or clears a mission's in-use timestamp. ReplaceMissions keeps an unstarted mission
        /// only while this mark is within the last fifteen minutes and not in the future, so null
        /// lets the next refresh drop it. Unknown ids are ignored.
        /// </summary>
        public void MarkMissionInUse(string mission_id, DateTimeOffset? date_time_mark)
        {
            ExecuteMethod(nameof(MarkMissionInUse), () =>
            {
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        Mission existing = realm.Find<Mission>(mission_id);
                        if (existing != null)
                        {
                            existing.in_use = date_time_mark;
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Flags a mission as started or not. Started missions appear in GetMissionsInProgress for
        /// the listed kinds, and the next ReplaceMissions removes them. Unknown ids are ignored.
        /// </summary>
        public void MarkMissionHasStarted(string mission_id, bool has_started)
        {
            ExecuteMethod(nameof(MarkMissionHasStarted), () =>
            {
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        Mission existing = realm.Find<Mission>(mission_id);
                        if (existing != null)
                        {
                            existing.has_started = has_started;
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Creates or updates the monadic variant assigned to a mission, stamping the assignment
        /// with the current UTC time. It then purges assignments older than three days.
        /// </summary>
        public void ReplaceMonadicVariant(string mission_id, string variant_id)
        {
            ExecuteMethod(nameof(ReplaceMonadicVariant), () =>
            {
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        Monadic existing = realm.Find<Monadic>(mission_id);
                        if (existing == null)
                        {
                            Monadic monadic = new Monadic
                            {
                                mission_id = mission_id,
                                monadic_variant_id = variant_id,
                                assigned_stamp_utc = DateTimeOffset.UtcNow
                            };
                            realm.Add(monadic);
                        }
                        else
                        {
                            existing.monadic_variant_id = variant_id;
                            existing.assigned_stamp_utc = DateTimeOffset.UtcNow;
                        }
                    });

                    // Runs in its own Realm and transaction after this write has committed. The
                    // assignment just stamped is never old enough to be removed.
                    DeleteAllOutdatedMonadics();
                }
            });
        }

        /// <summary>
        /// Deletes all outdated monadic assignments.
        /// 
        ///  Other cleaning functions rely on this for uniques monadics
        /// </summary>
        public void DeleteAllOutdatedMonadics()
        {
            // Removes every Monadic whose assigned_stamp_utc is more than three days before now.
            // The list is materialised before removal, so the live query is not changed while it
            // is being iterated.
            ExecuteMethod(nameof(DeleteAllOutdatedMonadics), () =>
            {
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        var pastOffset = DateTimeOffset.UtcNow.AddDays(-3);
                        List<Monadic> monadics = realm.All<Monadic>().Where(m => m.assigned_stamp_utc < pastOffset).ToList();
                        foreach (var monadic in monadics)
                        {
                            realm.Remove(monadic);
                        }
                    });
                }
            });
        }
        /// <summary>
        /// Returns the monadic assignment for a mission by primary key. The conversion runs without
        /// a null guard, so a missing or purged assignment reaches it as null.
        /// </summary>
        public Monadic GetMonadic(string mission_id)
        {
            return ExecuteFunction(nameof(GetMonadic), () =>
            {
                using (var realm = GenerateRealm())
                {
                    return realm.Find<Monadic>(mission_id).ToDisconnectedRealmObject();
                }
            });
        }
        /// <summary>
        /// Returns every tile ordered by its position field.
        /// </summary>
        public List<Tile> GetAllTiles()
        {
            return ExecuteFunction(nameof(GetAllTiles), () =>
            {
                using (var realm = GenerateRealm())
                {
                    var query = realm.All<Tile>().OrderBy(x => x.position);
                    return query.ToList().ToDisconnectedRealmObjects<Tile>();
                }
            });
        }

        /// <summary>
        /// Clears all tiles and adds the mapped form of each incoming UI tile in one transaction,
        /// skipping entries the mapping returns as null. It returns the new set sorted by position
        /// through GetAllTiles.
        /// </summary>
        public List<Tile> ReplaceAllTiles(List<Models.UI.Tile> tiles)
        {
            return ExecuteFunction(nameof(ReplaceAllTiles), () =>
            {
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        realm.RemoveAll<Tile>();
                        foreach (Models.UI.Tile tile in tiles)
                        {
                            var tileSaved = _AppMapping.ToAppModel(tile, (Tile)null);
                            if (tileSaved != null)
                            {
                                realm.Add(tileSaved);
                            }
                        }
                    });

                    return GetAllTiles();
                }
            });
        }

        /// <summary>
        /// Upserts the tile at a position by matching the position field. If none exists, the
        /// passed tile is added as is. Otherwise the listed display and state fields are copied
        /// onto the stored tile, leaving its other fields unchanged. It returns the tile found at
        /// that position after the write.
        /// </summary>
        public Tile ReplaceTile(int position, Tile updatedTile)
        {
            return ExecuteFunction(nameof(ReplaceTile), () =>
            {
                Tile existing;
                using (var realm = GenerateRealm())
                {
                    existing = realm.All<Tile>().FirstOrDefault(tile => tile.position == position);
                    realm.Write(() =>
                    {
                        if (existing == null)
                        {
                            realm.Add(updatedTile);
                        }
                        else
                        {
                            existing.color = updatedTile.color;
                            existing.column = updatedTile.column;
                            existing.row = updatedTile.row;
                            existing.complete = updatedTile.complete;
                            existing.blank = updatedTile.blank;
                            existing.is_visible = updatedTile.is_visible;
                            existing.current_translation_x = updatedTile.current_translation_x;
                            existing.current_translation_y = updatedTile.current_translation_y;
                            existing.current_drop = updatedTile.current_drop;
                            existing.current_opacity = updatedTile.current_opacity;
                            existing.current_scale = updatedTile.current_scale;
                            existing.current_rotation = updatedTile.current_rotation;
                            existing.mission_id = updatedTile.mission_id;
                        }
                    });

                    // Re-queried after the write, so the result reflects either the added tile or
                    // the updated fields.
                    return realm.All<Tile>().FirstOrDefault(tile => tile.position == position).ToDisconnectedRealmObject<Tile>();
                }
            });
        }

        /// <summary>
        /// Looks the tile up by primary key with the position as the key value, whereas ReplaceTile
        /// matches on the position field.
        /// </summary>
        public Tile GetTile(int position)
        {
            return ExecuteFunction(nameof(GetTile), () =>
            {
                using (var realm = GenerateRealm())
                {
                    return realm.Find<Tile>(position).ToDisconnectedRealmObject<Tile>();
                }
            });
        }

        /// <summary>
        /// Returns the single app State record, adding a new default State when none is found.
        /// Other methods call this before using Find with State.SINGLE_ID.
        /// </summary>
        public State EnsureAppState()
        {
            return ExecuteFunction(nameof(EnsureAppState), () =>
            {
                State existingAppState;
                using (var realm = GenerateRealm())
                {
                    existingAppState = realm.Find<State>(State.SINGLE_ID);
                    if(existingAppState == null)
                    {
                        realm.Write(() =>
                        {
                            existingAppState = new State();
                            realm.Add(existingAppState);
                        });
                    }

                    return existingAppState.ToDisconnectedRealmObject();
                }
            });
        }

        /// <summary>
        /// Replaces the whole country table in one transaction. Entries the mapping turns into null
        /// are skipped. An empty list leaves the table empty.
        /// </summary>
        public void ReplaceAllCountries(List<Suzy.SDK.Models.Country> countries)
        {
            ExecuteMethod(nameof(ReplaceAllCountries), () =>
            {
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        realm.RemoveAll<Country>();
                        foreach (Suzy.SDK.Models.Country country in countries)
                        {
                            var toAdd = _AppMapping.ToAppModel(country, (Country)null);
                            if (toAdd != null)
                            {
                                realm.Add(toAdd);
                            }
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Replaces the whole state/province table in one transaction, with the same null-skipping
        /// as ReplaceAllCountries.
        /// </summary>
        public void ReplaceAllStateProvinces(List<Suzy.SDK.Models.State> states)
        {
            ExecuteMethod(nameof(ReplaceAllStateProvinces), () =>
            {
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        realm.RemoveAll<StateProvience>();
                        foreach (Suzy.SDK.Models.State state in states)
                        {
                            var toAdd = _AppMapping.ToAppModel(state, (StateProvience)null);
                            if (toAdd != null)
                            {
                                realm.Add(toAdd);
                            }
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Returns the first state/province whose state_id matches, converted to a detached copy.
        /// </summary>
        public StateProvience GetStateProvinceByStateId(string state_id)
        {
            return ExecuteFunction(nameof(GetStateProvinceByStateId), () =>
            {
                using (var realm = GenerateRealm())
                {
                    return realm.All<StateProvience>().FirstOrDefault(x => x.state_id == state_id).ToDisconnectedRealmObject();
                }
            });
        }

        /// <summary>
        /// Returns all ethnicities ordered by priority.
        /// </summary>
        public List<Ethnicity> GetAllEthnicities()
        {
            return ExecuteFunction(nameof(GetAllEthnicities), () =>
            {
                using (var realm = GenerateRealm())
                {
                    var query = realm.All<Ethnicity>().OrderBy(t => t.priority);
                    return query.ToList().ToDisconnectedRealmObjects<Ethnicity>();
                }
            });
        }

        /// <summary>
        /// Generic read of every stored object of TModel as detached copies, with no ordering.
        /// </summary>
        public List<TModel> GetAll<TModel>() where TModel : RealmObject
        {
            return ExecuteFunction(nameof(GetAll), () =>
            {
                using (var realm = GenerateRealm())
                {
                    return realm.All<TModel>().ToList().ToDisconnectedRealmObjects<TModel>();
                }
            });
        }

        /// <summary>
        /// Generic replace: removes every TModel and adds the given objects in one transaction, so
        /// a failure inside the write leaves the old set in place. Objects are added without
        /// update, so two objects with the same primary key in the list would conflict.
        /// </summary>
        public void ReplaceAll<TModel>(List<TModel> models) where TModel : RealmObject
        {
            ExecuteMethod(nameof(ReplaceAll), () =>
            {
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        realm.RemoveAll<TModel>();
                        foreach (TModel model in models)
                        {
                            realm.Add(model);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Returns the first cache entry of the given type, or null when there is none, because of
        /// the null-conditional conversion.
        /// </summary>
        public DataCache GetDataCache(string cacheType)
        {
            return ExecuteFunction(nameof(GetDataCache), () =>
            {
                using (var realm = GenerateRealm())
                {
                    return realm.All<DataCache>().FirstOrDefault(t => t.cache_type == cacheType)?.ToDisconnectedRealmObject();
                }
            });
        }

        /// <summary>
        /// Sets every cache entry's date to DateTimeOffset.MinValue, so each date is earlier than
        /// any real timestamp. The entries themselves are kept.
        /// </summary>
        public void ResetAllDataCache()
        {
            ExecuteMethod(nameof(ResetAllDataCache), () =>
            {
                List<DataCache> dataCaches;
                using (var realm = GenerateRealm())
                {
                    dataCaches = realm.All<DataCache>().ToList();
                    realm.Write(() =>
                    {
                        foreach (var dataCache in dataCaches)
                        {
                            dataCache.cache_date = DateTimeOffset.MinValue;
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Replaces the cache entry with the same cache_id by removing it and adding the passed
        /// object. Fields are not merged, so the new object must carry everything that should be
        /// kept.
        /// </summary>
        public void ReplaceDataCache(DataCache dataCache)
        {
            ExecuteMethod(nameof(ReplaceDataCache), () =>
            {
                DataCache existing;
                using (var realm = GenerateRealm())
                {
                    existing = realm.All<DataCache>().FirstOrDefault(t => t.cache_id == dataCache.cache_id);
                    realm.Write(() =>
                    {
                        if (existing != null)
                        {
                            realm.Remove(existing);
                        }
                        realm.Add(dataCache);
                    });
                }
            });
        }

        /// <summary>
        /// Sets the date of the first cache entry of the given type, if one exists. It then returns
        /// a fresh read through GetDataCache after this Realm is disposed, which is null when no
        /// entry of that type exists.
        /// </summary>
        public DataCache UpdateDataCacheDate(string cacheType, DateTimeOffset dateTime)
        {
            return ExecuteFunction(nameof(UpdateDataCacheDate), () =>
            {
                DataCache existing;
                using (var realm = GenerateRealm())
                {
                    existing = realm.All<DataCache>().FirstOrDefault(t => t.cache_type == cacheType);
                    realm.Write(() =>
                    {
                        if (existing != null)
                        {
                            existing.cache_date = dateTime;
                        }
                    });
                }

                return GetDataCache(cacheType);
            });
        }

        /// <summary>
        /// Adds one object in its own transaction without update, so an object whose primary key
        /// already exists is not overwritten here.
        /// </summary>
        public void Add<TModel>(TModel model) where TModel : RealmObject
        {
            ExecuteMethod(nameof(Add), () =>
            {
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        realm.Add(model);
                    });
                }
            });
        }

        /// <summary>
        /// Returns all reward groups when no category is given, otherwise only those whose stored
        /// integer category equals the enum value.
        /// </summary>
        public List<RewardGroupInfo> GetRewardGroupsByCategory(RewardCategory? rewardCategory = null)
        {
            return ExecuteFunction(nameof(GetRewardGroupsByCategory), () =>
            {
                List<RewardGroupInfo> rewardGroupsInfo = new();
                using (var realm = GenerateRealm())
                {
                    if (rewardCategory == null)
                    {
                        rewardGroupsInfo = realm.All<RewardGroupInfo>().ToList().ToDisconnectedRealmObjects<RewardGroupInfo>();
                    }
                    else
                    {
                        rewardGroupsInfo = realm.All<RewardGroupInfo>()
                            .Where(t => t.reward_category == (int)rewardCategory)
                            .ToList()
                            .ToDisconnectedRealmObjects<RewardGroupInfo>();
                    }
                }
                return rewardGroupsInfo;
            });
        }

        /// <summary>
        /// Replaces all reward groups with the given list and returns what was stored. Because the
        /// table is cleared first, the lookup inside the loop only finds groups added earlier in
        /// the same loop. When two entries share a reward_group_id, the later one replaces the
        /// earlier.
        /// </summary>
        public List<RewardGroupInfo> UpdateRewardGroups(List<RewardGroupInfo> rewardGroups)
        {
            return ExecuteFunction(nameof(UpdateRewardGroups), () =>
            {
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        realm.RemoveAll<RewardGroupInfo>();

                        foreach (var rewardGroup in rewardGroups)
                        {
                            var existing = realm.All<RewardGroupInfo>().FirstOrDefault(x => x.reward_group_id == rewardGroup.reward_group_id);
                            if (existing != null)
                            {
                                realm.Remove(existing);
                            }
                            realm.Add(rewardGroup);
                        }
                    });

                    var result = realm.All<RewardGroupInfo>().ToList().ToDisconnectedRealmObjects<RewardGroupInfo>();
                    return result;
                }
            });
        }

        /// <summary>
        /// Returns every track reward as detached copies.
        /// </summary>
        public List<TrackReward> GetAllTrackRewards()
        {
            return ExecuteFunction(nameof(GetAllTrackRewards), () =>
            {
                using (var realm = GenerateRealm())
                {
                    return realm.All<TrackReward>().ToList().ToDisconnectedRealmObjects<TrackReward>();
                }
            });
        }

        /// <summary>
        /// Returns the track rewards belonging to one reward group id.
        /// </summary>
        public List<TrackReward> GetTrackRewardsByRewardGroup(Guid rewardGroupID)
        {
            return ExecuteFunction(nameof(GetTrackRewardsByRewardGroup), () =>
            {
                using (var realm = GenerateRealm())
                {
                    return realm.All<TrackReward>()
                        .Where(t => t.reward_group_id == rewardGroupID)
                        .ToList()
                        .ToDisconnectedRealmObjects<TrackReward>();
                }
            });
        }

        /// <summary>
        /// Replaces all track rewards, following the same clear-then-add pattern as
        /// UpdateRewardGroups. After clearing, the per-item lookup only matches entries added
        /// earlier in this loop, so among duplicate track_reward_id values the last one is kept.
        /// </summary>
        public List<TrackReward> UpdateTrackRewards(List<TrackReward> trackRewards)
        {
            return ExecuteFunction(nameof(UpdateTrackRewards), () =>
            {
                using (var realm = GenerateRealm())
                {
                    realm.Write(() =>
                    {
                        realm.RemoveAll<TrackReward>();

                        foreach (var trackReward in trackRewards)
                        {
                            var existing = realm.All<TrackReward>().FirstOrDefault(t => t.track_reward_id == trackReward.track_reward_id);
                            if (existing != null)
                            {
                                realm.Remove(existing);
                            }
                            realm.Add(trackReward);
                        }

                    });

                    var result = realm.All<TrackReward>().ToList().ToDisconnectedRealmObjects<TrackReward>();
                    return result;
                }
            });
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Builds the Realm configuration and opens a new instance on each call. The file name
        /// combines the tag from the encryption key pair with a fixed database name, so a different
        /// tag or name would open a separate, empty file. Realm runs the migration callback when an
        /// existing file has a lower schema version than the one set here. The encryption key bytes
        /// must match the ones that created the file, or it cannot be opened.
        /// </summary>
        private Realm GenerateRealm(bool destroyFirst = false)
        {
            return ExecuteFunction(nameof(GenerateRealm), () =>
            {
                var encryption = EnsureEncryptionKey();
                var databaseName = "version_ten";
                var config = new RealmConfiguration($"suzy_{encryption.Item1}_{databaseName}.realm")
                {
                    SchemaVersion = 34,
                    EncryptionKey = encryption.Item2,
                    MigrationCallback = (migration, oldSchemaVersion) =>
                    {
                        PerformDatabaseMigrationIfNeeded(migration, oldSchemaVersion);
                    }
                };

                if (destroyFirst)
                {
                    // Deletes the database file for this configuration before it is opened, so the
                    // instance returned below starts empty.
                    Realm.DeleteRealm(config);
                }

                var realm = Realm.GetInstance(config);
                return realm;
            });
        }

        /// <summary>
        /// Receives the migration and the file's previous schema version whenever GenerateRealm
        /// opens a file with an older schema. Its body applies no changes.
        /// </summary>
        private void PerformDatabaseMigrationIfNeeded(Migration migration, ulong oldSchemaVersion)
        {
            ExecuteMethod(nameof(PerformDatabaseMigrationIfNeeded), () =>
            {
            });
        }

        #region Encryption Tools
        /// <summary>
        /// Loads the database key from a stored device account, or generates and saves a new
        /// 64-byte key when none is found. The result is cached in _encryptionKey. The check is
        /// repeated inside the lock, so callers racing on first use still produce a single key.
        /// </summary>
        private Tuple<string, byte[]> EnsureEncryptionKey()
        {
            return ExecuteFunction(nameof(EnsureEncryptionKey), () =>
            {
                if (_encryptionKey == null)
                {
                    lock (_encryptionSync)
                    {
                        if (_encryptionKey == null)
                        {
                            byte[] bytes = null;
                            // Blocks on the async account lookup with Result, because this method
                            // and GenerateRealm are synchronous.
                            var account = Task.Run(async () =>
                            {
                                var accounts = await DeviceAuthUtility.FindAccountsForServiceAsync(AppAssumptions.INTERNAL_APP_NAME);
                                return accounts.FirstOrDefault(x => x.user_name == AppAssumptions.INTERNAL_APP_NAME);
                            }).Result;

                            if (account != null)
                            {
                                string keyString = account.realm_key;
                                if (!string.IsNullOrEmpty(keyString))
                                {
                                    // The key is stored base64-encoded in the account's realm_key
                                    // field.
                                    bytes = Convert.FromBase64String(keyString);
                                }
                            }

                            if (bytes == null)
                            {
                                // Realm requires an encryption key of exactly 64 bytes. The first
                                // array only supplies the length for GetBytes, which returns a new
                                // filled array.
                                bytes = new byte[64];
                                bytes = RandomNumberGenerator.GetBytes(bytes.Length);

                                // Reuses an existing account that has no key, and otherwise
                                // creates one named after the internal app name, the same name the
                                // lookup above filters on.
                                if (account == null)
                                {
                                    account = new Account { user_name = AppAssumptions.INTERNAL_APP_NAME };
                                }
                                account.realm_key = Convert.ToBase64String(bytes);
                                // Waits for the save, so the key is stored before any Realm file
                                // is created with it. A key that was never saved could not be
                                // reloaded on a later run to open the file.
                                Task.Run(async () =>
                                {
                                    await DeviceAuthUtility.SaveAsync(account, AppAssumptions.INTERNAL_APP_NAME);
                                }).Wait();
                            }

                            // The tag is a constant here, so every key produces the same database
                            // file name.
                            _encryptionKey = new Tuple<string, byte[]>("global", bytes);
                        }
                    }
                }

                return _encryptionKey;
            });
        }
        #endregion
        #endregion

        #region Model Factory
        /// <summary>
        /// Builds the default config that EnsureAppConfig seeds, with fixed link values and
        /// verification kind set to Unknown.
        /// </summary>
        private AppConfig GenerateDefaultAppConfig()
        {
            return ExecuteFunction(nameof(GenerateDefaultAppConfig), () =>
            {
                var config = new AppConfig
                {
                    feedback_url = "https://support.app.example/hc/en-us/requests/new",
                    privacy_url = "https://app.example/auth/privacy-policy",
                    terms_url = "https://app.example/auth/terms-of-service",
                    verification_kind = VerificationKind.Unknown
                };

                return config;
            });
        }
        #endregion

        /// <summary>
        /// Public static switch that makes ReplaceMissions and DeleteMission return without
        /// changing stored missions. It is shared by all instances.
        /// </summary>
        public static bool ADHOC_DEBUGGING = false;
    }
}
