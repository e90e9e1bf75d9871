/*
 * Wraps .NET MAUI Shell navigation and Mopups popups so every UI change runs on the main thread.
 * The Shell methods use the page type's class name as the route. They pass the caller's
 * INavigation and that name ("track_prefix") as query parameters, and can make the route absolute
 * and trim the navigation stack. The modal methods resolve a popup from the service container, set
 * up its BaseViewModel, and hand it to a shared static queue. That queue shows non-full-screen
 * popups one at a time, each popup's Disappearing event pushing the next. When the queue runs
 * empty, the event broadcasts AllPopupsShownMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Obvetix.Native.Core.MessageData;
using Obvetix.Native.ViewModels;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

using Mopups.Interfaces;
using Mopups.Pages;

namespace Obvetix.Native.Core
{
    public static class _NavigationExtensions
    {
        #region Shell Navigation

        public static async Task GoToAsync<TPageType>(this INavigation navigation, bool animated = true, bool clearNavStack = false, bool popCurrent = false, bool clearParents = false, bool replace = false)
        {
            // clearParents has the same effect as clearNavStack: an absolute route plus stack
            // trimming.
            clearNavStack |= clearParents;
            // Taken before navigating so that popCurrent or replace removes the page that was
            // showing, not the one being opened.
            var current = Shell.Current?.CurrentPage;
            string pageName = typeof(TPageType).Name;
            IDictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "navigation", navigation },
                { "track_prefix", pageName }
            };

            // The route is the bare class name, e.g. a LoginPage type navigates to "LoginPage", or
            // to "///LoginPage" when clearing.
            string route = pageName;

            if (clearNavStack)
                route = $"///{pageName}";

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Shell.Current.GoToAsync(route, animated, parameters);

                // Skipped when clearing, because the trimming below already removes the old pages.
                if ((popCurrent || replace) && !clearNavStack && current != null)
                    Shell.Current.Navigation.RemovePage(current);

                if (clearNavStack)
                {
                    var stackArray = Shell.Current.Navigation.NavigationStack.ToArray();

                    // The loop stops at index 1, so the root at index 0 stays. With four pages it
                    // removes indices 3, 2 and 1, top first. Here the trimming runs after
                    // GoToAsync, while the parameterised overload trims before navigating.
                    for (int i = stackArray.Length - 1; i > 0; i--)
                    {
                        Shell.Current.Navigation.RemovePage(stackArray[i]);
                    }
                }
            });
        }

        public static async Task GoToAsync<TPageType, TParameter>(this INavigation navigation, TParameter parameter, bool animated = true, bool clearNavStack = false, bool popCurrent = false, bool clearParents = false, bool replace = false)
        {
            clearNavStack |= clearParents;
            var current = Shell.Current?.CurrentPage;
            string pageName = typeof(TPageType).Name;
            IDictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "navigation", navigation },
                { "track_prefix", pageName },
                { typeof(TParameter).Name, parameter }
            };

            string route = pageName;

            if (clearNavStack)
                route = $"///{pageName}";

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                if (clearNavStack)
                {
                    var stackArray = Shell.Current.Navigation.NavigationStack.ToArray();

                    for (int i = stackArray.Length - 1; i > 0; i--)
                    {
                        Shell.Current.Navigation.RemovePage(stackArray[i]);
                    }
                }

                await Shell.Current.GoToAsync(route, animated, parameters);

                if ((popCurrent || replace) && !clearNavStack && current != null)
                    Shell.Current.Navigation.RemovePage(current);
            });
        }

        public static async Task GoBackAsync(this INavigation navigation)
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // ".." pops one Shell level through Shell.Current, whichever INavigation it is
                // called on.
                await Shell.Current.GoToAsync("..");
            });
        }

        public static void RemovePageOnMainThread(this INavigation navigation, Page page)
        {
            // BeginInvokeOnMainThread only queues the removal, so the page may still be on the
            // stack when this method returns.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                navigation.RemovePage(page);
            });
        }

        #endregion

        #region Modal Navigation

        /// <summary>
        /// The head of the queue is the popup on screen, and the entries behind it wait their turn.
        /// The queue is static, so every caller shares it.
        /// </summary>
        private readonly static Queue<PopupPage> _modalQueue = new Queue<PopupPage>();

        public static async Task ShowModalAsync<TPopupPage>(this INavigation navigation, bool animate = true, bool isFullScreen = false, bool noHistory = false, bool shellNavigationEnabled = true)
            where TPopupPage : PopupPage
        {
            string pageName = typeof(TPopupPage).Name;

            // The popup type must be registered with the service container.
            TPopupPage modalPage = ServiceHelper.Current.GetService<TPopupPage>();

            // Only a BaseViewModel binding context receives the navigation, the prefix and OnInit.
            // Any other popup is shown as it is.
            if (modalPage.BindingContext is BaseViewModel viewModel)
            {
                viewModel.Navigation = navigation;
                viewModel.TrackPrefix = pageName;
                viewModel.OnInit();
            }

            // noHistory is folded into isFullScreen, so either option sends the popup straight to
            // the popup stack and bypasses the queue.
            await navigation.ShowModalAsync(modalPage, animate, isFullScreen || noHistory);
        }

        public static async Task ShowModalAsync<TPopupPage, TPopupPageParameter>(this INavigation navigation, TPopupPageParameter parameter, bool animate = true, bool isFullScreen = false, bool noHistory = false, bool shellNavigationEnabled = true)
            where TPopupPage : PopupPage
            where TPopupPageParameter : class
        {
            string pageName = typeof(TPopupPage).Name;

            TPopupPage modalPage = ServiceHelper.Current.GetService<TPopupPage>();

            // The binding context must be BaseViewModel of exactly this parameter type. Parameter
            // is set before OnInit so that initialisation can read it.
            if (modalPage.BindingContext is BaseViewModel<TPopupPageParameter> viewModel)
            {
                viewModel.Navigation = navigation;
                viewModel.TrackPrefix = pageName;
                viewModel.Parameter = parameter;
                viewModel.OnInit();
            }

            await navigation.ShowModalAsync(modalPage, animate, isFullScreen || noHistory);
        }

        public static async Task ShowModalAsync(this INavigation navigation, PopupPage modalPage, bool animate = true, bool isFullScreen = false)
        {
            var popupNavigation = ServiceHelper.Current.GetService<IPopupNavigation>();

            // Full-screen and LoadingPopup pages are pushed at once. They never enter the queue
            // and never trigger AllPopupsShownMessage.
            if (isFullScreen || modalPage is Modals.LoadingPopup)
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await popupNavigation.PushAsync(modalPage, animate);
                });

                return;
            }

            // Checked before enqueueing. If another popup is already queued, this one only waits
            // for the Disappearing chain to reach it.
            bool currentlyShownModal = _modalQueue.Count > 0;

            _modalQueue.Enqueue(modalPage);

            EventHandler disappearingDelegate = null;

            // Declared as null first so the handler can unsubscribe itself, which makes it fire
            // once. Example: A is showing and B, C are queued. A disappears, leaving [B, C], and B
            // is pushed. B disappears and C is pushed. C disappears, the queue is empty, and the
            // message is sent.
            disappearingDelegate = new EventHandler(async (_, _) =>
            {
                modalPage.Disappearing -= disappearingDelegate;
                // Removes the head, which is the popup that was on screen.
                _modalQueue.Dequeue();
                if (_modalQueue.Count > 0)
                {
                    var queuedModalPage = _modalQueue.Peek();

                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        // Waits 300 ms between one popup closing and the next opening.
                        await Task.Delay(300);
                        await ServiceHelper.Current.GetService<IPopupNavigation>().PushAsync(queuedModalPage, true);
                    });
                }
                else
                {
                    await Task.Delay(300);
                    Messaging.Send<AllPopupsShownMessage>();
                }
            });

            modalPage.Disappearing += disappearingDelegate;

            if (!currentlyShownModal)
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    // The first queued popup is always animated, whatever animate was passed.
                    await popupNavigation.PushAsync(modalPage, true);
                });
            }
        }

        public static async Task PopAllIfNecessaryAsync(this IPopupNavigation popupNavigation)
        {
            // Does nothing when no popup is open.
            if (popupNavigation.PopupStack.Count <= 0)
                return;

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await popupNavigation.PopAllAsync(true);
            });
        }

        public static async Task PopIfNecessaryAsync(this IPopupNavigation popupNavigation)
        {
            if (popupNavigation.PopupStack.Count <= 0)
                return;

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await popupNavigation.PopAsync(true);
            });
        }

        #endregion

        #region Popups & Shadow

        public static async Task PopToRootPageAsync(this INavigation navigation)
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // Pops the INavigation it was called on, not Shell.Current's.
                await navigation.PopToRootAsync();
            });
        }

        #endregion
    }
}
