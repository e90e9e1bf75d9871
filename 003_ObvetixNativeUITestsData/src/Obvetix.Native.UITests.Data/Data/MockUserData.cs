namespace Obvetix.Native.UITests.Data.Data;

/// <summary>
/// Various mock data for magic link login and contact info confirmation tests; taken from API responses
/// </summary>
public static class MockUserData
{
    /// <summary>
    /// Response from API call to request magic link login email; represents a test user
    /// </summary>
    public static string MAGIC_LINK_REQUEST_RESPONSE = @"
        {
            ""item"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""25472e2e-01e1-4670-964b-45c3f17d4558"",
                ""user_profile_id"": ""8eef3e31-fa6b-4f3c-acdf-9bc2c779a6af"",
                ""status"": 3,
                ""kind"": 0,
                ""purpose"": 0,
                ""email"": ""jane.doe@mail.example"",
                ""mobile_phone"": """",
                ""first_name"": ""Jane"",
                ""last_name"": ""Doe"",
                ""handle"": ""testhandle"",
                ""api_key"": ""API_KEY_PLACEHOLDER"",
                ""api_secret"": ""API_SECRET_PLACEHOLDER"",
                ""handle_verified_utc"": ""2024-08-26T11:58:24Z"",
                ""last_login_utc"": ""2024-10-20T12:31:13Z"",
                ""last_login_platform"": ""client"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2024-08-26T11:41:39Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""tutorial_status"": 0,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""internal_notes"": """",
                ""verification_attempts"": 2,
                ""quarantine_id"": ""9e41a7e5-217d-4d75-9897-a169f2d7fa6a"",
                ""is_locked_out"": false,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""member"": {
                            ""size"": {
                                ""width"": 47,
                                ""height"": 100
                            },
                            ""url"": ""https://media.example/act/image/2761745281000000119member""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 34,
                                ""height"": 72
                            },
                            ""url"": ""https://media.example/act/image/2761745281000000119admin""
                        },
                        ""user"": {
                            ""size"": {
                                ""width"": 68,
                                ""height"": 144
                            },
                            ""url"": ""https://media.example/act/image/2761745281000000119user""
                        }
                    },
                    ""asset_id"": ""25472e2e-01e1-4670-964b-45c3f17d4558""
                },
                ""last_maxmind_score"": 0.1,
                ""display_name"": ""Jane D"",
                ""children_details"": [
                    {
                        ""birth_year_utc"": ""2011-01-01T00:00:00Z"",
                        ""gender"": 2
                    },
                    {
                        ""birth_year_utc"": ""2002-01-01T00:00:00Z"",
                        ""gender"": 1
                    },
                    {
                        ""birth_year_utc"": ""2022-01-01T00:00:00Z"",
                        ""gender"": 1
                    }
                ],
                ""entitlements"": [
                    ""admin"",
                    ""platform_manager"",
                    ""client_manager"",
                    ""member_manager"",
                    ""superadmin""
                ],
                ""profile"": {
                    ""children_details"": [
                        {
                            ""birth_year_utc"": ""2011-01-01T00:00:00Z"",
                            ""gender"": 2
                        },
                        {
                            ""birth_year_utc"": ""2002-01-01T00:00:00Z"",
                            ""gender"": 1
                        },
                        {
                            ""birth_year_utc"": ""2022-01-01T00:00:00Z"",
                            ""gender"": 1
                        }
                    ],
                    ""user_profile_id"": ""8eef3e31-fa6b-4f3c-acdf-9bc2c779a6af"",
                    ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                    ""ethnicity_id"": ""c594c9c5-646b-4222-92ef-693c209d51b1"",
                    ""region_id"": ""a9922776-8fb0-4e6f-aaa6-a328269eaad3"",
                    ""relationship_id"": ""7bd51edb-482e-4863-baee-bedb07d58b91"",
                    ""education_id"": ""d4aa35ba-4c1a-401a-ad80-c8e3feef99c6"",
                    ""parenting_id"": ""3d7d1b38-b166-4d80-9d15-db824857ab02"",
                    ""household_id"": ""cfa4a154-4123-46f4-ac83-5f9ff1b50df1"",
                    ""income_level_id"": ""5cf1ec88-4f7d-4683-8a38-6474e0d0b4b0"",
                    ""employment_id"": ""a1d653b4-1353-47a7-99c2-74a38f35cfd9"",
                    ""state_id"": ""30c116f4-79fe-45ab-b32f-5bc84a37fb42"",
                    ""industry_id"": ""990ab762-8824-4474-96ba-5502f151b337"",
                    ""industry_title_id"": ""5735c900-d326-45c1-a517-441aebd479cb"",
                    ""address1"": ""100 Example Street"",
                    ""city"": ""Exampleville"",
                    ""zip_code"": ""12345"",
                    ""children_count"": 3,
                    ""stamp_utc"": ""2024-07-01T14:00:35Z"",
                    ""birthdate"": ""1999-06-01T00:00:00"",
                    ""profile_state"": 1,
                    ""gender"": 2,
                    ""children_json"": ""[{\""birth_year_utc\"":\""2011-01-01T00:00:00Z\"",\""gender\"":2,\""child_status_id\"":null},{\""birth_year_utc\"":\""2002-01-01T00:00:00Z\"",\""gender\"":1,\""child_status_id\"":null},{\""birth_year_utc\"":\""2022-01-01T00:00:00Z\"",\""gender\"":1,\""child_status_id\"":null}]"",
                    ""locked_until_utc"": ""2024-07-01T14:02:01.4Z"",
                    ""completion_percentage"": 1.0,
                    ""completion_missing"": [],
                    ""completion_optional_percentage"": 1.0,
                    ""completion_optional_missing"": [],
                    ""country_id"": ""678feb96-170f-40e8-9d87-3903289165b9"",
                    ""country_code"": ""US"",
                    ""has_children"": true,
                    ""state_short"": ""RI"",
                    ""ethnicity_name"": ""Other / Prefer not to say"",
                    ""region_name"": ""Northeast"",
                    ""relationship_name"": ""Married"",
                    ""education_name"": ""Trade or vocational school degree"",
                    ""parenting_name"": ""I have children at home"",
                    ""household_name"": ""3"",
                    ""income_level_name"": ""$45,000 - $59,999"",
                    ""employment_name"": ""Employed part-time"",
                    ""industry_name"": ""Information Technology/Digital Media"",
                    ""industry_title_name"": ""Option 1"",
                    ""sync_success_utc"": ""2024-10-03T18:44:51Z""
                },
                ""total_points"": 822,
                ""total_points_redeemed"": 25040,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [],
                ""last_reward_utc"": ""2024-08-26T11:41:42Z"",
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";

    /// <summary>
    /// Response from API call to verify magic link login code; represents a test user
    /// </summary>
    public static string MAGIC_LINK_CODE_VERIFY_RESPONSE = @"
        {
            ""item"": {
                ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                ""asset_id_profile_photo"": ""25472e2e-01e1-4670-964b-45c3f17d4558"",
                ""user_profile_id"": ""8eef3e31-fa6b-4f3c-acdf-9bc2c779a6af"",
                ""status"": 3,
                ""kind"": 0,
                ""purpose"": 0,
                ""email"": ""jane.doe@mail.example"",
                ""mobile_phone"": """",
                ""first_name"": ""Jane"",
                ""last_name"": ""Doe"",
                ""handle"": ""testhandle"",
                ""api_key"": ""API_KEY_PLACEHOLDER"",
                ""api_secret"": ""API_SECRET_PLACEHOLDER"",
                ""handle_verified_utc"": ""2024-08-26T11:58:24Z"",
                ""last_login_utc"": ""2024-10-20T12:31:13Z"",
                ""last_login_platform"": ""client"",
                ""multi_factor_policy"": 2,
                ""phone_verified_utc"": ""2024-08-26T11:41:39Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""tutorial_status"": 0,
                ""onboarding_id"": ""b191b097-7622-4cac-ac5c-b23d8ad44183"",
                ""internal_notes"": """",
                ""verification_attempts"": 2,
                ""quarantine_id"": ""9e41a7e5-217d-4d75-9897-a169f2d7fa6a"",
                ""is_locked_out"": false,
                ""profile_photo"": {
                    ""thumbs"": {
                        ""member"": {
                            ""size"": {
                                ""width"": 47,
                                ""height"": 100
                            },
                            ""url"": ""https://media.example/act/image/2761745281000000119member""
                        },
                        ""admin"": {
                            ""size"": {
                                ""width"": 34,
                                ""height"": 72
                            },
                            ""url"": ""https://media.example/act/image/2761745281000000119admin""
                        },
                        ""user"": {
                            ""size"": {
                                ""width"": 68,
                                ""height"": 144
                            },
                            ""url"": ""https://media.example/act/image/2761745281000000119user""
                        }
                    },
                    ""asset_id"": ""25472e2e-01e1-4670-964b-45c3f17d4558""
                },
                ""last_maxmind_score"": 0.1,
                ""display_name"": ""Jane D"",
                ""children_details"": [
                    {
                        ""birth_year_utc"": ""2011-01-01T00:00:00Z"",
                        ""gender"": 2
                    },
                    {
                        ""birth_year_utc"": ""2002-01-01T00:00:00Z"",
                        ""gender"": 1
                    },
                    {
                        ""birth_year_utc"": ""2022-01-01T00:00:00Z"",
                        ""gender"": 1
                    }
                ],
                ""entitlements"": [
                    ""admin"",
                    ""platform_manager"",
                    ""client_manager"",
                    ""member_manager"",
                    ""superadmin""
                ],
                ""profile"": {
                    ""children_details"": [
                        {
                            ""birth_year_utc"": ""2011-01-01T00:00:00Z"",
                            ""gender"": 2
                        },
                        {
                            ""birth_year_utc"": ""2002-01-01T00:00:00Z"",
                            ""gender"": 1
                        },
                        {
                            ""birth_year_utc"": ""2022-01-01T00:00:00Z"",
                            ""gender"": 1
                        }
                    ],
                    ""user_profile_id"": ""8eef3e31-fa6b-4f3c-acdf-9bc2c779a6af"",
                    ""user_id"": ""727d2bfd-a48f-4303-b4a0-3cfcea3a0d64"",
                    ""ethnicity_id"": ""c594c9c5-646b-4222-92ef-693c209d51b1"",
                    ""region_id"": ""a9922776-8fb0-4e6f-aaa6-a328269eaad3"",
                    ""relationship_id"": ""7bd51edb-482e-4863-baee-bedb07d58b91"",
                    ""education_id"": ""d4aa35ba-4c1a-401a-ad80-c8e3feef99c6"",
                    ""parenting_id"": ""3d7d1b38-b166-4d80-9d15-db824857ab02"",
                    ""household_id"": ""cfa4a154-4123-46f4-ac83-5f9ff1b50df1"",
                    ""income_level_id"": ""5cf1ec88-4f7d-4683-8a38-6474e0d0b4b0"",
                    ""employment_id"": ""a1d653b4-1353-47a7-99c2-74a38f35cfd9"",
                    ""state_id"": ""30c116f4-79fe-45ab-b32f-5bc84a37fb42"",
                    ""industry_id"": ""990ab762-8824-4474-96ba-5502f151b337"",
                    ""industry_title_id"": ""5735c900-d326-45c1-a517-441aebd479cb"",
                    ""address1"": ""100 Example Street"",
                    ""city"": ""Exampleville"",
                    ""zip_code"": ""12345"",
                    ""children_count"": 3,
                    ""stamp_utc"": ""2024-07-01T14:00:35Z"",
                    ""birthdate"": ""1999-06-01T00:00:00"",
                    ""profile_state"": 1,
                    ""gender"": 2,
                    ""children_json"": ""[{\""birth_year_utc\"":\""2011-01-01T00:00:00Z\"",\""gender\"":2,\""child_status_id\"":null},{\""birth_year_utc\"":\""2002-01-01T00:00:00Z\"",\""gender\"":1,\""child_status_id\"":null},{\""birth_year_utc\"":\""2022-01-01T00:00:00Z\"",\""gender\"":1,\""child_status_id\"":null}]"",
                    ""locked_until_utc"": ""2024-07-01T14:02:01.4Z"",
                    ""completion_percentage"": 1.0,
                    ""completion_missing"": [],
                    ""completion_optional_percentage"": 1.0,
                    ""completion_optional_missing"": [],
                    ""country_id"": ""678feb96-170f-40e8-9d87-3903289165b9"",
                    ""country_code"": ""US"",
                    ""has_children"": true,
                    ""state_short"": ""RI"",
                    ""ethnicity_name"": ""Other / Prefer not to say"",
                    ""region_name"": ""Northeast"",
                    ""relationship_name"": ""Married"",
                    ""education_name"": ""Trade or vocational school degree"",
                    ""parenting_name"": ""I have children at home"",
                    ""household_name"": ""3"",
                    ""income_level_name"": ""$45,000 - $59,999"",
                    ""employment_name"": ""Employed part-time"",
                    ""industry_name"": ""Information Technology/Digital Media"",
                    ""industry_title_name"": ""Option 1"",
                    ""sync_success_utc"": ""2024-10-03T18:44:51Z""
                },
                ""total_points"": 822,
                ""total_points_redeemed"": 25040,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [],
                ""last_reward_utc"": ""2024-08-26T11:41:42Z"",
                ""created_utc"": ""2020-03-29T23:27:10Z""
            },
            ""success"": true
        }";
}
