/*
 * Shop for room props. Each index ties together a prop object, a button image and a price label,
 * and unlock flags are stored in PlayerPrefs under the props prefix plus the index.
 * activatePurchasedProps shows bought props, labels them, and greys out locked props' buttons when
 * saved points fall short. UnlockItem spends 500 points to unlock one. Index 0 counts as owned
 * from the start, and buttonImage and propLabels must be at least as long as propItems.
 */
using UnityEngine;
using UnityEngine.UI;

public class MFurnitureManager : MonoBehaviour {

    public static MFurnitureManager Instance;

    public GameObject[] propItems;
    public Image[] buttonImage;
    public Text[] propLabels;

    public AudioSource mAudioSource;
    public AudioClip purchaseClip;
    public AudioClip insufficientClip;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        activatePurchasedProps();
    }

    public void activatePurchasedProps()
    {
        // Read once before the loop; this one total decides affordability for every locked prop.
        int currentPoints = PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0);

        for (int i = 0; i < propItems.Length; i++)
        {
            int unlocked = PlayerPrefs.GetInt(KittyConstants.PROPS_UNLOCK_KEY + i, 0);

            if (i != 0)
            {
                // The stored flag is compared with 1, so any other saved value counts as locked.
                propItems[i].SetActive(unlocked == 1 ? true : false);


                // Label and button slots may be left empty; each is checked before use here.
                if (propLabels[i])
                {
                    propLabels[i].text = unlocked == 1 ? "Bought" : "500";
                }
            }
            else
            {
                // Marks item 0 unlocked for this pass only; nothing is written to PlayerPrefs for
                // it.
                unlocked = 1;
                propItems[i].SetActive(true);

                if (propLabels[i])
                {
                    propLabels[i].text = "Bought";
                }
            }

            // With 450 points every locked button turns gray, and with 500 or more they turn
            // white; unlocked ones are white regardless.
            if (unlocked == 0)
            {
                if (currentPoints >= 500)
                {
                    if (buttonImage[i])
                    {
                        buttonImage[i].color = Color.white;
                    }
                }
                else
                {
                    if (buttonImage[i])
                    {
                        buttonImage[i].color = Color.gray;
                    }
                }
            }
            else
            {
                if (buttonImage[i])
                {
                    buttonImage[i].color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Costs a fixed 500 points, so 620 points leaves 120. An already bought item, item 0 among
    /// them, plays the insufficient sound and costs nothing.
    /// </summary>
    public void UnlockItem(int index)
    {
        int currentPoints = PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0);
        int unlocked = PlayerPrefs.GetInt(KittyConstants.PROPS_UNLOCK_KEY + index, 0);

        if (currentPoints >= 500 && unlocked == 0 && index != 0)
        {
            currentPoints -= 500;
            // The reduced total is saved before the unlock flag for this index.
            PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, currentPoints);
            PlayerPrefs.SetInt(KittyConstants.PROPS_UNLOCK_KEY + index, 1);

            buttonImage[index].color = Color.white;
            // Passes the new total as text so MMainManager can refresh its star labels.
            MMainManager.Instance.UpdateStarsLabels(currentPoints.ToString());
            propLabels[index].text = "Bought";

            mAudioSource.PlayOneShot(purchaseClip);
            // Shows the prop at once, matching what activatePurchasedProps would show on the next
            // Start.
            propItems[index].SetActive(true);
        }
        else
        {
            mAudioSource.PlayOneShot(insufficientClip);
        }
    }
}
