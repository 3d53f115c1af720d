/*
 * Keeps a shadow-like object under a player car, copying the car's x/z position on the ground
 * plane (y = 0) and its yaw every frame. After a 0.1 s delay it finds the GamePlay object and
 * picks Players[0] or Players[1] by this object's name.
 */
using UnityEngine;
using System.Collections;

public class FollowShadow : MonoBehaviour {
	
	public Transform player;
	private GamePlay player_State;
	bool initialized;

	void Start () {
		initialized = false;
		StartCoroutine (Initialize ());
	}

	IEnumerator Initialize ()
	{
		// Update stays idle until this delay ends and the target is chosen.
		yield return new WaitForSeconds (.1f);
		initialized = true;

		player_State = (GamePlay)GameObject.FindObjectOfType (typeof(GamePlay));

		// Any other name keeps the player assigned in the Inspector.
		if (gameObject.name == "stepni") {
			player = player_State.Players [0].transform;
		} else if (gameObject.name == "shadow_1") {
			player = player_State.Players [0].transform;
		} else if (gameObject.name == "shadow_2") {
			player = player_State.Players [1].transform;
		}

	}
	
	void Update () {
		if (!initialized) {
			return;
		}
		transform.position = new Vector3(player.position.x,0,player.position.z);

		transform.eulerAngles = new Vector3 (0, player.eulerAngles.y, 0);
	
	}
}
