using UnityEngine;

public class ButtonGoToGame : MonoBehaviour
{
	public string BundleID;

	public void ContinueButton()
	{
		// Opens the platform store page for BundleID through the market scheme; an empty id still
		// opens the scheme.
		Application.OpenURL("market://details?id=" + BundleID);
	}
}
