// Server stand-in: not the game's server. The server time is this machine's clock, in
// milliseconds since 1970 (UTC).
using System;

public static class FirebaseController {
	public static void GetServerTime(Action<string> onResponse) {
		onResponse(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
	}
}
