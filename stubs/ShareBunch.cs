// Stand-in for the device's share sheet (ShareBunch): logs what would be shared.
using UnityEngine;

public class ShareBunch : MonoBehaviour
{
	public void ShareTextWithImage(string text, Texture2D image)
	{
		Debug.Log("Share: " + text + " (" + image.width + "x" + image.height + ")");
	}
}
