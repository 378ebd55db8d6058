// Stand-in for the Etcetera Android plug-in: a dialog is printed as `[alert] ...` and stays open until the
// host answers it (the example's `alert BUTTON`); the clicked label comes back through the manager's event.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	static string[] openButtons;

	public static void showAlert(string title, string message, string positiveButton)
	{
		showAlert(title, message, positiveButton, null);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		openButtons = negativeButton == null ? new[] { positiveButton } : new[] { positiveButton, negativeButton };
		Console.WriteLine("[alert] " + title + " | " + message + " | " + string.Join(" | ", openButtons));
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Console.WriteLine("[alert] review asked");
	}

	public static void resetAskForReview() { Console.WriteLine("[alert] review reset"); }

	/// <summary>The host clicks a button of the open dialog; false when no open dialog has it.</summary>
	public static bool AnswerAlert(string button)
	{
		if (openButtons == null || Array.IndexOf(openButtons, button) < 0) return false;
		openButtons = null;
		Engine.later.Add(() => EtceteraAndroidManager.Raise(button));
		return true;
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	internal static void Raise(string button) { if (alertButtonClickedEvent != null) alertButtonClickedEvent(button); }
}
