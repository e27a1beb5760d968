// Stand-in for the Infinario SDK's client: builds src's TrackCommand / UpdateCommand for one random
// cookie id (kept for the process) and posts each at once as {"commands":[...]} to {ServerUrl}/bulk.
using System;
using System.Collections.Generic;
using Infinario.Commands;

namespace Infinario {
    public class Infinario {
        // The analytics server's base address; null or empty sends nothing.
        public static string ServerUrl = "http://127.0.0.1:5080";

        static Infinario instance;
        static readonly Dictionary<string, object> customerIds = new Dictionary<string, object> {
            {"cookie", Guid.NewGuid().ToString()}
        };

        string projectToken;

        public static Infinario GetInstance() {
            if (instance == null) {
                instance = new Infinario();
            }
            return instance;
        }

        public void Initialize(string token, string appVersion) {
            projectToken = token;
        }

        public void Update(Dictionary<string, object> properties) {
            Post(new UpdateCommand(properties, projectToken, customerIds));
        }

        public void TrackSessionStart() {
            Track("session_start");
        }

        public void Track(string type) {
            Track(type, null);
        }

        public void Track(string type, Dictionary<string, object> properties) {
            Post(new TrackCommand(type, properties, double.NaN, projectToken, customerIds));
        }

        public void SessionStatus(bool paused) {
            Track(paused ? "session_end" : "session_start");
        }

        // Synchronous, no queue; a failed post is dropped.
        static void Post(Command command) {
            if (string.IsNullOrEmpty(ServerUrl)) {
                return;
            }
            Dictionary<string, object> batch = new Dictionary<string, object> {
                {"commands", new List<object> { command.Execute() }}
            };
            new UnityHTTP.Request("POST", ServerUrl.TrimEnd('/') + "/bulk", JsonStandIn.Encode(batch)).Send(null);
        }
    }
}
