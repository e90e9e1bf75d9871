using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Resources.Styles.DataTemplates
{
    // The rewards list's templates (Redeem.xaml): a tapped reward or "see all" runs what its item was given by RedeemViewModel.
    public partial class Redeem : ResourceDictionary
    {
        public Redeem()
        {
            InitializeComponent();
        }

        void OnRewardTapped(object sender, TappedEventArgs e)
        {
            if ((sender as BindableObject)?.BindingContext is RedeemCardItem item)
            {
                item.OnRewardTapped?.Invoke(item);
            }
        }

        void OnSeeAllTapped(object sender, TappedEventArgs e)
        {
            if ((sender as BindableObject)?.BindingContext is RedeemFragmentItem item && item.Category.HasValue)
            {
                item.OnSeeAllTapped?.Invoke(item.Category.Value);
            }
        }
    }
}
