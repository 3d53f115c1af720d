/*
 * Runs the car selection screen, reading coin total, per-car unlock flags and audio levels from
 * PlayerPrefs in Start and writing purchases and the chosen car back to them. The static carNumber
 * is the shared cursor: left_bttn and right_bttn move it, Update's changeStat turns it into a
 * camera target, button states and a stored car name, and checkLockIcon shows the lock icons and
 * price for it. Buy_bttn spends coins and sets the car's flag. Drive_bttn stores that car's
 * vehicle settings and loads the level selection scene.
 */
using UnityEngine;

using UnityEngine.UI;

public class CarSelection : MonoBehaviour {

	private Button carButton1,carButton2;
	public GameObject _Camera;
	float posY,posZ;
	Vector3 newPosition;
	public float smooth;
	public static string player_car;
	private int totalCoins;
	public static int carNumber;
	public Text TotalCoin;
	public Text Cost,insufficient;
	public Image[] lockIcon;
	public Button buy,select;
	public Sprite[] butTexture;
	/// <summary>
	/// Unlock flags indexed by carNumber, so slot 0 is unused; 1 means unlocked. Start and
	/// checkLockIcon overwrite slots 1 to 4 from PlayerPrefs.
	/// </summary>
	private int[] iconOnOff = new int[]{0,1,1,1,1};
	/// <summary>
	/// Costs indexed by carNumber; car 1 costs nothing.
	/// </summary>
	private int[] price = new int[]{0,0,5000,10000,15000};

	void Awake () {
	}
	void Start () {
		posY = _Camera.transform.position.y;
		posZ = _Camera.transform.position.z;

		totalCoins = PlayerPrefs.GetInt ("Coin");
		iconOnOff [1] = PlayerPrefs.GetInt ("car1");
		iconOnOff [2] = PlayerPrefs.GetInt ("car2");
		iconOnOff [3] = PlayerPrefs.GetInt ("car3");
		iconOnOff [4] = PlayerPrefs.GetInt ("car4");

		// Car 1 is marked unlocked after the read above, so that read can return 0 on a first run.
		// The checkLockIcon call below reads the flags again and picks up this 1.
		PlayerPrefs.SetInt ("car1", 1);
		TotalCoin.text = totalCoins + "";
		carButton1 = GameObject.Find ("Left_Bttn").GetComponent<Button>();
		carButton2 = GameObject.Find ("Right_Bttn").GetComponent<Button>();
		MasterAudio.PlaylistMasterVolume = PlayerPrefs.GetFloat ("VolumeLevel");
		MasterAudio.MasterVolumeLevel = PlayerPrefs.GetFloat ("SFXVolumeLevel");
		carNumber = PlayerPrefs.GetInt ("PlayerCar");
		// Overrides the stored choice, so the screen always opens on car 1.
		carNumber = 1;
		checkLockIcon();
	}
	
