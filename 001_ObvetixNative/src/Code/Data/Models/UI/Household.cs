/*
 * Lookup entry for a household type. Its properties are virtual, so subclasses can override them.
 * ToString returns household_name, so it shows as that name.
 */
using Microsoft.AppCenter.Crashes;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI.Interfaces;

namespace Obvetix.Native.Data.Models.UI;

public class Household : PropertyClass
{
    public Household()
    {

    }

    public virtual string household_id { get; set; }
    public virtual int priority { get; set; }
    public virtual string external_identifier { get; set; }
    public virtual string household_name { get; set; }

    public override string ToString()
    {
        return household_name;
    }
}
