/*
 * Contract for checking feature toggles per AppFeature, reading JSON variations, and setting up
 * and resetting user identity.
 */
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Core.Interfaces;

public interface IAppFeatureFlagService
{
    bool IsFeatureEnabled(AppFeature appFeature, bool isEnabledByDefault = false);
    TReturnType GetJsonVariation<TReturnType>(AppFeature appFeature);
    void Initialize();
    bool IdentifyUser();
    void Reset();
}
