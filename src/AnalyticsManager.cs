// Hands analytics events to every available agent; lives on its own DontDestroyOnLoad object to get OnApplicationPause.
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {

    static AnalyticsManager instance;

    List<AnalyticsAgent> agents = new List<AnalyticsAgent>();

    public static AnalyticsManager Instance {
        get {
            if (instance == null) {
                new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
            }
            return instance;
        }
    }

    // The scene's object starts the agents (and their session) with the game; a second one, from a
    // scene reload, goes.
    void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        InitAgents();
    }

    void InitAgents() {
        AnalyticsAgent[] all = { new AnalyticsAgentInfinario(), new AnalyticsAgentFlurry(), new AnalyticsAgentGoogle() };
        foreach (AnalyticsAgent agent in all) {
            if (agent.IsAvailable) {
                agent.Initialize(Game.version, Application.platform.ToString());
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
