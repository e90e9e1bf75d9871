using Obvetix.Native.Core;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI
{
    public class StreaksProgressData : PropertyClass
    {
        bool _shouldShowStreaksPill;
        bool _shouldShowCount;
        int _streakCount;
        UserTrackChallenge _userTrackChallenge;

        public bool ShouldShowStreaksPill
        {
            get => _shouldShowStreaksPill;
            set => SetProperty(ref _shouldShowStreaksPill, value);
        }

        public bool ShouldShowCount
        {
            get => _shouldShowCount;
            set => SetProperty(ref _shouldShowCount, value);
        }

        public int StreakCount
        {
            get => _streakCount;
            set => SetProperty(ref _streakCount, value);
        }

        public UserTrackChallenge UserTrackChallenge
        {
            get => _userTrackChallenge;
            set => SetProperty(ref _userTrackChallenge, value);
        }
    }
}
