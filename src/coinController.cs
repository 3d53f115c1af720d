/*
 * Spawns NumOfCoin copies of the coin prefab as children of this object, one every 0.03 s. The
 * coroutine starts itself again after each spawn. circle selects the layout: an arc of radius 20
 * (0), a row spaced position.x apart (1), or a ring of radius redius (2).
 */
using UnityEngine;
using System.Collections;

public class coinController : MonoBehaviour {

	public int NumOfCoin;
	public GameObject coin;
	public Vector3 position;
	GameObject coin_;
	float i;
	public int redius;
	public int circle; //1 for line 0 for circle 2 for around
	Vector3 center;
	// Use this for initialization
	void Start () {
		// i counts the coins placed so far; it starts at 1 and stops growing at NumOfCoin.
		i = 1;
		StartCoroutine(startAddingCoin());
	}
	IEnumerator startAddingCoin()
	{
		yield return new WaitForSeconds(0.03f);
		if (circle == 0) {	
			Vector3 pos = RandomCircle (center, 20.0f);
			coin_ = Instantiate (coin) as GameObject;
			Debug.Log (coin_.transform.position);
			coin_.transform.parent = transform;
			coin_.transform.localPosition = pos;
		} else if (circle == 1) {
			coin_ = Instantiate (coin) as GameObject;
			coin_.transform.parent =transform;
			coin_.transform.localPosition = new Vector3 (i * position.x, position.y, 0f);
		}else if(circle ==2){
			coin_ = Instantiate (coin) as GameObject;
			// The position is set before parenting, so it is a world position and parenting keeps
			// it there. Each step then turns this object by 360/NumOfCoin degrees, integer
			// division, carrying the earlier coins around to form a ring.
			coin_.transform.localPosition = new Vector3 (transform.position.x + redius, 1.0f, transform.position.z);
			coin_.transform.parent = transform;
			transform.eulerAngles = new Vector3(0,transform.eulerAngles.y + 360/NumOfCoin,0);
		}
		if (i < NumOfCoin) 
		{
			i++;
			StartCoroutine(startAddingCoin());
		}
	}
	Vector3 RandomCircle(Vector3 center,float radius){
		 
		// NumOfCoin/360 is integer division and gives 0 below 360 coins, so each coin sits 5
		// degrees further along: coin 3 is at 15 degrees.
		float ang = NumOfCoin/360 + i * 5;
		Vector3 pos;
		pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
		pos.y = center.y + 1f;
		pos.z = center.z + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
		return pos;
	} 

	void Update () {
	
	}
}
