/*  This static class contains mock data in JSON format for testing UI purposes.
 */
namespace Obvetix.Native.UITests.Data.Data
{
    /// <summary>
    /// Holds canned JSON response bodies as string fields, with no methods, so tests read the text
    /// directly and parse or serve it themselves. Each payload uses the same envelope: an item
    /// object with in_progress, completed and available arrays, a meta object describing one user
    /// profile, and success set to true. The fields are static and not readonly, so a value
    /// assigned to one of them is what every later reader in the same process gets.
    /// </summary>
    public static class MockStreaksData
    {
        /// <summary>
        /// Verbatim string, so each doubled quote becomes one quote character, and the leading line
        /// break and indentation stay in the text, where JSON parsing treats them as whitespace.
        /// Backslashes are not escapes in a verbatim string, so external_json reaches the JSON with
        /// \" sequences that a JSON parser reads as quotes, leaving external_json a string that
        /// holds a nested JSON object. All three item arrays are empty here: there are no streak
        /// entries at all. The meta block matches the other two fields apart from the length of
        /// attributions.
        /// </summary>
        public static string STREAKS_NOT_AVAILABLE = @"
    {
        ""item"": {
            ""in_progress"": [],
            ""completed"": [],
            ""available"": []
        },
        ""meta"": {
            ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
            ""asset_id_profile_photo"": ""25472e2e-01e1-4670-964b-45c3f17d4558"",
            ""user_profile_id"": ""2a0485dd-2138-4249-baea-b7437a200295"",
            ""external_json"": ""{\""reason\"":\""clean 2020-06-30\""}"",
            ""status"": 0,
            ""kind"": 0,
            ""purpose"": 0,
            ""handle_verified_utc"": ""2023-10-03T17:44:32Z"",
            ""multi_factor_policy"": 2,
            ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
            ""verification_status"": 4,
            ""onboarding_status"": 1,
            ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
            ""verification_attempts"": 2,
            ""profile_photo"": {
                ""thumbs"": {
                    ""admin"": {
                        ""size"": {
                            ""width"": 34,
                            ""height"": 72
                        },
                        ""url"": ""https://media-assets.example/act/_St9co-kA0O0oDz86joNZA/image/l1lPu1sLi0yFSJ2hZqsRhA/2761745281000000119admin""
                    },
                    ""user"": {
                        ""size"": {
                            ""width"": 68,
                            ""height"": 144
                        },
                        ""url"": ""https://media-assets.example/act/_St9co-kA0O0oDz86joNZA/image/l1lPu1sLi0yFSJ2hZqsRhA/2761745281000000119user""
                    },
                    ""member"": {
                        ""size"": {
                            ""width"": 47,
                            ""height"": 100
                        },
                        ""url"": ""https://media-assets.example/act/_St9co-kA0O0oDz86joNZA/image/l1lPu1sLi0yFSJ2hZqsRhA/2761745281000000119member""
                    }
                },
                ""asset_id"": ""25472e2e-01e1-4670-964b-45c3f17d4558""
            },
            ""tutorial_status"": 0,
            ""entitlements"": [
                ""admin"",
                ""superadmin"",
                ""impersonate""
            ],
            ""total_points"": 811,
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
        /// Same envelope with one in_progress entry whose streak_count is 0 while
        /// previous_streak_count is 2. Its user_track_challenge_key is the track_challenge_id
        /// followed by a colon and the start_utc instant written with seven fractional digits. Its
        /// user_id matches meta.user_id, and meta.asset_id_profile_photo matches
        /// profile_photo.asset_id, so keep these pairs in step when editing an id. The config lists
        /// two milestones: required_streak_count 2 awarding 50 points, and 7 awarding 0. With a
        /// count of 0, neither threshold is met. Unlike the other two fields, attributions here
        /// holds a single id.
        /// </summary>
        public static string STREAKS_AVAILABLE_NO_STREAK = @"
        {
            ""item"": {
                ""in_progress"": [
                    {
                        ""user_track_challenge_key"": ""3d9caebf-fb4b-4196-a326-ed21c7b07a4b:2023-10-16T00:00:00.0000000"",
                        ""user_track_challenge_id"": ""75fa0927-109f-4a22-92ed-e9b2977e5c0f"",
                        ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                        ""user_track_id"": ""5edff43b-f21e-40bb-aafc-e19010262a87"",
                        ""track_challenge_id"": ""3d9caebf-fb4b-4196-a326-ed21c7b07a4b"",
                        ""start_utc"": ""2023-10-16T00:00:00Z"",
                        ""previous_streak_count"": 2,
                        ""streak_count"": 0,
                        ""row_version"": ""AAAAAAAV2i4="",
                        ""created_utc"": ""2023-10-19T12:14:26Z"",
                        ""updated_utc"": ""2023-10-23T09:11:37Z"",
                        ""sync_success_utc"": ""2023-10-23T09:11:37Z"",
                        ""track_challenge"": {
                            ""track_challenge_id"": ""3d9caebf-fb4b-4196-a326-ed21c7b07a4b"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""StreakInfinite"",
                            ""description"": ""Streak Infinite"",
                            ""challenge_period"": 0,
                            ""challenge_type"": 2,
                            ""challenge_duration"": 0,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2024-12-31T00:00:00Z"",
                            ""award_points"": 0,
                            ""track_challenge_config"": {
                                ""streak_infinite_milestones"": [
                                    {
                                        ""required_streak_count"": 2,
                                        ""award_points"": 50
                                    },
                                    {
                                        ""required_streak_count"": 7,
                                        ""award_points"": 0
                                    }
                                ],
                                ""priority"": 0
                            },
                            ""sync_success_utc"": ""2023-10-16T16:11:11.6075746Z""
                        }
                    }
                ],
                ""completed"": [],
                ""available"": []
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""25472e2e-01e1-4670-964b-45c3f17d4558"",
                ""user_profile_id"": ""2a0485dd-2138-4249-baea-b7437a200295"",
                ""external_json"": ""{\""reason\"":\""clean 2020-06-30\""}"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-10-03T17:44:32Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""admin"": {
                            ""size"": {
                                ""width"": 34,
                                ""height"": 72
                            },
                            ""url"": ""https://media-assets.example/act/_St9co-kA0O0oDz86joNZA/image/l1lPu1sLi0yFSJ2hZqsRhA/2761745281000000119admin""
                        },
                        ""user"": {
                            ""size"": {
                                ""width"": 68,
                                ""height"": 144
                            },
                            ""url"": ""https://media-assets.example/act/_St9co-kA0O0oDz86joNZA/image/l1lPu1sLi0yFSJ2hZqsRhA/2761745281000000119user""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 47,
                                ""height"": 100
                            },
                            ""url"": ""https://media-assets.example/act/_St9co-kA0O0oDz86joNZA/image/l1lPu1sLi0yFSJ2hZqsRhA/2761745281000000119member""
                        }
                    },
                    ""asset_id"": ""25472e2e-01e1-4670-964b-45c3f17d4558""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 811,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""4d631450-b9fa-4a80-8dec-3f83443cbe66"",
                ],
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

