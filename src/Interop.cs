/*
 * Static bridge that raises AdDuplexEnabled or AdDuplexDisabled with null sender and arguments,
 * doing nothing when no handler is subscribed.
 */
using System;
static public class Interop {
    static public void DisableAdDuplex() {
        if (AdDuplexDisabled  != null) {
            AdDuplexDisabled(null, null);
        }
    }

    static public void EnableAdDuplex() {
        if (AdDuplexEnabled != null) {
            AdDuplexEnabled(null, null);
        }
    }

	static public event EventHandler AdDuplexEnabled;
	static public event EventHandler AdDuplexDisabled;
}
