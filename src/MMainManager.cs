/*
 * Holds the pet's happiness, hunger and energy (0 to 100) and the star count, mirrors them on
 * sliders and labels, and writes each change straight to PlayerPrefs. On Start, the stats are
 * loaded (default 100) and decay ticks begin every 5 seconds. SetEating and SetSleeping start or
 * stop ticks that refill hunger and energy. DeductEnergyAndPlay charges the cost of a mini-game. A
 * single pooled gift can be spawned for mini-game 3, and each gift scratch adds a star.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Pool;

public class MMainManager : MonoBehaviour
{
	private class CatStats
    {
        public float happiness;
        public float hunger;
        public float energy;
    }

	public static MMainManager Instance;
	public Text[] starsLabel;
    public GameObject giftPrefab;
	public Transform giftSpawnPosition;
	public GameObject spawnedGift;
	public Slider sliderHappiness;
    public Slider sliderHunger;
    public Slider sliderEnergy;

    private CatStats catStats = new CatStats();

	private bool isEating;
	private bool isSleeping;

	private void Awake(){
		// Only the first instance becomes Instance; later ones leave it unchanged.
		if(Instance == null){
			Instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		initUIComponents();
	}

	void initUIComponents(){
		int mStars = PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0);
        catStats.happiness = PlayerPrefs.GetFloat(KittyConstants.CAT_HAPPINESS, 100f);
        catStats.hunger = PlayerPrefs.GetFloat(KittyConstants.CAT_HUNGER, 100f);
        catStats.energy = PlayerPrefs.GetFloat(KittyConstants.CAT_ENERGY, 100f);

		sliderHappiness.value = catStats.happiness;
        sliderHunger.value = catStats.hunger;
        sliderEnergy.value = catStats.energy;
		UpdateStarsLabels(mStars.ToString());
		// First tick after 5 s, then every 5 s. Happiness loses 0.8 per tick, so it falls from 100
		// to 0 in 125 ticks (625 s). Hunger loses 0.6 per tick, so it takes about 167 ticks.
		InvokeRepeating("DecreaseHappinessTick", 5, 5);
        InvokeRepeating("DecreaseHungerTick", 5, 5);
	}
	
	public void StartMiniGame3(){
		SpawnGift();
	}

	public void CheckMG3Ads(){
		if(UnityAdsControl.Instance != null && UnityAdsControl.Instance.IsSkippableVideoReady()){
			// The button screen is shown only when a skippable video is ready.
			Loading_Manager.instance.Button_ScreenMain.SetActive(true);
		}	
	}

	public void SpawnGift(){
		// Only one gift can exist at a time; calls while one is out are ignored.
		if(spawnedGift == null){
			spawnedGift = LeanPool.Spawn(giftPrefab, giftSpawnPosition.transform.position, Quaternion.identity);
			// The gift is spawned inactive and switched on 0.3 s later by lateGiftActivation.
			spawnedGift.SetActive(false);
			Invoke("lateGiftActivation", 0.3f);
		}
	}

	private void lateGiftActivation(){
		spawnedGift.SetActive(true);
	}

	public void DespawnGift(){
		if(spawnedGift != null){
			// Cancels only the gift's pending activation; the decay, eating and sleeping ticks go on.
			CancelInvoke("lateGiftActivation");

			// Returns the gift to the pool and clears the field so SpawnGift can create another.
			LeanPool.Despawn(spawnedGift, 0f);
			spawnedGift = null;
        }
	}

	public void SetTotalStars(int value){
		UpdateStarsLabels(value.ToString());
	}

	public void UpdateStarsLabels(string value){
		for (int i = 0; i < starsLabel.Length; i++)
        {
            // Array slots left empty or destroyed are skipped.
            if (starsLabel[i])
            {
                starsLabel[i].text = value;
            }
        }
	}

	public void IncrementStarsFromGiftScratch(){
        // Reads the saved total instead of a cached value, so stars changed elsewhere (store,
        // video reward) are counted.
        int mStars = PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0);
		mStars++;
		PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, mStars);
		UpdateStarsLabels(mStars.ToString());
	}

    public bool HasEnoughEnergy()
    {
        // A play needs at least 5 energy and 20 hunger, matching what DeductEnergyAndPlay removes.
        return catStats.energy >= 5f && catStats.hunger >= 20f;
    }

    public void DeductEnergyAndPlay()
    {
        // Both stats are clamped at 0. For example, energy 3 becomes 0 rather than -2.
        catStats.energy -= 5f;
        catStats.energy = catStats.energy >= 0f ? catStats.energy : 0f;

        catStats.hunger -= 20f;
        catStats.hunger = catStats.hunger >= 0f ? catStats.hunger : 0f;

        PlayerPrefs.SetFloat(KittyConstants.CAT_ENERGY, catStats.energy);
        PlayerPrefs.SetFloat(KittyConstants.CAT_HUNGER, catStats.hunger);

        sliderEnergy.value = catStats.energy;
    }

	public void SetEating(bool value){
		isEating = value;
		// Cancelling before restarting keeps repeated SetEating(true) calls from stacking extra
		// ticks.
		CancelInvoke("EatingTick");

		if(value){
			// Adds 2 hunger every 2 s, capped at 100. From 50, it takes 25 ticks (50 s) to fill.
			InvokeRepeating("EatingTick", 2, 2);
		}
	}

	private void EatingTick(){
		if(catStats.hunger < 100){
			catStats.hunger += 2;
            catStats.hunger = catStats.hunger > 100 ? 100 : catStats.hunger;

            PlayerPrefs.SetFloat(KittyConstants.CAT_HUNGER, catStats.hunger);

			sliderHunger.value = catStats.hunger;
		}
	}

	public void SetSleeping(bool value){
		isSleeping = value;
		CancelInvoke("SleepingTick");

		if(value){
			// Adds 5 energy every 10 s, capped at 100. From 0, it takes 20 ticks (200 s) to fill.
			InvokeRepeating("SleepingTick", 10, 10);
		}
	}

	private void SleepingTick(){
		if(catStats.energy < 100){
			catStats.energy += 5;
            catStats.energy = catStats.energy > 100 ? 100 : catStats.energy;

            PlayerPrefs.SetFloat(KittyConstants.CAT_ENERGY, catStats.energy);

			sliderEnergy.value = catStats.energy;
		}
	}

	void DecreaseHappinessTick(){
        catStats.happiness -= 0.8f;
        // The clamp makes sure the stat lands on exactly 0 even though repeated float subtraction
        // of 0.8 may not hit 0 exactly, so the equality check below can end the decay.
        catStats.happiness = catStats.happiness < 0f ? 0f : catStats.happiness;

        PlayerPrefs.SetFloat(KittyConstants.CAT_HAPPINESS, catStats.happiness);
		
		sliderHappiness.value = catStats.happiness;

		if(catStats.happiness == 0){
			CancelInvoke("DecreaseHappinessTick");
		}
	}

    void DecreaseHungerTick()
    {
        catStats.hunger -= 0.6f;
        catStats.hunger = catStats.hunger < 0f ? 0f : catStats.hunger;

        PlayerPrefs.SetFloat(KittyConstants.CAT_HUNGER, catStats.hunger);

        sliderHunger.value = catStats.hunger;

        // Ends the hunger decay at 0. EatingTick can raise hunger again, but it does not restart
        // this tick.
        if (catStats.hunger == 0)
        {
            CancelInvoke("DecreaseHungerTick");
        }
    }
}
