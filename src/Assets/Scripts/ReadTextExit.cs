using UnityEngine;
using System.Collections;

public class ReadTextExit : MonoBehaviour {
	
	public Sprite mImg;
	public string[] splitString;
	// Use this for initialization
	IEnumerator  Start()
	{
		WWW w = new WWW (Constant.EXIT_URL);
		yield return w;
		if(w.error!=null)
			Debug.Log("Error .. "+w.error);
		else
		{
			splitString=w.text.Split('&');
			
			// The image request starts only after the text has been split, because the image
			// address is its first part.
			StartCoroutine(LoadImageFromURL (splitString[0]));
		}
		
	}
	IEnumerator LoadImageFromURL(string url)
	{
		
		using (WWW www = new WWW(url))
		{
			
			yield return www;
			
			Debug.Log(www.text);
			if(www.error==null)
				mImg=Sprite.Create (www.texture , new Rect (0f, 0f, www.texture.width, www.texture.height), new Vector2 (0f, 0f));
		}
	}
	
	public Sprite LoadImage()
	{
		return mImg;
	}
	
	public void OnExitClick()
	{
		// With no image, the fallback is OFFLINE_EXIT_URL, and splitString is not read.
		if(mImg!=null)
			Application.OpenURL(splitString[1]);
		else
			Application.OpenURL(Constant.OFFLINE_EXIT_URL);
	}
}
