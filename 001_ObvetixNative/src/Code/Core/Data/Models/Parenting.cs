/*
 * Holds one parenting option from a list. ToString returns parenting_name, so the object shows as
 * its name wherever it is turned into text.
 */
using Obvetix.Native.Core;

namespace Obvetix.Native.Data.Models.UI
{
    public class Parenting : PropertyClass
    {
        public Parenting()
        {
        }

        public string parenting_id { get; set; }

        public int priority { get; set; }

        public string external_identifier { get; set; }

        public string parenting_name { get; set; }

        public override string ToString() => parenting_name;
    }
}
