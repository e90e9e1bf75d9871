using Obvetix.Native.Core;

namespace Obvetix.Native.Data.Models.UI.Rewards
{
    /// <summary>
    /// An item of the rewards list; its kind picks its template.
    /// </summary>
    public class RewardItem : PropertyClass
    {
        string _title;
        string _details;

        public RewardItemKind Kind { get; set; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Details
        {
            get => _details;
            set => SetProperty(ref _details, value);
        }
    }
}
