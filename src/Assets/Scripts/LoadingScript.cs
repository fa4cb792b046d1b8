/*
 * Fills loadingBar over loadingTime seconds and shows the percentage. Once the bar is full, it
 * shows the ad image, with ReadText's downloaded sprite if there is one, and the exit image.
 * onClosedClick then loads Menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScript : MonoBehaviour {
	public float loadingTime;
	public Image loadingBar;
	public Text percent;
	public Image mImg_Ad;
	public Image mImg_Exit;
	public ReadText mFront;

	// Use this for initialization
	void Start () {
		loadingBar.fillAmount = 0;
		mImg_Ad.gameObject.SetActive (false);
		mImg_Exit.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (loadingBar.fillAmount <= 1.0f) {
			loadingBar.fillAmount += (1.0f/ loadingTime) * Time.deltaTime;
		}
		// Image.fillAmount is clamped to 0..1, so the last increment lands exactly on 1 and this
		// branch then runs every frame.
		if (loadingBar.fillAmount == 1.0f) {

			if(mFront.LoadImage()!=null)
			{
				mImg_Ad.sprite=mFront.LoadImage();
			}
			mImg_Ad.gameObject.SetActive (true);
			mImg_Exit.gameObject.SetActive (true);
		}
		percent.text = "Loading.." + (loadingBar.fillAmount * 100f).ToString ("f0") + "%";
	}

	public void onClosedClick()
	{
		Application.LoadLevel ("Menu");
	}
	

}
