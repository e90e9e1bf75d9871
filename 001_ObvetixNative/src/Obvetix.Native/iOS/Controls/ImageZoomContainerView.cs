/*
 * Makes a single content view zoomable by pinch and double tap and movable by pan, and turns a
 * horizontal drag on unzoomed content into a swipe command. InitializeView makes sure there is a
 * pinch, a pan and a double-tap recognizer. OnBindingContextChanged then detaches or reattaches
 * their handlers. The handlers share _isZoomed: pinch and tap set it, and pan reads it to choose
 * between firing a swipe and moving the content. Moving is done by shifting AnchorX/AnchorY, so
 * scaled content slides around its scale origin instead of being translated.
 */
using System;
using System.Linq;
using Obvetix.Native.Core.Elements;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Controls
{
    public class ImageZoomContainerView : BaseContentView
    {
        public static readonly BindableProperty SwipeCommandProperty =
            BindableProperty.Create("SwipeCommand", typeof(System.Windows.Input.ICommand), typeof(ImageZoomContainerView), null, BindingMode.OneWay);

        public static readonly BindableProperty HasBeenTouchedProperty =
            BindableProperty.Create("HasBeenTouched", typeof(bool), typeof(ImageZoomContainerView), null, BindingMode.OneWay);

        /// <summary>
        /// A pan counts as a swipe once its horizontal total passes 50 units either way, and only
        /// while the content is not zoomed.
        /// </summary>
        private const double SWIPE_LEFT_THRESHOLD = -50;
        private const double SWIPE_RIGHT_THRESHOLD = 50;

        /// <summary>
        /// Pinching may overshoot the limits by 0.15 (from 0.85 to 4.15) and springs back to 1 or 4
        /// when the gesture completes. A double tap jumps to MED_SCALE.
        /// </summary>
        private const double MIN_SCALE = 1;
        private const double MED_SCALE = 2.5;
        private const double MAX_SCALE = 4;
        private const double OVERSHOOT = 0.15;

        /// <summary>
        /// _startScale is the content scale when a pinch starts. _lastScale is the gesture scale
        /// from the previous pinch event, used to reject sudden jumps.
        /// </summary>
        double _startScale, _lastScale;
        double _startX, _startY;
        bool _isZoomed;
        /// <summary>
        /// _canSwipe limits each pan to one swipe command. It is set again when a pan starts, ends
        /// or is cancelled.
        /// </summary>
        bool _canSwipe;

        PinchGestureRecognizer _pinchGesture;
        PanGestureRecognizer _panGesture;
        TapGestureRecognizer _tapGesture;

        public ImageZoomContainerView() : base(nameof(ImageZoomContainerView))
        {
            InitializeView();
        }

        public System.Windows.Input.ICommand SwipeCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(SwipeCommandProperty);
            set => SetValue(SwipeCommandProperty, value);
        }

        public bool HasBeenTouched
        {
            get => (bool)GetValue(HasBeenTouchedProperty);
            set => SetValue(HasBeenTouchedProperty, value);
        }

        protected void InitializeView()
        {
            ExecuteMethod(nameof(InitializeView), () =>
            {
                // A recognizer already in GestureRecognizers is reused without a handler here; it
                // gets one only when OnBindingContextChanged runs with a non-null context.
                _pinchGesture = GestureRecognizers.FirstOrDefault(x => x is PinchGestureRecognizer) as PinchGestureRecognizer;

                if (_pinchGesture == null)
                {
                    _pinchGesture = new PinchGestureRecognizer { };
                    _pinchGesture.PinchUpdated += OnPinchUpdated;

                    GestureRecognizers.Add(_pinchGesture);
                }

                _panGesture = GestureRecognizers.FirstOrDefault(x => x is PanGestureRecognizer) as PanGestureRecognizer;

                if (_panGesture == null)
                {
                    _panGesture = new PanGestureRecognizer();
                    _panGesture.PanUpdated += OnPanUpdated;

                    GestureRecognizers.Add(_panGesture);
                }

                _tapGesture = GestureRecognizers.FirstOrDefault(x => x is TapGestureRecognizer) as TapGestureRecognizer;

                if (_tapGesture == null)
                {
                    _tapGesture = new TapGestureRecognizer();
                    _tapGesture.Tapped += OnTapped;
                    _tapGesture.NumberOfTapsRequired = 2;

                    GestureRecognizers.Add(_tapGesture);
                }
            });
        }

        protected override void OnBindingContextChanged()
        {
            ExecuteMethod(nameof(OnBindingContextChanged), () =>
            {
                base.OnBindingContextChanged();

                // Clearing the binding context unhooks all three handlers, so the view stops
                // reacting to gestures.
                if (BindingContext == null)
                {
                    if (_pinchGesture != null)
                    {
                        _pinchGesture.PinchUpdated -= OnPinchUpdated;
                    }

                    if (_panGesture != null)
                    {
                        _panGesture.PanUpdated -= OnPanUpdated;
                    }

                    if (_tapGesture != null)
                    {
                        _tapGesture.Tapped -= OnTapped;
                    }
                }
                else
                {
                    if (_pinchGesture != null)
                    {
                        // Removing before adding leaves exactly one subscription, however many
                        // times a non-null context is set.
                        _pinchGesture.PinchUpdated -= OnPinchUpdated;
                        _pinchGesture.PinchUpdated += OnPinchUpdated;
                    }

                    if (_panGesture != null)
                    {
                        _panGesture.PanUpdated -= OnPanUpdated;
                        _panGesture.PanUpdated += OnPanUpdated;
                    }

                    if (_tapGesture != null)
                    {
                        _tapGesture.Tapped -= OnTapped;
                        _tapGesture.Tapped += OnTapped;
                    }
                }
            });
        }

        public void ResetView()
        {
            ExecuteMethod(nameof(ResetView), () =>
            {
                // Returns the content to scale 1, centred anchor and no translation, and clears
                // _isZoomed so pans fire swipes again.
                Content.TranslationY = 0;
                Content.TranslationX = 0;
                Content.Scale = 1;
                Content.AnchorX = 0.5;
                Content.AnchorY = 0.5;
                Content.Scale = 1;
                _isZoomed = false;
            });
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint) 
        {
            return ExecuteFunction(nameof(OnMeasure), () =>
            {
                // Every measure discards the current zoom and pan, so layout uses the unscaled
                // content. Anchors go to the top-left corner here, not to the centre as in
                // ResetView.
                Content.Scale = 1;
                Content.TranslationX = Content.TranslationY = 0;
                Content.AnchorX = Content.AnchorY = 0;

                return base.OnMeasure(widthConstraint, heightConstraint);
            });
        }
        void OnTapped(object sender, EventArgs args)
        {
            ExecuteMethod(nameof(OnTapped), () =>
            {
                HasBeenTouched = true;

                // Below 2.5 the tap animates to 2.5 around the centre over 250 ms; at 2.5 or above
                // it resets. For example, after a pinch to 4, a double tap returns to 1.
                if(Content.Scale < MED_SCALE)
                {
                    Content.AnchorX = 0.5;
                    Content.AnchorY = 0.5;
                    Content.ScaleTo(MED_SCALE, 250, Easing.SpringOut);
                    _isZoomed = true;
                }
                else
                {
                    ResetView();
                }
            });
        }

        protected void OnPanUpdated(object sender, PanUpdatedEventArgs args)
        {
            ExecuteMethod(nameof(OnPanUpdated), () =>
            {
                switch (args.StatusType)
                {
                    case GestureStatus.Started:

                        // Stores the anchor's distance from the right and bottom edges. With
                        // AnchorX 0.5 and width 400, _startX is 200.
                        _startX = (1 - Content.AnchorX) * Content.Width;
                        _startY = (1 - Content.AnchorY) * Content.Height;
                        _canSwipe = true;

                        break;

                    case GestureStatus.Running:

                        // Unzoomed, the first drag past the threshold executes SwipeCommand with
                        // Right or Left. After it fires, _canSwipe is false, so the rest of that
                        // drag takes the anchor branch.
                        if (_isZoomed == false && _canSwipe)
                        {
                            if (args.TotalX > SWIPE_RIGHT_THRESHOLD)
                            {
                                _canSwipe = false;
                                SwipeCommand?.Execute(SwipeDirection.Right);
                            }

                            else if (args.TotalX < SWIPE_LEFT_THRESHOLD)
                            {
                                _canSwipe = false;
                                SwipeCommand?.Execute(SwipeDirection.Left);
                            }
                        }
                        else
                        {
                            // Converts the drag into a new anchor, kept within 0 to 1. With
                            // _startX 200, width 400 and a drag of 100 to the right, AnchorX
                            // becomes 1 - 300/400 = 0.25, so the content moves right.
                            Content.AnchorX = Clamp(1 - (_startX + args.TotalX) / Content.Width, 0, 1);
                            Content.AnchorY = Clamp(1 - (_startY + args.TotalY) / Content.Height, 0, 1);

                        }

                        break;

                    // Completed and Canceled both land here.
                    default: _canSwipe = true; break;
                }
            });
        }

        private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs args)
        {
            ExecuteMethod(nameof(OnPinchUpdated), () =>
            {
                HasBeenTouched = true;

                switch (args.Status)
                {
                    case GestureStatus.Started:
                        _lastScale = args.Scale;
                        _startScale = Content.Scale;
                        Content.AnchorX = args.ScaleOrigin.X;
                        Content.AnchorY = args.ScaleOrigin.Y;
                        break;

                    case GestureStatus.Running:
                        // Drops negative readings and any change larger than 30% of the last
                        // scale. With _lastScale 1.0, a reading of 1.4 is dropped and _isZoomed
                        // cleared. The return leaves the handler without updating _lastScale.
                        if (args.Scale < 0 || Math.Abs(_lastScale - args.Scale) > ((_lastScale * 1.3) - _lastScale))
                        {
                            _isZoomed = false;
                            return;
                        }
                        else
                        {
                            _isZoomed = true;

                            _lastScale = args.Scale;

                            // Adds this event's change, weighted by the scale at pinch start. With
                            // _startScale 2 and args.Scale 1.05, the scale grows by 0.1.
                            var newScale = Content.Scale + ((args.Scale - 1) * _startScale);

                            Content.Scale = Clamp(newScale, MIN_SCALE - OVERSHOOT, MAX_SCALE + OVERSHOOT);
                            
                            break;
                        }

                    case GestureStatus.Completed:
                        // Ending between 1 and 4 leaves the scale, and the _isZoomed value from
                        // the last running event, as they are.
                        if (Content.Scale > MAX_SCALE)
                        {
                            _isZoomed = true;
                            Content.ScaleTo(MAX_SCALE, 250, Easing.SpringOut);
                        }
                        else if (Content.Scale < MIN_SCALE)
                        {
                            Content.ScaleTo(MIN_SCALE, 250, Easing.SpringOut);
                            _isZoomed = false;
                        }
                        break;
                }

            });
        }

        /// <summary>
        /// Returns minimum when value is below it, maximum when above, and value otherwise. For
        /// example, Clamp(1.2, 0, 1) gives 1.
        /// </summary>
        T Clamp<T>(T value, T minimum, T maximum) where T : System.IComparable
        {
            return ExecuteFunction(nameof(Clamp), () =>
            {
                return value.CompareTo(minimum) < 0 ? minimum :
                    value.CompareTo(maximum) > 0 ? maximum : value;
            });
        }
    }
}
