/*
 * Tracks the star count saved under Stars in PlayerPrefs, shows it in this object's Text and plays
 * ValueChanged when it changes. It also spawns star pickups from the pool. The static members act
 * through the first instance to Awake, and CreateStars needs Initialize to have fetched the pool
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StarManager : MonoBehaviour
{

    private static StarManager instance = null;
    public static StarManager Instance { get { return instance; } }


    public Transform StarPrefab;

    ObjectPool starPool;
    Animation myAnim;

    public static int Stars
    {
        get
        {
            // The getter rereads the saved value every time, so the cached field only mirrors
            // PlayerPrefs.
            instance.stars = PlayerPrefs.GetInt("Stars", 0);
            return instance.stars;
        }
        set
        {

            if (instance.saveStars)
            {

                // Saving caps the value at 99999; when saving is off the value is dropped, but the
                // animation below still plays.
                instance.stars = Mathf.Min(value, 99999);
                instance.txtStars.text = instance.stars.ToString();
                PlayerPrefs.SetInt("Stars", instance.stars);
            }
            instance.myAnim.Play("ValueChanged");

        }

    }

    /// <summary>
    /// Stars gained since Awake: 120 saved at Awake and 150 now gives 30. It stays 0 while saving
    /// is off.
    /// </summary>
    public static int ThisLevelStars { get { return Stars - instance.savedStars; } }


    int stars;
    int savedStars;
    bool saveStars = true;

    Text txtStars;

    void Awake()
    {


        if (null == instance)
        {
            instance = this;
        }

        myAnim = GetComponent<Animation>();

        txtStars = GetComponent<Text>();
        txtStars.text = Stars.ToString();

        savedStars = Stars;

        if (SceneManager.GetActiveScene().name == "Prologue")
        {
            // Replaying a completed Prologue shows the count in gray and stops the setter from
            // saving.
            if (PlayerPrefs.GetInt("prologueCompeleted", 0) == 1)
            {
                saveStars = false;
                txtStars.color = Color.gray;
            }
        }
    }

    public void Initialize()
    {
        if (PoolManager.Instance != null)
        {
            starPool = PoolManager.Instance.GetPool(PoolManager.PooledObject.Pickup_Star);
        }


    }


    public static void CreateStars(Vector3 pos, int quantity)
    {
        for (int i = 0; i < quantity; ++i)
        {
            instance.starPool.GetInstance(pos, Quaternion.identity).GetComponent<Star>().Reset();
        }
    }


    public static void NotEnoughStars()
    {
        instance.myAnim.Play("ValueChanged");
    }
}
