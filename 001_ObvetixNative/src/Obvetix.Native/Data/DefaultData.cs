using Suzy.SDK.Models;

namespace Obvetix.Native.Data
{
    /// <summary>
    /// The countries and states the app ships with, until the backend's lists are fetched.
    /// </summary>
    public class DefaultData
    {
        static readonly Guid UnitedStatesID = Guid.Parse("678feb96-170f-40e8-9d87-3903289165b9");

        static readonly string[] UnitedStatesStates =
        {
            "3cf0d318-fdb7-49c9-ad74-292366ab9572|AL|Alabama",
            "3b8d6e4f-e8e7-4ff2-9554-9e690ca6f92b|AK|Alaska",
            "ade54915-d71f-42e1-a1cc-23b5bc2bbd88|AS|American Samoa",
            "ce3d8d05-4055-4ecb-9856-a6bf41ac1538|AZ|Arizona",
            "c6800dde-a4d5-4614-8f69-cff81494acca|AR|Arkansas",
            "f68513bd-9a64-4637-b293-cbece1374dfe|CA|California",
            "90cb2fff-d130-4040-88e4-e3cb287e6472|CO|Colorado",
            "8b952003-f41d-449f-a767-e110ffe7693a|CT|Connecticut",
            "b0be0463-1711-4678-a3da-8c5fb25951a6|DE|Delaware",
            "41295f8b-6c2b-4c79-955c-92f6888816ee|DC|District of Columbia",
            "5fb15da9-4781-4891-a52b-5dfb82a32250|FM|Federated States of Micronesia",
            "bd517fe3-2111-4792-9611-5d8fc629b227|FL|Florida",
            "3b248085-a2a4-4e6d-9449-e154713e05e9|GA|Georgia",
            "019ff44a-b252-4ef8-91bf-a72763985b35|GU|Guam",
            "2647dad3-c79a-4eb1-ba9e-355a59d51f06|HI|Hawaii",
            "cbc11eef-7d6d-4c39-915d-4b54b651340d|ID|Idaho",
            "5a3fed39-3056-4859-8cfa-b5f04df8b9ca|IL|Illinois",
            "db6eb5df-d7eb-47e0-a4f4-17a7741f7bd2|IN|Indiana",
            "3a945212-c925-4b1f-83cd-77df24b4c9d8|IA|Iowa",
            "83b32a2e-1b1a-4cd8-ae79-127f05a5de9d|KS|Kansas",
            "0bb5d470-3e61-42ac-b32e-741928bdbe4f|KY|Kentucky",
            "cd7df6c4-8731-4a42-a1ed-5d6656ab7931|LA|Louisiana",
            "3047870e-01aa-47ed-b083-f8c4d6a93842|ME|Maine",
            "72f35efb-aac2-40c0-90cb-98a97212686f|MH|Marshall Islands",
            "3d9ee7e7-66c1-4413-bf64-50ffab4a91ad|MD|Maryland",
            "e0e4e2f3-b1ab-49b4-b203-84d732e2bb0a|MA|Massachusetts",
            "8f2c90a5-9084-49d2-8b40-0d94e61c0b5e|MI|Michigan",
            "1e6312c9-9ad1-486f-aa94-558792a893b0|MN|Minnesota",
            "05632085-d703-4c20-ae74-b86ef74a96bd|MS|Mississippi",
            "bb3b080d-2d84-4124-8e98-ac54be8d196a|MO|Missouri",
            "9b74a504-ff54-48ae-8148-fc3d822917c7|MT|Montana",
            "5607fc1d-e0ef-41c5-a357-d827ca83e6f5|NE|Nebraska",
            "9e993918-6880-4bd4-9192-075323fb207a|NV|Nevada",
            "51f3a352-057d-4d13-ade7-877cc1348c81|NH|New Hampshire",
            "9ec8a68e-e44d-4b7f-92ee-50de706ef5d5|NJ|New Jersey",
            "2e19710e-ef4f-4c51-95a6-e5077739d46b|NM|New Mexico",
            "a525f9f6-b5cb-4e20-8403-18581e818013|NY|New York",
            "782f6535-0da8-4a72-a9b7-ea44336a9fa2|NC|North Carolina",
            "f49d91ef-e803-4244-aa11-cd91a5bf8443|ND|North Dakota",
            "106cd417-2ab4-4d91-8018-24c965be919c|MP|Northern Mariana Islands",
            "160e0a41-6439-4bb6-9587-5160542677ff|OH|Ohio",
            "7ba184fc-10b8-4220-88f2-5036c119d676|OK|Oklahoma",
            "780e2433-0771-4229-abae-38fe5fa153a6|OR|Oregon",
            "af38b694-4bca-48fe-8a73-c31917385925|PA|Pennsylvania",
            "016817e5-b1e0-4d19-a835-9d36d7d15bcb|PR|Puerto Rico",
            "30c116f4-79fe-45ab-b32f-5bc84a37fb42|RI|Rhode Island",
            "bb6fa8ca-bfe0-41b6-ba95-723ed1a53b4a|SC|South Carolina",
            "1d6ebc5f-f4c6-41d7-abb2-2dcca6f3757c|SD|South Dakota",
            "e19d011e-b8cb-455c-8865-04c64a63c8cc|TN|Tennessee",
            "f1d297a8-3000-4403-af85-a3dee05bdfbd|TX|Texas",
            "9207be5b-b099-4bb9-bdcf-4ec8f0f84207|UT|Utah",
            "109f91f9-3b93-4e42-b0e9-8dcf2ffebe25|VT|Vermont",
            "f50a740f-7703-4b6c-bc2c-9552aeeff01b|VI|Virgin Islands",
            "e0e82c3a-f59a-486f-aab9-1e69237dfc60|VA|Virginia",
            "0b994c10-d805-47fd-9652-1fba84d5ac9c|WA|Washington",
            "52b341f3-2d47-4dd0-8e58-18075ef29a73|WV|West Virginia",
            "a71cf5d5-598f-4f32-9011-9b0bec28009b|WI|Wisconsin",
            "c0483061-2f3c-466d-b69e-6faec621a1fc|WY|Wyoming",
        };

        public List<Country> DefaultCountries(bool isProduction)
        {
            return new List<Country>
            {
                new Country { country_id = UnitedStatesID, priority = 1, code = "US", country_name = "United States" }
            };
        }

        public List<State> DefaultStates(bool isProduction)
        {
            return UnitedStatesStates
                .Select(x => x.Split('|'))
                .Select(x => new State { state_id = Guid.Parse(x[0]), country_id = UnitedStatesID, state_short = x[1], state_long = x[2], code = "US" })
                .ToList();
        }
    }
}