        /// <summary>
        /// Same entry as the no-streak field except for three things: streak_count is 4, the
        /// track_challenge object has no challenge_duration key, and attributions carries all
        /// fifteen ids. Any test that reads challenge_duration therefore finds it absent here
        /// rather than 0. With the milestones at 2 and 7, a count of 4 is past the first threshold
        /// and three short of the second, so it sits between them. previous_streak_count is 2 in
        /// both streak fields, so of the two counts only streak_count differs between the cases.
        /// </summary>
        public static string STREAKS_AVAILABLE_WITH_STREAK = @"
        {
            ""item"": {
                ""in_progress"": [
                    {
                        ""user_track_challenge_key"": ""3d9caebf-fb4b-4196-a326-ed21c7b07a4b:2023-10-16T00:00:00.0000000"",
                        ""user_track_challenge_id"": ""75fa0927-109f-4a22-92ed-e9b2977e5c0f"",
                        ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                        ""user_track_id"": ""5edff43b-f21e-40bb-aafc-e19010262a87"",
                        ""track_challenge_id"": ""3d9caebf-fb4b-4196-a326-ed21c7b07a4b"",
                        ""start_utc"": ""2023-10-16T00:00:00Z"",
                        ""previous_streak_count"": 2,
                        ""streak_count"": 4,
                        ""row_version"": ""AAAAAAAV2i4="",
                        ""created_utc"": ""2023-10-19T12:14:26Z"",
                        ""updated_utc"": ""2023-10-23T09:11:37Z"",
                        ""sync_success_utc"": ""2023-10-23T09:11:37Z"",
                        ""track_challenge"": {
                            ""track_challenge_id"": ""3d9caebf-fb4b-4196-a326-ed21c7b07a4b"",
                            ""track_id"": ""6b903388-bd4c-4c0f-a7b1-5de7a8a9e402"",
                            ""challenge_name"": ""StreakInfinite"",
                            ""description"": ""Streak Infinite"",
                            ""challenge_period"": 0,
                            ""challenge_type"": 2,
                            ""enabled"": true,
                            ""start_utc"": ""2023-01-01T00:00:00Z"",
                            ""end_utc"": ""2024-12-31T00:00:00Z"",
                            ""award_points"": 0,
                            ""track_challenge_config"": {
                                ""streak_infinite_milestones"": [
                                    {
                                        ""required_streak_count"": 2,
                                        ""award_points"": 50
                                    },
                                    {
                                        ""required_streak_count"": 7,
                                        ""award_points"": 0
                                    }
                                ],
                                ""priority"": 0
                            },
                            ""sync_success_utc"": ""2023-10-16T16:11:11.6075746Z""
                        }
                    }
                ],
                ""completed"": [],
                ""available"": []
            },
            ""meta"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""25472e2e-01e1-4670-964b-45c3f17d4558"",
                ""user_profile_id"": ""2a0485dd-2138-4249-baea-b7437a200295"",
                ""external_json"": ""{\""reason\"":\""clean 2020-06-30\""}"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""handle_verified_utc"": ""2023-10-03T17:44:32Z"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2022-02-16T16:02:24Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""verification_attempts"": 2,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""admin"": {
                            ""size"": {
                                ""width"": 34,
                                ""height"": 72
                            },
                            ""url"": ""https://media-assets.example/act/_St9co-kA0O0oDz86joNZA/image/l1lPu1sLi0yFSJ2hZqsRhA/2761745281000000119admin""
                        },
                        ""user"": {
                            ""size"": {
                                ""width"": 68,
                                ""height"": 144
                            },
                            ""url"": ""https://media-assets.example/act/_St9co-kA0O0oDz86joNZA/image/l1lPu1sLi0yFSJ2hZqsRhA/2761745281000000119user""
                        },
                        ""member"": {
                            ""size"": {
                                ""width"": 47,
                                ""height"": 100
                            },
                            ""url"": ""https://media-assets.example/act/_St9co-kA0O0oDz86joNZA/image/l1lPu1sLi0yFSJ2hZqsRhA/2761745281000000119member""
                        }
                    },
                    ""asset_id"": ""25472e2e-01e1-4670-964b-45c3f17d4558""
                },
                ""tutorial_status"": 0,
                ""entitlements"": [
                    ""admin"",
                    ""superadmin"",
                    ""impersonate""
                ],
                ""total_points"": 811,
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
    }
}
