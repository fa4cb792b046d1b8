using UnityEngine;
using UnityEngine.UI;
public class Gameover : MonoBehaviour {
	public Text mCoinText;
	public Text mDisText;
	// Use this for initialization
	void Start () {
		// Scores saved by Player under "coin" and "Dis" just before this scene loads. A missing
		// key reads as 0.
		mCoinText.text = PlayerPrefs.GetInt ("coin")+string.Empty;
		mDisText.text = PlayerPrefs.GetInt ("Dis")+string.Empty;

		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void MenuButton()
	{
		Application.LoadLevel ("Menu");
	}

	public void ReplayButton()
	{
		Application.LoadLevel ("Moving_Platform");
		
	}


}
