/*
 * Sends analytics events to Amplitude, each under a short category prefix. Initialize stores the
 * profile callback and configures the shared Amplitude instance, so it must run before any event
 * method; until then the static fields are null. Each public method names one event and its
 * properties and passes them to LogEvent, which refreshes the user properties from the profile
 * before logging.
 */
using System;
using System.Collections.Generic;
using Shared.Model;
using Users.Model;
using Utils.Collections;

namespace AmplitudeMetrics
{
    public static class Metrics
    {
        private enum EventType
        {
            GAMEPLAY,
            MONETIZATION,
            NAVIGATION,
            TECHNICAL,
            ECONOMY
        }

        /// <summary>
        /// Prefixes joined to event names in LogEvent; for example, NAVIGATION with "selector"
        /// gives "nav_selector".
        /// </summary>
        private static readonly Map<EventType, string> eventByType = Map.Of(
            Entry.Create(EventType.GAMEPLAY, "gpy"),
            Entry.Create(EventType.MONETIZATION, "mon"),
            Entry.Create(EventType.NAVIGATION, "nav"),
            Entry.Create(EventType.TECHNICAL, "tec"),
            Entry.Create(EventType.ECONOMY, "ecn")
        );

        private static Amplitude amplitude;
        /// <summary>
        /// Called on every event, so user properties reflect the profile at that moment rather than
        /// at initialization.
        /// </summary>
        private static Func<MetricsUserProfile> GetProfile;

        public static void Initialize(Func<MetricsUserProfile> getProfileFunc)
        {
            GetProfile = getProfileFunc;
            amplitude = Amplitude.Instance;
            // Turns on the SDK's own logging and automatic session events before init is called.
            amplitude.logging = true;
            amplitude.trackSessionEvents(true);
            amplitude.init("AMPLITUDE_API_KEY");
        }

        private static void LogEvent(EventType eventType, string eventName,
            Dictionary<string, object> properties = null)
        {
            // Events logged without properties get an empty dictionary instead of null.
            if (properties == null)
            {
                properties = new Dictionary<string, object>();
            }

            string amplitudeEventName = eventByType[eventType] + "_" + eventName;

            MetricsUserProfile userProfile = GetProfile();
            Dictionary<string, object> userProperties = new Dictionary<string, object>
            {
                {"username", userProfile.GetUsername()},
                {"gold", userProfile.GetGold()},
                {"score", userProfile.GetScore()}
            };
            // User properties are set ahead of logging the event, so username, gold and score are
            // updated first.
            amplitude.setUserProperties(userProperties);
            amplitude.logEvent(amplitudeEventName, properties);
        }

        public static void NavigateSelector()
        {
            LogEvent(EventType.NAVIGATION, "selector");
        }

        public static void NavigateBuyModal()
        {
            LogEvent(EventType.NAVIGATION, "buy_modal");
        }

        public static void SkipTutorial(int step)
        {
            // SkipTutorial(3) logs "nav_skip_tutorial" with properties {step: 3}.
            LogEvent(EventType.NAVIGATION, "skip_tutorial",
                new Dictionary<string, object>
                {
                    {"step", step}
                });
        }

        public static void UnlockMonster(string monsterName)
        {
            LogEvent(EventType.ECONOMY, "unlock_monster",
                new Dictionary<string, object>
                {
                    {"name", monsterName}
                });
        }

        public static void StartGame(string monsterName)
        {
            LogEvent(EventType.GAMEPLAY, "start_game",
                new Dictionary<string, object>
                {
                    {"name", monsterName}
                });
        }

        public static void EndGame(GameResult gameResult)
        {
            // Status and duration are taken from the GameResult's getters, so gameResult must not
            // be null.
            LogEvent(EventType.GAMEPLAY, "end_game",
                new Dictionary<string, object>
                {
                    {"status", gameResult.GetStatus()},
                    {"duration", gameResult.GetDuration()}
                });
        }

        /// <summary>
        /// Monetization events carry only whether the ad display succeeded, under the "success"
        /// key.
        /// </summary>
        public static void InterstitialShown(bool success)
        {
            LogEvent(EventType.MONETIZATION, "instertitial",
                new Dictionary<string, object>
                {
                    {"success", success}
                });
        }

        public static void BannerShown(bool success)
        {
            LogEvent(EventType.MONETIZATION, "banner",
                new Dictionary<string, object>
                {
                    {"success", success}
                });
        }
    }
}
