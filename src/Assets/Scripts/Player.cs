/*
 * Drives the runner. It moves forward at Speed, shifts sideways from accelerometer tilt within x
 * ±24, and turns SwipeControll swipes into a slide or a jump. The run ends on hitting an Opponent
 * while not jumping, a Sopponent while not sliding, or a Gap trigger. Coin triggers add a coin and
 * destroy the coin. On frames after the end once gameover_counter exceeds 20, the coin and
 * distance totals are saved to PlayerPrefs for the Gameover screen, GameOver loads and an
 * interstitial is tried. Platform, Coins and Opponent measure against this object's z position.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
public class Player : MonoBehaviour {
	private SwipeControll mSwipeControll;
	int Speed;
	public Text mMessage;
	float x;
	public bool jump;
	public bool slide;
	public GameObject mPlayerHero;
	int rand_Number;
	int slideCounter;
	private Animator mPlayerAnimator;
	float posx;
	float  speed_swipe;
	Rigidbody mRigidBody;
	public Text mCoinText;
	public Text mDisText;
	int mTotalCoin;
	int mTotalDis;
	int count;
	int gameover_counter;
	bool isGameOver;
	public AudioSource mCoinSound;
		AdRequest adrequest;
	InterstitialAd myInterstitial;

	// Use this for initialization
	void Start () {
		RequestInterstitialAd ();
		mSwipeControll=gameObject.GetComponent<SwipeControll>();
		mPlayerAnimator=mPlayerHero.gameObject.GetComponent<Animator>();
		mRigidBody=GetComponent<Rigidbody>();
		Speed = 400;
		jump = false;
		slide = false;
		speed_swipe = 0;
		slideCounter = 0;
		mTotalCoin = mTotalDis = 0;
	}
	void FixedUpdate()
	{
		count++;
		// Distance goes up by one on every fifth physics step.
		if (count % 5 == 0) {
			mTotalDis++;
		} 
		mDisText.text = mTotalDis+string.Empty;
	}

	// Update is called once per frame
	void Update () 
	{
		if(!isGameOver)
			gamePlay();
		else {
			gameover_counter++;
			// The save and scene load start on the 21st frame after the run ends.
			if(gameover_counter>20)
			{
				PlayerPrefs.SetInt("coin",mTotalCoin);
				PlayerPrefs.SetInt("Dis",mTotalDis);
				Application.LoadLevel("GameOver");
				ShowInterstitial();
			}
		}

	}
	void gamePlay()
	{
		mCoinText.text = mTotalCoin+string.Empty;
		x= Input.acceleration.x;
		// Tilt below 0.001, including tiny positive values, moves left only while x > -24. Tilt
		// above 0.001 moves right only while x < 24. Each step is tilt × 200 × deltaTime, so a
		// tilt of 0.5 at 60 fps moves about 1.67 units.
		if(x<0.001f)
		{
			
			if(transform.position.x>-24)
			{
				posx=x*200.0f*Time.deltaTime;
				this.transform.position+=new Vector3(posx,0.0f,0.0f);
			}
			
		}
		
		if(x>0.001f)
		{
			if(transform.position.x<24)
			{
				posx=x*200.0f*Time.deltaTime;
				this.transform.position+=new Vector3(posx,0.0f,0.0f);
			}
		}


		transform.Translate(0,0, Speed * Time.deltaTime);
		// A slide or a jump starts only when neither is active, so the two never overlap.
		if(mSwipeControll.SwipeDown && !slide && !jump)
		{
			slide=true;
			slideCounter=1;
			speed_swipe=0;
			mPlayerAnimator.SetFloat("slide",1);
		}
		if(slide && slideCounter>0)
		{
			// The slide ends once about 0.1 s of deltaTime has accumulated, and the animator's
			// slide value is then reset to 0.
			speed_swipe+=1*Time.deltaTime;
			if(speed_swipe>0.1f)
			{
				slideCounter=1;
				slide=false;
				slideCounter=0;
				
				
				mPlayerAnimator.SetFloat("slide",0);
				
			}
		}
		print ("Slide = "+slide);
	
		if(mSwipeControll.SwipeUp && !slide && !jump)
		{ 
			jump=true;
			JumpAnimation();
			// The player is lifted to y 5 and given an upward velocity of 80. jump stays true
			// until a collision with a Platform-tagged object.
			transform.position= new Vector3(transform.position.x,5.0f,transform.position.z);
			mRigidBody.velocity=new Vector3(0.0f,80.0f,0.0f);
		}

	}
	public bool inAirf()
	{
		return jump;
	}
	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag=="Platform")
		{
			jump=false;
			mPlayerAnimator.SetFloat("jump_high",0);
			mPlayerAnimator.SetFloat("jump_flip",0);
			mPlayerAnimator.SetFloat("jump_air",0);
		}
		// Opponents are passed safely while jumping, and Sopponents while sliding.
		if(col.gameObject.tag=="Opponent" && !jump)
		{
			Speed=0;
			isGameOver=true;
			gameover_counter=0;
		}
		if(col.gameObject.tag=="Sopponent" && !slide)
		{
			Speed=0;
			isGameOver=true;
			gameover_counter=0;
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="Gap")
		{
			// Dropping y to -20 puts the player below the track as the run ends.
			transform.position= new Vector3(transform.position.x,-20.0f,transform.position.z);
			Speed=0;
			isGameOver=true;
			gameover_counter=0;
		}
		if(other.gameObject.tag=="Coin")
		{
			mCoinSound.Play();
			mTotalCoin++;
			Destroy(other.gameObject);
		}
	}
	void RequestInterstitialAd()
	{
		myInterstitial = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		 adrequest = new AdRequest.Builder().Build();
		myInterstitial.LoadAd(adrequest);
	}
	
	void ShowInterstitial()
	{
		if(myInterstitial.IsLoaded())
		{
			myInterstitial.Show ();
			RequestInterstitialAd ();
		}
		else
		{
			RequestInterstitialAd();
		}
	}
	/// <summary>
	/// Sets one of three jump parameters at random. Landing on a Platform resets all three to 0.
	/// </summary>
	void JumpAnimation()
	{
		rand_Number=Random.Range(0,3);
		switch (rand_Number) {
		case 0:
			mPlayerAnimator.SetFloat("jump_high",1);
			
			break;
		case 1:
			mPlayerAnimator.SetFloat("jump_flip",1);
			
			break;
		case 2:
			mPlayerAnimator.SetFloat("jump_air",1);
			
			break;
		}
	}
}
