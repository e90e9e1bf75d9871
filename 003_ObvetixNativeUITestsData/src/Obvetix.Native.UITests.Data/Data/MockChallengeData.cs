/*
 * Holds canned JSON response bodies for the UI tests, each kept as a verbatim string in a public
 * static field of one class. Every body is a full envelope with an item object and a success flag,
 * and most also carry a meta object describing the account. The list fixtures sort challenge
 * records into in_progress, completed and available arrays. The start, status and complete
 * fixtures instead put a single record straight under item. Nothing here parses, builds or checks
 * the text: a field's value is exactly the literal, with each doubled quote read as one quote.
 */
namespace Obvetix.Native.UITests.Data.Data
{
    /// <summary>
    /// Groups the fixtures into two regions: ordinary mission and streak challenges first, then the
    /// instant redemption variants. Several fixtures reuse the same track_challenge_id values on
    /// purpose. For example, 14a03b38… appears in the available, in-progress, start and awarded
    /// mission bodies, and 4b694430… appears in the available, in-progress and start streak bodies.
    /// That shared id lets one challenge be followed across states. Changing an id in one field
    /// without changing its partners breaks that link.
    /// </summary>
    public class MockChallengeData
    {
        /// <summary>
        /// Does nothing. Every fixture is static, so the strings are reachable through the class
        /// name without creating an instance, and making one adds no state.
        /// </summary>
        public MockChallengeData()
        {

        }

