/*
 * Lookup entry for an employment status with an id, a priority and an external identifier.
 * ToString returns employment_name, so it shows as that name.
 */
using Microsoft.AppCenter.Crashes;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI.Interfaces;

namespace Obvetix.Native.Data.Models.UI;

public class Employment : PropertyClass
{
    public Employment()
    {

    }

    public string employment_id { get; set; }
    public int priority { get; set; }
    public string external_identifier { get; set; }
    public string employment_name { get; set; }

    public override string ToString()
    {
        return employment_name;
    }
}
