namespace Obvetix.Native.UITests.Data.Data
{
    /// <summary>
    /// Holds one canned JSON document as a static string, so callers read it through the class name
    /// and never need an instance. Its text describes a single successful registration result, and
    /// any test that deserializes it gets the same values on every run because every field is
    /// written out as a literal.
    /// </summary>
    public class MockRegistrationData
    {
        /// <summary>
        /// The constructor sets nothing, because the class's only data is static; creating an
        /// instance gives access to no extra state.
        /// </summary>
        public MockRegistrationData() { }
        public static string REGISTRATION_ONBOARDING_NOT_COMPLETED = "{\n" +
                "        \"item\": {\n" +
                "            \"user_id\": \"88871e76-f3f2-4259-a09d-762f087e3582\",\n" +
                "            \"asset_id_profile_photo\": null,\n" +
                "            \"user_profile_id\": \"1d4f093a-5954-4fe6-9b7a-6e44128f3b36\",\n" +
                "            \"status\": 0,\n" +
                "            \"kind\": 0,\n" +
                "            \"purpose\": 0,\n" +
                "            \"email\": \"tester6001@mail.example\",\n" +
                "            \"email_preferred\": null,\n" +
                "            \"apple_id\": null,\n" +
                "            \"facebook_id\": null,\n" +
                "            \"twitter_id\": null,\n" +
                "            \"instagram_id\": null,\n" +
                "            \"mobile_phone\": \"\",\n" +
                "            \"first_name\": \"TestingBrother\",\n" +
                "            \"last_name\": \"TestingTon\",\n" +
                "            \"title\": null,\n" +
                "            \"handle\": \"tester6001@mail.example\",\n" +
                "            \"api_key\": \"YOUR_API_KEY\",\n" +
                "            \"api_secret\": \"YOUR_API_SECRET\",\n" +
                "            \"handle_verified_utc\": null,\n" +
                "            \"last_login_utc\": null,\n" +
                "            \"last_login_platform\": null,\n" +
                "            \"multi_factor_policy\": 0,\n" +
                "            \"email_verified_utc\": null,\n" +
                "            \"phone_verified_utc\": null,\n" +
                "            \"verification_status\": 0,\n" +
                "            \"onboarding_status\": 2,\n" +
                "            \"tutorial_status\": 0,\n" +
                "            \"onboarding_id\": \"740d7ad6-016e-41d7-9db4-a219b7b08146\",\n" +
                "            \"internal_notes\": null,\n" +
                "            \"verification_attempts\": null,\n" +
                "            \"is_human\": null,\n" +
                "            \"member_score\": null,\n" +
                "            \"verification_kind\": null,\n" +
                "            \"quarantine_id\": null,\n" +
                "            \"direct_target_only\": null,\n" +
                "            \"google_id\": null,\n" +
                "            \"profile_photo\": null,\n" +
                "            \"last_maxmind_score\": null,\n" +
                "            \"display_name\": \"TestingBrother T\",\n" +
                "            \"country_code\": \"US\",\n" +
                "            \"tags\": null,\n" +
                "            \"notify_preferences\": null,\n" +
                "            \"children_details\": null,\n" +
                "            \"entitlements\": null,\n" +
                "            \"profile\": {\n" +
                "                \"computing_devices_json\": null,\n" +
                "                \"languages_json\": null,\n" +
                "                \"children_details\": null,\n" +
                "                \"user_profile_id\": \"1d4f093a-5954-4fe6-9b7a-6e44128f3b36\",\n" +
                "                \"user_id\": \"88871e76-f3f2-4259-a09d-762f087e3582\",\n" +
                "                \"ethnicity_id\": \"243495be-fcb0-46e5-8157-3f9b2511acff\",\n" +
                "                \"ethnicity_cultural_id\": null,\n" +
                "                \"region_id\": \"e9c19400-1e8e-41fe-a34a-73722ae5e508\",\n" +
                "                \"relationship_id\": null,\n" +
                "                \"education_id\": null,\n" +
                "                \"parenting_id\": null,\n" +
                "                \"household_id\": null,\n" +
                "                \"income_level_id\": null,\n" +
                "                \"blog_status_id\": null,\n" +
                "                \"employment_id\": null,\n" +
                "                \"state_id\": \"3cf0d318-fdb7-49c9-ad74-292366ab9572\",\n" +
                "                \"industry_id\": null,\n" +
                "                \"industry_title_id\": null,\n" +
                "                \"address1\": null,\n" +
                "                \"address2\": null,\n" +
                "                \"city\": \"TestingTown\",\n" +
                "                \"zip_code\": \"11111\",\n" +
                "                \"children_count\": null,\n" +
                "                \"is_student\": null,\n" +
                "                \"stamp_utc\": \"2023-07-26T16:18:11Z\",\n" +
                "                \"retired_utc\": null,\n" +
                "                \"birthdate\": \"2000-01-01T00:00:00\",\n" +
                "                \"profile_state\": 0,\n" +
                "                \"biography\": null,\n" +
                "                \"gender\": 1,\n" +
                "                \"blog_url\": null,\n" +
                "                \"children_json\": null,\n" +
                "                \"locked_until_utc\": null,\n" +
                "                \"computing_devices\": null,\n" +
                "                \"completion_percentage\": 1.0,\n" +
                "                \"completion_missing\": [],\n" +
                "                \"completion_optional_percentage\": 0.54,\n" +
                "                \"completion_optional_missing\": [\n" +
                "                    \"education\",\n" +
                "                    \"employment\",\n" +
                "                    \"income_level\",\n" +
                "                    \"household\",\n" +
                "                    \"relationship\",\n" +
                "                    \"parenting\"\n" +
                "                ],\n" +
                "                \"country_id\": \"678feb96-170f-40e8-9d87-3903289165b9\",\n" +
                "                \"country_code\": \"US\",\n" +
                "                \"languages\": null,\n" +
                "                \"has_children\": false,\n" +
                "                \"state_short\": \"AL\",\n" +
                "                \"ethnicity_name\": \"Black / African American\",\n" +
                "                \"ethnicity_cultural_name\": null,\n" +
                "                \"region_name\": \"South\",\n" +
                "                \"relationship_name\": null,\n" +
                "                \"education_name\": null,\n" +
                "                \"parenting_name\": null,\n" +
                "                \"household_name\": null,\n" +
                "                \"blog_status_name\": null,\n" +
                "                \"income_level_name\": null,\n" +
                "                \"employment_name\": null,\n" +
                "                \"industry_name\": null,\n" +
                "                \"industry_title_name\": null,\n" +
                "                \"sync_success_utc\": \"2023-07-26T16:18:11Z\"\n" +
                "            },\n" +
                "            \"brands\": null,\n" +
                "            \"total_points\": 0,\n" +
                "            \"total_points_redeemed\": 0,\n" +
                "            \"tutorial_points\": 0,\n" +
                "            \"is_identity_verified\": false,\n" +
                "            \"is_identity_pending\": false,\n" +
                "            \"attributions\": [\n" +
                "                \"6ed11fac-2677-4ef1-a88d-361456c657b6\"\n" +
                "            ],\n" +
                "            \"last_reward_utc\": null,\n" +
                "            \"created_utc\": \"2023-07-26T16:18:11Z\",\n" +
                "            \"properties\": null\n" +
                "        },\n" +
                "        \"meta\": null,\n" +
                "        \"detail\": {\n" +
                "            \"user_total_points\": 0,\n" +
                "            \"points_awarded\": 0,\n" +
                "            \"points_awarded_code\": null,\n" +
                "            \"user_track_reward\": null\n" +
                "        },\n" +
                "        \"advice\": null,\n" +
                "        \"success\": true,\n" +
                "        \"message\": null,\n" +
                "        \"message_token\": null,\n" +
                "        \"error_code\": null,\n" +
                "        \"errors\": null\n" +
                "    }";
    }
}
