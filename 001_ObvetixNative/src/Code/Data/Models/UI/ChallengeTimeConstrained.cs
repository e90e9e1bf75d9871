/*
 * Adds a once-per-second countdown to a challenge that has an expiry time. StartCountdownTimer
 * refreshes the text once and then starts a dispatcher timer, and each tick queues
 * ApplyCountdownText on the main thread. StopCountdownTimer only clears flags, and the timer
 * removes itself at its next tick. ApplyCountdownText does nothing here, so subclasses have to
 * fill in CountdownText and CountdownSummaryText.
 */
using System;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI.Interfaces;
using Suzy.SDK.Models;
using Microsoft.Maui.Dispatching;

namespace Obvetix.Native.Data.Models.UI
{
    public class ChallengeTimeConstrained : Challenge, IChallengeTimeConstrained
    {
        #region Protected Fields
        protected bool _shouldContinueTimer = true;
        /// <summary>
        /// Set only on the first tick, not in StartCountdownTimer. A second start within the first
        /// second gets past this check and is then stopped by the IsRunning check in StartTimer.
        /// </summary>
        protected bool _hasRunningTimer = false;
        #endregion

        #region Functions And Methods
        private IDispatcherTimer _timer;


        string _countdownSummaryText;
        string _countdownText;
        public string CountdownSummaryText
        {
            get { return _countdownSummaryText; }
            set
            {
                SetProperty(ref _countdownSummaryText, value);
            }
        }

        public string CountdownText
        {
            get { return _countdownText; }
            set
            {
                SetProperty(ref _countdownText, value);
            }
        }

        public void StartCountdownTimer()
        {
            ExecuteMethod(nameof(StartCountdownTimer), () =>
            {
                if (_hasRunningTimer)
                {
                    return;
                }
                // Challenges without expires_utc get no countdown and no timer.
                if (!this.UserTrackChallenge.expires_utc.HasValue)
                {
                    return;
                }

                _shouldContinueTimer = true;
                ApplyCountdownText();

                StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    _hasRunningTimer = true;

                    Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                    {
                        ApplyCountdownText();
                    });
                    // Returning false tells StartTimer to detach and stop the timer. This is how
                    // StopCountdownTimer's flag ends the loop, at most one second later.
                    return _shouldContinueTimer;
                });
            });
        }

        public void StopCountdownTimer()
        {
            ExecuteMethod(nameof(StopCountdownTimer), () =>
            {
                // Nothing is stopped directly. If Start is called again before the next tick,
                // _shouldContinueTimer is set back to true and the existing timer keeps going.
                _shouldContinueTimer = false;
                _hasRunningTimer = false;
            });
        }

        protected virtual void ApplyCountdownText()
        {

        }

        void StartTimer(TimeSpan timeSpan, Func<bool> func)
        {
            ExecuteBeginMethodOnUI(nameof(StartTimer), () =>
            {
                // At most one timer runs per instance, so a repeat start while one is running is
                // ignored.
                if (this._timer != null && this._timer.IsRunning)
                {
                    return;
                }

                // Needs a dispatcher on the current thread, and gives up without a timer when
                // there is none.
                this._timer = Dispatcher.GetForCurrentThread().CreateTimer();
                if (this._timer == null)
                {
                    return;
                }

                this._timer.Interval = timeSpan;

                void tickMethod(object _, EventArgs _1)
                {
                    var value = func();

                    if (!value)
                    {
                        // The handler is removed before the timer is stopped and cleared, so a
                        // later start creates a fresh timer without a stale handler.
                        this._timer.Tick -= tickMethod;
                        this._timer.Stop();
                        this._timer = null;
                    }
                }

                this._timer.Tick += tickMethod;

                this._timer.Start();
            });
        }
        #endregion
    }
}
