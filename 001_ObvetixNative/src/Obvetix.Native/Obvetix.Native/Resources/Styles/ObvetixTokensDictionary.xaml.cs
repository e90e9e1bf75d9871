namespace FensaNex
{
    public partial class ObvetixTokensDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        public ObvetixTokensDictionary()
        {
            InitializeComponent();
        }
    }
}