	// Update is called once per frame
	void Update () {
		changeStat ();
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.LoadLevel("MainMenu");
		}
	}

	void changeStat(){
		Vector3 Default = new Vector3(23.6f,posY, posZ);
		Vector3 pos1 = new Vector3(0.7f,posY,-88f);
		Vector3 pos2 = new Vector3(-22.9f, posY, -89f);
		Vector3 pos3 = new Vector3(-47.7f, posY, -87.8f);
		Vector3 pos4 = new Vector3(-48.1f, posY, -89.4f);
		// Case 5 keeps car 4's name, but right_bttn stops at 4, so the buttons never reach it.
		if(carNumber==1){
			newPosition = Default;
			carButton1.interactable = false;
			carButton2.interactable = true;
			PlayerPrefs.SetString("Carname","car1");
			
		}else if(carNumber == 2){
			newPosition = pos1;
			carButton1.interactable = true;
			carButton2.interactable = true;
			PlayerPrefs.SetString("Carname","car2");
		}else if(carNumber == 3){
			newPosition = pos2;
			carButton1.interactable = true;
			carButton2.interactable = true;
			PlayerPrefs.SetString("Carname","car3");
		}else if(carNumber == 4){
			newPosition = pos3;
			carButton1.interactable = true;
			carButton2.interactable = false;
			PlayerPrefs.SetString("Carname","car4");
		}else if(carNumber == 5){
			newPosition = pos4;
			carButton1.interactable = true;
			carButton2.interactable = false;
			PlayerPrefs.SetString("Carname","car4");
		}
		// Moves the camera a fraction smooth*deltaTime of the remaining distance each frame. With
		// smooth 2 at 50 fps it covers 4% per frame and slows down as it nears the target.
		_Camera.transform.position = Vector3.Lerp(_Camera.transform.position, newPosition, smooth * Time.deltaTime);
	}
	public void left_bttn(){
		if (carNumber>1){
			carNumber--;
			Debug.Log ("left_bttn");
			checkLockIcon();
		}
	}
	public void right_bttn(){
		if (carNumber<4){
			carNumber++;
			checkLockIcon();
			Debug.Log ("right_bttn");
		}
		
	}
	public void Drive_bttn(){
		// Each branch writes only when the car is unlocked; a locked car leaves the earlier values
		// in place, yet the scene still loads.
		if(carNumber==1 && iconOnOff[carNumber] == 1){
			PlayerPrefs.SetInt ("Harvester", 0);
			PlayerPrefs.SetInt("tractor", 0);
		}
		if(carNumber == 2 && iconOnOff[carNumber] == 1){
			PlayerPrefs.SetInt ("Harvester", 0);
			PlayerPrefs.SetInt("tractor", 2);
		}
		if(carNumber == 3 && iconOnOff[carNumber] == 1){
			PlayerPrefs.SetInt ("Harvester", 1);
			PlayerPrefs.SetInt("tractor", 0);
		}
		if(carNumber == 4 && iconOnOff[carNumber] == 1){
			PlayerPrefs.SetInt ("Harvester", 1);
			PlayerPrefs.SetInt("tractor", 2);
		}
		Application.LoadLevel("LevelSelection");
	}
	public void Buy_bttn()
	{
		Debug.Log ("buyObject");
		// For example, with 12000 coins and car 3, 10000 is taken, 2000 is saved and shown, and
		// car3 is set to 1.
		if(totalCoins>=price[carNumber])
		{
			int newTotalCoins = totalCoins - price[carNumber];
			PlayerPrefs.SetInt ("Coin", newTotalCoins);
			totalCoins = newTotalCoins;
			if(carNumber==1)
				PlayerPrefs.SetInt ("car1",1);
			if(carNumber==2)
				PlayerPrefs.SetInt ("car2",1);
			if(carNumber==3)
				PlayerPrefs.SetInt ("car3",1);
			if(carNumber==4)
				PlayerPrefs.SetInt ("car4",1);
			checkLockIcon();
			TotalCoin.text = newTotalCoins+"";
		}
		else{
			// checkLockIcon hides this message again on the next car change or purchase.
			insufficient.enabled = true;
		}
	}
	public void Select_bttn()
	{
		Debug.Log ("Select_bttn");
	}
	public void Back_bttn()
	{
		Application.LoadLevel("MainMenu");
	}

	public void checkLockIcon(){
		insufficient.enabled = false;
		Debug.Log(iconOnOff[carNumber]);
		iconOnOff [1] = PlayerPrefs.GetInt ("car1");
		iconOnOff [2] = PlayerPrefs.GetInt ("car2");
		iconOnOff [3] = PlayerPrefs.GetInt ("car3");
		iconOnOff [4] = PlayerPrefs.GetInt ("car4");
		// An unlocked car hides both lock icons, the buy button and the price panel, which is
		// Cost's parent object. Otherwise all of them are shown with that car's price.
		if (iconOnOff[carNumber]==1){
			lockIcon[0].enabled = false;
			lockIcon[1].enabled = false;
			buy.interactable = false;
			buy.image.enabled = false;
			Cost.gameObject.transform.parent.gameObject.SetActive(false);

		}
		else{
			Cost.gameObject.transform.parent.gameObject.SetActive(true );
			Cost.text = price[carNumber]+"";
			lockIcon[0].enabled = true;
			lockIcon[1].enabled = true;
			buy.interactable = true;
			buy.image.enabled = true;
		}
	}
	

}
