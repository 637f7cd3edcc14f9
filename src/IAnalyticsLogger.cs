/*
 * Analytics contract on top of ILogger's lifecycle: user email and custom properties, app version
 * and reseller context, and event and exception recording. Analytics implements it over Countly.
 */
using System;
using System.Collections.Generic;
using CountlySDK.Entities;

namespace Logger
{
    public interface IAnalyticsLogger: ILogger
    {
        string Email
        {
            get;
            set;
        }

        string GetCustomProperty(string propertyName);

        void AddCustomProperty(string propertyName, string propertyValue);

        string AppVersion
        {
            get;
            set;
        }

        string Reseller
        {
            get;
            set;
        }

        void RecordEvent(string eventName);

        /// <summary>
        /// Values are plain objects; Analytics turns each into a string before recording.
        /// </summary>
        void RecordEvent(string eventName, IDictionary<string, object> valuePairs);

        void RecordException(Exception exception, Dictionary<string,string> valuePairs = null, bool isUnhandled = false);
    }
}
