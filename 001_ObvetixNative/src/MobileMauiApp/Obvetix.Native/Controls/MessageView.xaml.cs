/*
 * Shows a message text together with an icon glyph. The Icon bindable property selects a glyph
 * string, which is written into the named element messageIcon. This happens once in the
 * constructor and again whenever Icon changes, detected through OnPropertyChanged. Both steps run
 * inside the base class's ExecuteMethod wrapper.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using System.Runtime.CompilerServices;

namespace Obvetix.Native.Controls
{
    public partial class MessageView : BaseContentView
    {
        public static readonly BindableProperty MessageProperty = BindableProperty.Create(nameof(Message), typeof(string), typeof(MessageView), null, BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(MessageViewIconKind), typeof(MessageView), null, BindingMode.OneWay, null, null, null, null, null);

        public MessageView() : base(nameof(MessageView))
        {
            InitializeComponent();
            // Runs after InitializeComponent, because messageIcon must exist before its text can
            // be set.
            ApplyMessageIcon();
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public MessageViewIconKind Icon
        {
            get { return (MessageViewIconKind)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {

            ExecuteMethod(nameof(OnPropertyChanged), () =>
            {
                base.OnPropertyChanged(propertyName);

                // Only an Icon change refreshes the glyph; Message changes get just the base
                // handling.
                if (propertyName == nameof(Icon))
                {
                    ApplyMessageIcon();
                }

            });

        }

        protected void ApplyMessageIcon()
        {
            ExecuteMethod(nameof(ApplyMessageIcon), () =>
            {
                // Any value other than bookmark or checkmark matches no case, so the previously
                // set glyph text stays unchanged.
                switch (Icon)
                {
                    case MessageViewIconKind.bookmark:
                        this.messageIcon.Text = ObveTixIcons.Bookmark;
                        break;
                    case MessageViewIconKind.checkmark:
                        this.messageIcon.Text = ObveTixIcons.Check;
                        break;
                }
            });
        }
    }
}
