/*
 * Parameter bag for an error popup: title, body and two button captions, each with a command. Only
 * the primary command also takes a parameter object.
 */
using System.Windows.Input;

namespace Obvetix.Native.Core.Parameters
{
    public class ErrorPopupParameters
    {
        public string Text_Title { get; set; }
        public string Text_Body {get;set;}
        public string Text_PrimaryButton { get; set; }
        public string Text_SecondaryButton { get; set; }

        public ICommand PrimaryButtonCommand { get; set; }
        public object PrimaryButtonCommandParameter { get; set; }
        public ICommand SecondaryButtonCommand { get; set; }
    }
}
