/*
 * Holds canned JSON texts as public static strings, for code that needs realistic reward-goal
 * payloads without a live service. Four of them share one envelope: an "item" object for a user's
 * goal, a "meta" object describing the reward behind it, and then advice, success, message,
 * message_token, error_code and errors. All four report success true with every error field null,
 * so none of them exercises a failure path. The fifth string is a different shape: a top-level
 * JSON array of reward groups with PascalCase keys. Nothing here parses, validates or links the
 * strings; each one is read independently.
 */
namespace Obvetix.Native.UITests.Data.Data
{
	/// <summary>
	/// Holds only static string fields plus an empty instance constructor, so no instance state
	/// exists and callers reach the data as MockRewardGoalData.FIELD_NAME without creating an
	/// object. Each field is a C# raw string literal opened and closed by three quotes. The JSON
	/// inside needs no escaping of its double quotes, and the newline right after the opening
	/// quotes and the one before the closing quotes are not part of the value. The closing quotes
	/// sit at column zero, so no indentation is stripped from any content line. The extra
	/// whitespace inside the JSON is insignificant to a JSON parser.
	/// </summary>
	public class MockRewardGoalData
	{
		/// <summary>
		/// Has an empty body and sets nothing, because every member of the class is static.
		/// Creating an instance gives no access to any data that the static fields do not already
		/// expose.
		/// </summary>
		public MockRewardGoalData()
		{

		}

        /// <summary>
        /// A single successful goal response using snake_case keys throughout. item.track_reward_id
        /// equals meta.track_reward_id, which links the goal to the reward it targets. meta gives
        /// points_required 1000 and reward_value 5, which is 200 points per unit of value. Unlike
        /// the next three strings, item here carries an explicit patch_utc of null. In
        /// meta.photo.thumbs, the member thumbnail has size null while the admin thumbnail has
        /// width 300 and height 188. Code that reads the member size from this payload must
        /// therefore accept a missing size object.
        /// </summary>
        public static string REWARD_GOAL_SET_NOT_MET = """
{
               "item":{
                  "user_track_reward_goal_id":"6dd46bdd-e379-4c6b-8541-fabb5c39f99b",
                  "user_id":"12dcd7b3-a5c2-4909-a21e-f60507d800ad",
                  "track_reward_id":"a132160d-01f2-49e1-9b03-d02d2450ac8a",
                  "goal_start_utc":"2024-09-09T14:18:21Z",
                  "user_reward_goal_status":0,
                  "sync_success_utc":"2024-09-09T14:18:21Z",
                  "patch_utc":null
               },
               "meta":{
                  "track_reward_id":"a132160d-01f2-49e1-9b03-d02d2450ac8a",
                  "track_id":"6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                  "asset_id_photo":"19c5101f-bd80-4329-b0c6-fa3774c446aa",
                  "reward_name":"Amazon.com",
                  "disclaimer":"",
                  "points_required":1000,
                  "enabled":true,
                  "reward_value":5.00000000,
                  "external_identifier":"OKMHM2X2OHYV",
                  "external_system":"tremendous-card",
                  "reward_category":0,
                  "priority":1,
                  "reward_group_id":"cb1334f1-e48e-46a9-b548-24e028ce7ecb",
                  "internal_notes":null,
                  "photo":{
                     "thumbs":{
                        "member":{
                           "size":null,
                           "url":"https://media.rewards.example/cht/C6kmDfVEpEaKdAducwHbpA/image/HxDFGYC9KUOwxvo3dMRGqg/92Y4s78mfkikVXuaB6E-Lg"
                        },
                        "admin":{
                           "size":{
                              "width":300,
                              "height":188
                           },
                           "url":"https://media.rewards.example/cht/C6kmDfVEpEaKdAducwHbpA/image/HxDFGYC9KUOwxvo3dMRGqg/13119434392Y4s78mfkikVXuaB6E-Lgadmin"
                        }
                     },
                     "asset_id":"19c5101f-bd80-4329-b0c6-fa3774c446aa",
                     "read_url":null,
                     "download_url":null,
                     "asset_transcript":null
                  },
                  "photo_upload":null,
                  "reward_group_name":"Amazon Gift Card",
                  "sync_success_utc":"2024-05-10T19:43:44Z",
                  "patch_utc":null
               },
               "advice":null,
               "success":true,
               "message":null,
               "message_token":null,
               "error_code":null,
               "errors":null
            }
""";

