using Obvetix.Native.Core.Helpers;

namespace Obvetix.Native.Core.MessageData
{
    public class RewardGoalRedeemedMessage
    {
    }
}
