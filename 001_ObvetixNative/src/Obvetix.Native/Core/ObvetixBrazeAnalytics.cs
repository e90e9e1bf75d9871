#if ANDROID
using Android.Content;
using Com.Braze;
using Com.Braze.Models.Outgoing;
using System;
using System.Collections.Generic;
#endif

namespace Obvetix.Native.Core;

public class ObvetixBrazeAnalytics : BaseClass, Obvetix.Native.Core.Interfaces.IObvetixBrazeAnalytics
{
	public Context AppContext => Microsoft.Maui.ApplicationModel.Platform.AppContext;

	public void ChangeUser(string userId)
	{
		ExecuteMethod(nameof(ChangeUser), () =>
		{
			Braze.GetInstance(AppContext)?.ChangeUser(userId);
		});
	}

	public void LogCustomEvent(string eventName, Dictionary<string, object> values = null)
	{
		ExecuteMethod(nameof(LogCustomEvent), () =>
		{
			var props = new BrazeProperties();
			if (values is not null)
			{
				foreach (var kvp in values)
				{
					props.AddProperty(kvp.Key, kvp.Value.ToString());
				}
			}

			Braze.GetInstance(AppContext)?.LogCustomEvent(eventName, props);
		});
	}

	public void Flush()
	{
		ExecuteMethod(nameof(Flush), () =>
		{
			Braze.GetInstance(AppContext)?.RequestImmediateDataFlush();
		});
	}
}