        /// <summary>
        /// Has the same envelope and, key for key, the same meta reward as the previous string:
        /// points_required 1000, reward_value 5, priority 1, and the same reward group and photo
        /// asset. The differences lie in item and in the member thumbnail. item holds a different
        /// goal id and user id, and it has no patch_utc key at all, so a deserializer sees that
        /// property as absent rather than null. The member thumbnail here has a size object of
        /// width 200 and height 125. Its item.user_reward_goal_status is 0, the same value the
        /// previous string carries.
        /// </summary>
        public static string REWARD_GOAL_MET = """
{
        "item":{
           "user_track_reward_goal_id":"ac061433-a9dd-4901-8af2-bea244656b23",
           "user_id":"727d2bfd-a48f-4303-b4a0-3cfcea3a0d64",
           "track_reward_id":"a132160d-01f2-49e1-9b03-d02d2450ac8a",
           "goal_start_utc":"2023-07-13T16:19:37Z",
           "user_reward_goal_status":0,
           "sync_success_utc":"2023-07-13T16:19:37Z"
        },
        "meta":{
              "track_reward_id":"a132160d-01f2-49e1-9b03-d02d2450ac8a",
              "track_id":"6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
              "asset_id_photo":"19c5101f-bd80-4329-b0c6-fa3774c446aa",
              "reward_name":"Amazon.com",
              "disclaimer":"",
              "points_required":1000,
              "enabled":true,
              "reward_value":5.00000000,
              "external_identifier":"OKMHM2X2OHYV",
              "external_system":"tremendous-card",
              "reward_category":0,
              "priority":1,
              "reward_group_id":"cb1334f1-e48e-46a9-b548-24e028ce7ecb",
              "internal_notes":null,
              "photo":{
                 "thumbs":{
                    "member":{
                       "size":{
                          "width":200,
                          "height":125
                       },
                       "url":"https://media.rewards.example/cht/C6kmDfVEpEaKdAducwHbpA/image/HxDFGYC9KUOwxvo3dMRGqg/13119442492Y4s78mfkikVXuaB6E-Lgmember"
                    },
                    "admin":{
                       "size":{
                          "width":300,
                          "height":188
                       },
                       "url":"https://media.rewards.example/cht/C6kmDfVEpEaKdAducwHbpA/image/HxDFGYC9KUOwxvo3dMRGqg/13119434392Y4s78mfkikVXuaB6E-Lgadmin"
                    }
                 },
                 "asset_id":"19c5101f-bd80-4329-b0c6-fa3774c446aa",
                 "read_url":null,
                 "download_url":null,
                 "asset_transcript":null
              },
              "photo_upload":null,
              "reward_group_name":"Amazon Gift Card",
              "sync_success_utc":"2024-05-10T19:43:44Z",
              "patch_utc":null
           },
        "advice":null,
        "success":true,
        "message":null,
        "message_token":null,
        "error_code":null,
        "errors":null
     }
""";

