/*
 * Declares the contract for a feature flag service: setup and reset, user identification, and
 * boolean, integer or JSON lookups keyed by AppFeature.
 */
namespace Obvetix.Native.Shared
{
    public interface IAppFeatureFlagService
    {
        public bool IsFeatureEnabled(AppFeature appFeature, bool isEnabledByDefault = false);
        public TReturnType GetJsonVariation<TReturnType>(AppFeature appFeature);
        public int GetIntVariation(AppFeature appFeature);
        public void Initialize();
        public bool IdentifyUser();
        public void Reset();
    }
}
