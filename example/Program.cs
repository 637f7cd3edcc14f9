/*
 * Runs the analytics logger once through its lifecycle on the shared Analytics.Instance. It sets
 * AppVersion and Reseller, then calls CreateLogger, records events, profile data and a caught
 * exception, and ends with DisposeLogger, which sends the session-end request.
 */
using Logger;
using System;
using System.Collections.Generic;

IAnalyticsLogger logger = Analytics.Instance;
logger.AppVersion = "1.0.0";
logger.Reseller = "Example Reseller";
// AppVersion is set first because CreateLogger's begin-session request carries it; the tests see
// app_version=2.1 after AppVersion = "2.1".
logger.CreateLogger();
Console.WriteLine("Device id: " + Analytics.DeviceId);

logger.RecordEvent(Analytics.Event.FirstLaunch);
logger.RecordEvent(Analytics.Event.PresetSaved, new Dictionary<string, object>
{
    { Analytics.Property.Preset, "Rock" },
    { Analytics.Property.EffectIntensity, 0.5 }
});

logger.Email = "user@example.com";
logger.AddCustomProperty(Analytics.Property.AccountType, Analytics.AccountType_Email);
Console.WriteLine("Email: " + logger.Email);
Console.WriteLine(Analytics.Property.AccountType + ": " + logger.GetCustomProperty(Analytics.Property.AccountType));

try
{
    throw new InvalidOperationException("Example failure");
}
catch (Exception e)
{
    logger.RecordException(e, new Dictionary<string, string> { { Analytics.Property.Context, "Example" } });
}

await logger.DisposeLogger();
