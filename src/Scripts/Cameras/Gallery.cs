using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Model viewer. Each child of this object is a button, and the matching model is a child of
/// Models. The selection is stored in PlayerPrefs under "LastSeenModel".
/// </summary>
public class Gallery : MonoBehaviour
{
    public Transform Models;
    public Animator Flasher;
    public Text txtModelName;
    public Text txtModelDescription;
    public Slider hSlider;
    public Slider vSlider;
    public string[] modelNames;
    public string[] modelDescriptions;
    //the space between Models variable on x axis is the space between each model..
    //this spaces is available on the Models.
    private Transform currentModel;
    private Transform currentModelChild;
    private float animationLength;
    private Camera cam;

    private Transform myTrans;
    private RectTransform myRect;

    public float spaceBetweenButtons = 30f; //spaceBetweenButtons is the space between the buttons
    public float buttonWidth = 125f; //width of each button
    public float spaceBetweenModels = 12f; //space between models

    int lastSeenModel; //look at LastSeenModel property
    float sliderTargetPositionX; //this is the slider target position on X axis. slider is an UI object which is the parnet of all buttons
    float sliderStartPositionX; //slider start position, because we lerp it smoothly between start and target
    float startTime; //automove start time
    float deltaTime;
    float modelsTargetPositionX; //the model's target position which is the parent of all models
    float modelsStartPositionX;
    bool movingSlider; //if slider is automatically moving
    bool modelBusy; //if one of the model in the gallery this is true
    public float AutoSliderDuration = 0.25f; //duration for the slider move when a button is selected


    int LastSeenModel
    {
        set
        {
            // Ignored while a change is pending, from DelayBeforeSet until SetModels, so quick
            // clicks do not stack.
            if (!modelBusy)
            {
                lastSeenModel = value;
                PlayerPrefs.SetInt("LastSeenModel", lastSeenModel);

                AudioManager.PlaySoundSingle("CameraShot");

                txtModelName.text = string.Empty;
                txtModelDescription.text = string.Empty;
                StartCoroutine(DelayBeforeSet(0.1f));
                //so we delay our function to set the models
            }
        }

        get { return lastSeenModel; }
    }

    void Awake()
    {
        // The stored index must be valid for the children of Models and for modelNames. GetChild
        // throws otherwise.
        lastSeenModel = PlayerPrefs.GetInt("LastSeenModel", 0); //set to default 0
        myTrans = transform;
        for (int i = 0; i < myTrans.childCount; i++)
        {
            // Set parses the selected button's name, so these numeric names are required.
            // int.Parse throws on anything else.
            myTrans.GetChild(i).name = i.ToString(); //change it for the gallery macine model number
        }
        cam = Camera.main; //get the main camera so we can mess with it
        myRect = GetComponent<RectTransform>(); //get the rect transform of this component

        SetModels();
    }

    void SetModels() //set models lastseenmodel is a private variable and we set private variables in th properties
    {
        // For model 3 with spacing 12, the models parent moves to x = -36.
        modelsTargetPositionX = lastSeenModel * -spaceBetweenModels;
        modelsStartPositionX = Models.position.x;
        // One step is 125 + 30 = 155. Model 0 puts the slider at 310, and model 2 at 0.
        sliderTargetPositionX = -lastSeenModel * (buttonWidth + spaceBetweenButtons) + 2 * (buttonWidth + spaceBetweenButtons); //choose model
        startTime = Time.time;
        movingSlider = true;
        sliderStartPositionX = myRect.anchoredPosition.x; //save start posiiton. this value lerps with modelstarpositionx between zero and one

        currentModel = Models.GetChild(lastSeenModel).GetComponent<Transform>();
        // Each model needs at least one child to tilt.
        currentModelChild = currentModel.GetChild(0); //drag this model by vertical slider a little bit.

        currentModel.localRotation = Quaternion.identity;
        hSlider.value = 0f;
        currentModelChild.localRotation = Quaternion.Euler(65f, 40f, 0f);
        vSlider.value = .2f;
        // Clearing modelBusy here ends the guard in the setter.
        modelBusy = false; //gallery is ready for next modification

        
    }

    public void Set()
    {
        LastSeenModel = int.Parse(EventSystem.current.currentSelectedGameObject.name); //so simple..
    }

    IEnumerator DelayBeforeSet(float delay)
    {
        modelBusy = true;
        yield return new WaitForSeconds(delay);
        SetModels();
    }

    public void rotateVertical()
    {
        // The slider's 0..1 range maps to 0–360 degrees of pitch. The yaw stays at the 40 set in
        // SetModels.
        currentModelChild.localRotation = Quaternion.Euler(Mathf.Lerp(0f, 360f, vSlider.value), 40f, 0f);
    }

    public void rotateHorizontal()
    {
        currentModel.localRotation = Quaternion.AngleAxis(Mathf.Lerp(0f, 360f, hSlider.value), currentModel.up); //robust!
    }

    public void NextPicture()
    {

        // The bound is this object's child count, the buttons, not the children of Models.
        if (lastSeenModel + 1 < myTrans.childCount)
        {
            LastSeenModel++;
        }
    }

    public void PreviousPicture()
    {
        if (lastSeenModel - 1 >= 0)
        {
            LastSeenModel--;
        }
    }

	void Update()
    {
        if (movingSlider)
        {
            deltaTime = Time.time - startTime;
            // InverseLerp clamps to 0..1, so both positions land exactly on their targets. 0.125 s
            // into a 0.25 s move is halfway.
            Models.position = new Vector3(Mathf.Lerp(modelsStartPositionX, modelsTargetPositionX, Mathf.InverseLerp(0, AutoSliderDuration, deltaTime)), Models.position.y, Models.position.z);
            myRect.anchoredPosition = new Vector2(Mathf.Lerp(sliderStartPositionX, sliderTargetPositionX, Mathf.InverseLerp(0, AutoSliderDuration, deltaTime)), myRect.anchoredPosition.y);
            // The texts are filled only once the move ends. The setter clears them when a new
            // model is picked.
            if (deltaTime > AutoSliderDuration)
            {
                movingSlider = false;
                txtModelName.text = TextFarsi.Convert(modelNames[lastSeenModel], txtModelName);
                txtModelDescription.text = TextFarsi.Convert(modelDescriptions[lastSeenModel], txtModelDescription);
            }

        }
    }

    public void BackButton()
    {
        SceneManager.LoadScene("Menu");
    }
}
