/*
 * Stand-in for the publisher's service SDK, which can't be had here: Init takes the app's bundle
 * id and does nothing more.
 */
public class WeltaNiaManager {
	public static void Init (string bundleId, bool flag) {
	}
}
