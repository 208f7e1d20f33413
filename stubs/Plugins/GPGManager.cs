// Stand-in for the Play Games plugin's event hub: PlayGameServices raises these synchronously.
using System;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	internal static void raiseAuthenticationSucceeded(string info)
	{
		authenticationSucceededEvent?.Invoke(info);
	}
}
