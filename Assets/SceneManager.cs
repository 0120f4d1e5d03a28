/*
 * Endless vertical level streamer. Awake stacks three random backgrounds 20.48 units apart and ten
 * platforms 5 units apart. As the camera climbs, Update recycles content. It moves the lowest
 * sidewall to the top every 11.28 units and adds a background every 20.48 units, destroying the
 * oldest shortly after. It also replaces a platform left far below with a new one above the
 * highest. PlatformRandom chooses each new prefab index, and its odds and the spacing grow with
 * GameManager.CurrentMeters.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour {

	public Camera camera;
	public float NinjaMaxPosition;
	
	public List<GameObject> sidewalls = new List<GameObject>();
	public List<GameObject> backgrounds = new List<GameObject>();
	public List<GameObject> platform = new List<GameObject>();

	private List<GameObject> bg = new List<GameObject>();
	private List<GameObject> platforms = new List<GameObject>();

	private Transform SidewallsPivot;
	private Transform BackgroundPivot;
	private Transform PlatformPivot;

	private int sidewallsMultiplier = 1;
	private int backgroundsMultiplier = 1;
	private int platformsMultiplier = 1;
	private float backgroundsDeleteArea = float.PositiveInfinity;
	
	private GameManager GameManager;

	private int SuperMoney;
	private int Enemy;
	private int EnemyCount;
	private int value = 1;
	private bool SetRice = true;
	private float platformDiffrence = 5.0f;
	
	public void Awake() {

		GameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		camera = Camera.main;
		SidewallsPivot = transform.Find("Sidewalls");
		BackgroundPivot = transform.Find("Background");
		PlatformPivot = transform.Find("Platform");
		GameManager.CurrentMeters = 0;
		
		
		Vector3 offsetPosition = Vector3.up * -1;
		for(int i = 0; i < 3; i++) {
			GameObject temp = Instantiate(backgrounds[Random.Range(0, backgrounds.Count)]) as GameObject;
			temp.transform.localPosition = offsetPosition;
			offsetPosition += Vector3.up * 20.48f;
			temp.transform.parent = BackgroundPivot;
			bg.Add(temp);
		}

		offsetPosition = Vector3.up * -7;
		Vector3 diffrence = Vector3.zero;
		
		for(int i = 0; i < 10; i++) {
			// Range(0,4) gives 3 one time in four, and only then is an index from 0 to 2 drawn.
			// Index 0 therefore comes up about 5 in 6 times.
			int PlatformRand = Random.Range(0, 4);
			if(PlatformRand > 2) {
				PlatformRand = Random.Range(0, 3);
			}
			else {
				PlatformRand = 0;
			}
			
			GameObject temp = Instantiate(platform[PlatformRand]) as GameObject;
			temp.transform.localPosition = offsetPosition + diffrence;
			if(temp != null) {
				temp.SendMessage("Scale", GameManager.CurrentMeters, SendMessageOptions.DontRequireReceiver);
			}
			
			// The shift is computed after placing, so the first platform sits at x 0. Each later
			// platform is shifted by up to 2.5 either way.
			diffrence = Vector3.left * Random.Range(-2.5f, 2.5f);
			offsetPosition += Vector3.up * 5;
			temp.transform.parent = PlatformPivot;
			platforms.Add(temp);
				
		}
			
	}

	public int PlatformRandom() {
		// Each 120-meter mark forces index 13 on the next pick. For example, at 130 meters value
		// becomes 2, and the next mark is 240.
		if(GameManager.CurrentMeters > (120 * value) ) {
			value++;
			SetRice = true;
		}
		


		int Ran1 = Random.Range(0, 100);
		int EnemyLimit = 72;
		int SuperMoneyLimit = 95;
		// Enemy <= EnemyCount lets this many plus one enemy picks run in a row. Between 200 and
		// 300 meters, EnemyCount keeps its last value.
		if(GameManager.CurrentMeters < 200) {
			EnemyCount = 0;
		}
		if(GameManager.CurrentMeters > 150) {
			EnemyLimit = 60;
			SuperMoneyLimit = 90;
		}
		if(GameManager.CurrentMeters >= 300) {
			SuperMoneyLimit = 80;
			EnemyLimit = 50;
			EnemyCount = 1;
		}
		if(GameManager.CurrentMeters > 400) {
			EnemyCount = 2;
		}
		
		if(SetRice) {
			Ran1 = 13;
			SetRice = false;
		}
		else if(Ran1 > EnemyLimit && Enemy <= EnemyCount) {
			// Enemy prefabs are indices 4 to 11. With an EnemyLimit of 72, a roll of 73 to 99
			// picks an enemy, which is 27 in 100.
			Ran1 = Random.Range(4,12);
			Enemy += 1;
		}
		else {
			Ran1 = Random.Range(0, 100);
			// With a limit of 95, only a roll of 96 to 99 qualifies, which is 4 in 100. At most
			// two super-money picks can run in a row.
			if(Ran1 > SuperMoneyLimit && SuperMoney <= 1) {
				if(GameManager.CurrentMeters < 300) {
					Ran1 = 14;
				}
				else {
					Ran1 = 15;
				}
				SuperMoney += 1;
				Debug.Log("SuperMoney: " + SuperMoney);
			}
			else {
				// Ordinary pick: a roll above 50 gives index 1 or 2, otherwise index 0.
				Ran1 = Random.Range(0, 100);
				if(Ran1 > 50) {
					Ran1 = Random.Range(1, 3);
				}
				else {
					Ran1 = 0;
				}
				SuperMoney = 0;
			}
			Enemy = 0;
			
		}
		return Ran1;
	}

	public void Update() {
		float cameraPositionY = camera.transform.position.y;
		
		if(cameraPositionY > sidewallsMultiplier * 11.28f) {
			sidewallsMultiplier++;
			if(sidewallsMultiplier > 2) {
				GameObject temp = sidewalls[0];
				sidewalls.RemoveAt(0);
				temp.transform.localPosition = Vector3.up * (11.28f * (sidewallsMultiplier + 1) - 4);
				temp.transform.parent = SidewallsPivot;
				sidewalls.Add(temp);
				
			}
		}
		
		if(cameraPositionY > backgroundsMultiplier * 20.48f) {
			// Crossing 20.48 adds a background at 60.44 and sets the delete point to 24.48, so one
			// old background is removed per crossing.
			backgroundsDeleteArea = backgroundsMultiplier * 20.48f + 4;
			backgroundsMultiplier++;
			GameObject temp = Instantiate(backgrounds[Random.Range(0, backgrounds.Count)]) as GameObject;
			temp.transform.localPosition = Vector3.up * (20.48f * (backgroundsMultiplier + 1) - 1);
			temp.transform.parent = BackgroundPivot;
			bg.Add(temp);
		}
		

		if(cameraPositionY > backgroundsDeleteArea) {
			Destroy(bg[0].gameObject);
			bg.RemoveAt(0);
			backgroundsDeleteArea = float.PositiveInfinity;
		}
		
		
		
		// The first two times this triggers, it only raises the multiplier. Recycling starts on
		// the third.
		if((cameraPositionY - Mathf.Abs(platforms[0].gameObject.transform.position.y)) > 20) {
			platformsMultiplier++;
		
			if(platformsMultiplier > 2) {
				Destroy(platforms[0].gameObject);
				platforms.RemoveAt(0);
				GameObject plat = Instantiate(platform[PlatformRandom()]) as GameObject;
				plat.SendMessage("Scale", GameManager.CurrentMeters, SendMessageOptions.DontRequireReceiver);
				
				
				// A 2 in 10 chance that the new platform moves.
				if(Random.Range(0,10)>=8) {
					plat.SendMessage("StartMove", GameManager.CurrentMeters, SendMessageOptions.DontRequireReceiver);
				}


				// The gap above the highest platform is 6.5 beyond 300 meters, 5.75 beyond 150 and
				// 5 otherwise. x is recentred, then shifted by up to 2.5.
				if(GameManager.CurrentMeters > 300) {
					platformDiffrence = 6.5f;
					var nextPosition = platforms[platforms.Count - 1].transform.localPosition;
					nextPosition.x = 0;
					nextPosition.y += platformDiffrence;
					nextPosition.z = 0;
					plat.transform.localPosition = nextPosition + Vector3.left * Random.Range(-2.5f, 2.5f);
				}
				else if(GameManager.CurrentMeters > 150) {
					platformDiffrence = 5.75f;
					var nextPosition = platforms[platforms.Count - 1].transform.localPosition;
					nextPosition.x = 0;
					nextPosition.y += platformDiffrence;
					nextPosition.z = 0;
					plat.transform.localPosition = nextPosition + Vector3.left * Random.Range(-2.5f, 2.5f);
				}
				else {
					platformDiffrence = 5.0f;
					var nextPosition = platforms[platforms.Count - 1].transform.localPosition;
					nextPosition.x = 0;
					nextPosition.y += platformDiffrence;
					nextPosition.z = 0;
					plat.transform.localPosition = nextPosition + Vector3.left * Random.Range(-2.5f, 2.5f);
				}
				
				
				plat.transform.parent = PlatformPivot;
				platforms.Add(plat);
				
			}
		}
	}
}
