using UnityEngine;

/// <summary>
/// The device's native dialog. Show hands the message on to the platform's dialog and keeps the
/// callbacks; the native side answers with a message to the PlatformDialog object, whose
/// receivers call the matching callback once.
/// </summary>
public class PlatformDialog : MonoBehaviour {

	public enum Type { OK, OKCancel }

	private static System.Action onOk;
	private static System.Action onCancel;

	private static IDialogInterface dialog()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			return new iOSDialog();
		return new AndroidDialog();
	}

	public static void SetButtonLabel(string positive, string negative)
	{
		dialog().SetButtonLabel(positive, negative);
	}

	public static void Show(string message, Type type, System.Action onOkButtonPressed, System.Action onCancelButtonPressed)
	{
		if (GameObject.Find("PlatformDialog") == null)
			new GameObject("PlatformDialog").AddComponent<PlatformDialog>();

		onOk = onOkButtonPressed;
		onCancel = onCancelButtonPressed;
		dialog().Show(message, type);
	}

	public void OnOkButtonPressed(string message)
	{
		answer(onOk);
	}

	public void OnCancelButtonPressed(string message)
	{
		answer(onCancel);
	}

	private static void answer(System.Action callback)
	{
		onOk = null;
		onCancel = null;
		if (callback != null)
			callback();
	}
}
