/*
 * Pairs a country with its code. ToString joins them, so Country "Canada" with Code "1" gives
 * "Canada: 1".
 */
#nullable enable

using Obvetix.Native.Core;

namespace Obvetix.Native.Data.Models.UI
{
    public class CountryCode : PropertyClass
    {
        public string ID { get; set; }
        public string Country { get; set; }
        public string Code { get; set; }

        public override string ToString()
        {
            return this.Country + ": " + this.Code;
        }
    }
}
