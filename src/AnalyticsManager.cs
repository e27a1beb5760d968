// Hands analytics events to every available agent; lives on its own DontDestroyOnLoad object to get OnApplicationPause.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {

    static AnalyticsManager instance;

    List<AnalyticsAgent> agents = new List<AnalyticsAgent>();

    public static AnalyticsManager Instance {
        get {
            if (instance == null) {
                GameObject go = new GameObject("AnalyticsManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AnalyticsManager>();
                instance.InitAgents();
            }
            return instance;
        }
    }

    void InitAgents() {
        AnalyticsAgent[] all = { new AnalyticsAgentInfinario(), new AnalyticsAgentFlurry(), new AnalyticsAgentGoogle() };
        foreach (AnalyticsAgent agent in all) {
            if (agent.IsAvailable) {
                agent.Initialize(Convert.ToString(Game.version), Application.platform.ToString());
                agents.Add(agent);
            }
        }
    }

    public void TrackEvent(AnalyticsAgent.EventInfo eventInfo) {
        foreach (AnalyticsAgent agent in agents) {
            agent.TrackEvent(eventInfo);
        }
    }

    void OnApplicationPause(bool pause) {
        foreach (AnalyticsAgent agent in agents) {
            agent.OnApplicationPause(pause);
        }
    }
}
