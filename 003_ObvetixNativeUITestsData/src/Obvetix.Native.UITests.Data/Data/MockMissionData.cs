namespace Obvetix.Native.UITests.Data.Data
{
    public static class MockMissionData
    {
        public static string OPEN_ENDED_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""e4008f67-eae9-5b31-8aae-396d8cbf08be"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 10, ""action_count"": 1, ""mission_caption"": ""Your weekend"",
                    ""first_action"": {
                        ""action_id"": ""d5e13b20-fb66-5bfa-8650-f93fadcd3da2"", ""action_kind"": 3, ""step_priority"": 1,
                        ""open_ended"": {
                            ""question"": ""What did you do last weekend?"", ""answer_id"": ""2affb1c9-2505-5171-a3b4-e4e7d034f892"",
                            ""placeholder"": ""Tell us in a few words"", ""min_characters"": 10, ""max_characters"": 500
                        }
                    }
                }
            ]}}
        }";

        public static string TURF_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""7d3ee9eb-1bc9-5335-b69e-153cb49058ec"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 15, ""action_count"": 1, ""mission_caption"": ""Flavor pairs"",
                    ""first_action"": {
                        ""action_id"": ""c2cd5cfa-21cf-5e38-a9a6-b66e49c6e637"", ""action_kind"": 26, ""step_priority"": 1,
                        ""turf"": {
                            ""question"": ""Which two flavors would you buy together?"", ""min_choices"": 1, ""max_choices"": 2,
                            ""options"": [
                                {""answer_id"": ""ab4ed177-a3c7-5f8c-be82-1ac050f73014"", ""answer_text"": ""Salted""},
                                {""answer_id"": ""1f425d03-81cf-5cd5-bb45-dd7173a310b4"", ""answer_text"": ""Barbecue""},
                                {""answer_id"": ""8bc5cb68-a77e-511c-a04b-9b87a081e504"", ""answer_text"": ""Sour cream""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SINGLE_CHOICE_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""3f385508-7b15-585d-88c6-8f0eacd1a2ba"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 10, ""action_count"": 1, ""mission_caption"": ""Your favorite drink"",
                    ""first_action"": {
                        ""action_id"": ""60ce4909-2aec-59c4-bd75-e049c45253a8"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""Which of these do you drink most often?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""9b048ad9-df6c-59a4-b7d1-a24cbcf7f22f"", ""answer_text"": ""Coffee""},
                                {""answer_id"": ""4542aa40-a65d-5c74-a111-7885335336c9"", ""answer_text"": ""Tea""},
                                {""answer_id"": ""bac67b6c-a271-5d0d-8451-d91ae90551a5"", ""answer_text"": ""Water""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SINGLE_CHOICE_IMAGE_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""c5924b52-1b54-5ab8-b2c9-b69884337979"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 10, ""action_count"": 1, ""mission_caption"": ""Your favorite drink"",
                    ""first_action"": {
                        ""action_id"": ""62be6c36-d30b-5387-b20e-8d5aea2283e7"", ""action_kind"": 1, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""multiple_choice"": {
                            ""question"": ""Which of these do you drink most often?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""ed621323-7d4f-57e2-9c3b-f0de27a3bfeb"", ""answer_text"": ""Coffee""},
                                {""answer_id"": ""d5cbf937-bd8e-51ee-b631-c3dd16bdd804"", ""answer_text"": ""Tea""},
                                {""answer_id"": ""75d40676-5673-5f36-a0f3-547bef5a20da"", ""answer_text"": ""Water""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SINGLE_CHOICE_WEB_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""4376d6fe-b45c-5668-84f4-0bdfe15cba8e"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 10, ""action_count"": 1, ""mission_caption"": ""Your favorite drink"",
                    ""first_action"": {
                        ""action_id"": ""8b51ab2c-a53d-5a43-9857-d016569bb0f2"", ""action_kind"": 1, ""step_priority"": 1, ""preroll_kind"": 3,
                        ""preroll_title"": ""Visit the snack page"", ""preroll_body"": ""https://media.example/mock/snack-page.html"",
                        ""multiple_choice"": {
                            ""question"": ""Which of these do you drink most often?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""187e0ce1-3ffd-5096-8b89-19083b21d93a"", ""answer_text"": ""Coffee""},
                                {""answer_id"": ""80639dc6-293f-598c-bddc-b13661295157"", ""answer_text"": ""Tea""},
                                {""answer_id"": ""421c09fe-427e-539b-ac24-de94affb6ec0"", ""answer_text"": ""Water""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SINGLE_CHOICE_IAAC_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""ec044ef6-498e-53e7-9fec-2794b75bd73b"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 20, ""action_count"": 1, ""mission_caption"": ""Pick a package"",
                    ""first_action"": {
                        ""action_id"": ""3325f4e6-9bc6-506f-849e-3a0cda8f22ad"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""Which package would you pick up first?"", ""min_choices"": 1, ""max_choices"": 1, ""image_answers"": true,
                            ""options"": [
                                {
                                    ""answer_id"": ""003d65b3-0e59-5ea6-b5d4-d61be26489f6"", ""answer_text"": ""Red bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/red-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""cf2e088c-bd37-591e-a99e-8ddcbf052108"", ""answer_text"": ""Blue bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/blue-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""9f7d07fa-65c8-5f5c-868b-a96593fc0715"", ""answer_text"": ""Green box"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/green-box.png""}}
                                    }
                                }
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SINGLE_CHOICE_IAAC_IMAGE_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""8242ca22-0221-5afa-ab2b-4cb1d4457717"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 20, ""action_count"": 1, ""mission_caption"": ""Pick a package"",
                    ""first_action"": {
                        ""action_id"": ""1ffeffb3-3409-586c-9fc3-e2eaa560d160"", ""action_kind"": 1, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""multiple_choice"": {
                            ""question"": ""Which package would you pick up first?"", ""min_choices"": 1, ""max_choices"": 1, ""image_answers"": true,
                            ""options"": [
                                {
                                    ""answer_id"": ""dad292c5-f6d2-5f3e-b4f3-bbb8a597814e"", ""answer_text"": ""Red bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/red-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""555a8d1b-5fe3-5ec7-9655-5ac8e34d5743"", ""answer_text"": ""Blue bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/blue-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""c61007a9-1a91-5685-8c10-5d6c2f8dd0aa"", ""answer_text"": ""Green box"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/green-box.png""}}
                                    }
                                }
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SINGLE_CHOICE_IAAC_WEB_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""315069ec-c9b9-52a1-bd48-f29798936054"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 20, ""action_count"": 1, ""mission_caption"": ""Pick a package"",
                    ""first_action"": {
                        ""action_id"": ""38b2cac2-1966-56ea-b5e4-72b616bcff87"", ""action_kind"": 1, ""step_priority"": 1, ""preroll_kind"": 3,
                        ""preroll_title"": ""Visit the snack page"", ""preroll_body"": ""https://media.example/mock/snack-page.html"",
                        ""multiple_choice"": {
                            ""question"": ""Which package would you pick up first?"", ""min_choices"": 1, ""max_choices"": 1, ""image_answers"": true,
                            ""options"": [
                                {
                                    ""answer_id"": ""ffd8e25a-10e2-521f-885d-e0ac24c7f291"", ""answer_text"": ""Red bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/red-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""c73ce1e8-ba2e-522e-82d0-d40101846bc5"", ""answer_text"": ""Blue bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/blue-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""a86e2b3f-cd5b-53cb-b156-9eca31dfc48a"", ""answer_text"": ""Green box"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/green-box.png""}}
                                    }
                                }
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string MULTIPLE_CHOICE_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""ae00f9b5-f179-50ba-8624-4c2f0fc83d03"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 10, ""action_count"": 1, ""mission_caption"": ""Streaming"",
                    ""first_action"": {
                        ""action_id"": ""73760e7c-5870-575b-a9d1-052da02d856d"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""What do you stream? Choose all that apply."", ""min_choices"": 1, ""max_choices"": 3,
                            ""options"": [
                                {""answer_id"": ""00874ea0-bfff-5648-82e5-287e970c232b"", ""answer_text"": ""Movies""},
                                {""answer_id"": ""376409ce-bb5e-523d-8f8b-c76cd654f6ae"", ""answer_text"": ""Series""},
                                {""answer_id"": ""8bcad889-66c6-5edb-ab7f-a8d23e4018e3"", ""answer_text"": ""Sports""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string MULTIPLE_CHOICE_IAAC_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""217e6763-ae51-5eb6-8ca1-e2098c9fad24"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 20, ""action_count"": 1, ""mission_caption"": ""Packages you like"",
                    ""first_action"": {
                        ""action_id"": ""28da14a9-ff69-5961-9cc2-e18f73609aeb"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""Which packages catch your eye? Choose all that apply."", ""min_choices"": 1, ""max_choices"": 3,
                            ""image_answers"": true,
                            ""options"": [
                                {
                                    ""answer_id"": ""a297f0a8-8509-5dec-9d7b-7f7b3ab043e9"", ""answer_text"": ""Red bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/red-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""da4fb189-63d1-5369-8450-3ca5815f160c"", ""answer_text"": ""Blue bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/blue-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""87410907-07a1-5207-b609-e12733508fb6"", ""answer_text"": ""Green box"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/green-box.png""}}
                                    }
                                }
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string MULTIPLE_CHOICE_WEB_PREROLL_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""074dbe23-ed88-5932-b340-6d8dd9059014"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 10, ""action_count"": 1, ""mission_caption"": ""Streaming"",
                    ""first_action"": {
                        ""action_id"": ""c9599c61-399e-5136-8cd9-bedcf81da9b1"", ""action_kind"": 1, ""step_priority"": 1, ""preroll_kind"": 3,
                        ""preroll_title"": ""Visit the snack page"", ""preroll_body"": ""https://media.example/mock/snack-page.html"",
                        ""multiple_choice"": {
                            ""question"": ""What do you stream? Choose all that apply."", ""min_choices"": 1, ""max_choices"": 3,
                            ""options"": [
                                {""answer_id"": ""68a22690-b80f-59ac-8dfb-e3a1e86645a6"", ""answer_text"": ""Movies""},
                                {""answer_id"": ""f693e624-3769-5f37-bac1-9ad7fc47b313"", ""answer_text"": ""Series""},
                                {""answer_id"": ""d561f579-5e5f-5171-b4e7-54168a34df8d"", ""answer_text"": ""Sports""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string MULTIPLE_CHOICE_IMAGE_PREROLL_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""69e9fde9-c21d-5d41-85b4-7dea5d899d4a"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 10, ""action_count"": 1, ""mission_caption"": ""Streaming"",
                    ""first_action"": {
                        ""action_id"": ""acd7d93f-b107-53aa-9bd2-3872cc9d74e6"", ""action_kind"": 1, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""multiple_choice"": {
                            ""question"": ""What do you stream? Choose all that apply."", ""min_choices"": 1, ""max_choices"": 3,
                            ""options"": [
                                {""answer_id"": ""6817e59f-d0f0-5cd4-b965-0fb65347a112"", ""answer_text"": ""Movies""},
                                {""answer_id"": ""490bb6d3-942b-5327-909c-db1d4cf11e8c"", ""answer_text"": ""Series""},
                                {""answer_id"": ""b326767c-8c0a-5f90-adf0-ba28087e6cb1"", ""answer_text"": ""Sports""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string MULTIPLE_CHOICE_IAAC_IMAGE_PREROLL = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""f3cbc42c-33d3-5418-ad4c-1824b1e66cd4"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 20, ""action_count"": 1, ""mission_caption"": ""Packages you like"",
                    ""first_action"": {
                        ""action_id"": ""28621889-d74b-5447-bc90-3aa040374159"", ""action_kind"": 1, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""multiple_choice"": {
                            ""question"": ""Which packages catch your eye? Choose all that apply."", ""min_choices"": 1, ""max_choices"": 3,
                            ""image_answers"": true,
                            ""options"": [
                                {
                                    ""answer_id"": ""1f9b11ff-7f9b-5eae-9d9c-768d5523aa74"", ""answer_text"": ""Red bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/red-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""0ea0052d-2a25-5a0e-a447-bbc39200088b"", ""answer_text"": ""Blue bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/blue-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""5c58cdf6-0380-5f63-83a0-0580885d1dba"", ""answer_text"": ""Green box"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/green-box.png""}}
                                    }
                                }
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string MULTIPLE_CHOICE_IAAC_WEB_PREROLL = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""277aee26-73e0-5507-aa2b-f3a37d44d648"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 20, ""action_count"": 1, ""mission_caption"": ""Packages you like"",
                    ""first_action"": {
                        ""action_id"": ""2b821dd7-c7cc-507e-8bf7-fbab7d1eb3f6"", ""action_kind"": 1, ""step_priority"": 1, ""preroll_kind"": 3,
                        ""preroll_title"": ""Visit the snack page"", ""preroll_body"": ""https://media.example/mock/snack-page.html"",
                        ""multiple_choice"": {
                            ""question"": ""Which packages catch your eye? Choose all that apply."", ""min_choices"": 1, ""max_choices"": 3,
                            ""image_answers"": true,
                            ""options"": [
                                {
                                    ""answer_id"": ""822fe923-75f6-53d5-9603-189c5f3e283e"", ""answer_text"": ""Red bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/red-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""dbe9ace6-03b6-594d-a4fa-d2875dd733ab"", ""answer_text"": ""Blue bag"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/blue-bag.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""912a2dfd-a322-562c-ac3b-24d6b9080c5e"", ""answer_text"": ""Green box"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/green-box.png""}}
                                    }
                                }
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string CUSTOM_GRID_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""39d0d95b-a07d-51bd-86b6-801230d25dea"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 25, ""action_count"": 1, ""mission_caption"": ""Snack times"",
                    ""first_action"": {
                        ""action_id"": ""e512af3b-cb85-539b-b3dd-46b42f58cdff"", ""action_kind"": 6, ""step_priority"": 1,
                        ""grid"": {
                            ""question"": ""When do you eat each snack?"", ""open_row_min"": 1, ""open_row_max"": 1,
                            ""rows"": [
                                {""answer_id"": ""60691cbf-2892-5184-870a-83a527149e72"", ""answer_text"": ""Chips""},
                                {""answer_id"": ""5720157d-fe98-570b-8095-09577c1b53d2"", ""answer_text"": ""Popcorn""}
                            ],
                            ""columns"": [
                                {""answer_id"": ""fce81546-efeb-5639-a869-a404a63b3096"", ""answer_text"": ""Morning"", ""ui_text"": ""Morning""},
                                {""answer_id"": ""69517d0e-91dc-599a-b618-1b50ced5edbb"", ""answer_text"": ""Afternoon"", ""ui_text"": ""Afternoon""},
                                {""answer_id"": ""116096bb-9a97-5a36-8c61-cf3bb35114cf"", ""answer_text"": ""Evening"", ""ui_text"": ""Evening""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string GRID_RANK_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""6eea8cdf-31cb-50d4-ae4d-5b2d3f3995c6"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 20, ""action_count"": 1, ""mission_caption"": ""Rank the flavors"",
                    ""first_action"": {
                        ""action_id"": ""e03f8471-bda7-5fd9-aa93-6914f469ddb5"", ""action_kind"": 4, ""step_priority"": 1,
                        ""grid"": {
                            ""question"": ""Rank these flavors from favorite to least favorite."", ""grid_kind"": 1,
                            ""rows"": [
                                {""answer_id"": ""e5141a6e-d0c7-54eb-a867-2f404242daa9"", ""answer_text"": ""Salted""},
                                {""answer_id"": ""2af68af5-61aa-5dd4-a22b-94d25ac14f16"", ""answer_text"": ""Barbecue""},
                                {""answer_id"": ""4911508c-fbba-5476-9938-69ca734ef6d9"", ""answer_text"": ""Sour cream""}
                            ],
                            ""columns"": [
                                {""answer_id"": ""cfcf783f-e329-58c3-968c-0c42f5698d82"", ""answer_text"": ""1"", ""ui_text"": ""1""},
                                {""answer_id"": ""5a4a2e7d-3ef2-5700-88a3-e5a46c5b4c98"", ""answer_text"": ""2"", ""ui_text"": ""2""},
                                {""answer_id"": ""fbc4a8fc-e80a-5ab1-8b7c-3a3c9b19207a"", ""answer_text"": ""3"", ""ui_text"": ""3""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string GRID_SCALE_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""dc9899c3-17b8-52d4-b8c6-da63a68bf94a"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 20, ""action_count"": 1, ""mission_caption"": ""Rate our snacks"",
                    ""first_action"": {
                        ""action_id"": ""437b2f85-6ee4-5206-b061-7b88d913907f"", ""action_kind"": 4, ""step_priority"": 1,
                        ""grid"": {
                            ""question"": ""How much do you like each flavor?"",
                            ""rows"": [
                                {""answer_id"": ""adc5ffd8-bca8-5d5d-8b41-71fdaa83d138"", ""answer_text"": ""Salted""},
                                {""answer_id"": ""9ecddf7d-161c-5518-8a5e-a6dfb95f3920"", ""answer_text"": ""Barbecue""}
                            ],
                            ""columns"": [
                                {""answer_id"": ""900787cc-adaf-528b-a0c1-e728e87f537d"", ""answer_text"": ""1"", ""ui_text"": ""1""},
                                {""answer_id"": ""5a24551e-ae87-5398-b906-90a402bad5de"", ""answer_text"": ""2"", ""ui_text"": ""2""},
                                {""answer_id"": ""7719c5b0-8966-52aa-b37f-2da2ba46a083"", ""answer_text"": ""3"", ""ui_text"": ""3""},
                                {""answer_id"": ""7625e5db-9a4d-5852-9e48-636ca46cd274"", ""answer_text"": ""4"", ""ui_text"": ""4""},
                                {""answer_id"": ""f1e73751-f1a0-5ec0-9bcb-65923406a907"", ""answer_text"": ""5"", ""ui_text"": ""5""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string MAX_DIFF_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""79fb0e24-d9c6-5c7c-81a6-8fc884503e82"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 30, ""action_count"": 1, ""mission_caption"": ""Most and least appealing"",
                    ""first_action"": {
                        ""action_id"": ""8027abfe-94e9-59ce-b61a-f871de21bdb4"", ""action_kind"": 8, ""step_priority"": 1,
                        ""maxdiff"": {
                            ""question"": ""Which is most and which is least appealing?"", ""high_value_answer_id"": ""f69ed931-9f62-5746-bcd2-511c58b82ccc"",
                            ""low_value_answer_id"": ""b85b453c-aa99-5a36-9577-28a1a6a62991"", ""high_value_ui_text"": ""Most appealing"",
                            ""low_value_ui_text"": ""Least appealing"", ""chained_action_count"": 1, ""chained_action_index"": 1,
                            ""attributes"": [
                                {""answer_id"": ""cdeafd88-42e3-5704-be93-b3d32c1ca564"", ""answer_text"": ""Crunchy""},
                                {""answer_id"": ""52bb31fc-a236-58ed-91b7-956e9da9c28c"", ""answer_text"": ""Baked""},
                                {""answer_id"": ""a6d4eba7-25a0-58aa-b358-b715f86d8174"", ""answer_text"": ""Spicy""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string MAX_DIFF_MISSION_IMAGES_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""8c4dafac-f99a-5b87-9544-ba2a247b5bbd"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 30, ""action_count"": 1, ""mission_caption"": ""Most and least appealing"",
                    ""first_action"": {
                        ""action_id"": ""fe2efbd3-5279-56a7-88a7-2697352fe3a5"", ""action_kind"": 8, ""step_priority"": 1,
                        ""maxdiff"": {
                            ""question"": ""Which is most and which is least appealing?"", ""high_value_answer_id"": ""00f94137-30f4-5eb2-b194-66f4d3914654"",
                            ""low_value_answer_id"": ""8fbf69c8-af64-501f-b86d-d40679e1a132"", ""high_value_ui_text"": ""Most appealing"",
                            ""low_value_ui_text"": ""Least appealing"", ""image_answers"": true, ""chained_action_count"": 1, ""chained_action_index"": 1,
                            ""attributes"": [
                                {
                                    ""answer_id"": ""5b910eee-2122-57e9-a64f-faadda243c9e"", ""answer_text"": ""Crunchy"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/crunchy.png""}}
                                    }
                                },
                                {
                                    ""answer_id"": ""906c0287-3b04-516e-9b9e-ac67dba0002f"", ""answer_text"": ""Baked"",
                                    ""asset"": {""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/baked.png""}}}
                                },
                                {
                                    ""answer_id"": ""a91dc5e2-9d0c-5c2c-b422-92480ad4b9e7"", ""answer_text"": ""Organic"",
                                    ""asset"": {
                                        ""thumbs"": {""member"": {""size"": {""width"": 200, ""height"": 150}, ""url"": ""https://media.example/mock/organic.png""}}
                                    }
                                }
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string MAX_DIFF_IMAGE_PREROLL = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""d3004a6b-4728-5f6f-bb12-f273a32aac64"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 30, ""action_count"": 1, ""mission_caption"": ""Most and least appealing"",
                    ""first_action"": {
                        ""action_id"": ""76efbf42-6097-57a2-b121-21b8399f3a6f"", ""action_kind"": 8, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""maxdiff"": {
                            ""question"": ""Which is most and which is least appealing?"", ""high_value_answer_id"": ""e1fb15f7-cd58-5369-a09c-c4104cd477ed"",
                            ""low_value_answer_id"": ""cdddd49c-37c6-5a4d-9d5f-4069865b7113"", ""high_value_ui_text"": ""Most appealing"",
                            ""low_value_ui_text"": ""Least appealing"", ""chained_action_count"": 1, ""chained_action_index"": 1,
                            ""attributes"": [
                                {""answer_id"": ""c4b12619-c129-50c4-98c0-def79447c009"", ""answer_text"": ""Crunchy""},
                                {""answer_id"": ""64c45a7d-ed4a-533e-bb34-648e29fa89c9"", ""answer_text"": ""Baked""},
                                {""answer_id"": ""6c5d6eb8-9553-58ee-85a9-89c53e1adae0"", ""answer_text"": ""Spicy""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string MAX_DIFF_WEB_PREROLL = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""4bf6b70c-2972-5ea8-82c7-488ecb8adb11"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 30, ""action_count"": 1, ""mission_caption"": ""Most and least appealing"",
                    ""first_action"": {
                        ""action_id"": ""2b88c9ca-d878-561a-89c6-e9e2192f13a5"", ""action_kind"": 8, ""step_priority"": 1, ""preroll_kind"": 3,
                        ""preroll_title"": ""Visit the snack page"", ""preroll_body"": ""https://media.example/mock/snack-page.html"",
                        ""maxdiff"": {
                            ""question"": ""Which is most and which is least appealing?"", ""high_value_answer_id"": ""50e08576-91c3-5848-b56f-b6ccf32dff40"",
                            ""low_value_answer_id"": ""75b2e304-c1a9-525f-a721-b7ece4b12bed"", ""high_value_ui_text"": ""Most appealing"",
                            ""low_value_ui_text"": ""Least appealing"", ""chained_action_count"": 1, ""chained_action_index"": 1,
                            ""attributes"": [
                                {""answer_id"": ""4e96abf3-e842-5f2f-8f13-d4b75e0ec805"", ""answer_text"": ""Crunchy""},
                                {""answer_id"": ""fb04b0c8-02d5-590f-a207-84003f14d50d"", ""answer_text"": ""Baked""},
                                {""answer_id"": ""94313abb-3ebd-5c92-a3bd-54b0c7c8b009"", ""answer_text"": ""Spicy""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_MULTIPLE_CHOICE_STARTED_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""a6a6d216-67f6-55eb-a843-0e9708c3174d"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack shopping survey"",
                    ""first_action"": {
                        ""action_id"": ""b9f64f13-064c-5e1f-b8e1-b11dd3df1fbe"", ""action_kind"": 1, ""step_priority"": 2,
                        ""multiple_choice"": {
                            ""question"": ""Where do you buy them? Choose all that apply."", ""min_choices"": 1, ""max_choices"": 3,
                            ""options"": [
                                {""answer_id"": ""9592d8b2-d12c-563e-88c5-4233a11bb80a"", ""answer_text"": ""Grocery store""},
                                {""answer_id"": ""6e01fa6f-8e38-52b2-8633-4b1369edd690"", ""answer_text"": ""Gas station""},
                                {""answer_id"": ""d185f3cf-a39a-5624-a31b-6f2254f56c7c"", ""answer_text"": ""Online""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_SINGLE_CHOICE_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""f7ccd283-e6bb-505e-8f3e-b33da31dc9fc"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack habits survey"",
                    ""first_action"": {
                        ""action_id"": ""e2686ba3-2b91-5c37-9dad-1fdb52e68fd7"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""How often do you snack?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""b3e42599-3b4f-50cf-8fed-9bd3fff41b70"", ""answer_text"": ""Every day""},
                                {""answer_id"": ""d2161ca2-e59b-524c-90c8-ac6088deb85e"", ""answer_text"": ""Sometimes""},
                                {""answer_id"": ""4dc5d80d-18f9-5541-8ce4-cc1ce6e3f46f"", ""answer_text"": ""Rarely""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_SINGLE_CHOICE_IN_PROGRESS_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""f7ccd283-e6bb-505e-8f3e-b33da31dc9fc"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack habits survey"",
                    ""first_action"": {
                        ""action_id"": ""8d57cb02-0253-5d9a-9cfb-4d69063529af"", ""action_kind"": 1, ""step_priority"": 2,
                        ""multiple_choice"": {
                            ""question"": ""Do you snack at work?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""14de7381-2906-597b-94ac-69cd50e7f896"", ""answer_text"": ""Yes""},
                                {""answer_id"": ""7341a178-258a-55b6-9225-188a1d158f67"", ""answer_text"": ""No""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_SINGLE_CHOICE_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""28407c6e-9f9a-5ce4-8020-7088f5cdbba8"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack habits survey"",
                    ""first_action"": {
                        ""action_id"": ""1f11e7f3-8efe-51a1-b5ba-67092fdd2f5f"", ""action_kind"": 1, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""multiple_choice"": {
                            ""question"": ""How often do you snack?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""b62e3888-6971-5067-a1d7-31d2d3461ace"", ""answer_text"": ""Every day""},
                                {""answer_id"": ""480dc932-2d8b-54df-9c38-c18392a5ab87"", ""answer_text"": ""Sometimes""},
                                {""answer_id"": ""0444be45-ca15-5fc9-80c9-b37dae5fa078"", ""answer_text"": ""Rarely""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_MULTIPLE_CHOICE_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""a6a6d216-67f6-55eb-a843-0e9708c3174d"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack shopping survey"",
                    ""first_action"": {
                        ""action_id"": ""c5154c26-94d0-5148-a0e8-38bc8aff6eca"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""Which snacks do you buy? Choose all that apply."", ""min_choices"": 1, ""max_choices"": 3,
                            ""options"": [
                                {""answer_id"": ""84642eb0-e62a-5436-a454-ca91446b1d4c"", ""answer_text"": ""Chips""},
                                {""answer_id"": ""46abb0ef-f695-5a19-8b0c-c844af771843"", ""answer_text"": ""Popcorn""},
                                {""answer_id"": ""39b3b27c-d88e-58e8-a1bd-eec4741495cb"", ""answer_text"": ""Pretzels""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_MULTIPLE_CHOICE_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""eaafb4f4-0c8f-569b-b593-0b1c2c5ac493"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack shopping survey"",
                    ""first_action"": {
                        ""action_id"": ""a23a1e3a-94ea-5eaa-8b88-c25d1d2934fa"", ""action_kind"": 1, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""multiple_choice"": {
                            ""question"": ""Which snacks do you buy? Choose all that apply."", ""min_choices"": 1, ""max_choices"": 3,
                            ""options"": [
                                {""answer_id"": ""54a3dadb-7a10-5a7a-b98d-e0878893d4f2"", ""answer_text"": ""Chips""},
                                {""answer_id"": ""7d322b83-6101-5ec5-a81f-fd9827ed7fc7"", ""answer_text"": ""Popcorn""},
                                {""answer_id"": ""00257108-7531-5efe-8491-27938b079714"", ""answer_text"": ""Pretzels""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_TURF_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""c4030fce-868e-5b3a-825e-9bfeaaa79e98"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Pairs survey"",
                    ""first_action"": {
                        ""action_id"": ""dd80041e-402d-5808-a936-6712c81f6b35"", ""action_kind"": 26, ""step_priority"": 1,
                        ""turf"": {
                            ""question"": ""Which two flavors would you buy together?"", ""min_choices"": 1, ""max_choices"": 2,
                            ""options"": [
                                {""answer_id"": ""4af041be-d95f-5f7c-a18c-556580090626"", ""answer_text"": ""Salted""},
                                {""answer_id"": ""17923757-0d80-52fd-a597-c3e32ec0f6a1"", ""answer_text"": ""Barbecue""},
                                {""answer_id"": ""6fdd97a7-0281-5e60-a125-31e2486cdefe"", ""answer_text"": ""Sour cream""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_TURF_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""0f2c6fdf-8f74-5086-837f-a172ac65014c"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Pairs survey"",
                    ""first_action"": {
                        ""action_id"": ""132f3256-d437-5df3-bddf-76b922875507"", ""action_kind"": 26, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""turf"": {
                            ""question"": ""Which two flavors would you buy together?"", ""min_choices"": 1, ""max_choices"": 2,
                            ""options"": [
                                {""answer_id"": ""84c79470-c768-5a86-aa81-fc93f9202ee0"", ""answer_text"": ""Salted""},
                                {""answer_id"": ""2dd9397e-e3b1-5299-81fe-cc1281d0e23c"", ""answer_text"": ""Barbecue""},
                                {""answer_id"": ""62ba3ab1-0f0a-5904-937b-8ebe34cd054d"", ""answer_text"": ""Sour cream""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_OPEN_ENDED_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""bc14c2fd-8dd6-5772-82e6-51b4cfdf019c"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack thoughts survey"",
                    ""first_action"": {
                        ""action_id"": ""1092ef93-2f9f-53bc-a5ce-f714124a3064"", ""action_kind"": 3, ""step_priority"": 1,
                        ""open_ended"": {
                            ""question"": ""What makes a snack worth buying?"", ""answer_id"": ""fd9851d3-2381-56d8-ae86-c7882ee30938"",
                            ""placeholder"": ""Tell us in a few words"", ""min_characters"": 10, ""max_characters"": 500
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_OPEN_ENDED_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""e3be91ec-8300-52e0-9ab7-8ee9ca4dfb82"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack thoughts survey"",
                    ""first_action"": {
                        ""action_id"": ""97c938a1-4f86-55a7-882f-82dfaf426746"", ""action_kind"": 3, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""open_ended"": {
                            ""question"": ""What makes a snack worth buying?"", ""answer_id"": ""63ff190f-0d51-5d3b-b55f-1c276f6447b1"",
                            ""placeholder"": ""Tell us in a few words"", ""min_characters"": 10, ""max_characters"": 500
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_MAX_DIFF_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""8a23f169-38cd-5222-b54b-320619a53630"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack traits survey"",
                    ""first_action"": {
                        ""action_id"": ""6a167038-ca0a-587f-a6be-0755947332d1"", ""action_kind"": 8, ""step_priority"": 1,
                        ""maxdiff"": {
                            ""question"": ""Which is most and which is least appealing?"", ""high_value_answer_id"": ""374f0d84-abfe-54b9-a6aa-2da760419303"",
                            ""low_value_answer_id"": ""b51a0398-4f46-520b-b1e4-3e3da00431e8"", ""high_value_ui_text"": ""Most appealing"",
                            ""low_value_ui_text"": ""Least appealing"", ""chained_action_count"": 2, ""chained_action_index"": 1,
                            ""attributes"": [
                                {""answer_id"": ""247ff259-a62a-5969-9b9a-c927fff95d8d"", ""answer_text"": ""Crunchy""},
                                {""answer_id"": ""cc346995-4176-5a2a-9a32-9f8bc7fb68b1"", ""answer_text"": ""Baked""},
                                {""answer_id"": ""2f035341-cce9-5e6f-83fd-3bd7726298fc"", ""answer_text"": ""Spicy""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_MAX_DIFF_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""923ecc55-a208-569a-a0e8-b31b484f5dd7"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack traits survey"",
                    ""first_action"": {
                        ""action_id"": ""82f329ba-9b83-5277-b8f8-1af41d116230"", ""action_kind"": 8, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""maxdiff"": {
                            ""question"": ""Which is most and which is least appealing?"", ""high_value_answer_id"": ""ad42924d-2bd4-562d-b097-03ffa7107805"",
                            ""low_value_answer_id"": ""e7fb6f86-d755-596b-acdf-d3f4050830de"", ""high_value_ui_text"": ""Most appealing"",
                            ""low_value_ui_text"": ""Least appealing"", ""chained_action_count"": 2, ""chained_action_index"": 1,
                            ""attributes"": [
                                {""answer_id"": ""f2d312fc-1e81-5550-b84d-8089768ff2d7"", ""answer_text"": ""Crunchy""},
                                {""answer_id"": ""b18754d4-931c-5de9-af32-c0457c308acb"", ""answer_text"": ""Baked""},
                                {""answer_id"": ""3479cb54-6097-5d20-826c-7daffecf27b2"", ""answer_text"": ""Spicy""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_MAX_DIFF_PASSIVE_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""3724a9b5-64bf-5176-b72f-670dd67dc916"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack traits survey"",
                    ""first_action"": {
                        ""action_id"": ""2e48f7dd-60b9-50f4-b8fc-fa66af0dbc22"", ""action_kind"": 8, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""passive_preroll_enabled"": true,
                        ""maxdiff"": {
                            ""question"": ""Which is most and which is least appealing?"", ""high_value_answer_id"": ""27b0432a-89bb-58fe-b608-34bc58a04cd2"",
                            ""low_value_answer_id"": ""5ba21a5c-b6df-56f3-8316-86b12b096e67"", ""high_value_ui_text"": ""Most appealing"",
                            ""low_value_ui_text"": ""Least appealing"", ""chained_action_count"": 2, ""chained_action_index"": 1,
                            ""attributes"": [
                                {""answer_id"": ""4d9b598b-413d-5a8b-8399-b29bf5d2d8c0"", ""answer_text"": ""Crunchy""},
                                {""answer_id"": ""76856253-85d9-599d-bde8-dd6b493eb341"", ""answer_text"": ""Baked""},
                                {""answer_id"": ""192b76c9-75d9-5061-9e46-5941f19eb5d6"", ""answer_text"": ""Spicy""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_CUSTOM_GRID_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""467d4ce0-7129-5cba-8fdd-6df6c754f7a5"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack times survey"",
                    ""first_action"": {
                        ""action_id"": ""fd18cd9c-cdb8-543f-8de4-53f83493cf66"", ""action_kind"": 6, ""step_priority"": 1,
                        ""grid"": {
                            ""question"": ""When do you eat each snack?"", ""open_row_min"": 1, ""open_row_max"": 1,
                            ""rows"": [
                                {""answer_id"": ""156b2749-fba0-5be9-aaa9-54594a697292"", ""answer_text"": ""Chips""},
                                {""answer_id"": ""3bc47eb1-4cff-529c-97cc-c1e87e691741"", ""answer_text"": ""Popcorn""}
                            ],
                            ""columns"": [
                                {""answer_id"": ""e84a984f-89d2-563e-ba89-deeb5a820611"", ""answer_text"": ""Morning"", ""ui_text"": ""Morning""},
                                {""answer_id"": ""78f8da3e-61cc-5e74-88dc-24ec988c1e30"", ""answer_text"": ""Afternoon"", ""ui_text"": ""Afternoon""},
                                {""answer_id"": ""9e83e389-7598-52b6-962d-7706771f2bf7"", ""answer_text"": ""Evening"", ""ui_text"": ""Evening""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_CUSTOM_GRID_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""57b1282a-4ef0-54b6-8069-0abf3150b948"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack times survey"",
                    ""first_action"": {
                        ""action_id"": ""be97c480-4ec4-5791-bdfe-6488c5e33df5"", ""action_kind"": 6, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""grid"": {
                            ""question"": ""When do you eat each snack?"", ""open_row_min"": 1, ""open_row_max"": 1,
                            ""rows"": [
                                {""answer_id"": ""711a95fe-0154-5988-8d7b-30c4fe747eee"", ""answer_text"": ""Chips""},
                                {""answer_id"": ""cd677ae0-d724-55ea-94e8-cd5abede1534"", ""answer_text"": ""Popcorn""}
                            ],
                            ""columns"": [
                                {""answer_id"": ""f8c2e1d5-1184-5bdf-8a72-2df98046d05f"", ""answer_text"": ""Morning"", ""ui_text"": ""Morning""},
                                {""answer_id"": ""067ebe26-542f-5a4a-ba1c-b302d430dd2f"", ""answer_text"": ""Afternoon"", ""ui_text"": ""Afternoon""},
                                {""answer_id"": ""887d2e49-cb8c-5e7a-b44f-a647af7d3dd7"", ""answer_text"": ""Evening"", ""ui_text"": ""Evening""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_CUSTOM_GRID_PASSIVE_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""832ef256-1e2d-551e-b76c-85223e1bc5e9"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 50, ""action_count"": 2, ""mission_caption"": ""Snack times survey"",
                    ""first_action"": {
                        ""action_id"": ""9e6c9b34-076f-52b1-8474-2cc69276a917"", ""action_kind"": 6, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""passive_preroll_enabled"": true,
                        ""grid"": {
                            ""question"": ""When do you eat each snack?"", ""open_row_min"": 1, ""open_row_max"": 1,
                            ""rows"": [
                                {""answer_id"": ""5929398b-5805-5301-a448-8af8f299c0e0"", ""answer_text"": ""Chips""},
                                {""answer_id"": ""16fd7547-b0af-541e-a685-cd3d519d75d3"", ""answer_text"": ""Popcorn""}
                            ],
                            ""columns"": [
                                {""answer_id"": ""9fb75c17-a7a9-5cc6-94d9-64b839776e23"", ""answer_text"": ""Morning"", ""ui_text"": ""Morning""},
                                {""answer_id"": ""f09bf4bb-5ec3-5e1c-98e2-1ce81a7d365b"", ""answer_text"": ""Afternoon"", ""ui_text"": ""Afternoon""},
                                {""answer_id"": ""ad130ce6-ab8d-59c1-8774-aaf347b9eccd"", ""answer_text"": ""Evening"", ""ui_text"": ""Evening""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string OPEN_ENDED_IMAGE_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""a30d6d4a-2217-52b5-bb2c-7670f2277364"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 10, ""action_count"": 1, ""mission_caption"": ""Your weekend"",
                    ""first_action"": {
                        ""action_id"": ""da8201c3-3a9d-5895-a643-52704a848055"", ""action_kind"": 3, ""step_priority"": 1, ""preroll_kind"": 1,
                        ""preroll_title"": ""Take a look"", ""preroll_body"": ""Look at the shelf before you answer."",
                        ""preroll"": {""thumbs"": {""member"": {""size"": {""width"": 600, ""height"": 400}, ""url"": ""https://media.example/mock/snack-shelf.png""}}},
                        ""open_ended"": {
                            ""question"": ""What did you do last weekend?"", ""answer_id"": ""f457ff86-9d75-55db-888b-2e9662e90da1"",
                            ""placeholder"": ""Tell us in a few words"", ""min_characters"": 10, ""max_characters"": 500
                        }
                    }
                }
            ]}}
        }";

        public static string OPEN_ENDED_WEB_PREROLL_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""5236af9c-5729-5d4a-833d-bb701ac444d7"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 10, ""action_count"": 1, ""mission_caption"": ""Your weekend"",
                    ""first_action"": {
                        ""action_id"": ""09302f02-b021-5dd4-a2ee-a8ee50bb2ec4"", ""action_kind"": 3, ""step_priority"": 1, ""preroll_kind"": 3,
                        ""preroll_title"": ""Visit the snack page"", ""preroll_body"": ""https://media.example/mock/snack-page.html"",
                        ""open_ended"": {
                            ""question"": ""What did you do last weekend?"", ""answer_id"": ""fbc33998-027d-567d-98dd-72da72a47bf0"",
                            ""placeholder"": ""Tell us in a few words"", ""min_characters"": 10, ""max_characters"": 500
                        }
                    }
                }
            ]}}
        }";

        public static string VIDEO_OPEN_ENDED_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""1aa18e89-9604-5808-9371-9a639b9b2717"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 45, ""action_count"": 1, ""mission_caption"": ""Show us your pantry"",
                    ""first_action"": {
                        ""action_id"": ""a1bdf83e-3e29-528f-916d-8f5f34acbdd9"", ""action_kind"": 7, ""step_priority"": 1,
                        ""openended_video"": {
                            ""question"": ""Record a short video of your favorite snack shelf."", ""help_text"": ""Keep it under 30 seconds."",
                            ""answer_id"": ""0f86e013-95d7-5035-a412-87e8371404bb""
                        }
                    }
                }
            ]}}
        }";

        public static string TUTORIAL_GENDER_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""24688ebb-5c65-508c-8d3a-bcabaabb4a48"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your gender"", ""prevent_skip"": true, ""tutorial_map_kind"": 1,
                    ""first_action"": {
                        ""action_id"": ""24688ebb-5c65-508c-8d3a-bcabaabb4a48"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""What is your gender?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""38bebfb2-d165-5a58-ad6e-e4cf0f4a1e54"", ""answer_text"": ""Male""},
                                {""answer_id"": ""c36a4a8d-0aee-5ef3-bd92-6bca718390ff"", ""answer_text"": ""Female""}
                            ]
                        }
                    }
                }
            ]
        }";

        public static string TUTORIAL_BIRTHDAY_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""cf141279-0c8b-5e73-a268-e4133562e437"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your birthday"", ""prevent_skip"": true, ""tutorial_map_kind"": 6,
                    ""first_action"": {
                        ""action_id"": ""cf141279-0c8b-5e73-a268-e4133562e437"", ""action_kind"": 3, ""step_priority"": 1,
                        ""open_ended"": {""question"": ""When is your birthday?"", ""answer_id"": ""7ca61fb2-b296-5050-b84b-ea06ac36ed64""}
                    }
                }
            ]
        }";

        public static string TUTORIAL_ZIPCODE_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""ab1b3c8c-391c-5b0c-bd5c-4cf70ae5915d"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your ZIP code"", ""prevent_skip"": true, ""tutorial_map_kind"": 4,
                    ""first_action"": {
                        ""action_id"": ""ab1b3c8c-391c-5b0c-bd5c-4cf70ae5915d"", ""action_kind"": 3, ""step_priority"": 1,
                        ""open_ended"": {""question"": ""What is your ZIP code?"", ""answer_id"": ""5f095558-191d-5d4a-8476-c8773b725dad"", ""placeholder"": ""ZIP code""}
                    }
                }
            ]
        }";

        public static string TUTORIAL_STATE_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""324f0844-befe-57bd-809c-b769d06ce974"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your state"", ""prevent_skip"": true, ""tutorial_map_kind"": 5,
                    ""first_action"": {
                        ""action_id"": ""324f0844-befe-57bd-809c-b769d06ce974"", ""action_kind"": 3, ""step_priority"": 1,
                        ""open_ended"": {""question"": ""Which state do you live in?"", ""answer_id"": ""1e0e4646-ac38-5e1b-adb9-b12ad0e84939""}
                    }
                }
            ]
        }";

        public static string TUTORIAL_CITY_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""938ee24b-ab96-522d-b7e9-e48173a6d8fb"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your city"", ""prevent_skip"": true, ""tutorial_map_kind"": 1,
                    ""first_action"": {
                        ""action_id"": ""938ee24b-ab96-522d-b7e9-e48173a6d8fb"", ""action_kind"": 3, ""step_priority"": 1,
                        ""open_ended"": {""question"": ""Which city do you live in?"", ""answer_id"": ""8e8dd7c1-7659-57df-886b-db2612eff313"", ""placeholder"": ""City""}
                    }
                }
            ]
        }";

        public static string TUTORIAL_ETHNICITY_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""7ea360f5-d5a9-553f-a5da-729466560805"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your ethnicity"", ""prevent_skip"": true, ""tutorial_map_kind"": 1,
                    ""first_action"": {
                        ""action_id"": ""7ea360f5-d5a9-553f-a5da-729466560805"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""What is your ethnicity? Choose all that apply."", ""min_choices"": 1, ""max_choices"": 3,
                            ""options"": [
                                {""answer_id"": ""aba88d52-37c6-5335-a80e-9f63f4b04a90"", ""answer_text"": ""Asian""},
                                {""answer_id"": ""e38365c2-e553-5b2f-b155-9a8ff1d904e2"", ""answer_text"": ""Hispanic / Latino""},
                                {""answer_id"": ""f55dbe4a-137f-5aec-bcb6-4fea4b4f317c"", ""answer_text"": ""White / Caucasian""}
                            ]
                        }
                    }
                }
            ]
        }";

        public static string TUTORIAL_EDUCATION_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""266fed7c-5ed9-5991-9839-f9ebb6191ecc"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your education"", ""prevent_skip"": true, ""tutorial_map_kind"": 1,
                    ""first_action"": {
                        ""action_id"": ""266fed7c-5ed9-5991-9839-f9ebb6191ecc"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""What is your highest level of education?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""cdff2454-432b-5c98-808b-2c8c21ba4c8c"", ""answer_text"": ""High school""},
                                {""answer_id"": ""54213352-162a-5430-baf5-79daf1d32a5d"", ""answer_text"": ""College""},
                                {""answer_id"": ""2798c557-a286-5641-abb5-6f5ef8c61dfa"", ""answer_text"": ""Graduate school""}
                            ]
                        }
                    }
                }
            ]
        }";

        public static string TUTORIAL_INCOME_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""8d804f54-c349-5af2-ac33-9bbaf159863c"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your income"", ""prevent_skip"": true, ""tutorial_map_kind"": 1,
                    ""first_action"": {
                        ""action_id"": ""8d804f54-c349-5af2-ac33-9bbaf159863c"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""What is your household income?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""c91099b4-180b-51b3-bf3f-56cc6bb39621"", ""answer_text"": ""Under $50,000""},
                                {""answer_id"": ""2d36a48e-c845-5880-9f27-fefa2d3ed6cf"", ""answer_text"": ""$50,000 or more""}
                            ]
                        }
                    }
                }
            ]
        }";

        public static string TUTORIAL_EMPLOYMENT_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""5e552d4a-2a92-5772-9a79-235e58ee74c2"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your employment"", ""prevent_skip"": true, ""tutorial_map_kind"": 1,
                    ""first_action"": {
                        ""action_id"": ""5e552d4a-2a92-5772-9a79-235e58ee74c2"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""What is your employment status?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""f8d4958d-b5d0-5638-acab-faf70de38b83"", ""answer_text"": ""Employed""},
                                {""answer_id"": ""8f9274a7-5436-5d50-a09b-4caab17add57"", ""answer_text"": ""Not employed""},
                                {""answer_id"": ""d1c418b0-bd33-5cae-82ef-e8794d28f2a5"", ""answer_text"": ""Student""}
                            ]
                        }
                    }
                }
            ]
        }";

        public static string TUTORIAL_RELATIONSHIP_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""45412689-89f8-581d-bad4-5d6b55979bcf"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your relationship"", ""prevent_skip"": true, ""tutorial_map_kind"": 1,
                    ""first_action"": {
                        ""action_id"": ""45412689-89f8-581d-bad4-5d6b55979bcf"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""What is your relationship status?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""89f69a43-e3ce-5148-9a58-860c5c2c12e9"", ""answer_text"": ""Married""},
                                {""answer_id"": ""48a3e572-5c9c-5ad1-80f7-e780052a5b8b"", ""answer_text"": ""Single""}
                            ]
                        }
                    }
                }
            ]
        }";

        public static string TUTORIAL_PARENTING_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""997a9895-a71e-5921-a073-c709f7264aea"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your children"", ""prevent_skip"": true, ""tutorial_map_kind"": 1,
                    ""first_action"": {
                        ""action_id"": ""997a9895-a71e-5921-a073-c709f7264aea"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""Do you have children at home?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""6336b29a-6f49-5b15-a3c9-b440c555269d"", ""answer_text"": ""Yes""},
                                {""answer_id"": ""df4c7b87-d74d-57d3-b9ff-5630ae1f1a34"", ""answer_text"": ""No""}
                            ]
                        }
                    }
                }
            ]
        }";

        public static string TUTORIAL_HOUSEHOLD_MISSION_DATA = @"{
            ""success"": true,
            ""items"": [
                {
                    ""mission_id"": ""a3db5914-0137-5843-bdc1-afc14fa3a485"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 10,
                    ""points"": 5, ""action_count"": 1, ""mission_caption"": ""Your household"", ""prevent_skip"": true, ""tutorial_map_kind"": 1,
                    ""first_action"": {
                        ""action_id"": ""a3db5914-0137-5843-bdc1-afc14fa3a485"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""How many people live in your household?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""d07c4832-d37d-575e-bd1c-3c2091c607e5"", ""answer_text"": ""1""},
                                {""answer_id"": ""ca561685-7851-5f76-9457-e0e23eb7f0b2"", ""answer_text"": ""2""},
                                {""answer_id"": ""9d5f609e-602f-5185-9e7d-a3dd7aca25f7"", ""answer_text"": ""3 or more""}
                            ]
                        }
                    }
                }
            ]
        }";

        public static string MULTIPLE_SURVEYS_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 2}, ""items"": [
                {
                    ""mission_id"": ""06399807-e88d-58da-bb46-5af042ec09f1"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 25, ""action_count"": 1, ""mission_caption"": ""Breakfast survey"",
                    ""first_action"": {
                        ""action_id"": ""98ed46ee-6692-585a-9ad2-b584d543f9fb"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""Do you eat breakfast every day?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""23531d1d-eb05-5825-a646-786b9433d623"", ""answer_text"": ""Yes""},
                                {""answer_id"": ""533b8f7c-cf75-5db8-9643-6905d0d7ceff"", ""answer_text"": ""No""}
                            ]
                        }
                    }
                },
                {
                    ""mission_id"": ""b61c76ee-eb54-596d-9b68-2e32e913e3cd"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 4,
                    ""points"": 25, ""action_count"": 1, ""mission_caption"": ""Lunch survey"",
                    ""first_action"": {
                        ""action_id"": ""f412d3b2-6910-55b6-a486-eaccaba4b664"", ""action_kind"": 1, ""step_priority"": 1,
                        ""multiple_choice"": {
                            ""question"": ""Do you bring lunch from home?"", ""min_choices"": 1, ""max_choices"": 1,
                            ""options"": [
                                {""answer_id"": ""b3a4bd2e-79ad-5c1f-81c8-745bfec2fb69"", ""answer_text"": ""Yes""},
                                {""answer_id"": ""c06a4244-fd5b-55b9-b2ee-712be0496eb5"", ""answer_text"": ""No""}
                            ]
                        }
                    }
                }
            ]}}
        }";

        public static string NUMERIC_OPEN_ENDED_MISSION_DATA = @"{
            ""success"": true,
            ""item"": {""available"": {""paging"": {""total_items"": 1}, ""items"": [
                {
                    ""mission_id"": ""257405a7-0c05-52eb-98af-870e9e13bb17"", ""brand_id"": ""68a26146-9a21-5d91-99e4-e96f4314f6b8"", ""mission_kind"": 0,
                    ""points"": 10, ""action_count"": 1, ""mission_caption"": ""Coffee count"",
                    ""first_action"": {
                        ""action_id"": ""ba737e5a-c857-583f-b002-b4b2f1096675"", ""action_kind"": 3, ""step_priority"": 1,
                        ""open_ended"": {
                            ""question"": ""How many cups of coffee do you drink in a week?"", ""answer_id"": ""1a1b01f4-47d4-51fd-bc25-53f5f83ad370"",
                            ""openended_kind"": 1, ""numeric_bounds_min_enabled"": true, ""numeric_bounds_max_enabled"": true, ""numeric_max"": 50,
                            ""numeric_trailing_text"": ""cups""
                        }
                    }
                }
            ]}}
        }";

        public static string SURVEY_SINGLE_CHOICE_RESPONSE_DATA = @"{
            ""success"": true,
            ""item"": {
                ""action_id"": ""8d57cb02-0253-5d9a-9cfb-4d69063529af"", ""action_kind"": 1, ""step_priority"": 2,
                ""multiple_choice"": {
                    ""question"": ""Do you snack at work?"", ""min_choices"": 1, ""max_choices"": 1,
                    ""options"": [
                        {""answer_id"": ""14de7381-2906-597b-94ac-69cd50e7f896"", ""answer_text"": ""Yes""},
                        {""answer_id"": ""7341a178-258a-55b6-9225-188a1d158f67"", ""answer_text"": ""No""}
                    ]
                }
            },
            ""detail"": {}
        }";

        public static string SURVEY_MULTIPLE_CHOICE_RESPONSE_DATA = @"{
            ""success"": true,
            ""item"": {
                ""action_id"": ""b9f64f13-064c-5e1f-b8e1-b11dd3df1fbe"", ""action_kind"": 1, ""step_priority"": 2,
                ""multiple_choice"": {
                    ""question"": ""Where do you buy them? Choose all that apply."", ""min_choices"": 1, ""max_choices"": 3,
                    ""options"": [
                        {""answer_id"": ""9592d8b2-d12c-563e-88c5-4233a11bb80a"", ""answer_text"": ""Grocery store""},
                        {""answer_id"": ""6e01fa6f-8e38-52b2-8633-4b1369edd690"", ""answer_text"": ""Gas station""},
                        {""answer_id"": ""d185f3cf-a39a-5624-a31b-6f2254f56c7c"", ""answer_text"": ""Online""}
                    ]
                }
            },
            ""detail"": {}
        }";

        public static string SURVEY_TURF_RESPONSE_DATA = @"{
            ""success"": true,
            ""item"": {
                ""action_id"": ""b8b70a0a-876f-58de-b64b-dac7e5515b8f"", ""action_kind"": 26, ""step_priority"": 2,
                ""turf"": {
                    ""question"": ""Which two drinks would you buy together?"", ""min_choices"": 1, ""max_choices"": 2,
                    ""options"": [
                        {""answer_id"": ""5d5c4a47-1f36-5ccb-8383-334432c420ae"", ""answer_text"": ""Coffee""},
                        {""answer_id"": ""3cf7e52a-17a4-5f87-a716-8112990dd1fe"", ""answer_text"": ""Tea""},
                        {""answer_id"": ""eb4a72f9-279d-5db8-97b6-2e9e942d248d"", ""answer_text"": ""Water""}
                    ]
                }
            },
            ""detail"": {}
        }";

        public static string SURVEY_OPEN_ENDED_RESPONSE_DATA = @"{
            ""success"": true,
            ""item"": {
                ""action_id"": ""d0b810ad-f8ef-53bb-a042-0d740ed4ff1e"", ""action_kind"": 3, ""step_priority"": 2,
                ""open_ended"": {
                    ""question"": ""Where do you eat your snacks?"", ""answer_id"": ""583610af-f25e-5211-9752-faeaf275f1f0"",
                    ""placeholder"": ""Tell us in a few words"", ""min_characters"": 10, ""max_characters"": 500
                }
            },
            ""detail"": {}
        }";

        public static string SURVEY_MAX_DIFF_RESPONSE_DATA = @"{
            ""success"": true,
            ""item"": {
                ""action_id"": ""dd81d07b-6e01-5ecf-a0c9-f74146a98a16"", ""action_kind"": 8, ""step_priority"": 2,
                ""maxdiff"": {
                    ""question"": ""Which is most and which is least appealing?"", ""high_value_answer_id"": ""c4ba6143-c448-5b80-9520-fc8e10c44d29"",
                    ""low_value_answer_id"": ""110d0c35-bfb7-5c54-9828-8ef3109b48f1"", ""high_value_ui_text"": ""Most appealing"",
                    ""low_value_ui_text"": ""Least appealing"", ""chained_action_count"": 2, ""chained_action_index"": 2,
                    ""attributes"": [
                        {""answer_id"": ""5e2de8d2-27bd-56a0-a10e-066d2e27e534"", ""answer_text"": ""Family size""},
                        {""answer_id"": ""5dac0240-b6c5-58b4-8c3e-f5483cd64889"", ""answer_text"": ""Single serve""},
                        {""answer_id"": ""2826b9fb-a623-5d24-ba05-7465a9cad482"", ""answer_text"": ""Multipack""}
                    ]
                }
            },
            ""detail"": {}
        }";

        public static string SURVEY_CUSTOM_GRID_RESPONSE_DATA = @"{
            ""success"": true,
            ""item"": {
                ""action_id"": ""f3a981cd-286b-5e6c-994d-318f6799eade"", ""action_kind"": 6, ""step_priority"": 2,
                ""grid"": {
                    ""question"": ""When do you eat each treat?"", ""open_row_min"": 1, ""open_row_max"": 1,
                    ""rows"": [
                        {""answer_id"": ""e462352e-1018-5be4-b47f-8116471f18fc"", ""answer_text"": ""Cookies""},
                        {""answer_id"": ""1740afd8-41fb-5049-9243-d41975347ad0"", ""answer_text"": ""Fruit""}
                    ],
                    ""columns"": [
                        {""answer_id"": ""85e2f19d-14b9-5e97-8aa0-c2e54840ddea"", ""answer_text"": ""Morning"", ""ui_text"": ""Morning""},
                        {""answer_id"": ""73e51d77-074f-5528-9ba5-165f75b88a2e"", ""answer_text"": ""Afternoon"", ""ui_text"": ""Afternoon""},
                        {""answer_id"": ""da6a597a-22fe-554c-8e57-74df16349af4"", ""answer_text"": ""Evening"", ""ui_text"": ""Evening""}
                    ]
                }
            },
            ""detail"": {}
        }";
    }
}
