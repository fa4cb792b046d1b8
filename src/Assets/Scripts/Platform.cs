/*
 * Builds an endless track from three worlds of eight layouts, spaced 2413 units apart. Start
 * copies the Jungle, Desert and Snow arrays into a 3×8 table, then places a current platform at z
 * 0 and a next one at z 2413. Each time the player passes the current threshold, the next platform
 * becomes current, a random new next one is made, the previous one is destroyed and the count goes
 * up. Every seventh platform moves to the next world, wrapping back to world 0 after world 2.
 * Coins and Opponent read Next_Platform, Next_Platform_Number, Opponent_Show and
 * iCurrent_Platform_Num.
 */
using UnityEngine;
using System.Collections.Generic;

public class Platform : MonoBehaviour {
    Player mPlayer;
	public int iCurrent_Platform_Num;
	public GameObject[] Jungle_Platform;
	public GameObject[] Desert_Platform;
	public GameObject[] Snow_Platform;
	GameObject[][] Platform_Prefb= new GameObject[][] {
		new GameObject[8],
		new GameObject[8],
		new GameObject[8]
	};
	int Row=3;
	int col=8;
	float Platform_Distance;
	public int Next_Platform_Number;
	public bool Opponent_Show;
	public GameObject Current_Platform;
	public GameObject Next_Platform;
	public GameObject Previous_Platform;
	public int WorldNo = 2;
	List<int> mList = new List<int> ();
	// Use this for initialization
	void Start () {
        mPlayer = gameObject.GetComponent<Player>();
		mList.Clear ();
		for (int a = 0; a < Row; a++) {
			for (int x = 0; x < col; x++) {
				if(a==0)
				{
					Platform_Prefb [a][x] = Jungle_Platform [x];
				}
				if(a==1)
				{
					Platform_Prefb [a][x] = Desert_Platform [x];
				}
				if(a==2)
				{
					Platform_Prefb [a][x] = Snow_Platform [x];
				}
			}
		}
		WorldNo = 0;
		InIt ();
	}
	
	// Update is called once per frame
	void Update () {

        // Example: with count 1 the switch happens past z 2513. The new next platform goes to 2413
        // × 2 = 4826, and then the count becomes 2.
        if (mPlayer.transform.position.z > iCurrent_Platform_Num * Platform_Distance + 100)
		{
			Previous_Platform=Current_Platform;
			Current_Platform=Next_Platform;
			instantiateNextPlatform();
			Destroy(Previous_Platform);

			iCurrent_Platform_Num++;
			print("=="+iCurrent_Platform_Num);
			if(iCurrent_Platform_Num%7==0)
			{
				print ("i am here");
				WorldNo++;
				if(WorldNo>2)
				{
					WorldNo=0;
				}
			}
		}
	}
	void InIt()
	{
		iCurrent_Platform_Num = 1;
		Platform_Distance = 2413f;
		
		Opponent_Show = false;
		instantiatePlatform ();
	}
	
	void instantiateNextPlatform(){
		// Opponent_Show is false until the first replacement, so obstacles first appear on a
		// layout drawn here.
		Opponent_Show = true;
		
			Next_Platform_Number=Random.Range(0,col);
			Next_Platform=(GameObject)Instantiate(Platform_Prefb[WorldNo][Next_Platform_Number], new Vector3(0,0, Platform_Distance * (iCurrent_Platform_Num+1)), Quaternion.identity);
		
		
	}
	void instantiatePlatform()
	{

		// Random.Range(0,1) always yields 0, so the first platform is layout 0. The second
		// platform is drawn from layouts 1-7.
		Current_Platform=(GameObject)Instantiate(Platform_Prefb[WorldNo][RandomNumber(0,1)], new Vector3(0,0,0), Quaternion.identity);
		Next_Platform=(GameObject)Instantiate(Platform_Prefb[WorldNo][RandomNumber(1,col)], new Vector3(0,0, Platform_Distance ), Quaternion.identity);
	}

	public GameObject getCurrentPatch()
	{
		return Current_Platform;
	}
	public GameObject getNextPatch()
	{
		return Next_Platform;
	}
	/// <summary>
	/// Returns a value in [min, max) that is not yet in mList, and calls itself again on a repeat.
	/// The list is cleared once it holds seven entries, one fewer than a row's length.
	/// </summary>
	public int RandomNumber(int min, int max)
	{
		int num=Random.Range(min,max);
		if (!mList.Contains(num))
		{
			mList.Add(num);
			if(mList.Count==Platform_Prefb[0].Length-1)
			{
				mList.Clear();
			}
			return num;

		}

		num = RandomNumber(min, max);

		return num ;
	}

}
