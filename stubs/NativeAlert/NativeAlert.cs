// Stand-in for the phone's native alert: shows nothing, records the alert and lets the host press one of its buttons.
using System;

public static class NativeAlert
{
	/// <summary>The title and buttons of the alert on screen, or null.</summary>
	public static string[] shown;
	static Action<string> answer;

	public static void Show (string title, string yes, string no, Action<string> onButton)
	{
		shown = new[] { title, yes, no };
		answer = onButton;
	}

	/// <summary>Presses a button of the alert; false if no alert has it.</summary>
	public static bool Press (string button)
	{
		if (shown == null || Array.IndexOf(shown, button) < 1) return false;
		shown = null;
		answer(button);
		return true;
	}
}
