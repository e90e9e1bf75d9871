/*
 * Carries an async command for the receiver to run after it closes.
 */
using CommunityToolkit.Mvvm.Input;

namespace Obvetix.Native.Core.Parameters;
public class GetVerifiedParameters
{
    public IAsyncRelayCommand AfterClosedCommand { get; set; }
}
