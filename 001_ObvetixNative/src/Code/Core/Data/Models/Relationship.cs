/*
 * Holds one relationship option. Its members are virtual so subclasses can override them, and
 * ToString returns relationship_name for display.
 */
using Obvetix.Native.Core;

namespace Obvetix.Native.Data.Models.UI
{
    public class Relationship : PropertyClass
    {
        public Relationship()
        {
        }

        public virtual string relationship_id { get; set; }

        public virtual int priority { get; set; }

        public virtual string external_identifier { get; set; }

        public virtual string relationship_name { get; set; }

        public override string ToString() => relationship_name;
    }
}
