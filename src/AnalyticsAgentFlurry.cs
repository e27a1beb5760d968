/*
 * Analytics agent that reports itself unavailable; its Initialize and TrackEvent throw
 * NotImplementedException when called.
 */
using UnityEngine;
using System;

public class AnalyticsAgentFlurry : AnalyticsAgent {
    private const string TOKEN = "FLURRY APP TOKEN";

    public override bool IsAvailable {
        get {
            bool result = false; 
            return result;
        }
    }

    public override void Initialize(string appVersion, string appPlatform) {
        throw new NotImplementedException();
    }

    public override void TrackEvent(AnalyticsAgent.EventInfo eventInfo) {
        throw new NotImplementedException();
    }
}