        #region Test Case Json Results
        /// <summary>
        /// One available mission challenge, with the in_progress and completed arrays left empty.
        /// Its config sets required_mission_count to 5, award_points to 100 and challenge_duration
        /// to 1. Every mission flag is false, including special_tile_challenge, and priority is 1.
        /// This is the baseline that the special tile and instant redemption single fixtures are
        /// compared against. Its track_challenge_id matches the one in
        /// MISSION_CHALLENGE_IN_PROGRESS_SINGLE_JSON and START_MISSION_CHALLENGE_DATA, so the three
        /// can stand for one challenge moving from available to started.
        /// </summary>
        public static string AVAILABLE_MISSION_CHALLENGE_SINGLE_JSON = @"{
           ""item"":{
              ""in_progress"":[],
              ""completed"":[],
              ""available"":[
                 {
                    ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""MissionChallenge"",
                    ""description"": ""Mission Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 0,
                    ""challenge_duration"": 1,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 100,
                    ""track_challenge_config"": {
                        ""mission"": {
                            ""required_mission_count"": 5,
                            ""mission_eligibility_threshold"": 0,
                            ""paid_user_challenge"": false,
                            ""has_never_redeemed"": false,
                            ""one_time_challenge"": false,
                            ""special_tile_challenge"": false
                        },
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T20:31:58.2485352Z""
                }
              ]
           },
           ""meta"": {
                ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                ""asset_id_profile_photo"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56"",
                ""user_profile_id"": ""5527e634-8a5d-4e58-99ff-5a1576cb4999"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2024-09-11T15:45:05Z"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2024-08-21T12:11:36Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 108,
                                ""height"": 144
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffuser.png""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 75,
                                ""height"": 100
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffmember.png""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 54,
                                ""height"": 72
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffadmin.png""
                        }
                    },
                    ""asset_id"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56""
                },
                ""tutorial_status"": 0,
                ""total_points"": 799,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31"",
                    ""f7c4c8c5-370e-4042-9284-e1834309ae4f""
                ],
                ""created_utc"": ""2024-04-11T12:03:44Z""
            },
           ""success"": true
        }";

        /// <summary>
        /// Same as AVAILABLE_MISSION_CHALLENGE_SINGLE_JSON except in three values. The description
        /// reads SpecialTile Challenge, challenge_duration is 0 instead of 1, and
        /// special_tile_challenge is true. The id, track, challenge_name MissionChallenge, required
        /// count of 5 and 100 points are unchanged. So only the flag, the duration and the
        /// description text can tell the two apart. A check keyed on challenge_name alone sees the
        /// same value in both.
        /// </summary>
        public static string AVAILABLE_SPECIAL_TILE_MISSION_CHALLENGE_SINGLE_JSON = @"{
           ""item"":{
              ""in_progress"":[],
              ""completed"":[],
              ""available"":[
                 {
                    ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""MissionChallenge"",
                    ""description"": ""SpecialTile Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 0,
                    ""challenge_duration"": 0,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 100,
                    ""track_challenge_config"": {
                        ""mission"": {
                            ""required_mission_count"": 5,
                            ""mission_eligibility_threshold"": 0,
                            ""paid_user_challenge"": false,
                            ""has_never_redeemed"": false,
                            ""one_time_challenge"": false,
                            ""special_tile_challenge"": true
                        },
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T20:31:58.2485352Z""
                }
              ]
           },
           ""meta"": {
                ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                ""asset_id_profile_photo"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56"",
                ""user_profile_id"": ""5527e634-8a5d-4e58-99ff-5a1576cb4999"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2024-09-11T15:45:05Z"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2024-08-21T12:11:36Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 108,
                                ""height"": 144
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffuser.png""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 75,
                                ""height"": 100
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffmember.png""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 54,
                                ""height"": 72
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffadmin.png""
                        }
                    },
                    ""asset_id"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56""
                },
                ""tutorial_status"": 0,
                ""total_points"": 799,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31"",
                    ""f7c4c8c5-370e-4042-9284-e1834309ae4f""
                ],
                ""created_utc"": ""2024-04-11T12:03:44Z""
            },
           ""success"": true
        }";

        /// <summary>
        /// Two available mission challenges on different tracks, both with priority 1 and
        /// special_tile_challenge false. The first entry is identical to the single fixture:
        /// required_mission_count 5, duration 1. The second has its own track_challenge_id and
        /// track_id, required_mission_count 10 and duration 3. Since priority and award_points
        /// match, only the counts, durations and ids separate the entries. The array order here is
        /// the order a reader of the JSON receives them.
        /// </summary>
        public static string AVAILABLE_MISSION_CHALLENGE_MULTIPLE_JSON = @"{
           ""item"":{
              ""in_progress"":[],
              ""completed"":[],
              ""available"":[
                 {
                    ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""MissionChallenge"",
                    ""description"": ""Mission Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 0,
                    ""challenge_duration"": 1,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 100,
                    ""track_challenge_config"": {
                        ""mission"": {
                            ""required_mission_count"": 5,
                            ""mission_eligibility_threshold"": 0,
                            ""paid_user_challenge"": false,
                            ""has_never_redeemed"": false,
                            ""one_time_challenge"": false,
                            ""special_tile_challenge"": false
                        },
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T20:31:58.2485352Z""
                },
                {
                    ""track_challenge_id"": ""0a79ed31-ee7b-4cde-a464-953d83266665"",
                    ""track_id"": ""d5dc5fb5-97ec-48d6-a63a-0703791181cc"",
                    ""challenge_name"": ""MissionChallenge"",
                    ""description"": ""Mission Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 0,
                    ""challenge_duration"": 3,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 100,
                    ""track_challenge_config"": {
                        ""mission"": {
                            ""required_mission_count"": 10,
                            ""mission_eligibility_threshold"": 0,
                            ""paid_user_challenge"": false,
                            ""has_never_redeemed"": false,
                            ""one_time_challenge"": false,
                            ""special_tile_challenge"": false
                        },
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T20:31:58.2485352Z""
                }
              ]
           },
           ""meta"": {
                ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                ""asset_id_profile_photo"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56"",
                ""user_profile_id"": ""5527e634-8a5d-4e58-99ff-5a1576cb4999"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2024-09-11T15:45:05Z"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2024-08-21T12:11:36Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 108,
                                ""height"": 144
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffuser.png""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 75,
                                ""height"": 100
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffmember.png""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 54,
                                ""height"": 72
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffadmin.png""
                        }
                    },
                    ""asset_id"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56""
                },
                ""tutorial_status"": 0,
                ""total_points"": 799,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31"",
                    ""f7c4c8c5-370e-4042-9284-e1834309ae4f""
                ],
                ""created_utc"": ""2024-04-11T12:03:44Z""
            },
           ""success"": true
        }";

        /// <summary>
        /// Mixes one special tile challenge with one ordinary mission challenge in the available
        /// list. The first entry repeats the special tile entry of the single fixture: duration 0,
        /// required 5, flag true. The second keeps the id and track of the second entry in
        /// AVAILABLE_MISSION_CHALLENGE_MULTIPLE_JSON but asks for 15 missions rather than 10. It
        /// also leaves special_tile_challenge false. One body therefore holds both a flagged and an
        /// unflagged entry.
        /// </summary>
        public static string AVAILABLE_SPECIAL_TILE_MISSION_CHALLENGE_MULTIPLE_JSON = @"{
           ""item"":{
              ""in_progress"":[],
              ""completed"":[],
              ""available"":[
                 {
                    ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""MissionChallenge"",
                    ""description"": ""SpecialTile Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 0,
                    ""challenge_duration"": 0,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 100,
                    ""track_challenge_config"": {
                        ""mission"": {
                            ""required_mission_count"": 5,
                            ""mission_eligibility_threshold"": 0,
                            ""paid_user_challenge"": false,
                            ""has_never_redeemed"": false,
                            ""one_time_challenge"": false,
                            ""special_tile_challenge"": true
                        },
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T20:31:58.2485352Z""
                },
                {
                    ""track_challenge_id"": ""0a79ed31-ee7b-4cde-a464-953d83266665"",
                    ""track_id"": ""d5dc5fb5-97ec-48d6-a63a-0703791181cc"",
                    ""challenge_name"": ""MissionChallenge"",
                    ""description"": ""Mission Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 0,
                    ""challenge_duration"": 3,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 100,
                    ""track_challenge_config"": {
                        ""mission"": {
                            ""required_mission_count"": 15,
                            ""mission_eligibility_threshold"": 0,
                            ""paid_user_challenge"": false,
                            ""has_never_redeemed"": false,
                            ""one_time_challenge"": false,
                            ""special_tile_challenge"": false
                        },
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T20:31:58.2485352Z""
                }
              ]
           },
           ""meta"": {
                ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                ""asset_id_profile_photo"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56"",
                ""user_profile_id"": ""5527e634-8a5d-4e58-99ff-5a1576cb4999"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2024-09-11T15:45:05Z"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2024-08-21T12:11:36Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 108,
                                ""height"": 144
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffuser.png""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 75,
                                ""height"": 100
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffmember.png""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 54,
                                ""height"": 72
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffadmin.png""
                        }
                    },
                    ""asset_id"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56""
                },
                ""tutorial_status"": 0,
                ""total_points"": 799,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31"",
                    ""f7c4c8c5-370e-4042-9284-e1834309ae4f""
                ],
                ""created_utc"": ""2024-04-11T12:03:44Z""
            },
           ""success"": true
        }";

        /// <summary>
        /// One available streak challenge. It has challenge_type 1 where the mission fixtures use
        /// 0. Its track_challenge_config holds only priority and no mission block, so any mission
        /// settings read from it are absent. It awards 50 points with challenge_duration 3. Its
        /// track_challenge_id, 4b694430…, is the one reused by
        /// STREAK_CHALLENGE_IN_PROGRESS_SINGLE_JSON and both start streak fixtures.
        /// </summary>
        public static string AVAILABLE_STREAK_CHALLENGE_SINGLE_JSON = @"{
           ""item"":{
              ""in_progress"":[],
              ""completed"":[],
              ""available"":[
                 {
                    ""track_challenge_id"": ""4b694430-24f9-4592-bb5c-36713a971cb7"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""StreakChallenge"",
                    ""description"": ""Streak Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 1,
                    ""challenge_duration"": 3,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 50,
                    ""track_challenge_config"": {
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T23:07:36.3655376Z""
                }
              ]
           },
           ""meta"": {
                ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                ""asset_id_profile_photo"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56"",
                ""user_profile_id"": ""5527e634-8a5d-4e58-99ff-5a1576cb4999"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2024-09-11T15:45:05Z"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2024-08-21T12:11:36Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 108,
                                ""height"": 144
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffuser.png""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 75,
                                ""height"": 100
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffmember.png""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 54,
                                ""height"": 72
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffadmin.png""
                        }
                    },
                    ""asset_id"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56""
                },
                ""tutorial_status"": 0,
                ""total_points"": 799,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31"",
                    ""f7c4c8c5-370e-4042-9284-e1834309ae4f""
                ],
                ""created_utc"": ""2024-04-11T12:03:44Z""
            },
           ""success"": true
        }";

        /// <summary>
        /// Two available streak challenges that share award_points 50, priority 1 and
        /// challenge_period 3, and differ in duration (3 and 7) and ids. The second id, b5808b27…,
        /// reappears as the second in-progress entry of STREAK_CHALLENGE_IN_PROGRESS_MULTIPLE_JSON.
        /// There the nested track_challenge gives durations 7 and 14 for the two ids, so the
        /// duration a test sees depends on which fixture it loads.
        /// </summary>
        public static string AVAILABLE_STREAK_CHALLENGE_MULTIPLE_JSON = @"{
           ""item"":{
              ""in_progress"":[],
              ""completed"":[],
              ""available"":[
                 {
                    ""track_challenge_id"": ""4b694430-24f9-4592-bb5c-36713a971cb7"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""StreakChallenge"",
                    ""description"": ""Streak Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 1,
                    ""challenge_duration"": 3,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 50,
                    ""track_challenge_config"": {
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T23:07:36.3655376Z""
                },
                {
                    ""track_challenge_id"": ""b5808b27-f0a9-48d9-a49f-9f05a7844373"",
                    ""track_id"": ""e38a4cbe-2595-4361-bcdc-0b69c224bd44"",
                    ""challenge_name"": ""StreakChallenge"",
                    ""description"": ""Streak Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 1,
                    ""challenge_duration"": 7,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 50,
                    ""track_challenge_config"": {
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T23:07:36.3655376Z""
                }
              ]
           },
           ""meta"": {
                ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                ""asset_id_profile_photo"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56"",
                ""user_profile_id"": ""5527e634-8a5d-4e58-99ff-5a1576cb4999"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2024-09-11T15:45:05Z"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2024-08-21T12:11:36Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 108,
                                ""height"": 144
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffuser.png""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 75,
                                ""height"": 100
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffmember.png""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 54,
                                ""height"": 72
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffadmin.png""
                        }
                    },
                    ""asset_id"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56""
                },
                ""tutorial_status"": 0,
                ""total_points"": 799,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31"",
                    ""f7c4c8c5-370e-4042-9284-e1834309ae4f""
                ],
                ""created_utc"": ""2024-04-11T12:03:44Z""
            },
           ""success"": true
        }";

        /// <summary>
        /// One completed mission record with no awarded_utc key, which is what separates it from
        /// AWARDED_MISSION_CHALLENGE_JSON. Its progress is null, its own mission_count of 3 equals
        /// the nested required_mission_count of 3, and the body has no meta object. It also lacks
        /// the advice, message and error fields. The nested track_challenge has no priority and no
        /// challenge_duration, so readers of those values get whatever default an absent key
        /// yields.
        /// </summary>
        public static string COMPLETED_NOT_AWARDED_MISSION_CHALLENGE_JSON = @"{
            ""item"": {
                ""in_progress"": [],
                ""completed"": [
                    {
                        ""user_track_challenge_key"":""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-10-16T00:00:00.0000000"",
                        ""user_track_challenge_id"":""c0fca78c-5406-40c1-9a9c-62ad37758828"",
                        ""user_id"":""93e29348-e58c-4db8-9030-a0f65e1f4928"",
                        ""user_track_id"":""1c493b90-914c-42ed-adae-15dc74a3fb25"",
                        ""track_challenge_id"":""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                        ""start_utc"":""2023-10-16T00:00:00Z"",
                        ""completed_utc"":""2023-10-21T13:59:34Z"",
                        ""expires_utc"":""2023-10-23T00:00:00Z"",
                        ""mission_count"":3,
                        ""previous_streak_count"":0,
                        ""streak_count"":0,
                        ""row_version"":""AAAAAAAV03g="",
                        ""created_utc"":""2023-10-21T13:57:54Z"",
                        ""updated_utc"":""2023-10-21T13:59:35Z"",
                        ""sync_success_utc"":""2023-10-21T13:59:35Z"",
                        ""patch_utc"":null,
                        ""progress"":null,
                        ""track_challenge"":{
                           ""track_challenge_id"":""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                           ""track_id"":""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                           ""challenge_name"":""DailyChallenge"",
                           ""description"":""Daily Challenge"",
                           ""challenge_period"":0,
                           ""challenge_type"":0,
                           ""enabled"":true,
                           ""start_utc"":""2023-01-01T00:00:00Z"",
                           ""end_utc"":""2023-12-31T00:00:00Z"",
                           ""award_points"":20,
                           ""track_challenge_config"":{
                              ""mission"":{
                                 ""required_mission_count"":3,
                                 ""mission_eligibility_threshold"": 0,
                                 ""paid_user_challenge"": false,
                                 ""has_never_redeemed"": false,
                                 ""one_time_challenge"": false,
                                 ""special_tile_challenge"": false
                              }
                           },
                           ""sync_success_utc"":""2023-05-19T21:02:49.0140878Z"",
                           ""patch_utc"":null
                        }
                     }
                ],
                ""available"": []
            },
            ""success"": true
        }";

        /// <summary>
        /// Completed mission record that carries awarded_utc. The string begins with a newline and
        /// indentation before the opening brace because the verbatim literal starts right after @".
        /// JSON allows leading whitespace, so the body stays valid. The record-level mission_count
        /// is 3 while progress.mission.mission_count is 2, so a check reading one path sees a
        /// different number than a check reading the other. Meta has a null profile photo and
        /// total_points 565, and the envelope spells out the null advice, message and error fields.
        /// </summary>
        public static string AWARDED_MISSION_CHALLENGE_JSON = @"
    {
       ""item"":{
          ""in_progress"":[],
          ""completed"":[
             {
                ""user_track_challenge_key"":""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-10-16T00:00:00.0000000"",
                ""user_track_challenge_id"":""c0fca78c-5406-40c1-9a9c-62ad37758828"",
                ""user_id"":""93e29348-e58c-4db8-9030-a0f65e1f4928"",
                ""user_track_id"":""1c493b90-914c-42ed-adae-15dc74a3fb25"",
                ""track_challenge_id"":""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                ""start_utc"":""2023-10-16T00:00:00Z"",
                ""completed_utc"":""2023-10-21T13:59:34Z"",
                ""expires_utc"":""2023-10-23T00:00:00Z"",
                ""awarded_utc"":""2023-10-21T13:59:35Z"",
                ""mission_count"":3,
                ""previous_streak_count"":0,
                ""streak_count"":0,
                ""row_version"":""AAAAAAAV03g="",
                ""created_utc"":""2023-10-21T13:57:54Z"",
                ""updated_utc"":""2023-10-21T13:59:35Z"",
                ""sync_success_utc"":""2023-10-21T13:59:35Z"",
                ""patch_utc"":null,
                ""progress"": {
                    ""mission"": {
                        ""mission_count"": 2
                    }
                },
                ""track_challenge"":{
                   ""track_challenge_id"":""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                   ""track_id"":""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                   ""challenge_name"":""DailyChallenge"",
                   ""description"":""Daily Challenge"",
                   ""challenge_period"":0,
                   ""challenge_type"":0,
                   ""enabled"":true,
                   ""start_utc"":""2023-01-01T00:00:00Z"",
                   ""end_utc"":""2023-12-31T00:00:00Z"",
                   ""award_points"":20,
                   ""track_challenge_config"":{
                      ""mission"":{
                         ""required_mission_count"":3,
                         ""mission_eligibility_threshold"": 0,
                         ""paid_user_challenge"": false,
                         ""has_never_redeemed"": false,
                         ""one_time_challenge"": false,
                         ""special_tile_challenge"": false
                      }
                   },
                   ""sync_success_utc"":""2023-05-19T21:02:49.0140878Z"",
                   ""patch_utc"":null
                }
             }
          ],
          ""available"":[]
       },
       ""meta"":{
          ""user_id"":""93e29348-e58c-4db8-9030-a0f65e1f4928"",
          ""asset_id_profile_photo"":null,
          ""user_profile_id"":""7415e680-75b6-4585-9fa0-589436cd01ba"",
          ""external_audience_id"":null,
          ""external_json"":null,
          ""status"":0,
          ""kind"":0,
          ""purpose"":0,
          ""handle_verified_utc"":null,
          ""multi_factor_policy"":0,
          ""email_verified_utc"":null,
          ""phone_verified_utc"":""2023-10-21T13:55:15Z"",
          ""verification_status"":4,
          ""onboarding_status"":1,
          ""onboarding_id"":""740d7ad6-016e-41d7-9db4-a219b7b08146"",
          ""quarantine_id"":null,
          ""verification_attempts"":null,
          ""profile_photo"":null,
          ""tutorial_status"":0,
          ""notify_preferences"":null,
          ""entitlements"":null,
          ""total_points"":565,
          ""tutorial_points"":0,
          ""is_identity_verified"":true,
          ""is_identity_pending"":false,
          ""attributions"":[
             ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31""
          ],
          ""created_utc"":""2023-10-21T13:54:32Z"",
          ""properties"":null
       },
       ""advice"":null,
       ""success"":true,
       ""message"":null,
       ""message_token"":null,
       ""error_code"":null,
       ""errors"":null
    }";

        /// <summary>
        /// Awarded streak record. streak_count and highest_streak_count are both 7, matching
        /// challenge_duration 7, with previous_streak_count 0. There is no progress or
        /// mission_count key, so streak state lives only in these count fields on the record
        /// itself. The nested challenge is type 1 with 50 award points and a config holding only
        /// priority. Its track_challenge_id, 557cdf0f…, is also the prefix of
        /// user_track_challenge_key in this fixture.
        /// </summary>
        public static string AWARDED_STREAK_CHALLENGE_JSON = @"
    {
       ""item"":{
          ""in_progress"":[],
          ""completed"":[
             {
                ""user_track_challenge_key"": ""557cdf0f-e55d-4648-9278-ec9a41cd5f9d:2024-09-04T00:00:00.0000000"",
                ""user_track_challenge_id"": ""80558226-ef4e-47a9-96fd-7f8d9939b756"",
                ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                ""user_track_id"": ""3a2ea79c-cdb7-4154-a283-ad8b46bdb4ca"",
                ""track_challenge_id"": ""557cdf0f-e55d-4648-9278-ec9a41cd5f9d"",
                ""start_utc"": ""2024-09-04T00:00:00Z"",
                ""completed_utc"": ""2024-09-04T19:57:18Z"",
                ""expires_utc"": ""2024-09-04T00:00:00Z"",
                ""awarded_utc"": ""2024-09-04T19:57:19Z"",
                ""previous_streak_count"": 0,
                ""streak_count"": 7,
                ""highest_streak_count"": 7,
                ""row_version"": ""AAAAAAAf6wE="",
                ""created_utc"": ""2024-09-04T13:05:39Z"",
                ""updated_utc"": ""2024-09-04T19:57:20Z"",
                ""sync_success_utc"": ""2024-09-04T19:57:20Z"",
                ""track_challenge"": {
                    ""track_challenge_id"": ""557cdf0f-e55d-4648-9278-ec9a41cd5f9d"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""StreakChallenge"",
                    ""description"": ""Streak Challenge"",
                    ""challenge_period"": 1,
                    ""challenge_type"": 1,
                    ""challenge_duration"": 7,
                    ""enabled"": true,
                    ""start_utc"": ""2023-01-01T00:00:00Z"",
                    ""end_utc"": ""2024-12-31T00:00:00Z"",
                    ""award_points"": 50,
                    ""track_challenge_config"": {
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-08-08T19:59:02.5996128Z""
                }
            }
          ],
          ""available"":[]
       },
       ""meta"":{
          ""user_id"":""93e29348-e58c-4db8-9030-a0f65e1f4928"",
          ""asset_id_profile_photo"":null,
          ""user_profile_id"":""7415e680-75b6-4585-9fa0-589436cd01ba"",
          ""external_audience_id"":null,
          ""external_json"":null,
          ""status"":0,
          ""kind"":0,
          ""purpose"":0,
          ""handle_verified_utc"":null,
          ""multi_factor_policy"":0,
          ""email_verified_utc"":null,
          ""phone_verified_utc"":""2023-10-21T13:55:15Z"",
          ""verification_status"":4,
          ""onboarding_status"":1,
          ""onboarding_id"":""740d7ad6-016e-41d7-9db4-a219b7b08146"",
          ""quarantine_id"":null,
          ""verification_attempts"":null,
          ""profile_photo"":null,
          ""tutorial_status"":0,
          ""notify_preferences"":null,
          ""entitlements"":null,
          ""total_points"":565,
          ""tutorial_points"":0,
          ""is_identity_verified"":true,
          ""is_identity_pending"":false,
          ""attributions"":[
             ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31""
          ],
          ""created_utc"":""2023-10-21T13:54:32Z"",
          ""properties"":null
       },
       ""advice"":null,
       ""success"":true,
       ""message"":null,
       ""message_token"":null,
       ""error_code"":null,
       ""errors"":null
    }";

        /// <summary>
        /// Puts the same streak challenge id, 557cdf0f…, in both completed and available. The
        /// completed record is the AWARDED_STREAK_CHALLENGE_JSON record without its awarded_utc
        /// key, still at streak_count 7 of duration 7. The available entry offers the same id again
        /// with duration 3 and challenge_period 3 instead of 1. Apart from awarded_utc, this body
        /// matches AWARDED_AND_AVAILABLE_STREAK_CHALLENGE_JSON key for key. So that single key is
        /// all that separates the two scenarios.
        /// </summary>
        public static string BROKEN_AND_AVAILABLE_STREAK_CHALLENGE_JSON = @"
    {
       ""item"":{
          ""in_progress"":[],
          ""completed"":[
             {
                ""user_track_challenge_key"": ""557cdf0f-e55d-4648-9278-ec9a41cd5f9d:2024-09-04T00:00:00.0000000"",
                ""user_track_challenge_id"": ""80558226-ef4e-47a9-96fd-7f8d9939b756"",
                ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                ""user_track_id"": ""3a2ea79c-cdb7-4154-a283-ad8b46bdb4ca"",
                ""track_challenge_id"": ""557cdf0f-e55d-4648-9278-ec9a41cd5f9d"",
                ""start_utc"": ""2024-09-04T00:00:00Z"",
                ""completed_utc"": ""2024-09-04T19:57:18Z"",
                ""expires_utc"": ""2024-09-04T00:00:00Z"",
                ""previous_streak_count"": 0,
                ""streak_count"": 7,
                ""highest_streak_count"": 7,
                ""row_version"": ""AAAAAAAf6wE="",
                ""created_utc"": ""2024-09-04T13:05:39Z"",
                ""updated_utc"": ""2024-09-04T19:57:20Z"",
                ""sync_success_utc"": ""2024-09-04T19:57:20Z"",
                ""track_challenge"": {
                    ""track_challenge_id"": ""557cdf0f-e55d-4648-9278-ec9a41cd5f9d"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""StreakChallenge"",
                    ""description"": ""Streak Challenge"",
                    ""challenge_period"": 1,
                    ""challenge_type"": 1,
                    ""challenge_duration"": 7,
                    ""enabled"": true,
                    ""start_utc"": ""2023-01-01T00:00:00Z"",
                    ""end_utc"": ""2024-12-31T00:00:00Z"",
                    ""award_points"": 50,
                    ""track_challenge_config"": {
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-08-08T19:59:02.5996128Z""
                }
            }
          ],
          ""available"":[
             {
                ""track_challenge_id"": ""557cdf0f-e55d-4648-9278-ec9a41cd5f9d"",
                ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                ""challenge_name"": ""StreakChallenge"",
                ""description"": ""Streak Challenge"",
                ""challenge_period"": 3,
                ""challenge_type"": 1,
                ""challenge_duration"": 3,
                ""enabled"": true,
                ""start_utc"": ""2024-01-01T00:00:00Z"",
                ""end_utc"": ""2026-12-31T00:00:00Z"",
                ""award_points"": 50,
                ""track_challenge_config"": {
                    ""priority"": 1
                },
                ""sync_success_utc"": ""2024-09-04T23:07:36.3655376Z""
            }
          ]
       },
       ""meta"":{
          ""user_id"":""93e29348-e58c-4db8-9030-a0f65e1f4928"",
          ""asset_id_profile_photo"":null,
          ""user_profile_id"":""7415e680-75b6-4585-9fa0-589436cd01ba"",
          ""external_audience_id"":null,
          ""external_json"":null,
          ""status"":0,
          ""kind"":0,
          ""purpose"":0,
          ""handle_verified_utc"":null,
          ""multi_factor_policy"":0,
          ""email_verified_utc"":null,
          ""phone_verified_utc"":""2023-10-21T13:55:15Z"",
          ""verification_status"":4,
          ""onboarding_status"":1,
          ""onboarding_id"":""740d7ad6-016e-41d7-9db4-a219b7b08146"",
          ""quarantine_id"":null,
          ""verification_attempts"":null,
          ""profile_photo"":null,
          ""tutorial_status"":0,
          ""notify_preferences"":null,
          ""entitlements"":null,
          ""total_points"":565,
          ""tutorial_points"":0,
          ""is_identity_verified"":true,
          ""is_identity_pending"":false,
          ""attributions"":[
             ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31""
          ],
          ""created_utc"":""2023-10-21T13:54:32Z"",
          ""properties"":null
       },
       ""advice"":null,
       ""success"":true,
       ""message"":null,
       ""message_token"":null,
       ""error_code"":null,
       ""errors"":null
    }";

        /// <summary>
        /// Same completed-plus-available pairing as BROKEN_AND_AVAILABLE_STREAK_CHALLENGE_JSON, but
        /// the completed record keeps awarded_utc, exactly as in AWARDED_STREAK_CHALLENGE_JSON. A
        /// single id therefore appears once as an awarded record and once as an offer with duration
        /// 3. Any code that looks the challenge up by track_challenge_id alone will find it in two
        /// arrays.
        /// </summary>
        public static string AWARDED_AND_AVAILABLE_STREAK_CHALLENGE_JSON = @"
    {
       ""item"":{
          ""in_progress"":[],
          ""completed"":[
             {
                ""user_track_challenge_key"": ""557cdf0f-e55d-4648-9278-ec9a41cd5f9d:2024-09-04T00:00:00.0000000"",
                ""user_track_challenge_id"": ""80558226-ef4e-47a9-96fd-7f8d9939b756"",
                ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                ""user_track_id"": ""3a2ea79c-cdb7-4154-a283-ad8b46bdb4ca"",
                ""track_challenge_id"": ""557cdf0f-e55d-4648-9278-ec9a41cd5f9d"",
                ""start_utc"": ""2024-09-04T00:00:00Z"",
                ""completed_utc"": ""2024-09-04T19:57:18Z"",
                ""expires_utc"": ""2024-09-04T00:00:00Z"",
                ""awarded_utc"": ""2024-09-04T19:57:19Z"",
                ""previous_streak_count"": 0,
                ""streak_count"": 7,
                ""highest_streak_count"": 7,
                ""row_version"": ""AAAAAAAf6wE="",
                ""created_utc"": ""2024-09-04T13:05:39Z"",
                ""updated_utc"": ""2024-09-04T19:57:20Z"",
                ""sync_success_utc"": ""2024-09-04T19:57:20Z"",
                ""track_challenge"": {
                    ""track_challenge_id"": ""557cdf0f-e55d-4648-9278-ec9a41cd5f9d"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""StreakChallenge"",
                    ""description"": ""Streak Challenge"",
                    ""challenge_period"": 1,
                    ""challenge_type"": 1,
                    ""challenge_duration"": 7,
                    ""enabled"": true,
                    ""start_utc"": ""2023-01-01T00:00:00Z"",
                    ""end_utc"": ""2024-12-31T00:00:00Z"",
                    ""award_points"": 50,
                    ""track_challenge_config"": {
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-08-08T19:59:02.5996128Z""
                }
            }
          ],
          ""available"":[
             {
                ""track_challenge_id"": ""557cdf0f-e55d-4648-9278-ec9a41cd5f9d"",
                ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                ""challenge_name"": ""StreakChallenge"",
                ""description"": ""Streak Challenge"",
                ""challenge_period"": 3,
                ""challenge_type"": 1,
                ""challenge_duration"": 3,
                ""enabled"": true,
                ""start_utc"": ""2024-01-01T00:00:00Z"",
                ""end_utc"": ""2026-12-31T00:00:00Z"",
                ""award_points"": 50,
                ""track_challenge_config"": {
                    ""priority"": 1
                },
                ""sync_success_utc"": ""2024-09-04T23:07:36.3655376Z""
            }
          ]
       },
       ""meta"":{
          ""user_id"":""93e29348-e58c-4db8-9030-a0f65e1f4928"",
          ""asset_id_profile_photo"":null,
          ""user_profile_id"":""7415e680-75b6-4585-9fa0-589436cd01ba"",
          ""external_audience_id"":null,
          ""external_json"":null,
          ""status"":0,
          ""kind"":0,
          ""purpose"":0,
          ""handle_verified_utc"":null,
          ""multi_factor_policy"":0,
          ""email_verified_utc"":null,
          ""phone_verified_utc"":""2023-10-21T13:55:15Z"",
          ""verification_status"":4,
          ""onboarding_status"":1,
          ""onboarding_id"":""740d7ad6-016e-41d7-9db4-a219b7b08146"",
          ""quarantine_id"":null,
          ""verification_attempts"":null,
          ""profile_photo"":null,
          ""tutorial_status"":0,
          ""notify_preferences"":null,
          ""entitlements"":null,
          ""total_points"":565,
          ""tutorial_points"":0,
          ""is_identity_verified"":true,
          ""is_identity_pending"":false,
          ""attributions"":[
             ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31""
          ],
          ""created_utc"":""2023-10-21T13:54:32Z"",
          ""properties"":null
       },
       ""advice"":null,
       ""success"":true,
       ""message"":null,
       ""message_token"":null,
       ""error_code"":null,
       ""errors"":null
    }";

        /// <summary>
        /// Two in-progress mission records on one track. The first stands at progress 2 against
        /// required_mission_count 3 with priority 4; the second stands at 4 against 5 with priority
        /// 3. Each is one mission short. Both use mission_eligibility_threshold 9, and neither
        /// nested challenge has a challenge_duration key. In meta, external_json is JSON text
        /// stored inside a JSON string through \" escapes, so it decodes to a string, not an
        /// object. It would need a second parse to read its field.
        /// </summary>
        public static string MISSION_CHALLENGE_IN_PROGRESS_MULTIPLE_JSON = @"{
            ""item"": {
                ""in_progress"": [
                    {
                        ""user_track_challenge_key"": ""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-06-12T00:00:00.0000000Z"",
                        ""user_track_challenge_id"": ""27a4b6a5-0ccf-4da8-a519-306cde7bacbb"",
                        ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                        ""user_track_id"": ""5edff43b-f21e-40bb-aafc-e19010262a87"",
                        ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                        ""start_utc"": ""2023-06-12T00:00:00Z"",
                        ""expires_utc"": ""2023-06-19T00:00:00Z"",
                        ""created_utc"": ""2023-06-14T20:34:10Z"",
                        ""sync_success_utc"": ""2023-06-14T20:34:10Z"",
                        ""progress"": {
                            ""mission"": {
                                ""mission_count"": 2
                            }
                        },
                        ""track_challenge"": {
                            ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""DailyChallenge"",
                            ""description"": ""Daily Challenge"",
                            ""challenge_period"": 0,
                            ""challenge_type"": 0,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2023-12-31T00:00:00Z"",
                            ""award_points"": 20,
                            ""track_challenge_config"": {
                                ""mission"": {
                                    ""required_mission_count"": 3,
                                    ""mission_eligibility_threshold"": 9,
                                    ""paid_user_challenge"": false,
                                    ""has_never_redeemed"": false,
                                    ""one_time_challenge"": false,
                                    ""special_tile_challenge"": false
                                },
                                ""priority"": 4
                            },
                            ""sync_success_utc"": ""2023-05-19T21:02:49.0140878Z""
                        }
                    },
                    {
                        ""user_track_challenge_key"": ""f40fda2e-1ba0-4c6f-b265-423f99c0c99c:2023-06-12T00:00:00.0000000Z"",
                        ""user_track_challenge_id"": ""f40fda2e-1ba0-4c6f-b265-423f99c0c99c"",
                        ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                        ""user_track_id"": ""7f9c5bbc-997e-42ea-82d0-aae54a2399e0"",
                        ""track_challenge_id"": ""0a79ed31-ee7b-4cde-a464-953d83266665"",
                        ""start_utc"": ""2023-06-12T00:00:00Z"",
                        ""expires_utc"": ""2023-06-19T00:00:00Z"",
                        ""created_utc"": ""2023-06-14T20:34:10Z"",
                        ""sync_success_utc"": ""2023-06-14T20:34:10Z"",
                        ""progress"": {
                            ""mission"": {
                                ""mission_count"": 4
                            }
                        },
                        ""track_challenge"": {
                            ""track_challenge_id"": ""0a79ed31-ee7b-4cde-a464-953d83266665"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""DailyChallenge"",
                            ""description"": ""Daily Challenge"",
                            ""challenge_period"": 0,
                            ""challenge_type"": 0,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2023-12-31T00:00:00Z"",
                            ""award_points"": 20,
                            ""track_challenge_config"": {
                                ""mission"": {
                                    ""required_mission_count"": 5,
                                    ""mission_eligibility_threshold"": 9,
                                    ""paid_user_challenge"": false,
                                    ""has_never_redeemed"": false,
                                    ""one_time_challenge"": false,
                                    ""special_tile_challenge"": false
                                },
                                ""priority"": 3
                            },
                            ""sync_success_utc"": ""2023-05-19T21:02:49.0140878Z""
                        }
                    }],
                ""completed"": [],
                ""available"": []
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
                ""user_profile_id"": ""bf726a9e-acb6-4252-816d-65084db1f099"",
                ""external_json"": ""{\""reason\"":\""clean 2020-06-30\""}"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-03-23T16:08:19Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 144,
                                ""height"": 108
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160420Model-3---Red-Rear-Sunsetuser.jpg""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 100,
                                ""height"": 75
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160329Model-3---Red-Rear-Sunsetmember.jpg""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 72,
                                ""height"": 54
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160421Model-3---Red-Rear-Sunsetadmin.jpg""
                        }
                    },
                    ""asset_id"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 1100,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""4d631450-b9fa-4a80-8dec-3f83443cbe66"",
                    ""bc8c2730-0656-4f21-81c1-64e3f67f817a"",
                    ""c22291da-720e-472b-97f0-9170578b7b91"",
                    ""c88d6d4b-c8e2-40f1-a2f8-dc4a024fe40e"",
                    ""2a0419ae-7426-4cd2-84d7-8f63f785ac8e"",
                    ""48bdcd6c-5732-418f-b059-6eea5711d3f5"",
                    ""e93403f1-adbc-42c2-8925-94b243d8217e"",
                    ""feb15e3c-2ccb-4a73-84e4-2c2c4ed7224b"",
                    ""02cd140c-972b-4b76-8d7e-ca94ab26118b"",
                    ""8640612e-e677-4a38-b129-32cd71d363b0"",
                    ""6f18bc5f-b30d-4fa8-9994-71d11d1439a0"",
                    ""fc3fce7f-19ca-4e05-980b-6fa5d829e78a"",
                    ""fb2ae0cd-9899-4255-9b5e-7ef7dcb58ed6"",
                    ""77537ad2-13c6-440e-9db1-5386244af06f"",
                    ""dab05b4a-76c7-4cfb-9ac1-a9607fbdaa3b""
                ],
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// Same two in-progress records and counts as MISSION_CHALLENGE_IN_PROGRESS_MULTIPLE_JSON
        /// (2 of 3 and 4 of 5). The difference is that both carry special_tile_challenge true and
        /// challenge_duration 0. The first is renamed MissionChallenge with a SpecialTile
        /// description, while the second keeps the DailyChallenge name despite its flag. So the
        /// flag, not the name, marks special tiles here. Meta's attributions is an empty array
        /// rather than a list.
        /// </summary>
        public static string MISSION_SPECIAL_TILE_CHALLENGE_IN_PROGRESS_MULTIPLE_JSON = @"{
            ""item"": {
                ""in_progress"": [
                    {
                        ""user_track_challenge_key"": ""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-06-12T00:00:00.0000000Z"",
                        ""user_track_challenge_id"": ""27a4b6a5-0ccf-4da8-a519-306cde7bacbb"",
                        ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                        ""user_track_id"": ""5edff43b-f21e-40bb-aafc-e19010262a87"",
                        ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                        ""start_utc"": ""2023-06-12T00:00:00Z"",
                        ""expires_utc"": ""2023-06-19T00:00:00Z"",
                        ""created_utc"": ""2023-06-14T20:34:10Z"",
                        ""sync_success_utc"": ""2023-06-14T20:34:10Z"",
                        ""progress"": {
                            ""mission"": {
                                ""mission_count"": 2
                            }
                        },
                        ""track_challenge"": {
                            ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""MissionChallenge"",
                            ""description"": ""SpecialTile Challenge"",
                            ""challenge_period"": 0,
                            ""challenge_type"": 0,
                            ""challenge_duration"": 0,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2023-12-31T00:00:00Z"",
                            ""award_points"": 20,
                            ""track_challenge_config"": {
                                ""mission"": {
                                    ""required_mission_count"": 3,
                                    ""mission_eligibility_threshold"": 9,
                                    ""paid_user_challenge"": false,
                                    ""has_never_redeemed"": false,
                                    ""one_time_challenge"": false,
                                    ""special_tile_challenge"": true
                                },
                                ""priority"": 4
                            },
                            ""sync_success_utc"": ""2023-05-19T21:02:49.0140878Z""
                        }
                    },
                    {
                        ""user_track_challenge_key"": ""f40fda2e-1ba0-4c6f-b265-423f99c0c99c:2023-06-12T00:00:00.0000000Z"",
                        ""user_track_challenge_id"": ""f40fda2e-1ba0-4c6f-b265-423f99c0c99c"",
                        ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                        ""user_track_id"": ""7f9c5bbc-997e-42ea-82d0-aae54a2399e0"",
                        ""track_challenge_id"": ""0a79ed31-ee7b-4cde-a464-953d83266665"",
                        ""start_utc"": ""2023-06-12T00:00:00Z"",
                        ""expires_utc"": ""2023-06-19T00:00:00Z"",
                        ""created_utc"": ""2023-06-14T20:34:10Z"",
                        ""sync_success_utc"": ""2023-06-14T20:34:10Z"",
                        ""progress"": {
                            ""mission"": {
                                ""mission_count"": 4
                            }
                        },
                        ""track_challenge"": {
                            ""track_challenge_id"": ""0a79ed31-ee7b-4cde-a464-953d83266665"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""DailyChallenge"",
                            ""description"": ""Daily Challenge"",
                            ""challenge_period"": 0,
                            ""challenge_type"": 0,
                            ""challenge_duration"": 0,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2023-12-31T00:00:00Z"",
                            ""award_points"": 20,
                            ""track_challenge_config"": {
                                ""mission"": {
                                    ""required_mission_count"": 5,
                                    ""mission_eligibility_threshold"": 9,
                                    ""paid_user_challenge"": false,
                                    ""has_never_redeemed"": false,
                                    ""one_time_challenge"": false,
                                    ""special_tile_challenge"": true
                                },
                                ""priority"": 3
                            },
                            ""sync_success_utc"": ""2023-05-19T21:02:49.0140878Z""
                        }
                    }],
                ""completed"": [],
                ""available"": []
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
                ""user_profile_id"": ""bf726a9e-acb6-4252-816d-65084db1f099"",
                ""external_json"": ""{\""reason\"":\""clean 2020-06-30\""}"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-03-23T16:08:19Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 144,
                                ""height"": 108
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160420Model-3---Red-Rear-Sunsetuser.jpg""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 100,
                                ""height"": 75
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160329Model-3---Red-Rear-Sunsetmember.jpg""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 72,
                                ""height"": 54
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160421Model-3---Red-Rear-Sunsetadmin.jpg""
                        }
                    },
                    ""asset_id"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 1100,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [],
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// Two in-progress streak records with no progress object. Their state sits in streak_count
        /// and highest_streak_count on each record. The first has streak_count 4 against
        /// challenge_duration 7, leaving 3; the second has 7 against 14, leaving 7. Both report
        /// highest_streak_count 7 and challenge_period 1. The track_challenge_ids match the two
        /// entries in AVAILABLE_STREAK_CHALLENGE_MULTIPLE_JSON.
        /// </summary>
        public static string STREAK_CHALLENGE_IN_PROGRESS_MULTIPLE_JSON = @"{
            ""item"": {
                ""in_progress"": [
                    {
                        ""user_track_challenge_key"": ""1facac3e-fc5c-49f6-afb0-15fe9b4cd56f:2024-09-04T00:00:00.0000000"",
                        ""user_track_challenge_id"": ""1facac3e-fc5c-49f6-afb0-15fe9b4cd56f"",
                        ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                        ""user_track_id"": ""3a2ea79c-cdb7-4154-a283-ad8b46bdb4ca"",
                        ""track_challenge_id"": ""4b694430-24f9-4592-bb5c-36713a971cb7"",
                        ""start_utc"": ""2024-09-04T00:00:00Z"",
                        ""expires_utc"": ""2024-09-04T00:00:00Z"",
                        ""previous_streak_count"": 0,
                        ""streak_count"": 4,
                        ""highest_streak_count"": 7,
                        ""row_version"": ""AAAAAAAf6wE="",
                        ""created_utc"": ""2024-09-04T13:05:39Z"",
                        ""updated_utc"": ""2024-09-04T19:57:20Z"",
                        ""sync_success_utc"": ""2024-09-04T19:57:20Z"",
                        ""track_challenge"": {
                            ""track_challenge_id"": ""4b694430-24f9-4592-bb5c-36713a971cb7"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""StreakChallenge"",
                            ""description"": ""Streak Challenge"",
                            ""challenge_period"": 1,
                            ""challenge_type"": 1,
                            ""challenge_duration"": 7,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2024-12-31T00:00:00Z"",
                            ""award_points"": 50,
                            ""track_challenge_config"": {
                                ""priority"": 1
                            },
                            ""sync_success_utc"": ""2024-08-08T19:59:02.5996128Z""
                        }
                    },
                    {
                        ""user_track_challenge_key"": ""5a62ed85-6c24-45ee-be8d-a58f109c20e5:2024-09-04T00:00:00.0000000"",
                        ""user_track_challenge_id"": ""5a62ed85-6c24-45ee-be8d-a58f109c20e5"",
                        ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                        ""user_track_id"": ""3a2ea79c-cdb7-4154-a283-ad8b46bdb4ca"",
                        ""track_challenge_id"": ""b5808b27-f0a9-48d9-a49f-9f05a7844373"",
                        ""start_utc"": ""2024-09-04T00:00:00Z"",
                        ""expires_utc"": ""2024-09-04T00:00:00Z"",
                        ""previous_streak_count"": 0,
                        ""streak_count"": 7,
                        ""highest_streak_count"": 7,
                        ""row_version"": ""AAAAAAAf6wE="",
                        ""created_utc"": ""2024-09-04T13:05:39Z"",
                        ""updated_utc"": ""2024-09-04T19:57:20Z"",
                        ""sync_success_utc"": ""2024-09-04T19:57:20Z"",
                        ""track_challenge"": {
                            ""track_challenge_id"": ""b5808b27-f0a9-48d9-a49f-9f05a7844373"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""StreakChallenge"",
                            ""description"": ""Streak Challenge"",
                            ""challenge_period"": 1,
                            ""challenge_type"": 1,
                            ""challenge_duration"": 14,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2024-12-31T00:00:00Z"",
                            ""award_points"": 50,
                            ""track_challenge_config"": {
                                ""priority"": 1
                            },
                            ""sync_success_utc"": ""2024-08-08T19:59:02.5996128Z""
                        }
                    }],
                ""completed"": [],
                ""available"": []
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
                ""user_profile_id"": ""bf726a9e-acb6-4252-816d-65084db1f099"",
                ""external_json"": ""{\""reason\"":\""clean 2020-06-30\""}"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-03-23T16:08:19Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 144,
                                ""height"": 108
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160420Model-3---Red-Rear-Sunsetuser.jpg""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 100,
                                ""height"": 75
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160329Model-3---Red-Rear-Sunsetmember.jpg""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 72,
                                ""height"": 54
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160421Model-3---Red-Rear-Sunsetadmin.jpg""
                        }
                    },
                    ""asset_id"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 1100,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""4d631450-b9fa-4a80-8dec-3f83443cbe66"",
                    ""bc8c2730-0656-4f21-81c1-64e3f67f817a"",
                    ""c22291da-720e-472b-97f0-9170578b7b91"",
                    ""c88d6d4b-c8e2-40f1-a2f8-dc4a024fe40e"",
                    ""2a0419ae-7426-4cd2-84d7-8f63f785ac8e"",
                    ""48bdcd6c-5732-418f-b059-6eea5711d3f5"",
                    ""e93403f1-adbc-42c2-8925-94b243d8217e"",
                    ""feb15e3c-2ccb-4a73-84e4-2c2c4ed7224b"",
                    ""02cd140c-972b-4b76-8d7e-ca94ab26118b"",
                    ""8640612e-e677-4a38-b129-32cd71d363b0"",
                    ""6f18bc5f-b30d-4fa8-9994-71d11d1439a0"",
                    ""fc3fce7f-19ca-4e05-980b-6fa5d829e78a"",
                    ""fb2ae0cd-9899-4255-9b5e-7ef7dcb58ed6"",
                    ""77537ad2-13c6-440e-9db1-5386244af06f"",
                    ""dab05b4a-76c7-4cfb-9ac1-a9607fbdaa3b""
                ],
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// One in-progress mission record at progress 2 against required_mission_count 3, with
        /// mission_eligibility_threshold 3 rather than the 9 used in the multiple fixture. Its ids
        /// match START_MISSION_CHALLENGE_DATA and the first entry of the multiple fixtures. In
        /// meta, external_json is null and the attributions key is missing altogether. That is
        /// distinct from the empty array in the special tile variant, so code reading attributions
        /// meets an absent member here.
        /// </summary>
        public static string MISSION_CHALLENGE_IN_PROGRESS_SINGLE_JSON = @"{
            ""item"": {
                ""in_progress"": [
                    {
                        ""user_track_challenge_key"": ""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-06-12T00:00:00.0000000Z"",
                        ""user_track_challenge_id"": ""27a4b6a5-0ccf-4da8-a519-306cde7bacbb"",
                        ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                        ""user_track_id"": ""5edff43b-f21e-40bb-aafc-e19010262a87"",
                        ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                        ""start_utc"": ""2023-06-12T00:00:00Z"",
                        ""expires_utc"": ""2023-06-19T00:00:00Z"",
                        ""created_utc"": ""2023-06-14T20:34:10Z"",
                        ""sync_success_utc"": ""2023-06-14T20:34:10Z"",
                        ""progress"": {
                            ""mission"": {
                                ""mission_count"": 2
                            }
                        },
                        ""track_challenge"": {
                            ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""DailyChallenge"",
                            ""description"": ""Daily Challenge"",
                            ""challenge_period"": 0,
                            ""challenge_type"": 0,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2023-12-31T00:00:00Z"",
                            ""award_points"": 20,
                            ""track_challenge_config"": {
                                ""mission"": {
                                    ""required_mission_count"": 3,
                                    ""mission_eligibility_threshold"": 3,
                                    ""paid_user_challenge"": false,
                                    ""has_never_redeemed"": false,
                                    ""one_time_challenge"": false,
                                    ""special_tile_challenge"": false
                                },
                                ""priority"": 4
                            },
                            ""sync_success_utc"": ""2023-05-19T21:02:49.0140878Z""
                        }
                    }],
                ""completed"": [],
                ""available"": []
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
                ""user_profile_id"": ""bf726a9e-acb6-4252-816d-65084db1f099"",
                ""external_json"": null,
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-03-23T16:08:19Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 144,
                                ""height"": 108
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160420Model-3---Red-Rear-Sunsetuser.jpg""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 100,
                                ""height"": 75
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160329Model-3---Red-Rear-Sunsetmember.jpg""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 72,
                                ""height"": 54
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160421Model-3---Red-Rear-Sunsetadmin.jpg""
                        }
                    },
                    ""asset_id"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 1100,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// Identical to MISSION_CHALLENGE_IN_PROGRESS_SINGLE_JSON in ids, counts (2 of 3),
        /// threshold 3, name DailyChallenge and description. Only two things differ:
        /// special_tile_challenge is true, and meta carries an empty attributions array. A test
        /// that expects special tile handling from this body can only get it through that flag.
        /// Nothing else in the record marks it.
        /// </summary>
        public static string MISSION_SPECIAL_TILE_CHALLENGE_IN_PROGRESS_SINGLE_JSON = @"{
            ""item"": {
                ""in_progress"": [
                    {
                        ""user_track_challenge_key"": ""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-06-12T00:00:00.0000000Z"",
                        ""user_track_challenge_id"": ""27a4b6a5-0ccf-4da8-a519-306cde7bacbb"",
                        ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                        ""user_track_id"": ""5edff43b-f21e-40bb-aafc-e19010262a87"",
                        ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                        ""start_utc"": ""2023-06-12T00:00:00Z"",
                        ""expires_utc"": ""2023-06-19T00:00:00Z"",
                        ""created_utc"": ""2023-06-14T20:34:10Z"",
                        ""sync_success_utc"": ""2023-06-14T20:34:10Z"",
                        ""progress"": {
                            ""mission"": {
                                ""mission_count"": 2
                            }
                        },
                        ""track_challenge"": {
                            ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""DailyChallenge"",
                            ""description"": ""Daily Challenge"",
                            ""challenge_period"": 0,
                            ""challenge_type"": 0,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2023-12-31T00:00:00Z"",
                            ""award_points"": 20,
                            ""track_challenge_config"": {
                                ""mission"": {
                                    ""required_mission_count"": 3,
                                    ""mission_eligibility_threshold"": 3,
                                    ""paid_user_challenge"": false,
                                    ""has_never_redeemed"": false,
                                    ""one_time_challenge"": false,
                                    ""special_tile_challenge"": true
                                },
                                ""priority"": 4
                            },
                            ""sync_success_utc"": ""2023-05-19T21:02:49.0140878Z""
                        }
                    }],
                ""completed"": [],
                ""available"": []
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
                ""user_profile_id"": ""bf726a9e-acb6-4252-816d-65084db1f099"",
                ""external_json"": null,
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-03-23T16:08:19Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 144,
                                ""height"": 108
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160420Model-3---Red-Rear-Sunsetuser.jpg""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 100,
                                ""height"": 75
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160329Model-3---Red-Rear-Sunsetmember.jpg""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 72,
                                ""height"": 54
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160421Model-3---Red-Rear-Sunsetadmin.jpg""
                        }
                    },
                    ""asset_id"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 1100,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [],
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// One in-progress streak record with streak_count 0 against challenge_duration 7, while
        /// highest_streak_count stays at 7. The current and best values therefore differ. Its
        /// track_challenge_id matches AVAILABLE_STREAK_CHALLENGE_SINGLE_JSON and the start streak
        /// fixtures. As in the other streak bodies, there is no progress object, and the config
        /// holds only priority.
        /// </summary>
        public static string STREAK_CHALLENGE_IN_PROGRESS_SINGLE_JSON = @"{
            ""item"": {
                ""in_progress"": [
                    {
                        ""user_track_challenge_key"": ""1facac3e-fc5c-49f6-afb0-15fe9b4cd56f:2024-09-04T00:00:00.0000000"",
                        ""user_track_challenge_id"": ""1facac3e-fc5c-49f6-afb0-15fe9b4cd56f"",
                        ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                        ""user_track_id"": ""3a2ea79c-cdb7-4154-a283-ad8b46bdb4ca"",
                        ""track_challenge_id"": ""4b694430-24f9-4592-bb5c-36713a971cb7"",
                        ""start_utc"": ""2024-09-04T00:00:00Z"",
                        ""expires_utc"": ""2024-09-04T00:00:00Z"",
                        ""previous_streak_count"": 0,
                        ""streak_count"": 0,
                        ""highest_streak_count"": 7,
                        ""row_version"": ""AAAAAAAf6wE="",
                        ""created_utc"": ""2024-09-04T13:05:39Z"",
                        ""updated_utc"": ""2024-09-04T19:57:20Z"",
                        ""sync_success_utc"": ""2024-09-04T19:57:20Z"",
                        ""track_challenge"": {
                            ""track_challenge_id"": ""4b694430-24f9-4592-bb5c-36713a971cb7"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""StreakChallenge"",
                            ""description"": ""Streak Challenge"",
                            ""challenge_period"": 1,
                            ""challenge_type"": 1,
                            ""challenge_duration"": 7,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2024-12-31T00:00:00Z"",
                            ""award_points"": 50,
                            ""track_challenge_config"": {
                                ""priority"": 1
                            },
                            ""sync_success_utc"": ""2024-08-08T19:59:02.5996128Z""
                        }
                    }],
                ""completed"": [],
                ""available"": []
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
                ""user_profile_id"": ""bf726a9e-acb6-4252-816d-65084db1f099"",
                ""external_json"": ""{\""reason\"":\""clean 2020-06-30\""}"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-03-23T16:08:19Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 144,
                                ""height"": 108
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160420Model-3---Red-Rear-Sunsetuser.jpg""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 100,
                                ""height"": 75
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160329Model-3---Red-Rear-Sunsetmember.jpg""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 72,
                                ""height"": 54
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160421Model-3---Red-Rear-Sunsetadmin.jpg""
                        }
                    },
                    ""asset_id"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 1100,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""4d631450-b9fa-4a80-8dec-3f83443cbe66"",
                    ""bc8c2730-0656-4f21-81c1-64e3f67f817a"",
                    ""c22291da-720e-472b-97f0-9170578b7b91"",
                    ""c88d6d4b-c8e2-40f1-a2f8-dc4a024fe40e"",
                    ""2a0419ae-7426-4cd2-84d7-8f63f785ac8e"",
                    ""48bdcd6c-5732-418f-b059-6eea5711d3f5"",
                    ""e93403f1-adbc-42c2-8925-94b243d8217e"",
                    ""feb15e3c-2ccb-4a73-84e4-2c2c4ed7224b"",
                    ""02cd140c-972b-4b76-8d7e-ca94ab26118b"",
                    ""8640612e-e677-4a38-b129-32cd71d363b0"",
                    ""6f18bc5f-b30d-4fa8-9994-71d11d1439a0"",
                    ""fc3fce7f-19ca-4e05-980b-6fa5d829e78a"",
                    ""fb2ae0cd-9899-4255-9b5e-7ef7dcb58ed6"",
                    ""77537ad2-13c6-440e-9db1-5386244af06f"",
                    ""dab05b4a-76c7-4cfb-9ac1-a9607fbdaa3b""
                ],
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// Reply to starting a mission challenge. Unlike the list fixtures, item is the single new
        /// record rather than an object of three arrays. It carries no progress, no nested
        /// track_challenge and no meta. Its user_track_challenge_id and track_challenge_id match
        /// the first in-progress mission record, so a started challenge lines up with the
        /// in-progress fixtures. Anything needing counts or config has to come from another
        /// fixture, such as the status response.
        /// </summary>
        public static string START_MISSION_CHALLENGE_DATA = @"{
            ""item"": {
                ""user_track_challenge_key"": ""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-06-12T00:00:00.0000000Z"",
                ""user_track_challenge_id"": ""27a4b6a5-0ccf-4da8-a519-306cde7bacbb"",
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""user_track_id"": ""5edff43b-f21e-40bb-aafc-e19010262a87"",
                ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                ""start_utc"": ""2023-06-12T00:00:00Z"",
                ""expires_utc"": ""2023-06-19T00:00:00Z"",
                ""created_utc"": ""2023-06-14T20:34:10Z"",
                ""sync_success_utc"": ""2023-06-14T20:34:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// Follow-up status for the mission started in START_MISSION_CHALLENGE_DATA. It has the
        /// same ids plus progress at mission_count 0 against required_mission_count 3, so three
        /// missions remain. The nested mission config lists only required_mission_count and
        /// mission_eligibility_threshold 0. The special tile, one-time and other flags are absent
        /// rather than false. Meta is included, with a single attribution.
        /// </summary>
        public static string START_MISSION_STATUS_RESPONSE_CHALLENGE_DATA = @"{
            ""item"": {
                ""user_track_challenge_key"": ""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-06-12T00:00:00.0000000Z"",
                ""user_track_challenge_id"": ""27a4b6a5-0ccf-4da8-a519-306cde7bacbb"",
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""user_track_id"": ""5edff43b-f21e-40bb-aafc-e19010262a87"",
                ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                ""start_utc"": ""2023-06-12T00:00:00Z"",
                ""expires_utc"": ""2023-06-19T00:00:00Z"",
                ""created_utc"": ""2023-06-14T20:34:10Z"",
                ""sync_success_utc"": ""2023-06-14T20:34:10Z"",
                ""progress"": {
                    ""mission"": {
                        ""mission_count"": 0
                    }
                },
                ""track_challenge"": {
                    ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""DailyChallenge"",
                    ""description"": ""Daily Challenge"",
                    ""challenge_period"": 0,
                    ""challenge_type"": 0,
                    ""enabled"": true,
                    ""start_utc"": ""2023-01-01T00:00:00Z"",
                    ""end_utc"": ""2023-12-31T00:00:00Z"",
                    ""award_points"": 20,
                    ""track_challenge_config"": {
                        ""mission"": {
                            ""required_mission_count"": 3,
                            ""mission_eligibility_threshold"": 0
                        },
                        ""priority"": 4
                    },
                    ""sync_success_utc"": ""2023-05-19T21:02:49.0140878Z""
                }
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
                ""user_profile_id"": ""bf726a9e-acb6-4252-816d-65084db1f099"",
                ""external_json"": null,
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-03-23T16:08:19Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 144,
                                ""height"": 108
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160420Model-3---Red-Rear-Sunsetuser.jpg""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 100,
                                ""height"": 75
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160329Model-3---Red-Rear-Sunsetmember.jpg""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 72,
                                ""height"": 54
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160421Model-3---Red-Rear-Sunsetadmin.jpg""
                        }
                    },
                    ""asset_id"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 1100,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""4d631450-b9fa-4a80-8dec-3f83443cbe66""
                ],
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// Reply to starting a streak challenge, shaped like START_MISSION_CHALLENGE_DATA: one bare
        /// record under item, with no streak counts, nested challenge or meta. Its
        /// track_challenge_id, 4b694430…, is the streak id used by the available and in-progress
        /// streak fixtures. Here, unlike the mission start body, the user_track_challenge_key
        /// prefix equals user_track_challenge_id.
        /// </summary>
        public static string START_STREAK_CHALLENGE_DATA = @"{
            ""item"": {
                ""user_track_challenge_key"": ""1facac3e-fc5c-49f6-afb0-15fe9b4cd56f:2023-06-12T00:00:00.0000000Z"",
                ""user_track_challenge_id"": ""1facac3e-fc5c-49f6-afb0-15fe9b4cd56f"",
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""user_track_id"": ""5edff43b-f21e-40bb-aafc-e19010262a87"",
                ""track_challenge_id"": ""4b694430-24f9-4592-bb5c-36713a971cb7"",
                ""start_utc"": ""2023-06-12T00:00:00Z"",
                ""expires_utc"": ""2023-06-19T00:00:00Z"",
                ""created_utc"": ""2023-06-14T20:34:10Z"",
                ""sync_success_utc"": ""2023-06-14T20:34:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// Status for the started streak. streak_count is 0, highest_streak_count is 7 and
        /// challenge_duration is 7, so a fresh streak needs 7 more periods to reach the duration.
        /// The line break between "item": and its brace is insignificant JSON whitespace. The
        /// nested challenge is type 1 with period 1 and 50 award points, and its config holds only
        /// priority.
        /// </summary>
        public static string START_STREAK_STATUS_RESPONSE_CHALLENGE_DATA = @"{
            ""item"": 
            {
                ""user_track_challenge_key"": ""1facac3e-fc5c-49f6-afb0-15fe9b4cd56f:2024-09-04T00:00:00.0000000"",
                ""user_track_challenge_id"": ""1facac3e-fc5c-49f6-afb0-15fe9b4cd56f"",
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""user_track_id"": ""3a2ea79c-cdb7-4154-a283-ad8b46bdb4ca"",
                ""track_challenge_id"": ""4b694430-24f9-4592-bb5c-36713a971cb7"",
                ""start_utc"": ""2024-09-04T00:00:00Z"",
                ""expires_utc"": ""2024-09-04T00:00:00Z"",
                ""previous_streak_count"": 0,
                ""streak_count"": 0,
                ""highest_streak_count"": 7,
                ""row_version"": ""AAAAAAAf6wE="",
                ""created_utc"": ""2024-09-04T13:05:39Z"",
                ""updated_utc"": ""2024-09-04T19:57:20Z"",
                ""sync_success_utc"": ""2024-09-04T19:57:20Z"",
                ""track_challenge"": {
                    ""track_challenge_id"": ""4b694430-24f9-4592-bb5c-36713a971cb7"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""StreakChallenge"",
                    ""description"": ""Streak Challenge"",
                    ""challenge_period"": 1,
                    ""challenge_type"": 1,
                    ""challenge_duration"": 7,
                    ""enabled"": true,
                    ""start_utc"": ""2023-01-01T00:00:00Z"",
                    ""end_utc"": ""2024-12-31T00:00:00Z"",
                    ""award_points"": 50,
                    ""track_challenge_config"": {
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-08-08T19:59:02.5996128Z""
                }
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
                ""user_profile_id"": ""bf726a9e-acb6-4252-816d-65084db1f099"",
                ""external_json"": null,
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-03-23T16:08:19Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 144,
                                ""height"": 108
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160420Model-3---Red-Rear-Sunsetuser.jpg""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 100,
                                ""height"": 75
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160329Model-3---Red-Rear-Sunsetmember.jpg""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 72,
                                ""height"": 54
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160421Model-3---Red-Rear-Sunsetadmin.jpg""
                        }
                    },
                    ""asset_id"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 1100,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""4d631450-b9fa-4a80-8dec-3f83443cbe66""
                ],
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// Reply to completing a mission. Its envelope sets success to false even though the record
        /// has completed_utc, and both progress and track_challenge are null. Meta is a much fuller
        /// account object, with a nested profile whose completion_percentage is 1.0 and whose
        /// missing lists are empty. In internal_notes, each \\n decodes to a backslash followed by
        /// n, not a line break. The thumbs appear in a different member order than elsewhere; JSON
        /// object members are looked up by name, so that order has no effect.
        /// </summary>
        public static string COMPLETE_MISSION_CHALLENGE_DATA = @"{
       ""item"":{
          ""user_track_challenge_key"":""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-08-14T00:00:00.0000000Z"",
          ""user_track_challenge_id"":""021317d5-f0f2-40cd-900d-6d87949968be"",
          ""user_id"":""99cfc706-50ab-4202-b7a2-da881c090e1b"",
          ""user_track_id"":""0b84d86f-d71a-47d0-848a-eb6e4f7f526a"",
          ""track_challenge_id"":""14a03b38-0e87-4050-ac8c-e8844baf3956"",
          ""start_utc"":""2023-08-14T00:00:00Z"",
          ""completed_utc"":""2023-08-18T11:40:04Z"",
          ""expires_utc"":""2023-08-21T00:00:00Z"",
          ""created_utc"":""2023-08-18T11:34:14Z"",
          ""sync_success_utc"":""2023-08-18T11:40:04Z"",
          ""progress"":null,
          ""track_challenge"":null
       },
       ""meta"":{
          ""user_id"":""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
         ""asset_id_profile_photo"":""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
         ""user_profile_id"":""ed5ee607-a0fa-42f2-9637-00a89550adb5"",
         ""status"":0,
         ""kind"":0,
         ""purpose"":0,
         ""email"":""success@mail.example"",
         ""email_preferred"":null,
         ""apple_id"":null,
         ""facebook_id"":null,
         ""twitter_id"":null,
         ""instagram_id"":null,
         ""mobile_phone"":"""",
         ""first_name"":""Success"",
         ""last_name"":""User"",
         ""title"":null,
         ""handle"":""bananas"",
         ""api_key"":""API_KEY_PLACEHOLDER"",
         ""api_secret"":""API_SECRET_PLACEHOLDER"",
         ""handle_verified_utc"":""2023-03-23T16:08:19Z"",
         ""last_login_utc"":""2023-04-07T12:57:40.5005005Z"",
         ""last_login_platform"":""client"",
         ""multi_factor_policy"":2,
         ""email_verified_utc"":null,
         ""phone_verified_utc"":""2022-02-16T16:02:24Z"",
         ""verification_status"":4,
         ""onboarding_status"":1,
         ""tutorial_status"":0,
         ""onboarding_id"":""b191b097-7622-4cac-ac5c-b23d8ad44183"",
         ""internal_notes"":""3/15/2023 3:55:28 PM:Biotic: bot:3/15/2023 3:48:16 PM:How many times have you been to Disneyland or Disney World>? > 2 (2-3) => 1 (0-1) | 2-3 => Zero to one time\\nbot:3/15/2023 3:49:38 PM:If you had to choose, which color best represents the color of your natural hair>? > 2 (Blonde) => 1 (White) | Blonde => a\\nbot:2/28/2023 3:15:59 PM:[Unable to detect mission text] > bot => 9\\nbot:3/3/2023 3:13:07 PM:[Unable to detect mission text] > 2 => 1 | 3-4 => One to two\\nbot:3/15/2023 3:55:16 PM:How many countries have you been to in your life (including your home country)? > 2 => 1 | 3-4 => One to two"",
         ""verification_attempts"":2,
         ""is_human"":null,
         ""member_score"":null,
         ""verification_kind"":null,
         ""quarantine_id"":null,
         ""direct_target_only"":null,
         ""google_id"":null,
         ""profile_photo"":{
            ""thumbs"":{
               ""user"":{
                  ""size"":{
                     ""width"":144,
                     ""height"":108
                  },
                  ""url"":""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160420Model-3---Red-Rear-Sunsetuser.jpg""
               },
               ""admin"":{
                  ""size"":{
                     ""width"":72,
                     ""height"":54
                  },
                  ""url"":""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160421Model-3---Red-Rear-Sunsetadmin.jpg""
               },
               ""member"":{
                  ""size"":{
                     ""width"":100,
                     ""height"":75
                  },
                  ""url"":""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160329Model-3---Red-Rear-Sunsetmember.jpg""
               }
            },
            ""asset_id"":""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
            ""read_url"":null,
            ""download_url"":null,
            ""asset_transcript"":null
         },
         ""last_maxmind_score"":0.1,
         ""display_name"":""Success U"",
         ""country_code"":null,
         ""tags"":null,
         ""notify_preferences"":null,
         ""children_details"":null,
         ""entitlements"":[
            ""admin"",
            ""superadmin"",
            ""impersonate""
         ],
         ""profile"":{
            ""computing_devices_json"":null,
            ""languages_json"":null,
            ""children_details"":null,
            ""user_profile_id"":""ed5ee607-a0fa-42f2-9637-00a89550adb5"",
            ""user_id"":""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
            ""ethnicity_id"":""8878b30d-52be-4098-9471-6b65e78a1449"",
            ""ethnicity_cultural_id"":null,
            ""region_id"":""e9c19400-1e8e-41fe-a34a-73722ae5e508"",
            ""relationship_id"":""7bd51edb-482e-4863-baee-bedb07d58b91"",
            ""education_id"":""2bccde6a-763c-4c83-9c98-8a502797c8fc"",
            ""parenting_id"":""46a39460-7107-47a3-b6bf-eac2d7102c8a"",
            ""household_id"":""8743ec6d-e130-4269-938b-bf0e1f3f7f42"",
            ""income_level_id"":""ab02ca2b-77d2-43f3-b89a-5b5fcf31dc20"",
            ""blog_status_id"":null,
            ""employment_id"":""915e694e-63db-496c-b140-80069c834ff8"",
            ""state_id"":""bb6fa8ca-bfe0-41b6-ba95-723ed1a53b4a"",
            ""industry_id"":""990ab762-8824-4474-96ba-5502f151b337"",
            ""industry_title_id"":""5735c900-d326-45c1-a517-441aebd479cb"",
            ""address1"":""100 Sample Street"",
            ""address2"":null,
            ""city"":""Sampletown"",
            ""zip_code"":""00000"",
            ""children_count"":null,
            ""is_student"":null,
            ""stamp_utc"":""2023-03-21T19:34:11Z"",
            ""retired_utc"":null,
            ""birthdate"":""1999-06-01T00:00:00"",
            ""profile_state"":1,
            ""biography"":null,
            ""gender"":2,
            ""blog_url"":null,
            ""children_json"":null,
            ""locked_until_utc"":""2023-03-21T19:35:37.4Z"",
            ""computing_devices"":null,
            ""completion_percentage"":1.0,
            ""completion_missing"":[
               
            ],
            ""completion_optional_percentage"":1.0,
            ""completion_optional_missing"":[
               
            ],
            ""country_id"":""678feb96-170f-40e8-9d87-3903289165b9"",
            ""country_code"":""US"",
            ""languages"":null,
            ""has_children"":false,
            ""state_short"":""SC"",
            ""ethnicity_name"":""White / Caucasian"",
            ""ethnicity_cultural_name"":null,
            ""region_name"":""South"",
            ""relationship_name"":""Married"",
            ""education_name"":""High school graduate or equivalent"",
            ""parenting_name"":""I don't have any children"",
            ""household_name"":""5+"",
            ""blog_status_name"":null,
            ""income_level_name"":""$25,000 - $34,999"",
            ""employment_name"":""Employed full-timed"",
            ""industry_name"":""Information Technology/Digital Media"",
            ""industry_title_name"":""Option 1"",
            ""sync_success_utc"":""2023-03-21T19:34:12Z""
         },
         ""brands"":null,
         ""total_points"":1006,
         ""tutorial_points"":0,
         ""is_identity_verified"":true,
         ""is_identity_pending"":false,
         ""attributions"":[
            ""4d631450-b9fa-4a80-8dec-3f83443cbe66"",
            ""bc8c2730-0656-4f21-81c1-64e3f67f817a"",
            ""c22291da-720e-472b-97f0-9170578b7b91""
         ],
         ""last_reward_utc"":""2023-04-07T12:51:49Z"",
         ""created_utc"":""2020-03-29T23:27:10Z"",
         ""properties"":null
       },
       ""advice"":null,
       ""success"":false,
       ""message"":null,
       ""message_token"":null,
       ""error_code"":null,
       ""errors"":null
    }";
        #endregion
        #region Instant Redemption Test Data

        /// <summary>
        /// Available mission challenge named InstantRedemption, with the extra
        /// instant_redemption_challenge flag set to true. It requires 10 missions at duration 1 and
        /// awards 0 points, against 100 in the ordinary single fixture. It reuses that fixture's
        /// track_challenge_id, 14a03b38…, so id lookups cannot tell the two apart. The flag and the
        /// name are what differ.
        /// </summary>
        public static string AVAILABLE_INSTANT_REDEMPTION_MISSION_CHALLENGE_SINGLE_JSON = @"{
           ""item"":{
              ""in_progress"":[],
              ""completed"":[],
              ""available"":[
                 {
                    ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""InstantRedemption"",
                    ""description"": ""Instant Redemption Mission Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 0,
                    ""challenge_duration"": 1,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 0,
                    ""track_challenge_config"": {
                        ""mission"": {
                            ""required_mission_count"": 10,
                            ""mission_eligibility_threshold"": 0,
                            ""paid_user_challenge"": false,
                            ""has_never_redeemed"": false,
                            ""one_time_challenge"": false,
                            ""special_tile_challenge"": false,
                            ""instant_redemption_challenge"": true
                        },
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T20:31:58.2485352Z""
                }
              ]
           },
           ""meta"": {
                ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                ""asset_id_profile_photo"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56"",
                ""user_profile_id"": ""5527e634-8a5d-4e58-99ff-5a1576cb4999"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2024-09-11T15:45:05Z"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2024-08-21T12:11:36Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 108,
                                ""height"": 144
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffuser.png""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 75,
                                ""height"": 100
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffmember.png""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 54,
                                ""height"": 72
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffadmin.png""
                        }
                    },
                    ""asset_id"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56""
                },
                ""tutorial_status"": 0,
                ""total_points"": 799,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31"",
                    ""f7c4c8c5-370e-4042-9284-e1834309ae4f""
                ],
                ""created_utc"": ""2024-04-11T12:03:44Z""
            },
           ""success"": true
        }";

        /// <summary>
        /// Two available mission challenges, both named MissionChallenge and both awarding 100
        /// points. The first requires 5 and sets instant_redemption_challenge explicitly to false.
        /// The second requires 10 at duration 3 and sets the flag true. Because the names and
        /// descriptions match, the flag is the only marker of the instant redemption entry in this
        /// body.
        /// </summary>
        public static string AVAILABLE_INSTANT_REDEMPTION_MISSION_CHALLENGE_MULTIPLE_JSON = @"{
           ""item"":{
              ""in_progress"":[],
              ""completed"":[],
              ""available"":[
                 {
                    ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                    ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                    ""challenge_name"": ""MissionChallenge"",
                    ""description"": ""Mission Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 0,
                    ""challenge_duration"": 1,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 100,
                    ""track_challenge_config"": {
                        ""mission"": {
                            ""required_mission_count"": 5,
                            ""mission_eligibility_threshold"": 0,
                            ""paid_user_challenge"": false,
                            ""has_never_redeemed"": false,
                            ""one_time_challenge"": false,
                            ""special_tile_challenge"": false,
                            ""instant_redemption_challenge"": false
                        },
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T20:31:58.2485352Z""
                },
                {
                    ""track_challenge_id"": ""0a79ed31-ee7b-4cde-a464-953d83266665"",
                    ""track_id"": ""d5dc5fb5-97ec-48d6-a63a-0703791181cc"",
                    ""challenge_name"": ""MissionChallenge"",
                    ""description"": ""Mission Challenge"",
                    ""challenge_period"": 3,
                    ""challenge_type"": 0,
                    ""challenge_duration"": 3,
                    ""enabled"": true,
                    ""start_utc"": ""2024-01-01T00:00:00Z"",
                    ""end_utc"": ""2026-12-31T00:00:00Z"",
                    ""award_points"": 100,
                    ""track_challenge_config"": {
                        ""mission"": {
                            ""required_mission_count"": 10,
                            ""mission_eligibility_threshold"": 0,
                            ""paid_user_challenge"": false,
                            ""has_never_redeemed"": false,
                            ""one_time_challenge"": false,
                            ""special_tile_challenge"": false,
                            ""instant_redemption_challenge"": true
                        },
                        ""priority"": 1
                    },
                    ""sync_success_utc"": ""2024-09-04T20:31:58.2485352Z""
                }
              ]
           },
           ""meta"": {
                ""user_id"": ""12dcd7b3-a5c2-4909-a21e-f60507d800ad"",
                ""asset_id_profile_photo"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56"",
                ""user_profile_id"": ""5527e634-8a5d-4e58-99ff-5a1576cb4999"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2024-09-11T15:45:05Z"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2024-08-21T12:11:36Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 108,
                                ""height"": 144
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffuser.png""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 75,
                                ""height"": 100
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffmember.png""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 54,
                                ""height"": 72
                            },
                            ""url"": ""https://media.example/act/s9fcEsKlCUmiHvYFB9gArQ/image/O8NPakwa0UCbvnh07Ty7Vw/130150128efe4261b-77a7-4e0c-8e51-a0413ed6b5ffadmin.png""
                        }
                    },
                    ""asset_id"": ""732c8ac1-c8bf-48b7-b98b-b0fdcfd72d56""
                },
                ""tutorial_status"": 0,
                ""total_points"": 799,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31"",
                    ""f7c4c8c5-370e-4042-9284-e1834309ae4f""
                ],
                ""created_utc"": ""2024-04-11T12:03:44Z""
            },
           ""success"": true
        }";

       /// <summary>
       /// One in-progress instant redemption record at progress 4 against required_mission_count
       /// 10, leaving 6. The challenge is named InstantRedemption with the description Rapid
       /// Rewards and 20 award points, and the flag is true. The ids match
       /// MISSION_CHALLENGE_IN_PROGRESS_SINGLE_JSON, so only the config distinguishes it. Meta has
       /// no attributions key.
       /// </summary>
       public static string INSTANT_REDEMPTION_MISSION_CHALLENGE_IN_PROGRESS_SINGLE_JSON = @"{
            ""item"": {
                ""in_progress"": [
                    {
                        ""user_track_challenge_key"": ""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-06-12T00:00:00.0000000Z"",
                        ""user_track_challenge_id"": ""27a4b6a5-0ccf-4da8-a519-306cde7bacbb"",
                        ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                        ""user_track_id"": ""5edff43b-f21e-40bb-aafc-e19010262a87"",
                        ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                        ""start_utc"": ""2023-06-12T00:00:00Z"",
                        ""expires_utc"": ""2023-06-19T00:00:00Z"",
                        ""created_utc"": ""2023-06-14T20:34:10Z"",
                        ""sync_success_utc"": ""2023-06-14T20:34:10Z"",
                        ""progress"": {
                            ""mission"": {
                                ""mission_count"": 4
                            }
                        },
                        ""track_challenge"": {
                            ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""InstantRedemption"",
                            ""description"": ""Rapid Rewards"",
                            ""challenge_period"": 0,
                            ""challenge_type"": 0,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2023-12-31T00:00:00Z"",
                            ""award_points"": 20,
                            ""track_challenge_config"": {
                                ""mission"": {
                                    ""required_mission_count"": 10,
                                    ""mission_eligibility_threshold"": 3,
                                    ""paid_user_challenge"": false,
                                    ""has_never_redeemed"": false,
                                    ""one_time_challenge"": false,
                                    ""special_tile_challenge"": false,
                                    ""instant_redemption_challenge"": true
                                },
                                ""priority"": 4
                            },
                            ""sync_success_utc"": ""2023-05-19T21:02:49.0140878Z""
                        }
                    }],
                ""completed"": [],
                ""available"": []
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
                ""user_profile_id"": ""bf726a9e-acb6-4252-816d-65084db1f099"",
                ""external_json"": null,
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-03-23T16:08:19Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 144,
                                ""height"": 108
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160420Model-3---Red-Rear-Sunsetuser.jpg""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 100,
                                ""height"": 75
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160329Model-3---Red-Rear-Sunsetmember.jpg""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 72,
                                ""height"": 54
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160421Model-3---Red-Rear-Sunsetadmin.jpg""
                        }
                    },
                    ""asset_id"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 1100,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// Two in-progress records: a DailyChallenge at 2 of 3 with priority 4, and an
        /// InstantRedemption at 4 of 5 with priority 3. The first has no
        /// instant_redemption_challenge key at all, which differs from the explicit false in
        /// AVAILABLE_INSTANT_REDEMPTION_MISSION_CHALLENGE_MULTIPLE_JSON. Code reading the flag
        /// therefore gets the default for a missing member there. Meta repeats the string-encoded
        /// external_json and has no attributions key.
        /// </summary>
        public static string INSTANT_REDEMPTION_MISSION_CHALLENGE_IN_PROGRESS_MULTIPLE_JSON = @"{
            ""item"": {
                ""in_progress"": [
                    {
                        ""user_track_challenge_key"": ""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-06-12T00:00:00.0000000Z"",
                        ""user_track_challenge_id"": ""27a4b6a5-0ccf-4da8-a519-306cde7bacbb"",
                        ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                        ""user_track_id"": ""5edff43b-f21e-40bb-aafc-e19010262a87"",
                        ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                        ""start_utc"": ""2023-06-12T00:00:00Z"",
                        ""expires_utc"": ""2023-06-19T00:00:00Z"",
                        ""created_utc"": ""2023-06-14T20:34:10Z"",
                        ""sync_success_utc"": ""2023-06-14T20:34:10Z"",
                        ""progress"": {
                            ""mission"": {
                                ""mission_count"": 2
                            }
                        },
                        ""track_challenge"": {
                            ""track_challenge_id"": ""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""DailyChallenge"",
                            ""description"": ""Daily Challenge"",
                            ""challenge_period"": 0,
                            ""challenge_type"": 0,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2023-12-31T00:00:00Z"",
                            ""award_points"": 20,
                            ""track_challenge_config"": {
                                ""mission"": {
                                    ""required_mission_count"": 3,
                                    ""mission_eligibility_threshold"": 9,
                                    ""paid_user_challenge"": false,
                                    ""has_never_redeemed"": false,
                                    ""one_time_challenge"": false,
                                    ""special_tile_challenge"": false
                                },
                                ""priority"": 4
                            },
                            ""sync_success_utc"": ""2023-05-19T21:02:49.0140878Z""
                        }
                    },
                    {
                        ""user_track_challenge_key"": ""f40fda2e-1ba0-4c6f-b265-423f99c0c99c:2023-06-12T00:00:00.0000000Z"",
                        ""user_track_challenge_id"": ""f40fda2e-1ba0-4c6f-b265-423f99c0c99c"",
                        ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                        ""user_track_id"": ""7f9c5bbc-997e-42ea-82d0-aae54a2399e0"",
                        ""track_challenge_id"": ""0a79ed31-ee7b-4cde-a464-953d83266665"",
                        ""start_utc"": ""2023-06-12T00:00:00Z"",
                        ""expires_utc"": ""2023-06-19T00:00:00Z"",
                        ""created_utc"": ""2023-06-14T20:34:10Z"",
                        ""sync_success_utc"": ""2023-06-14T20:34:10Z"",
                        ""progress"": {
                            ""mission"": {
                                ""mission_count"": 4
                            }
                        },
                        ""track_challenge"": {
                            ""track_challenge_id"": ""0a79ed31-ee7b-4cde-a464-953d83266665"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""InstantRedemption"",
                            ""description"": ""Rapid Rewards"",
                            ""challenge_period"": 0,
                            ""challenge_type"": 0,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2023-12-31T00:00:00Z"",
                            ""award_points"": 20,
                            ""track_challenge_config"": {
                                ""mission"": {
                                    ""required_mission_count"": 5,
                                    ""mission_eligibility_threshold"": 9,
                                    ""paid_user_challenge"": false,
                                    ""has_never_redeemed"": false,
                                    ""one_time_challenge"": false,
                                    ""special_tile_challenge"": false,
                                    ""instant_redemption_challenge"": true
                                },
                                ""priority"": 3
                            },
                            ""sync_success_utc"": ""2023-05-19T21:02:49.0140878Z""
                        }
                    }],
                ""completed"": [],
                ""available"": []
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153"",
                ""user_profile_id"": ""bf726a9e-acb6-4252-816d-65084db1f099"",
                ""external_json"": ""{\""reason\"":\""clean 2020-06-30\""}"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-03-23T16:08:19Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""user"": {
                            ""size"": {
                                ""width"": 144,
                                ""height"": 108
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160420Model-3---Red-Rear-Sunsetuser.jpg""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 100,
                                ""height"": 75
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160329Model-3---Red-Rear-Sunsetmember.jpg""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 72,
                                ""height"": 54
                            },
                            ""url"": ""https://media.example/act/_St9co-kA0O0oDz86joNZA/image/xRoeK6DTA0CBmBYdQS-BUw/47160421Model-3---Red-Rear-Sunsetadmin.jpg""
                        }
                    },
                    ""asset_id"": ""2b1e1ac5-d3a0-4003-8198-161d412f8153""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 1100,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// One awarded instant redemption record. completed_utc and awarded_utc carry the same
        /// timestamp. The record's mission_count, progress.mission.mission_count and
        /// required_mission_count are all 3. The challenge_name is InstantRedemptionChallenge, not
        /// the InstantRedemption used by the available and in-progress fixtures. So matching by
        /// name would not pair them, while the instant_redemption_challenge flag, true here, does.
        /// </summary>
        public static string AWARDED_INSTANT_REDEMPTION_MISSION_CHALLENGE_JSON = @"
    {
       ""item"":{
          ""in_progress"":[],
          ""completed"":[
             {
                ""user_track_challenge_key"":""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-10-16T00:00:00.0000000"",
                ""user_track_challenge_id"":""c0fca78c-5406-40c1-9a9c-62ad37758828"",
                ""user_id"":""93e29348-e58c-4db8-9030-a0f65e1f4928"",
                ""user_track_id"":""1c493b90-914c-42ed-adae-15dc74a3fb25"",
                ""track_challenge_id"":""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                ""start_utc"":""2023-10-16T00:00:00Z"",
                ""completed_utc"":""2025-05-06T13:59:34Z"",
                ""expires_utc"":""2023-10-23T00:00:00Z"",
                ""awarded_utc"":""2025-05-06T13:59:34Z"",
                ""mission_count"":3,
                ""previous_streak_count"":0,
                ""streak_count"":0,
                ""row_version"":""AAAAAAAV03g="",
                ""created_utc"":""2023-10-21T13:57:54Z"",
                ""updated_utc"":""2023-10-21T13:59:35Z"",
                ""sync_success_utc"":""2023-10-21T13:59:35Z"",
                ""patch_utc"":null,
                ""progress"": {
                    ""mission"": {
                        ""mission_count"": 3
                    }
                },
                ""track_challenge"":{
                   ""track_challenge_id"":""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                   ""track_id"":""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                   ""challenge_name"":""InstantRedemptionChallenge"",
                   ""description"":""Rapid Rewards"",
                   ""challenge_period"":0,
                   ""challenge_type"":0,
                   ""enabled"":true,
                   ""start_utc"":""2023-01-01T00:00:00Z"",
                   ""end_utc"":""2023-12-31T00:00:00Z"",
                   ""award_points"":20,
                   ""track_challenge_config"":{
                      ""mission"":{
                         ""required_mission_count"":3,
                         ""mission_eligibility_threshold"": 0,
                         ""paid_user_challenge"": false,
                         ""has_never_redeemed"": false,
                         ""one_time_challenge"": false,
                         ""special_tile_challenge"": false,
                         ""instant_redemption_challenge"": true
                      }
                   },
                   ""sync_success_utc"":""2023-05-19T21:02:49.0140878Z"",
                   ""patch_utc"":null
                }
             }
          ],
          ""available"":[]
       },
       ""meta"":{
          ""user_id"":""93e29348-e58c-4db8-9030-a0f65e1f4928"",
          ""asset_id_profile_photo"":null,
          ""user_profile_id"":""7415e680-75b6-4585-9fa0-589436cd01ba"",
          ""external_audience_id"":null,
          ""external_json"":null,
          ""status"":0,
          ""kind"":0,
          ""purpose"":0,
          ""handle_verified_utc"":null,
          ""multi_factor_policy"":0,
          ""email_verified_utc"":null,
          ""phone_verified_utc"":""2023-10-21T13:55:15Z"",
          ""verification_status"":4,
          ""onboarding_status"":1,
          ""onboarding_id"":""740d7ad6-016e-41d7-9db4-a219b7b08146"",
          ""quarantine_id"":null,
          ""verification_attempts"":null,
          ""profile_photo"":null,
          ""tutorial_status"":0,
          ""notify_preferences"":null,
          ""entitlements"":null,
          ""total_points"":565,
          ""tutorial_points"":0,
          ""is_identity_verified"":true,
          ""is_identity_pending"":false,
          ""attributions"":[
             ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31""
          ],
          ""created_utc"":""2023-10-21T13:54:32Z"",
          ""properties"":null
       },
       ""advice"":null,
       ""success"":true,
       ""message"":null,
       ""message_token"":null,
       ""error_code"":null,
       ""errors"":null
    }";

        /// <summary>
        /// Two awarded records: the instant redemption record from
        /// AWARDED_INSTANT_REDEMPTION_MISSION_CHALLENGE_JSON and a DailyChallenge that completed 5
        /// of 5 with the flag false. The second record's user_track_challenge_id, user_track_id and
        /// track_challenge_id differ from the first only in their last character. Both records
        /// share the same user_track_challenge_key. So anything keyed on that field sees one key
        /// for two records and must tell them apart by id.
        /// </summary>
        public static string MULTIPLE_AWARDED_INSTANT_REDEMPTION_MISSION_CHALLENGE_JSON = @"
    {
       ""item"":{
          ""in_progress"":[],
          ""completed"":[
             {
                ""user_track_challenge_key"":""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-10-16T00:00:00.0000000"",
                ""user_track_challenge_id"":""c0fca78c-5406-40c1-9a9c-62ad37758828"",
                ""user_id"":""93e29348-e58c-4db8-9030-a0f65e1f4928"",
                ""user_track_id"":""1c493b90-914c-42ed-adae-15dc74a3fb25"",
                ""track_challenge_id"":""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                ""start_utc"":""2023-10-16T00:00:00Z"",
                ""completed_utc"":""2025-05-06T13:59:34Z"",
                ""expires_utc"":""2023-10-23T00:00:00Z"",
                ""awarded_utc"":""2025-05-06T13:59:34Z"",
                ""mission_count"":3,
                ""previous_streak_count"":0,
                ""streak_count"":0,
                ""row_version"":""AAAAAAAV03g="",
                ""created_utc"":""2023-10-21T13:57:54Z"",
                ""updated_utc"":""2023-10-21T13:59:35Z"",
                ""sync_success_utc"":""2023-10-21T13:59:35Z"",
                ""patch_utc"":null,
                ""progress"": {
                    ""mission"": {
                        ""mission_count"": 3
                    }
                },
                ""track_challenge"":{
                   ""track_challenge_id"":""14a03b38-0e87-4050-ac8c-e8844baf3956"",
                   ""track_id"":""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                   ""challenge_name"":""InstantRedemptionChallenge"",
                   ""description"":""Rapid Rewards"",
                   ""challenge_period"":0,
                   ""challenge_type"":0,
                   ""enabled"":true,
                   ""start_utc"":""2023-01-01T00:00:00Z"",
                   ""end_utc"":""2023-12-31T00:00:00Z"",
                   ""award_points"":20,
                   ""track_challenge_config"":{
                      ""mission"":{
                         ""required_mission_count"":3,
                         ""mission_eligibility_threshold"": 0,
                         ""paid_user_challenge"": false,
                         ""has_never_redeemed"": false,
                         ""one_time_challenge"": false,
                         ""special_tile_challenge"": false,
                         ""instant_redemption_challenge"": true
                      }
                   },
                   ""sync_success_utc"":""2023-05-19T21:02:49.0140878Z"",
                   ""patch_utc"":null
                }
             },
             {
                ""user_track_challenge_key"":""dd451eb8-a648-4ccc-8628-684fc15330ef:2023-10-16T00:00:00.0000000"",
                ""user_track_challenge_id"":""c0fca78c-5406-40c1-9a9c-62ad37758821"",
                ""user_id"":""93e29348-e58c-4db8-9030-a0f65e1f4928"",
                ""user_track_id"":""1c493b90-914c-42ed-adae-15dc74a3fb21"",
                ""track_challenge_id"":""14a03b38-0e87-4050-ac8c-e8844baf3951"",
                ""start_utc"":""2023-10-16T00:00:00Z"",
                ""completed_utc"":""2025-05-06T13:59:34Z"",
                ""expires_utc"":""2023-10-23T00:00:00Z"",
                ""awarded_utc"":""2025-05-06T13:59:34Z"",
                ""mission_count"":5,
                ""previous_streak_count"":0,
                ""streak_count"":0,
                ""row_version"":""AAAAAAAV03g="",
                ""created_utc"":""2023-10-21T13:57:54Z"",
                ""updated_utc"":""2023-10-21T13:59:35Z"",
                ""sync_success_utc"":""2023-10-21T13:59:35Z"",
                ""patch_utc"":null,
                ""progress"": {
                    ""mission"": {
                        ""mission_count"": 5
                    }
                },
                ""track_challenge"":{
                   ""track_challenge_id"":""14a03b38-0e87-4050-ac8c-e8844baf3951"",
                   ""track_id"":""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                   ""challenge_name"":""DailyChallenge"",
                   ""description"":""Daily Challenge"",
                   ""challenge_period"":0,
                   ""challenge_type"":0,
                   ""enabled"":true,
                   ""start_utc"":""2023-01-01T00:00:00Z"",
                   ""end_utc"":""2023-12-31T00:00:00Z"",
                   ""award_points"":20,
                   ""track_challenge_config"":{
                      ""mission"":{
                         ""required_mission_count"":5,
                         ""mission_eligibility_threshold"": 0,
                         ""paid_user_challenge"": false,
                         ""has_never_redeemed"": false,
                         ""one_time_challenge"": false,
                         ""special_tile_challenge"": false,
                         ""instant_redemption_challenge"": false
                      }
                   },
                   ""sync_success_utc"":""2023-05-19T21:02:49.0140878Z"",
                   ""patch_utc"":null
                }
             }
          ],
          ""available"":[]
       },
       ""meta"":{
          ""user_id"":""93e29348-e58c-4db8-9030-a0f65e1f4928"",
          ""asset_id_profile_photo"":null,
          ""user_profile_id"":""7415e680-75b6-4585-9fa0-589436cd01ba"",
          ""external_audience_id"":null,
          ""external_json"":null,
          ""status"":0,
          ""kind"":0,
          ""purpose"":0,
          ""handle_verified_utc"":null,
          ""multi_factor_policy"":0,
          ""email_verified_utc"":null,
          ""phone_verified_utc"":""2023-10-21T13:55:15Z"",
          ""verification_status"":4,
          ""onboarding_status"":1,
          ""onboarding_id"":""740d7ad6-016e-41d7-9db4-a219b7b08146"",
          ""quarantine_id"":null,
          ""verification_attempts"":null,
          ""profile_photo"":null,
          ""tutorial_status"":0,
          ""notify_preferences"":null,
          ""entitlements"":null,
          ""total_points"":565,
          ""tutorial_points"":0,
          ""is_identity_verified"":true,
          ""is_identity_pending"":false,
          ""attributions"":[
             ""0C50F8AE-94E5-4DCE-8259-37C81EAC7E31""
          ],
          ""created_utc"":""2023-10-21T13:54:32Z"",
          ""properties"":null
       },
       ""advice"":null,
       ""success"":true,
       ""message"":null,
       ""message_token"":null,
       ""error_code"":null,
       ""errors"":null
    }";

        #endregion
    }
}
