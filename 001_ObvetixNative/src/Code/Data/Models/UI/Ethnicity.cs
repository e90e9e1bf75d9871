/*
 * Lookup entry for an ethnicity with an id, a priority and an external identifier. ToString
 * returns ethnicity_name, so it shows as that name.
 */
using Microsoft.AppCenter.Crashes;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI.Interfaces;

namespace Obvetix.Native.Data.Models.UI;

public class Ethnicity : PropertyClass
{
    public Ethnicity()
    {

    }

    public string ethnicity_id { get; set; }
    public int priority { get; set; }
    public string external_identifier { get; set; }
    public string ethnicity_name { get; set; }

    public override string ToString()
    {
        return ethnicity_name;
    }
}
