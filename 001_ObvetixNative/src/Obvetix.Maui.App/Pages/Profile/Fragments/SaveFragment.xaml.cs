/*
 * Profile fragment view that exposes its binding context as the profile save view model through
 * the fragment interface.
 */
using Obvetix.Native.Controls.Cards;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Profile;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Profile.Fragments;

public partial class SaveFragment : BaseContentView, IProfileFragment
{
    public SaveFragment() : base(nameof(SaveFragment))
    {
        InitializeComponent();
    }
    
    /// <summary>
    /// The cast throws if BindingContext is another type, and gives null while unset.
    /// </summary>
    public IProfileContentViewModel ViewModel => (ProfileSaveViewModel) BindingContext;
}
