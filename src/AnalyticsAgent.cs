/*
 * Defines what each analytics backend provides: an availability flag, setup with the app version
 * and platform, event tracking and an optional pause hook. Events carry a name and a property
 * dictionary that is created on the first chained Add call.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Base class for all analytics agents.
/// </summary>
public abstract class AnalyticsAgent {
    public class EventInfo {
        /// <summary>
        /// Stays null until the first Add, so Properties can return null.
        /// </summary>
        Dictionary<string, object> properties = null;
        public EventInfo(string name) {
            Name = name;
            properties = null;
        }

        public string Name { get; private set; }

        public Dictionary<string, object> Properties {
            get { return properties; }
        }

        /// <summary>
        /// Returns "empty" when there are no properties, otherwise "key = value; " pairs, so
        /// {"place": "shop"} gives "place = shop; ".
        /// </summary>
        public string PropertiesString {
            get {
                string result = string.Empty;
                if ((Properties == null) || Properties.Count < 1) result = "empty";
                else {
                    foreach (KeyValuePair<string, object> pair in Properties) {
                        result += string.Format("{0} = {1}; ", pair.Key, pair.Value);
                    }
                }
                return result;
            }
        }

        public EventInfo Add(string key, string value) {
            if (properties == null) properties = new Dictionary<string, object>();
            // Dictionary.Add throws when the key is already present, so each key can be added only
            // once per event.
            properties.Add(key, value);
                
            // Returning this lets calls chain, as in new EventInfo(name).Add(a, b).Add(c, d).
            return this;
        }
    }

    public abstract bool IsAvailable {get;}

    public abstract void Initialize(string appVersion, string appPlatform);
    public abstract void TrackEvent(EventInfo eventInfo);

    public virtual void OnApplicationPause(bool pause){}
}
