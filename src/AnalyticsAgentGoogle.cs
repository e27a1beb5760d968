/*
 * Analytics agent that reports itself unavailable, with Initialize and TrackEvent throwing
 * NotImplementedException.
 */
using UnityEngine;
using System;


public class AnalyticsAgentGoogle : AnalyticsAgent {
    private const string TOKEN = "GOOGLE ANALYTICS APP TOKEN";

    public override bool IsAvailable { get { return false; } }

    public override void Initialize(string appVersion, string appPlatform) {
        throw new NotImplementedException();
    }

    public override void TrackEvent(AnalyticsAgent.EventInfo eventInfo) {
        throw new NotImplementedException();
    }
}
