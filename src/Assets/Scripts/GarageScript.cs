/*
 * Orbits this object around the target's starting position on the world Y axis, and reverses
 * direction every 2500 frames by flipping speedMod's sign.
 */
using UnityEngine;

public class GarageScript : MonoBehaviour
{
	public GameObject target;
	private Vector3 point;
	public int Counter;
	private float speedMod=-0.03f;
	

	void Start ()
	{
		point = target.transform.position;
		transform.LookAt(point);
	}
	void Update()
	{

		transform.RotateAround(point,new Vector3(0.0f,1.0f,0.0f),20*Time.deltaTime*speedMod);
		Counter++;
		if (Counter % 2500 == 0) {
			Counter=0;
			speedMod*=-1;
		}

	}
}
