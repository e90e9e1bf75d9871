/*
 * Lookup entry for an income level. Its properties are virtual, so subclasses can override them.
 * ToString returns income_level_name, so it shows as that name.
 */
using Microsoft.AppCenter.Crashes;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI.Interfaces;

namespace Obvetix.Native.Data.Models.UI;

public class IncomeLevel : PropertyClass
{
    public IncomeLevel()
    {

    }

    public virtual string income_level_id { get; set; }
    public virtual int priority { get; set; }
    public virtual string external_identifier { get; set; }
    public virtual string income_level_name { get; set; }

    public override string ToString()
    {
        return income_level_name;
    }
}
