/*
 * Places two instances of one prefab on the upcoming platform at z offsets chosen by that
 * platform's layout number, then replaces them once they fall behind the player. Each frame Update
 * reads Platform: FirstTime runs on platform 2 once Opponent_Show is set, and NextTime runs on
 * every later platform. Platform_Opp_Show_Counter counts how many of the two have been placed for
 * a layout. It is zeroed for every other layout, so a layout that comes up again gets new
 * placements. Platform and Player must be on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
public class Coins : MonoBehaviour {
	public GameObject Opponent_Prefb;
	Platform mPlatform;
    Player mPlayer;
	private GameObject[] Obstacle = new GameObject[2];
	private int [] Platform_Opp_Show_Counter=new int[8];
	int[] a = { 1, 1, 1, 1 };
	/// <summary>
	/// Rows are indexed by layout number 0-7, and each holds two z offsets measured from
	/// Next_Platform's origin.
	/// </summary>
	private int[][] Coin_Position = 
	{
		new int[] { 450, 1650 },
		new int[] { 100, 1300 },
		new int[] { 850,1800 },
		new int[] { 700, 2100 },
		new int[] { 700, 2000 },
		new int[] {900,2000},
		new int[] {700,1400},
		new int[] {20,1750}

	};
	// Use this for initialization
	void Start () {
		mPlatform = GetComponent<Platform>();
        mPlayer = gameObject.GetComponent<Player>();

	}
	
	// Update is called once per frame
	void Update () {

		if(mPlatform.Opponent_Show && mPlatform.iCurrent_Platform_Num==2)
		{
			FirstTime(mPlatform.Next_Platform_Number);
		}
		else if(mPlatform.iCurrent_Platform_Num>2)
		{
			NextTime(mPlatform.Next_Platform_Number);
		}

	}


	public void FirstTime(int pno)
	{

		// A counter of 2 marks the layout as already filled, so later frames on this platform
		// spawn nothing.
		if (Platform_Opp_Show_Counter[pno] != 2) {
			Obstacle [0] = (GameObject)Instantiate (Opponent_Prefb, new Vector3 (0.0f, 0.0f, mPlatform.Next_Platform.gameObject.transform.position.z + Coin_Position [pno] [0]), Quaternion.identity);
			Obstacle [1] = (GameObject)Instantiate (Opponent_Prefb, new Vector3 (0.0f, 0.0f, mPlatform.Next_Platform.gameObject.transform.position.z + Coin_Position [pno] [1]), Quaternion.identity);
			Platform_Opp_Show_Counter [pno] = 2;
		}
	}


	public void NextTime(int pno)
	{
		
		for (int x = 0; x < 8; x++) {
			if (x != pno) {
				Platform_Opp_Show_Counter [x] = 0;
			}
		}
		print (Platform_Opp_Show_Counter[pno] + "  =pno ");
		// The counter picks the offset column, so the first replacement uses column 0 and the
		// second column 1. For layout 3 this gives next z + 700 and then next z + 2100. The loop
		// ends when the counter reaches 2.
		for(int a=0;a<2 && Platform_Opp_Show_Counter[pno]<2;a++)	
		{
			if(Obstacle[a]!=null)
			{
                // Only instances more than 300 units behind the player are replaced.
                if (Obstacle[a].transform.position.z < mPlayer.transform.position.z - 300)
				{
					Destroy(Obstacle[a]);
					InIt_Position_Opp(a,mPlatform.Next_Platform.gameObject.transform.position.z+Coin_Position[pno][Platform_Opp_Show_Counter[pno]],pno);
				}
			}
			else
			{
				InIt_Position_Opp(a,mPlatform.Next_Platform.gameObject.transform.position.z+Coin_Position[pno][Platform_Opp_Show_Counter[pno]],pno);
			}
		}
	}
	public void InIt_Position_Opp(int mObj,float z,int pno)
	{
		
		Obstacle[mObj]=(GameObject)Instantiate(Opponent_Prefb,new Vector3(0.0f,0.0f,z),Quaternion.identity);
		Platform_Opp_Show_Counter[pno]++;
	}

}
