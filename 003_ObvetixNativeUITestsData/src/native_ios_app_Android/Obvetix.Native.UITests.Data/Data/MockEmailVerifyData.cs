/*
 * Holds two canned JSON response bodies for the email code verification flow, one for its start
 * and one for its completion, as public static strings readable without creating an object. Both
 * use the same envelope of item, meta and success. Their meta blocks carry the same user_id and
 * user_profile_id, so the two payloads describe one account. They differ in the item value, in the
 * status and kind numbers, in which verification timestamps are present, and in how complete the
 * nested profile is.
 */
namespace Obvetix.Native.UITests.Data.Data
{
    /// <summary>
    /// The strings are C# verbatim literals, so each doubled quote becomes one quote in the JSON
    /// text, and each value begins with a newline and indentation that JSON parsers skip as
    /// whitespace. EMAIL_VERIFY_START_SUCCESS_JSON carries the address as a string item plus a
    /// detail block whose user_total_points of 310 matches meta total_points.
    /// EMAIL_VERIFY_COMPLETE_SUCCESS_JSON carries a boolean true item and has no detail block. Its
    /// profile reports completion_percentage 0.33 with birthdate, gender, state and city missing,
    /// while the start payload reports 1.0 with empty missing lists.
    /// </summary>
    public static class MockEmailVerifyData
    {
        //Email Otp Verification Success json
        public static string EMAIL_VERIFY_START_SUCCESS_JSON = @"
        {
            ""item"": ""tester+test@mail.example"",
            ""meta"": {
                ""user_id"": ""f6c57386-20f3-4e89-9716-e4917579d559"",
                ""user_profile_id"": ""baa730be-6caa-4dbb-87ff-b681dacf28b7"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""email"": ""tester+test@mail.example"",
                ""mobile_phone"": """",
                ""first_name"": ""Test"",
                ""last_name"": ""Test"",
                ""api_key"": ""API_KEY_PLACEHOLDER"",
                ""api_secret"": ""API_SECRET_PLACEHOLDER"",
                ""email_confirm_utc"": ""2025-01-30T15:26:34.0757418Z"",
                ""last_login_utc"": ""2025-01-29T20:26:17Z"",
                ""last_login_platform"": ""ios - v1.91"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2025-01-29T20:12:23Z"",
                ""verification_status"": 4,
                ""onboarding_status"": 1,
                ""tutorial_status"": 2,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""verification_kind"": 1,
                ""is_locked_out"": false,
                ""display_name"": ""Test T"",
                ""country_code"": ""US"",
                ""profile"": {
                    ""user_profile_id"": ""baa730be-6caa-4dbb-87ff-b681dacf28b7"",
                    ""user_id"": ""f6c57386-20f3-4e89-9716-e4917579d559"",
                    ""ethnicity_id"": ""8878b30d-52be-4098-9471-6b65e78a1449"",
                    ""relationship_id"": ""65d7c2dc-51ab-4e22-8aff-0b57f2ff56ad"",
                    ""education_id"": ""e255c09d-61f8-4ada-a2c5-b1fcd29448ee"",
                    ""parenting_id"": ""46a39460-7107-47a3-b6bf-eac2d7102c8a"",
                    ""household_id"": ""cfa4a154-4123-46f4-ac83-5f9ff1b50df1"",
                    ""income_level_id"": ""ff042932-4a9d-40de-8b1d-a97d4b766dd0"",
                    ""employment_id"": ""65e9d5c5-a163-418c-959d-e05d78574cec"",
                    ""state_id"": ""3cf0d318-fdb7-49c9-ad74-292366ab9572"",
                    ""city"": ""Testing"",
                    ""zip_code"": ""29016"",
                    ""stamp_utc"": ""2025-01-29T14:04:41Z"",
                    ""birthdate"": ""1999-12-12T00:00:00"",
                    ""profile_state"": 0,
                    ""gender"": 2,
                    ""completion_percentage"": 1.0,
                    ""completion_missing"": [],
                    ""completion_optional_percentage"": 1.0,
                    ""completion_optional_missing"": [],
                    ""country_id"": ""678feb96-170f-40e8-9d87-3903289165b9"",
                    ""country_code"": ""US"",
                    ""has_children"": false,
                    ""state_short"": ""AL"",
                    ""ethnicity_name"": ""White / Caucasian"",
                    ""relationship_name"": ""Widowed"",
                    ""education_name"": ""Some high school"",
                    ""parenting_name"": ""I don't have any children"",
                    ""household_name"": ""3"",
                    ""income_level_name"": ""Under $25,000"",
                    ""employment_name"": ""Self-employed"",
                    ""sync_success_utc"": ""2025-01-29T20:18:07Z""
                },
                ""total_points"": 310,
                ""total_points_redeemed"": 0,
                ""tutorial_points"": 0,
                ""is_identity_verified"": true,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""4238645B-8194-49AC-A6C5-CDDA4E859B39""
                ],
                ""created_utc"": ""2025-01-29T14:04:41Z""
            },
            ""detail"": {
                ""user_total_points"": 310,
                ""points_awarded"": 0
            },
            ""success"": true
        }";

        //Email Otp Verification complete json
        public static string EMAIL_VERIFY_COMPLETE_SUCCESS_JSON = @"
        {
            ""item"": true,
            ""meta"": {
                ""user_id"": ""f6c57386-20f3-4e89-9716-e4917579d559"",
                ""user_profile_id"": ""baa730be-6caa-4dbb-87ff-b681dacf28b7"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""email"": ""tester+test@mail.example"",
                ""mobile_phone"": """",
                ""first_name"": ""Test"",
                ""last_name"": ""Test"",
                ""api_key"": ""API_KEY_PLACEHOLDER"",
                ""api_secret"": ""API_SECRET_PLACEHOLDER"",
                ""last_login_utc"": ""2025-01-29T15:34:34Z"",
                ""last_login_platform"": ""ios - v1.91"",
                ""multi_factor_policy"": 0,
                ""email_verified_utc"": ""2025-01-29T15:38:38.0554758Z"",
                ""verification_status"": 0,
                ""onboarding_status"": 2,
                ""tutorial_status"": 1,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""verification_kind"": 3,
                ""is_locked_out"": false,
                ""display_name"": ""Test T"",
                ""profile"": {
                    ""user_profile_id"": ""baa730be-6caa-4dbb-87ff-b681dacf28b7"",
                    ""user_id"": ""f6c57386-20f3-4e89-9716-e4917579d559"",
                    ""stamp_utc"": ""2025-01-29T14:04:41Z"",
                    ""profile_state"": 0,
                    ""gender"": 0,
                    ""completion_percentage"": 0.33,
                    ""completion_missing"": [
                        ""birthdate"",
                        ""gender"",
                        ""state"",
                        ""city""
                    ],
                    ""completion_optional_percentage"": 0.15,
                    ""completion_optional_missing"": [
                        ""birthdate"",
                        ""gender"",
                        ""state"",
                        ""city"",
                        ""ethnicity"",
                        ""education"",
                        ""employment"",
                        ""income_level"",
                        ""household"",
                        ""relationship"",
                        ""parenting""
                    ],
                    ""has_children"": false,
                    ""sync_success_utc"": ""2025-01-29T14:04:41Z""
                },
                ""total_points"": 0,
                ""total_points_redeemed"": 0,
                ""tutorial_points"": 0,
                ""is_identity_verified"": false,
                ""is_identity_pending"": false,
                ""attributions"": [
                    ""4238645B-8194-49AC-A6C5-CDDA4E859B39""
                ],
                ""created_utc"": ""2025-01-29T14:04:41Z""
            },
            ""success"": true
        }";


    }
}
