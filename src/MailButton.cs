/*
 * Opens the device's mail client with a new message to a fixed contact address.
 */
using UnityEngine;

public class MailButton : MonoBehaviour {

	public void ButtonPressed()
	{
		Application.OpenURL("mailto:contact@mailhost.example");
	}
}
