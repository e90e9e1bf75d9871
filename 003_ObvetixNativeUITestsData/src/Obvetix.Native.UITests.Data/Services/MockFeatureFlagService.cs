using System;
using System.Collections.Generic;
using Obvetix.Native.Shared;
using Newtonsoft.Json;

namespace Obvetix.Native.UITests.Data.Services;

public class MockFeatureFlagService : IAppFeatureFlagService
{
    private readonly List<AppFeature> _enabledFeatures = new();
    private string _specialTileJson;
    private string _holidayStreakMilestonesJson;

    public void EnableFeature(AppFeature appFeature)
    {
        _enabledFeatures.Add(appFeature);
    }

    public bool IsFeatureEnabled(AppFeature appFeature, bool isEnabledByDefault = false)
    {
        // isEnabledByDefault is not consulted, so features never passed to EnableFeature report
        // false.
        if (_enabledFeatures.Contains(appFeature))
            return true;

        return false;
    }

    public TReturnType GetJsonVariation<TReturnType>(AppFeature appFeature)
    {
        if (appFeature == AppFeature.HolidayStreakMilestones)
        {
            if (IsFeatureEnabled(appFeature)) 
                return JsonConvert.DeserializeObject<TReturnType>(_holidayStreakMilestonesJson);
            
            // A disabled holiday milestone feature yields an empty List<HolidayStreakMilestone>
            // instead of deserialized JSON.
            return (TReturnType)Activator.CreateInstance(typeof(List<HolidayStreakMilestone>));
        }

        return JsonConvert.DeserializeObject<TReturnType>("");
    }

    public int GetIntVariation(AppFeature appFeature)
    {
        return 0;
    }

    public void Initialize()
    {
    }

    public bool IdentifyUser()
    {
        return true;
    }

    public void Reset()
    {
    }
    
    /// <summary>
    /// Wraps the milestone in a one-element list and replaces any earlier JSON, so only the last
    /// call counts.
    /// </summary>
    public void SetHolidayMilestoneJsonVariation(HolidayStreakMilestone holidayMilestone)
    {
        var holidayMilestones = new List<HolidayStreakMilestone> {holidayMilestone};
        _holidayStreakMilestonesJson = JsonConvert.SerializeObject(holidayMilestones);
    }
}
