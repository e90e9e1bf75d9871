/*
 * Supplies canned JSON bodies for the SMS opt-in legal flow: the list of legal items still pending
 * for the user, the replies to opting in and out, and a search over legal records. Four of the
 * five payloads carry the same meta block for one user and profile, so they describe a single
 * account at different points of the flow. The search payload has no meta and adds paging and
 * stepping blocks instead. The enabled SMS opt-in record appears both in the pending list and in
 * the search results under the same legal_id, which keeps the two views consistent.
 */
namespace Obvetix.Native.UITests.Data.Data
{
    /// <summary>
    /// Each field is a public static string built from a verbatim literal, so doubled quotes become
    /// single quotes in the JSON text, and the leading newline and indentation are whitespace a
    /// JSON parser ignores. The responses share an envelope. A plural items array holds list
    /// results and a singular item holds action results. Alongside it come meta for the user
    /// record, detail for points, and success, plus a message string on the action replies. The
    /// content strings use a typographic apostrophe rather than an ASCII one, so any text
    /// comparison against them has to use that same character.
    /// </summary>
    public static class MockLegalData
    {
        /// <summary>
        /// Pending state: items holds exactly one legal record, with token sms-opt-in, enabled true
        /// and is_opt_in false, so the list reports one SMS agreement not yet accepted. Its link is
        /// an empty string rather than absent, unlike the third and fourth records in
        /// SMS_LEGAL_FIND_RESPONSE. The detail block reports 0 user_total_points and 0
        /// points_awarded. The profile has completion_percentage 1.0 with an empty
        /// completion_missing list, but completion_optional_percentage 0.54 with six optional
        /// fields still listed, education through parenting.
        /// </summary>
        public static string SMS_NOT_OPTED_IN_LEGAL_AVAILABLE = @"
        {
            ""detail"": {
                ""user_total_points"": 0,
                ""points_awarded"": 0
            },
            ""meta"": {
                ""user_id"": ""532bbf05-eb0e-48aa-b514-2cdd464e2e18"",
                ""user_profile_id"": ""f254fd02-973b-4f5b-bcf4-754940decd93"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""email"": ""tester+feb19a@mail.example"",
                ""mobile_phone"": ""+15550100171"",
                ""first_name"": ""Test"",
                ""last_name"": ""Test"",
                ""api_key"": ""API_KEY_PLACEHOLDER"",
                ""api_secret"": ""API_SECRET_PLACEHOLDER"",
                ""last_login_utc"": ""2025-02-20T03:55:39Z"",
                ""last_login_platform"": ""ios - v1.92"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2025-02-20T03:56:09Z"",
                ""verification_status"": 0,
                ""onboarding_status"": 2,
                ""tutorial_status"": 0,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""is_locked_out"": false,
                ""display_name"": ""Test T"",
                ""country_code"": ""US"",
                ""profile"": {
                    ""user_profile_id"": ""f254fd02-973b-4f5b-bcf4-754940decd93"",
                    ""user_id"": ""532bbf05-eb0e-48aa-b514-2cdd464e2e18"",
                    ""ethnicity_id"": ""301d4315-243f-48f0-8e88-668da1d079bf"",
                    ""region_id"": ""e9c19400-1e8e-41fe-a34a-73722ae5e508"",
                    ""state_id"": ""3cf0d318-fdb7-49c9-ad74-292366ab9572"",
                    ""city"": ""Test"",
                    ""zip_code"": ""23432"",
                    ""stamp_utc"": ""2025-02-20T03:55:22Z"",
                    ""birthdate"": ""1999-12-12T00:00:00"",
                    ""profile_state"": 0,
                    ""gender"": 2,
                    ""completion_percentage"": 1.0,
                    ""completion_missing"": [],
                    ""completion_optional_percentage"": 0.54,
                    ""completion_optional_missing"": [
                        ""education"",
                        ""employment"",
                        ""income_level"",
                        ""household"",
                        ""relationship"",
                        ""parenting""
                    ],
                    ""country_id"": ""678feb96-170f-40e8-9d87-3903289165b9"",
                    ""country_code"": ""US"",
                    ""has_children"": false,
                    ""state_short"": ""AL"",
                    ""ethnicity_name"": ""Asian"",
                    ""region_name"": ""South"",
                    ""sync_success_utc"": ""2025-02-20T03:55:22Z""
                },
                ""total_points"": 0,
                ""total_points_redeemed"": 0,
                ""tutorial_points"": 0,
                ""is_identity_verified"": false,
                ""is_identity_pending"": false,
                ""attributions"": [],
                ""created_utc"": ""2025-02-20T03:55:22Z""
            },
            ""items"": [
                {
                    ""legal_id"": ""1248700b-3e07-48df-9427-1885e1fe8213"",
                    ""token"": ""sms-opt-in"",
                    ""caption"": ""SMS Opt In"",
                    ""priority"": 89,
                    ""activated_utc"": ""2022-05-18T01:49:04Z"",
                    ""enabled"": true,
                    ""is_external"": true,
                    ""is_opt_in"": false,
                    ""content"": ""Yes! I’d like to receive SMS alerts when I have exclusive offers and promotions, reward updates, or new surveys available."",
                    ""link"": """",
                    ""sync_success_utc"": ""2022-12-07T19:46:44.1245165Z""
                }
            ],
            ""success"": true
        }";

        /// <summary>
        /// Carries the same meta and detail values as SMS_NOT_OPTED_IN_LEGAL_AVAILABLE. The only
        /// difference is that items is an empty array, matching the opted-in state the field name
        /// gives. Code that iterates items finds nothing pending here, and anything keyed on the
        /// item count gets zero rather than one. Because the two payloads differ only in this
        /// array, swapping one for the other changes nothing but the pending list.
        /// </summary>
        public static string SMS_OPTED_IN_LEGAL_AVAILABLE = @"
        {
            ""detail"": {
                ""user_total_points"": 0,
                ""points_awarded"": 0
            },
            ""meta"": {
                ""user_id"": ""532bbf05-eb0e-48aa-b514-2cdd464e2e18"",
                ""user_profile_id"": ""f254fd02-973b-4f5b-bcf4-754940decd93"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""email"": ""tester+feb19a@mail.example"",
                ""mobile_phone"": ""+15550100171"",
                ""first_name"": ""Test"",
                ""last_name"": ""Test"",
                ""api_key"": ""API_KEY_PLACEHOLDER"",
                ""api_secret"": ""API_SECRET_PLACEHOLDER"",
                ""last_login_utc"": ""2025-02-20T03:55:39Z"",
                ""last_login_platform"": ""ios - v1.92"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2025-02-20T03:56:09Z"",
                ""verification_status"": 0,
                ""onboarding_status"": 2,
                ""tutorial_status"": 0,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""is_locked_out"": false,
                ""display_name"": ""Test T"",
                ""country_code"": ""US"",
                ""profile"": {
                    ""user_profile_id"": ""f254fd02-973b-4f5b-bcf4-754940decd93"",
                    ""user_id"": ""532bbf05-eb0e-48aa-b514-2cdd464e2e18"",
                    ""ethnicity_id"": ""301d4315-243f-48f0-8e88-668da1d079bf"",
                    ""region_id"": ""e9c19400-1e8e-41fe-a34a-73722ae5e508"",
                    ""state_id"": ""3cf0d318-fdb7-49c9-ad74-292366ab9572"",
                    ""city"": ""Test"",
                    ""zip_code"": ""23432"",
                    ""stamp_utc"": ""2025-02-20T03:55:22Z"",
                    ""birthdate"": ""1999-12-12T00:00:00"",
                    ""profile_state"": 0,
                    ""gender"": 2,
                    ""completion_percentage"": 1.0,
                    ""completion_missing"": [],
                    ""completion_optional_percentage"": 0.54,
                    ""completion_optional_missing"": [
                        ""education"",
                        ""employment"",
                        ""income_level"",
                        ""household"",
                        ""relationship"",
                        ""parenting""
                    ],
                    ""country_id"": ""678feb96-170f-40e8-9d87-3903289165b9"",
                    ""country_code"": ""US"",
                    ""has_children"": false,
                    ""state_short"": ""AL"",
                    ""ethnicity_name"": ""Asian"",
                    ""region_name"": ""South"",
                    ""sync_success_utc"": ""2025-02-20T03:55:22Z""
                },
                ""total_points"": 0,
                ""total_points_redeemed"": 0,
                ""tutorial_points"": 0,
                ""is_identity_verified"": false,
                ""is_identity_pending"": false,
                ""attributions"": [],
                ""created_utc"": ""2025-02-20T03:55:22Z""
            },
            ""items"": [],
            ""success"": true
        }";

        /// <summary>
        /// Reply to an opt-in action: item is boolean true, success is true and message is the
        /// string OptedIn. Unlike the two list payloads, meta comes before detail here, but JSON
        /// object member order carries no meaning, so a parser that binds by name reads it the same
        /// way. The meta block still matches the list payloads, and in this payload detail reports
        /// 0 user_total_points and 0 points_awarded.
        /// </summary>
        public static string SMS_OPT_IN_RESPONSE = @"
        {
            ""item"": true,
            ""meta"": {
                ""user_id"": ""532bbf05-eb0e-48aa-b514-2cdd464e2e18"",
                ""user_profile_id"": ""f254fd02-973b-4f5b-bcf4-754940decd93"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""email"": ""tester+feb19a@mail.example"",
                ""mobile_phone"": ""+15550100171"",
                ""first_name"": ""Test"",
                ""last_name"": ""Test"",
                ""api_key"": ""API_KEY_PLACEHOLDER"",
                ""api_secret"": ""API_SECRET_PLACEHOLDER"",
                ""last_login_utc"": ""2025-02-20T03:55:39Z"",
                ""last_login_platform"": ""ios - v1.92"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2025-02-20T03:56:09Z"",
                ""verification_status"": 0,
                ""onboarding_status"": 2,
                ""tutorial_status"": 0,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""is_locked_out"": false,
                ""display_name"": ""Test T"",
                ""country_code"": ""US"",
                ""profile"": {
                    ""user_profile_id"": ""f254fd02-973b-4f5b-bcf4-754940decd93"",
                    ""user_id"": ""532bbf05-eb0e-48aa-b514-2cdd464e2e18"",
                    ""ethnicity_id"": ""301d4315-243f-48f0-8e88-668da1d079bf"",
                    ""region_id"": ""e9c19400-1e8e-41fe-a34a-73722ae5e508"",
                    ""state_id"": ""3cf0d318-fdb7-49c9-ad74-292366ab9572"",
                    ""city"": ""Test"",
                    ""zip_code"": ""23432"",
                    ""stamp_utc"": ""2025-02-20T03:55:22Z"",
                    ""birthdate"": ""1999-12-12T00:00:00"",
                    ""profile_state"": 0,
                    ""gender"": 2,
                    ""completion_percentage"": 1.0,
                    ""completion_missing"": [],
                    ""completion_optional_percentage"": 0.54,
                    ""completion_optional_missing"": [
                        ""education"",
                        ""employment"",
                        ""income_level"",
                        ""household"",
                        ""relationship"",
                        ""parenting""
                    ],
                    ""country_id"": ""678feb96-170f-40e8-9d87-3903289165b9"",
                    ""country_code"": ""US"",
                    ""has_children"": false,
                    ""state_short"": ""AL"",
                    ""ethnicity_name"": ""Asian"",
                    ""region_name"": ""South"",
                    ""sync_success_utc"": ""2025-02-20T03:55:22Z""
                },
                ""total_points"": 0,
                ""total_points_redeemed"": 0,
                ""tutorial_points"": 0,
                ""is_identity_verified"": false,
                ""is_identity_pending"": false,
                ""attributions"": [],
                ""created_utc"": ""2025-02-20T03:55:22Z""
            },
            ""detail"": {
                ""user_total_points"": 0,
                ""points_awarded"": 0
            },
            ""success"": true,
            ""message"": ""OptedIn""
        }";

        /// <summary>
        /// Reply to an opt-out action, identical to SMS_OPT_IN_RESPONSE except that message is
        /// OptedOut. Item and success are true in both, so only the message string tells the two
        /// replies apart. Code that checks just item or success cannot distinguish opting in from
        /// opting out with these payloads.
        /// </summary>
        public static string SMS_OPT_OUT_RESPONSE = @"
        {
            ""item"": true,
            ""meta"": {
                ""user_id"": ""532bbf05-eb0e-48aa-b514-2cdd464e2e18"",
                ""user_profile_id"": ""f254fd02-973b-4f5b-bcf4-754940decd93"",
                ""status"": 0,
                ""kind"": 0,
                ""purpose"": 0,
                ""email"": ""tester+feb19a@mail.example"",
                ""mobile_phone"": ""+15550100171"",
                ""first_name"": ""Test"",
                ""last_name"": ""Test"",
                ""api_key"": ""API_KEY_PLACEHOLDER"",
                ""api_secret"": ""API_SECRET_PLACEHOLDER"",
                ""last_login_utc"": ""2025-02-20T03:55:39Z"",
                ""last_login_platform"": ""ios - v1.92"",
                ""multi_factor_policy"": 0,
                ""phone_verified_utc"": ""2025-02-20T03:56:09Z"",
                ""verification_status"": 0,
                ""onboarding_status"": 2,
                ""tutorial_status"": 0,
                ""onboarding_id"": ""740d7ad6-016e-41d7-9db4-a219b7b08146"",
                ""is_locked_out"": false,
                ""display_name"": ""Test T"",
                ""country_code"": ""US"",
                ""profile"": {
                    ""user_profile_id"": ""f254fd02-973b-4f5b-bcf4-754940decd93"",
                    ""user_id"": ""532bbf05-eb0e-48aa-b514-2cdd464e2e18"",
                    ""ethnicity_id"": ""301d4315-243f-48f0-8e88-668da1d079bf"",
                    ""region_id"": ""e9c19400-1e8e-41fe-a34a-73722ae5e508"",
                    ""state_id"": ""3cf0d318-fdb7-49c9-ad74-292366ab9572"",
                    ""city"": ""Test"",
                    ""zip_code"": ""23432"",
                    ""stamp_utc"": ""2025-02-20T03:55:22Z"",
                    ""birthdate"": ""1999-12-12T00:00:00"",
                    ""profile_state"": 0,
                    ""gender"": 2,
                    ""completion_percentage"": 1.0,
                    ""completion_missing"": [],
                    ""completion_optional_percentage"": 0.54,
                    ""completion_optional_missing"": [
                        ""education"",
                        ""employment"",
                        ""income_level"",
                        ""household"",
                        ""relationship"",
                        ""parenting""
                    ],
                    ""country_id"": ""678feb96-170f-40e8-9d87-3903289165b9"",
                    ""country_code"": ""US"",
                    ""has_children"": false,
                    ""state_short"": ""AL"",
                    ""ethnicity_name"": ""Asian"",
                    ""region_name"": ""South"",
                    ""sync_success_utc"": ""2025-02-20T03:55:22Z""
                },
                ""total_points"": 0,
                ""total_points_redeemed"": 0,
                ""tutorial_points"": 0,
                ""is_identity_verified"": false,
                ""is_identity_pending"": false,
                ""attributions"": [],
                ""created_utc"": ""2025-02-20T03:55:22Z""
            },
            ""detail"": {
                ""user_total_points"": 0,
                ""points_awarded"": 0
            },
            ""success"": true,
            ""message"": ""OptedOut""
        }";

        /// <summary>
        /// Search result over legal records, with four items and no meta or detail block. Two
        /// records share the token sms-opt-in. One, at priority 88, has enabled false and a
        /// deactivated_utc value. The other, at priority 89, is enabled and has the same legal_id
        /// as the pending item in SMS_NOT_OPTED_IN_LEGAL_AVAILABLE. The records at 90 and 91 use
        /// other tokens and lack activated_utc and link, and the 91 record also lacks content.
        /// Paging agrees with the items: 4 total_items at page_size 10 gives 1 page, and stepping
        /// skip 4 equals total 4, so more is false.
        /// </summary>
        public static string SMS_LEGAL_FIND_RESPONSE = @"
        {
            ""items"": [
                {
                    ""legal_id"": ""63a63dcb-b31a-4ca8-8953-40df95f20ed0"",
                    ""token"": ""sms-opt-in"",
                    ""caption"": ""SMS Opt In"",
                    ""priority"": 88,
                    ""activated_utc"": ""2022-05-18T01:49:04Z"",
                    ""deactivated_utc"": ""2022-09-20T16:29:55Z"",
                    ""enabled"": false,
                    ""is_external"": true,
                    ""is_opt_in"": false,
                    ""content"": ""Hi Tester"",
                    ""link"": """",
                    ""sync_success_utc"": ""2022-12-07T19:46:44.5307833Z""
                },
                {
                    ""legal_id"": ""1248700b-3e07-48df-9427-1885e1fe8213"",
                    ""token"": ""sms-opt-in"",
                    ""caption"": ""SMS Opt In"",
                    ""priority"": 89,
                    ""activated_utc"": ""2022-05-18T01:49:04Z"",
                    ""enabled"": true,
                    ""is_external"": true,
                    ""is_opt_in"": false,
                    ""content"": ""Yes! I’d like to receive SMS alerts when I have exclusive offers and promotions, reward updates, or new surveys available."",
                    ""link"": """",
                    ""sync_success_utc"": ""2022-12-07T19:46:44.1245165Z""
                },
                {
                    ""legal_id"": ""5577cff7-4e02-4581-9650-9e220be1e7f9"",
                    ""token"": ""sms-optin-test"",
                    ""caption"": ""SMS Opt-In Test Caption"",
                    ""priority"": 90,
                    ""enabled"": false,
                    ""is_external"": false,
                    ""is_opt_in"": false,
                    ""content"": ""Yes! I’d like to receive SMS alerts when I have exclusive offers and promotions, reward updates, or new surveys available."",
                    ""sync_success_utc"": ""2022-12-07T19:46:45.8588828Z""
                },
                {
                    ""legal_id"": ""0d5c0340-a2e0-4ff5-bbb6-150c81c04a82"",
                    ""token"": ""sms-optin-test-1"",
                    ""caption"": ""SMS Opt-In Test Caption-1"",
                    ""priority"": 91,
                    ""enabled"": true,
                    ""is_external"": true,
                    ""is_opt_in"": false,
                    ""sync_success_utc"": ""2022-12-07T19:46:43.9995476Z""
                }
            ],
            ""paging"": {
                ""total_items"": 4,
                ""total_pages"": 1,
                ""page_size"": 10,
                ""current_page"": 1
            },
            ""stepping"": {
                ""more"": false,
                ""skip"": 4,
                ""current"": 0,
                ""total"": 4
            },
            ""success"": true
        }";
    }
}
