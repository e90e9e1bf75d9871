/*
 * Application-wide contract holding the current swatch, culture name, AppConfig and data store. It
 * also holds the user, mission, network, profile, reward, tile, authorize and challenge protocol
 * objects. Alongside these it declares lifecycle hooks for start, resume and sleep. Session start
 * takes a UserSlim and session end takes a redirect flag. Further members cover sign-out,
 * app-update checks and ban handling.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Interfaces;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Responses;
using State = Obvetix.Native.Data.Models.UI.State;

namespace Obvetix.Native.Core.Interfaces;

public interface IObvetixApplication
{
    AppSwatch Swatch { get; }

    AppLeaveReason RecentAppLeaveReason { get; set; }

    string CurrentCultureName { get; }

    IUserProtocol UserProtocol { get; }

    IMissionProtocol MissionProtocol { get; }

    INetworkProtocol NetworkProtocol { get; }

    IProfileProtocol ProfileProtocol { get; }

    IRewardProtocol RewardProtocol { get; }

    ITileProtocol TileProtocol { get; }

    IAuthorizeProtocol AuthorizeProtocol { get; }

    IChallengeProtocol ChallengeProtocol { get; }

    IObvetixData Data { get; }

    /// <summary>
    /// VerisoulUrl can only be read, while VerisoulSessionID can also be set through this
    /// interface.
    /// </summary>
    public string VerisoulUrl { get; }

    public string VerisoulSessionID { get; set; }

    public bool WasLoggedOutAutomatically { get; set; }

    /// <summary>
    /// reason is optional and defaults to an empty string.
    /// </summary>
    void Outdated(string reason = "");

    void OnStart();

    void OnResume();

    void OnSleep();

    public AppConfig AppConfig { get; set; }

    public bool ShowInstructionalMsg { get; set; }

    public void EnsureCacheDataIsUpdated();

    void StartSession(UserSlim user);

    /// <summary>
    /// redirect defaults to true, so callers must pass false explicitly to end a session without
    /// it.
    /// </summary>
    void EndSession(bool redirect = true);

    /// <summary>
    /// State here is the Data.Models.UI type fixed by the using alias at the top of the file.
    /// </summary>
    State GetAppState();

    Task<ItemResult<UpdateRequiredInfo>> GetIsAppUpdateRequiredAsync();

    /// <summary>
    /// Both arguments are optional: the message defaults to empty and the status to
    /// UserStatus.Banned.
    /// </summary>
    Task ProcessUserBannedOrDisabledAsync(string message = "", UserStatus userStatus = UserStatus.Banned);

    public void SignOut();

    public void ProcessVerisoulResponse(string responseJsonData);
}
