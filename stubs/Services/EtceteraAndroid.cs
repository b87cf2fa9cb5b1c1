// Stand-in for the Etcetera Android plug-in (EtceteraAndroid): the phone's mail composer is not here, so
// showEmailComposer prints the mail that the composer would open.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Player.Print("Mail composer: to \"" + toAddress + "\", subject \"" + subject + "\"" + (isHTML ? " (HTML)" : ""));
		foreach (string line in text.Split('\n')) Player.Print("  " + line.TrimEnd('\r'));
	}
}
