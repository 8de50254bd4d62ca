/*
 * Drives a black fullscreen overlay whose opacity is set from a frame count.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeModule : MonoBehaviour {

	public GameObject ObjFade;
	Image image;
	public static FadeModule Instance { get; private set; }

	void Awake () {
		Instance = this;
		image = ObjFade.GetComponent<Image>();
	}
	
	public void SetFadeAlpha(int frame) {
		// Shifting left by 2 multiplies by 4, so frame 10 gives alpha 0.4 and frame 25 gives 1.0.
		// A value of 0 or less hides the overlay.
		int nAlpha = frame << 2;
		image.color = new Color(0, 0, 0, nAlpha / 100f);

		
		if(nAlpha <= 0)
			ObjFade.SetActive(false);
		else
			ObjFade.SetActive(true);
	}
}
