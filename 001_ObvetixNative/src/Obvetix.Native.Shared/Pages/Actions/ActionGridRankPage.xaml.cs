using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
#if ANDROID
using Android.Content.Res;
using Android.Views;
#endif
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.LifecycleEvents;
using Microsoft.Maui.Platform;
using Controls.UserDialogs.Maui;
#if IOS
using UIKit;
#endif
using Obvetix.Native.Resources;

namespace Obvetix.Native.Pages.Actions
{
    public partial class ActionGridRankPage : BaseContentPage<ActionGridRankViewModel>
    {
        private System.ComponentModel.PropertyChangedEventHandler? _actionRankEventHandler;
        private System.Collections.Specialized.NotifyCollectionChangedEventHandler? _actionRankCollectionHandler;

        public ActionGridRankPage()
        {
#if ANDROID
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                this.Resources.MergedDictionaries.Add(new Styles.Controls.ActionGridColumnViewStyles_Tablet());
            }
            else
            {
                this.Resources.MergedDictionaries.Add(new Styles.Controls.ActionGridColumnViewStyles_Phone());
            }
#elif IOS
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                this.Resources.MergedDictionaries.Add(new Styles.Controls.ActionGridColumnViewStyles_Tablet());
            }
            else
            {
                this.Resources.MergedDictionaries.Add(new Styles.Controls.ActionGridColumnViewStyles_Phone());
            }
#endif

            InitializeComponent();


            BindingContext.ActionGridColumns.Clear();

            for (int i = 0; i < 4; i++)
            {
                BindingContext.ActionGridColumns.Add(new ObservableCollection<ActionGridRankItem>());
            }

            BindingContext.SetSmileyItems();

            _rankColumnView.ItemsSource = null;
            _rankColumnView.ItemsSource = BindingContext.ActionGridColumns;

            _actionRankEventHandler = (s, e) =>
            {
                if (e.PropertyName == nameof(ActionGridRankViewModel.IsViewDisappearing))
                {
                    if (BindingContext.IsViewDisappearing)
                    {
                        RankItemsCollectionView.SelectionChanged -= View_RankItem_SelectionChanged;
                        ((IView)_rankTaskView).StopAnimation("1");
                        _rankTaskView.IsVisible = false;
                        _rankTaskView.IsEnabled = false;

                        if (BindingContext.ActionGridColumns != null && BindingContext.ActionGridColumns.Any())
                        {
                            foreach (ObservableCollection<ActionGridRankItem> row in BindingContext.ActionGridColumns)
                            {
                                for (int j = 0; j < row.Count; j++)
                                {
                                    ((IView)row[j]).StopAnimation("1");
                                }
                            }
                        }
                    }
                }
            };
            BindingContext.PropertyChanged += _actionRankEventHandler;

            _actionRankCollectionHandler = (s, e) =>
            {
                GenerateGridItems();
                _rankColumnView.ItemsSource = null;
                _rankColumnView.ItemsSource = BindingContext.ActionGridColumns;
            };
            BindingContext.Items.CollectionChanged += _actionRankCollectionHandler;

            SetupCollectionView(RankItemsCollectionView);

            ContentPageContainer.Padding = ContentPageContainer.Padding with
            {
                Top = UIConstant.NavBarHeight
            };

            // Android fondling for long item scrolling
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                _rankColumnView.HorizontalScrollBarVisibility = ScrollBarVisibility.Always;

