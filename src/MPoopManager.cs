/*
 * Spawns pooled poop at random spawn points, one per spawnPopAtIntervals call, capped by maxPoop.
 * After a 60 s delay, a new one is added every 30 s. At start, one call is made per whole minute
 * since the timestamp that OnDestroy saved. MPoop calls DecrementPoopCount when one is picked up,
 * which frees room under the cap.
 */
using UnityEngine;
using System;
using Lean.Pool;

public class MPoopManager : MonoBehaviour {
	public static MPoopManager Instance;
	public Transform[] poopSpawnPositions;
	public GameObject poopPrefab;
	public AudioSource mAudioSource;
	public AudioClip tapSFX;

    private int maxPoop;
    private int poopCount;
	private DateTime oldDate;
	private DateTime currentDate;
	int minutes;

	private string KEY_OLD_TIMESTAMP = "KEY_OLD_TIMESTAMP";

	private void Awake(){
		if(Instance == null){
			Instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		// One less than the number of spawn points. With 5 points, at most 4 poops are counted as
		// live.
		maxPoop = poopSpawnPositions.Length - 1;
        poopCount = 0;
        InvokeRepeating("spawnPopAtIntervals", 60, 30);
		checkHowManyPoopToSpawn();
    }

	void checkHowManyPoopToSpawn(){
		string oldDateString = PlayerPrefs.GetString(KEY_OLD_TIMESTAMP, null);
		if(string.IsNullOrEmpty(oldDateString)){
			return;
		}
		oldDate = DateTime.Parse(oldDateString);
		currentDate = DateTime.Now;
		// Whole minutes between the two dates, so 10:58 to 11:03 gives 5.
		minutes = (int)(currentDate - oldDate).TotalMinutes;

		// Abs makes a clock set backwards still count as elapsed minutes.
		int value = Math.Abs(minutes);
		Debug.Log("Minutes Elapsed: " + value);

		if(value > 0){
			// The cap bounds the spawns. After 90 minutes with 5 points, only 4 are placed and the
			// remaining calls do nothing.
			for(int i=0;i<value; ++i){
				spawnPopAtIntervals();
			}
		}
	}

    private void spawnPopAtIntervals(){
        if (poopCount < maxPoop){
			// Range on ints excludes its upper bound, so Length picks among all the spawn points.
			Vector3 popPosition = poopSpawnPositions[UnityEngine.Random.Range(0, poopSpawnPositions.Length)].transform.position;
			LeanPool.Spawn(poopPrefab, popPosition, Quaternion.identity);
			poopCount++;
		}
    }

    public void DecrementPoopCount(){
		poopCount--;
		// Keeps the count from going below 0 when more pickups than spawns are reported.
		poopCount = poopCount < 0 ? 0 : poopCount;
	}

	public void PlayPoopPickupSFX(){
		mAudioSource.PlayOneShot(tapSFX);
	}

	void OnDestroy(){
		oldDate = DateTime.Now;
		// Saved with the current culture's ToString format, which DateTime.Parse reads back in
		// checkHowManyPoopToSpawn.
		PlayerPrefs.SetString(KEY_OLD_TIMESTAMP, oldDate.ToString());
	}
}
