/*
 * Lookup entry for an education level with an id, an external identifier, a priority and a
 * timestamp. ToString returns education_name, so it shows as that name.
 */
using System;
using Microsoft.AppCenter.Crashes;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI.Interfaces;

namespace Obvetix.Native.Data.Models.UI;

public class Education : PropertyClass
{
    public Education()
    {

    }

    public string education_id { get; set; }
    public string external_identifier { get; set; }
    public string education_name { get; set; }
    public int priority { get; set; }
    public DateTimeOffset stamp_utc { get; set; }

    public override string ToString()
    {
        return education_name;
    }
}
