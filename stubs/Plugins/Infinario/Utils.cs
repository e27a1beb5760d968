// Stand-in for the Infinario SDK's Utils: the timestamp helpers src's TrackCommand calls.
using System;

namespace Infinario {
    public static class Utils {
        public static bool IsDoubleDefined(double value) {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        // Seconds since the Unix epoch.
        public static double GetCurrentTimestamp() {
            return (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds;
        }
    }
}