                // forcing items to layout earlier so widths are correct
                _rankColumnView.Scrolled += (s, ea) =>
                {
                    if (ea.ScrollX > 100)
                    {
                        var items = _rankColumnView?.VisibleCells?.Where(v => v.Width == 0)?.Cast<View>()?.ToList();
                        if (items?.Any() == true)
                        {
                            var rankItems = items.Select(v => v?.BindingContext as ActionGridRankItem)?.Where(i => i != null)?.ToList();
                            if(rankItems?.Count > 10)
                            {
                                items.ForEach(i =>
                                {
                                    i.Measure(i.Width, i.Height);
                                    i.Arrange(new Microsoft.Maui.Graphics.Rect(0, 0, i.WidthRequest, i.HeightRequest));
                                });
                            }
                        }
                    }
                };
            }
        }

        private void GenerateGridItems()
        {
            var items = BindingContext.Items.OrderBy(i => i.Position);

            if (BindingContext.ActionGridColumns == null)
                BindingContext.ActionGridColumns = [];

            while (BindingContext.ActionGridColumns.Count < 4)
                BindingContext.ActionGridColumns.Add(new ObservableCollection<ActionGridRankItem>());

            foreach (var column in BindingContext.ActionGridColumns)
                column?.Clear();

            var j = 0;
            foreach (ActionGridRankItem itm in items)
            {
                var remainder = (j % 4);

                if (BindingContext.ActionGridColumns[remainder] == null)
                    BindingContext.ActionGridColumns[remainder] = [];

                BindingContext.ActionGridColumns[remainder].Add(itm);

                j++;
            }
        }

        protected override void OnArrowTapped(object sender, TappedEventArgs e)
        {
            if (BindingContext.defaultAction != null)
            {
                if (BindingContext.IsDueForRankReveal() || (BindingContext.RankRevealState == RankRevealState.ConfirmView || BindingContext.RankRevealState == RankRevealState.Revealing))
                {
                    _ = Microsoft.Maui.Controls.Application.Current.Get<DialogManager>().ShowAlert(Strings.RankTask_Leave_Alert, Strings.Task_Exit_Confirm, Strings.Cancel, Strings.Confirm, () =>
                    {
                        _ = MainThreadExtensions.DispatchAsync(() => MainThreadExtensions.DispatchAsync(() => this.GoBackAsync()));
                    });
                }
                else
                {
                    base.OnArrowTapped(sender, e);
                }
            }
        }

        protected void View_RankItem_SelectionChanged(object? sender, SelectionChangedEventArgs? e)
        {
            var rankItem = RankItemsCollectionView.SelectedItem as ActionGridRankItem;
            if (rankItem != null)
            {
                BindingContext.SelectedRankItem = rankItem;
            }
        }

        async void View_RankItem_AnimationCompleted(object? sender, EventArgs? eventArg)
        {
            if (!BindingContext.IsViewDisappearing)
            {
                var rankItem = phoneRankItemsView.SelectedItem as ActionGridRankItem;
                if (rankItem != null && BindingContext.SelectedRankItem == null)
                {
                    BindingContext.SelectedRankItem = rankItem;
                }

                await BindingContext.RankAnimationCompleted(_rankTaskView);
                // Remove all the animation event binding so that it doesn't triggers when the page is reloaded again (like after backing out of experience)
                BindingContext.AnimationCompleted -= View_RankItem_AnimationCompleted;

                if (BindingContext.DoesQuestionRemainAfterRevealingItem)
                {
                    await Task.Delay(Obvetix.Native.Data.Const.ObvetixConst.RANK_QUESTION_CHANGE_DELAY_MS);
                    iosColumnView.ScrollTo(_rankTaskView, position: ScrollToPosition.End);
                    _rankTaskView.Question = BindingContext.NextQuestion;
                }
            }
        }

        private void RankItemsList_LayoutChanged(object? sender, EventArgs? eventArg)
        {
            ScrollToRankRevealItem();
        }

        private void ScrollToRankRevealItem()
        {
            _ = this.DispatchAsync(() =>
            {
                var rankItem = BindingContext.RankTaskItem;

                if (rankItem != null)
                {
                    var updateRowAndColumn = rankItem.Column is -1 && !IsRankRevealed;
                    if (updateRowAndColumn)
                    {
                        var isLastItem = rankItem.Position >= BindingContext.Items.Max(i => i.Position);
                        rankItem.Row = (rankItem.Position / 4) + (isLastItem ? 1 : 0);

                        rankItem.Column = rankItem.Position % 4;

                        if (isLastItem)
                        {
                            rankItem.Column = rankItem.Column == 0 ? 1 : rankItem.Column;
                        }
                    }

                    _rankTaskView.TranslateYAnimation(rankItem.Position);
                    IsRankRevealed = true;
                }
                else
                {
                    _rankTaskView.Opacity = 0;
                }
            });
        }
    }
}
