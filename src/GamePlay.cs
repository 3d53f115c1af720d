/*
 * Holds only the player objects, which the scene builder fills in.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour {

	public GameObject[] Players;
}
