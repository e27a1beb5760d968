/*
 * Analytics agent backed by the Infinario SDK that always reports itself available. Initialize
 * fetches the SDK instance, sets it up with the token and version, records platform and version,
 * and starts a session; TrackEvent relies on it having run first.
 */
using UnityEngine;
using System.Collections.Generic;
using Infinario;

public class AnalyticsAgentInfinario : AnalyticsAgent {
    const string TOKEN = "INFINARIO_PROJECT_TOKEN";

	Infinario.Infinario infinario;

    public override bool IsAvailable {
        get {
            return true;
        }
    }

    public override void Initialize(string appVersion, string appPlatform) {
        infinario = Infinario.Infinario.GetInstance();
        infinario.Initialize(TOKEN, appVersion);

        infinario.Update(new Dictionary<string, object> {
            {"platform", appPlatform},
            {"version", appVersion}
        });

        infinario.TrackSessionStart();
    }

    public override void TrackEvent(EventInfo eventInfo) {
        // Properties are passed only when the event has any, since Properties stays null until an
        // Add.
        if (eventInfo.Properties != null) {
             infinario.Track(eventInfo.Name, eventInfo.Properties);
        } else {
            infinario.Track(eventInfo.Name);
        }
    }

    public override void OnApplicationPause(bool pause) {
        base.OnApplicationPause(pause);

        // A pause can arrive before Initialize, while the field is still null.
        if (infinario != null) {
           infinario.SessionStatus(pause);
        }
    }
}
