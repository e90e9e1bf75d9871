/*
 * Education-style lookup entry for a country. ToString returns country_name, so it shows as that
 * name.
 */
using Microsoft.AppCenter.Crashes;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI.Interfaces;

namespace Obvetix.Native.Data.Models.UI;

public class Country : PropertyClass
{
    public Country()
    {

    }

    public string country_id { get; set; }
    public string country_name { get; set; }
    public int priority { get; set; }
    public string code { get; set; }

    public override string ToString()
    {
        return country_name;
    }
}
