/*
 * Records, for one mission ID, whether it has already auto-launched.
 */
using System;

namespace Obvetix.Native.Shared
{
    public class AutoLaunchMission
    {
        public Guid MissionID { get; set; }
        public bool HasAutoLaunched { get; set; }
    }
}
