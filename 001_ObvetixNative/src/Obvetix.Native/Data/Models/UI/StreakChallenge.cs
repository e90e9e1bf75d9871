namespace Obvetix.Native.Data.Models.UI
{
    public class StreakChallenge : Challenge
    {
    }
}
