using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Obvetix.Native.Controls;
using Obvetix.Native.Core.Utilities;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;
using EditText = Android.Widget.EditText;
using TextView = Android.Widget.TextView;

namespace Obvetix.Native.Handlers
{
    public class FlexibleEditorHandler : ViewHandler<FlexibleEditor, FormsEditText>
    {
        #if ANDROID
        public static PropertyMapper<FlexibleEditor, FlexibleEditorHandler> PropertyMapper = new PropertyMapper<FlexibleEditor, FlexibleEditorHandler>(ViewHandler.ViewMapper)
        {
            ["DismissOnReturn"] = MapDismissOnReturn,
            ["MinHeight"] = MapMinHeight,
            ["MaxHeight"] = MapMaxHeight
        };

        public FlexibleEditorHandler() : base(PropertyMapper)
        {
        }

        protected override FormsEditText CreatePlatformView()
        {
            return new(Context);
        }

        protected override void ConnectHandler(FormsEditText platformView)
        {
            CoreUtility.ExecuteMethod(nameof(FlexibleEditorHandler) + "." + nameof(ConnectHandler), () =>
            {
                var borderDrawable = new GradientDrawable();
                borderDrawable.SetColor((int)AColor.Transparent);
                PlatformView.Background = borderDrawable;

                ApplyDismissLogic(platformView, VirtualView);
                base.ConnectHandler(platformView);
            });
        }

        protected override void DisconnectHandler(FormsEditText platformView)
        {
            CoreUtility.ExecuteMethod(nameof(FlexibleEditorHandler) + "." + nameof(DisconnectHandler), () => {
                PlatformView.AfterTextChanged -= EditText_AfterTextChanged;
                base.DisconnectHandler(platformView);
            });
        }

        private static void EditText_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            CoreUtility.ExecuteMethod(nameof(FlexibleEditorHandler) + "." + nameof(EditText_AfterTextChanged), () => {
                if (sender is FormsEditText editText && editText.Text.Contains("\n"))
                {
                    editText.Text = editText.Text.Replace("\n", "");
                    HideKeyboard();
                    editText.ClearFocus();
                }
            });
        }
        
        public static void HideKeyboard()
        {
            CoreUtility.ExecuteMethod(nameof(FlexibleEditorHandler) + "." + nameof(HideKeyboard), () =>
            {
                KeyboardUtility.HideKeyboard();
            });
        }

        private static void ApplyDismissLogic(FormsEditText platformView, FlexibleEditor view)
        {
            CoreUtility.ExecuteMethod(nameof(FlexibleEditorHandler) + "." + nameof(ApplyDismissLogic), () => {
                platformView.AfterTextChanged -= EditText_AfterTextChanged;
                if (view.DismissOnReturn)
                {
                    platformView.AfterTextChanged += EditText_AfterTextChanged;
                }
            });
        }

        private static void ApplyHeightLogic(FlexibleEditorHandler handler, FlexibleEditor view)
        {
            CoreUtility.ExecuteMethod(nameof(FlexibleEditorHandler) + "." + nameof(ApplyHeightLogic), () => {
                if (view.MaxHeight > 0)
                {
                    handler.PlatformView.SetMaxHeight(view.MaxHeight);
                }
                else
                {
                    handler.PlatformView.SetMaxHeight(-1);
                }

                if (view.MinHeight > 0)
                {
                    handler.PlatformView.SetMinHeight(view.MinHeight);
                }
                else
                {
                    handler.PlatformView.SetMinHeight(-1);
                }
            });
        }

        public static void MapDismissOnReturn(FlexibleEditorHandler handler, FlexibleEditor view)
        {
            CoreUtility.ExecuteMethod(nameof(FlexibleEditorHandler) + "." + nameof(MapDismissOnReturn), () =>
            {
                ApplyDismissLogic(handler.PlatformView, view);
            });
        }

        public static void MapMaxHeight(FlexibleEditorHandler handler, FlexibleEditor view)
        {
            CoreUtility.ExecuteMethod(nameof(FlexibleEditorHandler) + "." + nameof(MapMaxHeight), () => 
            {
                ApplyHeightLogic(handler, view);
            });
        }

        public static void MapMinHeight(FlexibleEditorHandler handler, FlexibleEditor view)
        {
            CoreUtility.ExecuteMethod(nameof(FlexibleEditorHandler) + "." + nameof(MapMinHeight), () =>
            {
                ApplyHeightLogic(handler, view);
            });
        }

        #endif
    }
}