        /// <summary>
        /// Reuses the goal id and user id of the previous string, so the two read as payloads about
        /// the same goal record. Only item.goal_start_utc and item.sync_success_utc differ, and
        /// each pair of those timestamps is identical within its own item. meta matches the
        /// previous string field for field, including the 200 by 125 member thumbnail. As before,
        /// item.track_reward_id matches meta.track_reward_id. A comparison between this payload and
        /// the previous one should therefore expect only the timestamps in item to change.
        /// </summary>
        public static string REWARD_GOAL_SET_RESPONSE = """
{
        "item":{
           "user_track_reward_goal_id":"ac061433-a9dd-4901-8af2-bea244656b23",
           "user_id":"727d2bfd-a48f-4303-b4a0-3cfcea3a0d64",
           "track_reward_id":"a132160d-01f2-49e1-9b03-d02d2450ac8a",
           "goal_start_utc":"2023-07-17T11:22:10Z",
           "user_reward_goal_status":0,
           "sync_success_utc":"2023-07-17T11:22:10Z"
        },
        "meta":{
          "track_reward_id":"a132160d-01f2-49e1-9b03-d02d2450ac8a",
          "track_id":"6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
          "asset_id_photo":"19c5101f-bd80-4329-b0c6-fa3774c446aa",
          "reward_name":"Amazon.com",
          "disclaimer":"",
          "points_required":1000,
          "enabled":true,
          "reward_value":5.00000000,
          "external_identifier":"OKMHM2X2OHYV",
          "external_system":"tremendous-card",
          "reward_category":0,
          "priority":1,
          "reward_group_id":"cb1334f1-e48e-46a9-b548-24e028ce7ecb",
          "internal_notes":null,
          "photo":{
             "thumbs":{
                "member":{
                   "size":{
                      "width":200,
                      "height":125
                   },
                   "url":"https://media.rewards.example/cht/C6kmDfVEpEaKdAducwHbpA/image/HxDFGYC9KUOwxvo3dMRGqg/13119442492Y4s78mfkikVXuaB6E-Lgmember"
                },
                "admin":{
                   "size":{
                      "width":300,
                      "height":188
                   },
                   "url":"https://media.rewards.example/cht/C6kmDfVEpEaKdAducwHbpA/image/HxDFGYC9KUOwxvo3dMRGqg/13119434392Y4s78mfkikVXuaB6E-Lgadmin"
                }
             },
             "asset_id":"19c5101f-bd80-4329-b0c6-fa3774c446aa",
             "read_url":null,
             "download_url":null,
             "asset_transcript":null
          },
          "photo_upload":null,
          "reward_group_name":"Amazon Gift Card",
          "sync_success_utc":"2024-05-10T19:43:44Z",
          "patch_utc":null
       },
        "advice":null,
        "success":true,
        "message":null,
        "message_token":null,
        "error_code":null,
        "errors":null
     }
""";

        /// <summary>
        /// Keeps the same goal id and user id as the previous two strings, but meta now describes
        /// another reward in the same reward group. That reward has its own track_reward_id and
        /// photo asset, points_required 2000, reward_value 10 and priority 2. That is twice the
        /// 1000-point, 5-value reward of the earlier strings, keeping the same 200 points per unit.
        /// item.track_reward_id in this string holds the same value as meta.track_id, not
        /// meta.track_reward_id. The member thumbnail has size null, as in the first string, while
        /// the admin thumbnail again measures 300 by 188.
        /// </summary>
        public static string REWARD_GOAL_EDIT_RESPONSE = """
{
        "item":{
           "user_track_reward_goal_id":"ac061433-a9dd-4901-8af2-bea244656b23",
           "user_id":"727d2bfd-a48f-4303-b4a0-3cfcea3a0d64",
           "track_reward_id":"6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
           "goal_start_utc":"2023-07-17T11:22:10Z",
           "user_reward_goal_status":0,
           "sync_success_utc":"2023-07-17T11:22:10Z"
        },
        "meta":{
              "track_reward_id":"f8eacca8-9387-4913-8119-aa91336206f6",
              "track_id":"6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
              "asset_id_photo":"502dfc7b-6303-404b-99a3-05d05ea841c2",
              "reward_name":"Amazon.com",
              "disclaimer":"",
              "points_required":2000,
              "enabled":true,
              "reward_value":10.00000000,
              "external_identifier":"OKMHM2X2OHYV",
              "external_system":"tremendous-card",
              "reward_category":0,
              "priority":2,
              "reward_group_id":"cb1334f1-e48e-46a9-b548-24e028ce7ecb",
              "internal_notes":null,
              "photo":{
                 "thumbs":{
                    "member":{
                       "size":null,
                       "url":"https://media.rewards.example/cht/nX51LMSgs0Sddah0_qEDGg/image/e_wtUANjS0CZowXQXqhBwg/MlEPDOcDykmFjB98AEBx5w"
                    },
                    "admin":{
                       "size":{
                          "width":300,
                          "height":188
                       },
                       "url":"https://media.rewards.example/cht/nX51LMSgs0Sddah0_qEDGg/image/e_wtUANjS0CZowXQXqhBwg/131194637MlEPDOcDykmFjB98AEBx5wadmin"
                    }
                 },
                 "asset_id":"502dfc7b-6303-404b-99a3-05d05ea841c2",
                 "read_url":null,
                 "download_url":null,
                 "asset_transcript":null
              },
              "photo_upload":null,
              "reward_group_name":"Amazon Gift Card",
              "sync_success_utc":"2024-05-10T19:46:38Z",
              "patch_utc":null
           },
        "advice":null,
        "success":true,
        "message":null,
        "message_token":null,
        "error_code":null,
        "errors":null
     }
""";

