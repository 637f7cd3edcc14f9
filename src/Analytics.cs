/*
 * Sends app usage events, exceptions and user details to a Countly server. The nested Event and
 * Property classes hold the strings callers pass as event names and segmentation keys.
 * CreateLogger must run first: it starts the SDK with the app key, server and AppVersion, begins a
 * session and stores the device id in the static DeviceId. DisposeLogger ends that session. Both
 * RecordEvent overloads attach Reseller to each event and record a count of one, while Email and
 * the custom property methods read and write Countly's global user details.
 */
using CountlySDK;
using CountlySDK.Entities;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Logger
{
    public class Analytics : IAnalyticsLogger
    {
        private static readonly string ServerUrl = "https://analytics.example";
        /// <summary>
        /// Shared instance; the AppVersion and Reseller set on it are the values CreateLogger and
        /// RecordEvent read.
        /// </summary>
        public static readonly Analytics Instance = new Analytics();
        // Event
        public static class Event
        {
            /// <summary>
            /// Event names passed as the first argument of RecordEvent; the text is what gets
            /// recorded, so editing a value records future events under a different name.
            /// </summary>
            public static readonly string FirstLaunch = "First Launch";

            public static readonly string OnboardingContinue = "Onboarding: Continue";

            public static readonly string InstallDriver = "Install Driver";

            public static readonly string WatchIntro = "Watch Intro";

            public static readonly string StartBoomin = "Onboarding: Start Boomin";

            public static readonly string OnboardingSkip = "Onboarding: Skip";

            public static readonly string OnboardingReplay = "Onboarding: Replay";

            public static readonly string MainWindowClosed = "Boom Main Window Closed";

            public static readonly string SpeakerSettingsClosed = "3D settings screen closed";

            public static readonly string LaunchScreen = "Launch Screen";

            public static readonly string SignupScreen = "Sign Up Screen";

            public static  readonly string SigninScreen = "Sign In Screen";

            public static readonly string ForgotPasswordScreen = "Forgot Password Screen";

            public static readonly string ConfirmationScreen = "Confirmation Screen";

            public static readonly string OfferNotification = "Offer Notification";

            public static readonly string About = "About";

            public static readonly string Settings = "Settings";

            public static readonly string Help = "Help";

            public static readonly string TrialExpiryPopup = "Trial Expiry Popup";

            public static readonly string ProfileScreen = "Profile Screen";

            public static readonly string BuyPopup = "Buy Dialog";

            public static readonly string PurchaseStarted = "Purchase Started";

            public static readonly string PurchaseSuccessful = "Purchase Completed";

            public static readonly string Login = "Login";

            public static readonly string LoginSuccess = "Login Success";

            public static readonly string AccountCreated = "Account Created";

            public static readonly string OfferReceived = "Offer Received";

            public static readonly string PresetSaved = "Preset Saved";

            public static readonly string Feedback = "Feedback";

            public static string DriverDownload = "Download Driver";

            public static string WelcomeScreen = "Welcome Screen";

            public static string OnboardingScreen = "Onboarding Screen";

            public static readonly string UpdateNotification = "Update Notification";

            public static readonly string TogglePlayer = "Toggle Player";

            public static readonly string Player = "Player";
        }

        // Properties
        public static class Property
        {
            /// <summary>
            /// Keys for the dictionaries passed to RecordEvent(string, IDictionary); like event
            /// names, the text itself is what is recorded.
            /// </summary>
            public static readonly string EffectState = "Boom Effect state";

            public static readonly string Volume = "Windows system volume";

            public static readonly string HeadphoneType = "Headphone Type";

            public static readonly string ActiveEffect = "Effect Name";

            public static readonly string EffectIntensity = "Effect Intensity";

            public static readonly string EQState = "EQ state";

            public static readonly string AdvancedMode = "Advanced mode state";

            public static readonly string ActivePreset = "Active preset";

            public static readonly string Preset = "Preset";

            public static readonly string AccountType = "Account Type";

            public static readonly string Context = "Context";

            public static readonly string Action = "User Action";

            public static readonly string Days = "Days";

            public static readonly string Date = "Date";

            public static readonly string ProductId = "Product ID";

            public static readonly string Quantity = "Quantity";

            public static readonly string Coupon = "Coupon";

            public static readonly string PurchaseCompleted = "Purchase Completed";

            public static readonly string StoreVendor = "Store Vendor";

            /// <summary>
            /// Added to every event by both RecordEvent overloads, paired with the current Reseller
            /// value.
            /// </summary>
            public static readonly string Reseller = "reseller";

            public static readonly string OnboardingSkipVideoTime = "Onboarding Skip Video Time";

            public static readonly string TrialState = "Trial State";

            public static readonly string EQValues = "EQ Values";

            public static readonly string CurrentVersion = "Current Version";

            public static readonly string UpdateVersion = "Update Version";

            public static readonly string CampaignName = "Campaign Name";

            public static readonly string Campaign = "Campaign";

            public static readonly string PlayerPlaying = "Player Playing";

            public static readonly string Playing = "Playing";

            public static readonly string Radio = "Radio";

            public static readonly string Media = "Media";
        }

        /// <summary>
        /// More string constants for callers to use as event names or segmentation values; nothing
        /// in this class reads them.
        /// </summary>
        public static readonly string AccountType_Email = "Email";

        public static readonly string AccountType_Facebook = "Facebook";

        public static readonly string AccountType_Google = "Google";

        public static readonly string UserAction_CreateAccount = "Create Account";

        public static readonly string UserAction_Buy = "Buy";

        public static readonly string UserAction_SignIn = "Sign In";

        public static readonly string UserAction_Skip = "Skip";

        public static readonly string UserAction_SignUp = "SignUp";

        public static readonly string UserAction_Back = "Back";

        public static readonly string UserAction_Facebook = "Facebook";

        public static readonly string UserAction_Google = "Google";

        public static readonly string UserAction_Like = "Like";

        public static readonly string UserAction_Follow = "Follow";

        public static readonly string UserAction_Support = "Support";

        public static readonly string UserAction_DownloadManual = "Download Manual";

        public static readonly string Loopback_Login_Success = "Loopback: Login Success";

        public static readonly string Loopback_Success = "Loopback: Success";

        public static readonly string Tray_Left_Click = "Tray : Left Click";

        public static readonly string MainWindowVisibility = "Main Window Visibility";

        public static readonly string UserAction_Logout = "Logout";

        public static readonly string UserAction_SendForgotPassword = "Password Send";

        public static readonly string UserAction_ResendEmail = "Resend Email";

        public static readonly string UserAction_Download = "Download";

        public static readonly string UserAction_Cancel = "Cancel";

        public static readonly string Expired = "Expired";

        public static readonly string DefaultTrial = "Default Trial";

        public static readonly string ExtendedTrial = "Extended Trial";

        /// <summary>
        /// Read only while CreateLogger builds its config, so it must be set before that call;
        /// later changes do not reach the SDK.
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// Read on every RecordEvent call, so a change applies from the next recorded event.
        /// </summary>
        public string Reseller { get; set; }

        /// <summary>
        /// Static and null until CreateLogger has finished initialising the SDK and fetched the id.
        /// </summary>
        public static string DeviceId { get; set; }

        private static string AppKey = "YOUR_APP_KEY";
        /// <summary>
        /// Being async void, this returns to the caller at the first await, so the session and
        /// DeviceId may not be ready yet when it returns, and there is no task to wait on.
        /// </summary>
        public async void CreateLogger()
        {
            CountlyConfig config = new CountlyConfig()
            {
                appKey = AppKey,
                serverUrl = ServerUrl,
                appVersion = AppVersion,
                deviceIdMethod = Countly.DeviceIdMethod.multipleWindowsFields
            };

            // The steps below run only after Init completes, so the session and device id query
            // use the configured SDK.
            await Countly.Instance.Init(config);

            Countly.Instance.SessionBegin();

            DeviceId = await Countly.GetDeviceId();

            // Set last, so initialisation and session start run with whatever logging setting was
            // in effect before.
            Countly.IsLoggingEnabled = true;
        }

        public System.Threading.Tasks.Task DisposeLogger()
        {
            // Hands back the SDK's task so callers can await the end of the session, for example
            // before the app exits.
            return Countly.Instance.SessionEnd();
        }

        public void RecordEvent(string Event)
        {
            // A fresh segmentation per call holding only the reseller key; the event is recorded
            // with a count of 1.
            Segmentation seg = new Segmentation();
            seg.Add(Analytics.Property.Reseller, Reseller);
            Countly.RecordEvent(Event, 1, seg);
        }

        public void RecordEvent(string Event, IDictionary<string, object> properties)
        {
            Segmentation seg = new Segmentation();
            seg.Add(Analytics.Property.Reseller, Reseller);
            // properties must not be null, or the foreach throws. Values go through
            // Convert.ToString: 42 becomes "42", true becomes "True", null becomes an empty
            // string, and a double such as 0.5 uses the current culture's decimal separator.
            foreach (KeyValuePair<string, object> pair in properties)
            {
               seg.Add(pair.Key, Convert.ToString(pair.Value));
            }

            Countly.RecordEvent(Event, 1, seg);
        }

        /// <summary>
        /// Passes through Countly's user details; Email and the custom property methods below use
        /// the same SDK object.
        /// </summary>
        public CountlyUserDetails UserDetails
        {
            get
            {
                return Countly.UserDetails;
            }
        }

        // Email
        public string Email
        {
            get
            {
                return Countly.UserDetails.Email;
            }
            set
            {
                Countly.UserDetails.Email = value;
            }
        }

        // Exception
        public void RecordException(Exception e, Dictionary<string, string> valuePairs = null, bool IsUnhandled = false)
        {
            // Only the message and stack trace are sent, not the exception type or inner
            // exceptions; e must not be null, and StackTrace is null for an exception that was
            // never thrown.
            Countly.RecordException(e.Message, e.StackTrace, valuePairs, IsUnhandled);
        }

        // Custom Properties
        public string GetCustomProperty(string propertyName)
        {
            // Reads from the SDK's custom user properties, the same collection AddCustomProperty
            // writes to.
            return Countly.UserDetails.Custom[propertyName];
        }

        public void AddCustomProperty(string propertyName, string propertyValue)
        {
            // Writes into the collection GetCustomProperty reads, through Countly's global user
            // details.
            Countly.UserDetails.Custom.Add(propertyName, propertyValue);
        }

    }
}
