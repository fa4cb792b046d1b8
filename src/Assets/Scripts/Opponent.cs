/*
 * Keeps four obstacle slots, each filled with a random prefab from Opponent_Prefb, and places them
 * on the next platform at z offsets set by its layout. Slots the player has passed are then
 * recycled. Platform_Opp_Show gives how many real obstacles each of the eight layouts has, and
 * Opp_Position gives their offsets. Update calls FirstTime on platform 2 once Platform's
 * Opponent_Show is set, and NextTime on every later platform. Platform_Opp_Show_Counter counts the
 * slots placed for the current layout. It is reset for all other layouts, so a layout that comes
 * up again gets new obstacles. Platform and Player must be on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
public class Opponent : MonoBehaviour {
	public GameObject[] Opponent_Prefb;
	Platform mPlatform;
    Player mPlayer;
	/// <summary>
	/// Unused slots still hold instances, parked at z -1000, so NextTime can read every slot's
	/// position.
	/// </summary>
	private GameObject[] Obstacle = new GameObject[4];
	/// <summary>
	/// Real obstacle count per layout. Layouts 2 and 5 have 0, which matches their all -1000 rows
	/// in Opp_Position.
	/// </summary>
	private int [] Platform_Opp_Show={4,2,0,2,1,0,2,2,};
	private int [] Platform_Opp_Show_Counter=new int[8];
	int[] a = { 1, 1, 1, 1 };
	/// <summary>
	/// Rows are indexed by layout 0-7 and columns by slot. Values are z offsets from
	/// Next_Platform's origin, and -1000 fills columns beyond the layout's count.
	/// </summary>
	private int[][] Opp_Position = 
	{
		new int[] { 334, 1043,1481,2065 },
		new int[] { 672, 1808,-1000,-1000 },
		new int[] { -1000,-1000,-1000,-1000 },
		new int[] { 470, 1843,-1000,-1000 },
		new int[] { 564, 1819,-1000,-1000 },
		new int[] {-1000,-1000,-1000,-1000},
		new int[] {449,1819,-1000,-1000},
		new int[] {1048,2124,-1000,-1000}

	};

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
		// Cases are grouped by the layout's real obstacle count: 4, 2, 1 or 0. Every case fills
		// all four slots.
		switch (pno)
		{
		case 0:
			// When the counter already equals the layout's count, the layout is filled, so this
			// does not spawn again on each frame.
			if(Platform_Opp_Show_Counter[pno]!=Platform_Opp_Show[pno])
			{
				Obstacle[0]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,mPlatform.Next_Platform.gameObject.transform.position.z+Opp_Position[pno][0]),Quaternion.identity);
				Obstacle[1]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,mPlatform.Next_Platform.gameObject.transform.position.z+Opp_Position[pno][1]),Quaternion.identity);
				Obstacle[2]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,mPlatform.Next_Platform.gameObject.transform.position.z+Opp_Position[pno][2]),Quaternion.identity);
				Obstacle[3]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,mPlatform.Next_Platform.gameObject.transform.position.z+Opp_Position[pno][3]),Quaternion.identity);
				Platform_Opp_Show_Counter[pno]=4;
			}
			break;
		case 1:
		case 3:
		case 6:
		case 7:
			if(Platform_Opp_Show_Counter[pno]!=Platform_Opp_Show[pno])
			{
				Obstacle[0]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,mPlatform.Next_Platform.gameObject.transform.position.z+Opp_Position[pno][0]),Quaternion.identity);
				Obstacle[1]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,mPlatform.Next_Platform.gameObject.transform.position.z+Opp_Position[pno][1]),Quaternion.identity);
				// Extra slots are parked at z -1000, well behind the player, so NextTime sees them
				// as already passed.
				Obstacle[2]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,-1000),Quaternion.identity);
				Obstacle[3]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,-1000),Quaternion.identity);
				Platform_Opp_Show_Counter[pno]=2;
			}
			break;
		case 4:
			if(Platform_Opp_Show_Counter[pno]!=Platform_Opp_Show[pno])
			{
				Obstacle[0]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,mPlatform.Next_Platform.gameObject.transform.position.z+Opp_Position[pno][0]),Quaternion.identity);
				Obstacle[1]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,-1000),Quaternion.identity);
				Obstacle[2]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,-1000),Quaternion.identity);
				Obstacle[3]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,-1000),Quaternion.identity);
				Platform_Opp_Show_Counter[pno]=1;
			}
			break;

		case 2:
		case 5:
			// Empty layouts use 1 as their filled mark, because their count is 0 and a reset
			// counter is also 0. NextTime's check that the counter is below 0 then never passes
			// for them.
			if(Platform_Opp_Show_Counter[pno]!=1)
			{
				Obstacle[0]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,-1000),Quaternion.identity);
				Obstacle[1]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,-1000),Quaternion.identity);
				Obstacle[2]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,-1000),Quaternion.identity);
				Obstacle[3]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,-1000),Quaternion.identity);
				Platform_Opp_Show_Counter[pno]=1;
			}
			break;

		}

	}


	public void NextTime(int pno)
	{
		
		// Zeroing the other layouts lets any of them refill the next time Platform picks it.
		for (int x = 0; x < 8; x++) {
			if (x != pno) {
					Platform_Opp_Show_Counter [x] = 0;
			}
		}
		print (Platform_Opp_Show_Counter[pno] + "  =pno ");
		// Assumes all four slots are non-null, which holds after FirstTime has filled them.
		// Example for layout 1 with counter 0: the first passed slot respawns at next z + 672 and
		// the counter becomes 1. The next passed slot goes to + 1808 and the counter becomes 2,
		// after which no slot moves.
		for(int a=0;a<4;a++)	
		{
            // A slot counts as passed once it is more than 100 units behind the player.
            if (Obstacle[a].transform.position.z < mPlayer.transform.position.z - 100 && Platform_Opp_Show_Counter[pno]<Platform_Opp_Show[pno])
			{
				Destroy(Obstacle[a]);
				InIt_Position_Opp(a,mPlatform.Next_Platform.gameObject.transform.position.z+Opp_Position[pno][Platform_Opp_Show_Counter[pno]],pno);
			}
		}
	}
	/// <summary>
	/// Fills slot mObj with a random prefab at z and advances the layout's counter, so the next
	/// call reads the next offset column.
	/// </summary>
	public void InIt_Position_Opp(int mObj,float z,int pno)
	{
		
		Obstacle[mObj]=(GameObject)Instantiate(Opponent_Prefb[Random.Range(0,Opponent_Prefb.Length)],new Vector3(0.0f,0.0f,z),Quaternion.identity);
		Platform_Opp_Show_Counter[pno]++;
	}

}
