/*
 * Caps the fullscreen rendering height at 1024 pixels and scales the width by the same factor.
 */
using UnityEngine;

public class SetupResolution : MonoBehaviour {

    void Start()
    {
        float cof = 1024 / (float)Screen.height;
        // For example, 1080x1920 scales by 0.533 to 576x1024, while screens at most 1024 pixels
        // high keep their size.
        if (cof > 1f) cof = 1f;
        int targetWidth = (int)(Screen.width * cof);
        int targetHeight = (int)(Screen.height * cof);
        Screen.SetResolution(targetWidth, targetHeight, true, 15);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