        public static string UI_REWARD_GOAL_GROUP_DATA = """
[
        {
            "MaxPoints": 50,
            "MinPoints": 10,
            "RewardGroupID": "3ca6d20c-4cbb-467c-aefe-b9319edbe9bf",
            "RewardGroupName": "Target Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/KvGJ5QgqOkedvVUZopps-Q/image/Xyi6zsePp0OWXZI9IQIAcQ/20122091801R2PKV-YkaLNLzky-7ltgmember",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U084922",
                    "PointsRequired": 10,
                    "Priority": 2,
                    "RewardValue": 1.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "a1caf3d0-3de3-43e7-ace9-9778dbe422fe",
                    "RewardName": "Target"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U084922",
                    "PointsRequired": 30,
                    "Priority": 3,
                    "RewardValue": 3.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "dd74b301-8e92-4c37-b6e6-84792a9cf938",
                    "RewardName": "Target"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U084922",
                    "PointsRequired": 40,
                    "Priority": 4,
                    "RewardValue": 4.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "5b3baac8-4e5f-4d1c-99f8-3b211e06e859",
                    "RewardName": "Target"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U084922",
                    "PointsRequired": 50,
                    "Priority": 5,
                    "RewardValue": 5.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "ed75d5b7-b3ed-40a9-9dca-ae4013b7208a",
                    "RewardName": "Target"
                }
            ]
        },
        {
            "MaxPoints": 6000,
            "MinPoints": 1000,
            "RewardGroupID": "7143c1f3-4936-4c14-96b3-d950aefd897d",
            "RewardGroupName": "Amazon Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/PnLb5_MGkU-UtnU9DcNK5A/image/9Wq-59d8mEanTWz91Cwo4w/348170231jykAIUcCpE-UKe3vOzd43Qmember",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U163059",
                    "PointsRequired": 1000,
                    "Priority": 7,
                    "RewardValue": 5.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "60769839-acbf-4a0a-bd9e-f0a4bde170ba",
                    "RewardName": "Amazon Gift Card"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U163059",
                    "PointsRequired": 2000,
                    "Priority": 2,
                    "RewardValue": 10.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "6734d3ce-f278-4658-b6fa-704f3feca387",
                    "RewardName": "Amazon"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U163059",
                    "PointsRequired": 3000,
                    "Priority": 3,
                    "RewardValue": 15.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "d70b54b4-0367-46fa-9a91-d4e26a7d8f33",
                    "RewardName": "Amazon"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U163059",
                    "PointsRequired": 4000,
                    "Priority": 6,
                    "RewardValue": 20.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "e1b33343-7f6b-4d2e-8583-d3d638dae97b",
                    "RewardName": "Amazon"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U163059",
                    "PointsRequired": 5000,
                    "Priority": 9,
                    "RewardValue": 25.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "c57f4e35-a6d9-4645-b538-45395626577b",
                    "RewardName": "Amazon"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U163059",
                    "PointsRequired": 6000,
                    "Priority": 8,
                    "RewardValue": 30.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "e0678d89-bff4-4b5b-a057-7a861eeea43b",
                    "RewardName": "Amazon"
                }
            ]
        },
        {
            "MaxPoints": 2000,
            "MinPoints": 1000,
            "RewardGroupID": "a9c6eafb-f042-47d5-b4b8-211f4cc5414e",
            "RewardGroupName": "Dunkin Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/UQT3SDHYwkGEm0t_9Ysoig/image/2kkn_r1Oo0u30WiDWs_A6g/KYxaxZD_vUO1Q29P24Knuw",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U163059",
                    "PointsRequired": 1000,
                    "Priority": 2,
                    "RewardValue": 5.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "83fbd93c-edd6-40a1-8db7-3fc9d5a786d1",
                    "RewardName": "Dunkin"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U940229",
                    "PointsRequired": 2000,
                    "Priority": 4,
                    "RewardValue": 10.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "284a3742-a6dc-4048-9512-c9c0b2a2d5b3",
                    "RewardName": "Dunkin"
                }
            ]
        },
        {
            "MaxPoints": 4000,
            "MinPoints": 1000,
            "RewardGroupID": "ed8aea3a-d142-49fc-8094-24bf9e7c074c",
            "RewardGroupName": "Doordash Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/8x0V6tkOHkuhnILjJ09bcQ/image/YjpPEjYE_0GFw_adTEqYiw/52192238Ok9VriluzkuwQs9ELcLJzgmember",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U964209",
                    "PointsRequired": 1000,
                    "Priority": 7,
                    "RewardValue": 5.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "80c41fa1-eb32-47dc-85af-f9a860c98334",
                    "RewardName": "Doordash"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U964209",
                    "PointsRequired": 2000,
                    "Priority": 1,
                    "RewardValue": 10.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "3652d8cf-d13f-40b1-bdfa-a7d138303c41",
                    "RewardName": "Doordash"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U964209",
                    "PointsRequired": 3000,
                    "Priority": 3,
                    "RewardValue": 15.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "a5954bfa-9d00-4fa0-9c70-9eb9098ff1e6",
                    "RewardName": "Doordash"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U964209",
                    "PointsRequired": 4000,
                    "Priority": 2,
                    "RewardValue": 20.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "c621691d-487b-4c61-ab0d-19ef75757e3f",
                    "RewardName": "Doordash"
                }
            ]
        },
        {
            "MaxPoints": 3000,
            "MinPoints": 1000,
            "RewardGroupID": "25ffa38a-8de3-4c74-98a0-140ae92fd3ff",
            "RewardGroupName": "Chipotle Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/cZHahPKZ-EuQfva4TuXSAw/image/0yfAtenlG02m-v9ScYuxSw/1802322156Zkv356Y2EOqXcxFTNDSWgmember",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U885073",
                    "PointsRequired": 1000,
                    "Priority": 1,
                    "RewardValue": 5.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "307ab31c-81d1-4737-b57d-0fe45bae3a42",
                    "RewardName": "Chipotle"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U565693",
                    "PointsRequired": 2000,
                    "Priority": 2,
                    "RewardValue": 10.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "5cb0c8bb-a22d-47a4-8e7b-574d83a787d0",
                    "RewardName": "Chipotle"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U492370",
                    "PointsRequired": 3000,
                    "Priority": 3,
                    "RewardValue": 15.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "58f7e7d6-b1c2-407e-9ebc-58724e35d4e6",
                    "RewardName": "Chipotle"
                }
            ]
        },
        {
            "MaxPoints": 5000,
            "MinPoints": 1000,
            "RewardGroupID": "af9abc37-b04a-4ce5-ac30-3c990142dc04",
            "RewardGroupName": "Apple Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/DkGR8P_wj0-__iSFS9EeiQ/image/R90Z9MkSjk6rcGAPzeX33w/552115301i-Y5JsyvEumsHwpz_HCdgmember",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U770825",
                    "PointsRequired": 1000,
                    "Priority": 2,
                    "RewardValue": 5.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "e576315f-f564-4234-bc33-a78c8234a44d",
                    "RewardName": "Apple"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U355612",
                    "PointsRequired": 2000,
                    "Priority": 3,
                    "RewardValue": 10.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "45a0462a-ad93-4615-833c-d2942b79ba47",
                    "RewardName": "Apple"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U266779",
                    "PointsRequired": 3000,
                    "Priority": 1,
                    "RewardValue": 15.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "cc70a381-3d9d-4f8e-8ea6-669f2dbbf4d0",
                    "RewardName": "Apple"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U709542",
                    "PointsRequired": 5000,
                    "Priority": 4,
                    "RewardValue": 25.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "93f4c1c3-70c5-42d1-b725-ef8438798372",
                    "RewardName": "Apple"
                }
            ]
        },
        {
            "MaxPoints": 2000,
            "MinPoints": 1000,
            "RewardGroupID": "c82242c3-9353-489d-b0e9-667487210367",
            "RewardGroupName": "Starbucks Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/RObkDyxEKUi8XySd1a0svA/image/15jYzEvf4kmaChQU2Vv4Lw/180233218Z7TiNkCt5EuRnaj3OL7vBQmember",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U761382",
                    "PointsRequired": 1000,
                    "Priority": 1,
                    "RewardValue": 5.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "1a56eb99-b152-4ea8-962f-bb8ce11eae7f",
                    "RewardName": "Starbucks"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U761382",
                    "PointsRequired": 2000,
                    "Priority": 2,
                    "RewardValue": 10.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "3fba60a0-be7e-4a02-a24d-9a063891381e",
                    "RewardName": "Starbucks"
                }
            ]
        },
        {
            "MaxPoints": 1000,
            "MinPoints": 1000,
            "RewardGroupID": "4e5ad171-fc9d-46f4-a06a-05a1dece2365",
            "RewardGroupName": "CVS Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/85f4m4a2f0-hkojSCu0ufw/image/gpCXQsVVh02dbrARyMhRoA/5521073088L--m9-AE-yidEARFGbbwmember",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U922376",
                    "PointsRequired": 1000,
                    "Priority": 1,
                    "RewardValue": 5.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "f2696f7c-5ce4-4e9c-8665-a17d5e47ad2a",
                    "RewardName": "CVS"
                }
            ]
        },
        {
            "MaxPoints": 1000,
            "MinPoints": 1000,
            "RewardGroupID": "8be68c3b-cd8f-476b-b057-0c12b26f986b",
            "RewardGroupName": "Burger King Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/qIDrsRAuBkCtL0I-pSvHhA/image/-Onb0BagskG43aKqCYsKnA/55214233m0QXpYanaUel0uz3lsp6owmember",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U407739",
                    "PointsRequired": 1000,
                    "Priority": 1,
                    "RewardValue": 5.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "f111cc6e-9f9b-4aa5-b61f-be7e5bd972f5",
                    "RewardName": "Burger King"
                }
            ]
        },
        {
            "MaxPoints": 1000,
            "MinPoints": 1000,
            "RewardGroupID": "0c71d4fe-98b1-412b-bcb7-8015f1cf8007",
            "RewardGroupName": "Ebay Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/9ISEN05JkkSUV6j5Dl5dww/image/pNiUe0AuQkmPYlZoDhfxvA/179142741RCqhBMwgz0ynG1vy1RJVrQmember",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U213481",
                    "PointsRequired": 1000,
                    "Priority": 1,
                    "RewardValue": 5.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "1606417a-0757-4d47-8f8c-db68ac799dea",
                    "RewardName": "Ebay"
                }
            ]
        },
        {
            "MaxPoints": 5000,
            "MinPoints": 2000,
            "RewardGroupID": "51e73529-e81c-4693-bb67-d7ca4c2e79ec",
            "RewardGroupName": "Adidas Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/vgR2oD_Xtk-nh0TdZTaQWA/image/ugsdnEtfiku_qj540NFtrQ/180232114rtUxP32NRUmFJ3G839ms6Amember",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U561621",
                    "PointsRequired": 2000,
                    "Priority": 2,
                    "RewardValue": 10.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "c25adb63-4e15-4b1f-9e64-950fb32f9a37",
                    "RewardName": "Adidas"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U561621",
                    "PointsRequired": 3000,
                    "Priority": 3,
                    "RewardValue": 15.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "e1b08234-9c0c-488c-b955-f765f3406a4d",
                    "RewardName": "Adidas"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U561621",
                    "PointsRequired": 4000,
                    "Priority": 4,
                    "RewardValue": 20.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "2f82e7ce-5954-4633-b117-27b9a314efd0",
                    "RewardName": "Adidas"
                },
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U561621",
                    "PointsRequired": 5000,
                    "Priority": 5,
                    "RewardValue": 25.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "357d112f-301e-48d8-8580-a830d02b9119",
                    "RewardName": "Adidas"
                }
            ]
        },
        {
            "MaxPoints": 2000,
            "MinPoints": 2000,
            "RewardGroupID": "f1a5cfed-d013-4293-9a77-00987bb5b56f",
            "RewardGroupName": "Ulta Gift Card",
            "RewardCategory": 0,
            "PhotoUrl": "https://media.rewards.example/cht/bJp01b4gsUauqYU0kXoILQ/image/gNeWaeL8ckK8PNcrZ30isA/55214433CzeuBTbmJkyQPC90HwDubwmember",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U948576",
                    "PointsRequired": 2000,
                    "Priority": 3,
                    "RewardValue": 10.00000000,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "2e1573e1-fea7-4b16-a061-6284de31a6d8",
                    "RewardName": "Ulta"
                }
            ]
        },
        {
            "MaxPoints": 20,
            "MinPoints": 20,
            "RewardGroupID": "ca596832-322f-4229-911c-2609839592ea",
            "RewardGroupName": "Spotify Gift Card",
            "RewardCategory": 1,
            "PhotoUrl": "https://media.rewards.example/cht/rSDxoVhJi0ONg5od7Csxow/image/3MZ8ir_JSkqTZKm3NG9vMw/TSl94RRN3kuJSuimUDM7FQ",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U530834",
                    "PointsRequired": 20,
                    "Priority": 1,
                    "RewardValue": 10.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "9524d05d-3114-48a9-98ea-2300f8824637",
                    "RewardName": "Spotify Gift Card"
                }
            ]
        },
        {
            "MaxPoints": 5000,
            "MinPoints": 5000,
            "RewardGroupID": "5dfc74d7-00dd-40d2-ac5c-50d6c8b073e0",
            "RewardGroupName": "Hulu Gift Card",
            "RewardCategory": 1,
            "PhotoUrl": "https://media.rewards.example/trw/zDpSRJEgiEatAdMYg9GieQ/image/ExyRgjAzn0KcakhqldQ-9A/34160636HuluPlusE-GiftCardmember.png",
            "TrackRewards": [
                {
                    "IsEnabled": true,
                    "ExternalIdentifier": "U517954",
                    "PointsRequired": 5000,
                    "Priority": 1,
                    "RewardValue": 25.0,
                    "TrackID": "6b903388-bd4c-4c0f-a7b1-5de7a8a9e402",
                    "TrackRewardID": "26b4fa86-7515-40b3-a389-436882138fd1",
                    "RewardName": "Hulu"
                }
            ]
        }
    ]
""";
    }
}
