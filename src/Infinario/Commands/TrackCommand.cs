/*
 * Builds a track-event request as nested dictionaries. The constructor stores the event type,
 * properties, customer ids and project token, and Execute wraps them under the track endpoint name
 * for the caller to send.
 */
using System.Collections.Generic;

namespace Infinario.Commands
{
    internal class TrackCommand : Command
    {
        private string eventType;
        private Dictionary<string, object> properties;
        private double timestamp;
        private Dictionary<string, object> ids;
        private string projectToken;

        public TrackCommand(string eventType, Dictionary<string, object> properties, double timestamp, string projectToken, Dictionary<string, object> ids)
        {
            this.eventType = eventType;
            this.properties = properties;
            // When Utils.IsDoubleDefined rejects the given value, the current time is used. That
            // time is taken at construction, not when Execute runs, so a queued command keeps its
            // creation time.
            this.timestamp = Utils.IsDoubleDefined(timestamp) ? timestamp : Utils.GetCurrentTimestamp();
            this.ids = ids;
            this.projectToken = projectToken;
        }

        public object Execute()
        {
            // A null properties map is sent as an empty dictionary, while the ids are passed
            // through as given.
            var command = new Dictionary<string, object>
            {
                {"name", Constants.ENDPOINT_TRACK},
                {"data", new Dictionary<string, object>
                    {
                        {"customer_ids", ids},
                        {"project_id", projectToken},
                        {"type", eventType},
                        {"properties", properties ?? new Dictionary<string, object>()},
                        {"timestamp", timestamp}
                    }
                }
            };
            return command;
        }
    }
}
