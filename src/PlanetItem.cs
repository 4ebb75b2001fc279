/*
 * Drives one planet entry in a galaxy list by polling the primary mouse button every frame. A
 * press inside the entry's rectangle starts a hold timer. If the hold lasts longer than
 * GalaxyPlanetListController.itemPopTime and the lock overlay is hidden, an info panel above or
 * below the entry is filled from BlockConfig and animated in. Release plays the matching exit
 * clip. A press while the Animator is in the unlock idle state plays the unlock animation, and
 * after unlockTime seconds Unlock reveals the title and has the parent controller advance.
 * startTime, maskFlag, currentText and disappearName carry state from press to hold to release.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetItem : MonoBehaviour
{
    public GameObject upText;
    public GameObject downText;
    public GameObject lockObj;
    public GameObject realObj;
    /// <summary>
    /// Seconds between starting the unlock animation and running Unlock.
    /// </summary>
    public float unlockTime = 1.2f;
    public GameObject textNew;

    /// <summary>
    /// Must carry a GalaxyPlanetListController; Start fetches it and Unlock calls it.
    /// </summary>
    public RectTransform outRectTrans;
    public Canvas canvas;

    private GalaxyPlanetListController parentController;
    private RectTransform rectTrans;

    /// <summary>
    /// Zero means no press is being timed; any other value is the realtime at which the current
    /// press began.
    /// </summary>
    private float startTime;
    private GameObject currentText;
    /// <summary>
    /// Set together with currentText in OnTouchMove, so release plays the exit clip that matches
    /// the panel shown.
    /// </summary>
    private string disappearName = "MaskInfoUpOut";
    private Animator anim;

    /// <summary>
    /// Stops the panel from being refilled and replayed on every held frame of one press.
    /// </summary>
    private bool maskFlag;
    private Camera mainCamera;

    private void Start()
    {
        rectTrans = this.gameObject.GetComponent<RectTransform>();

        mainCamera = Camera.main;
        anim = this.gameObject.GetComponent<Animator>();

        parentController = outRectTrans.gameObject.GetComponent<GalaxyPlanetListController>();
    }

    private void Update()
    {
        // The branches are exclusive: the down frame only begins, held frames only move, and the
        // release frame only ends. Every instance runs this, and each tests the same click against
        // its own rectangle.
        if (Input.GetMouseButtonDown(0))
        {
            this.OnTouchBegin(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            this.OnTouchMove();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            this.OnTouchEnd();
        }
    }

    private void OnTouchBegin(Vector2 point)
    {
        Vector3[] corners = new Vector3[4];
        // corners[0] is the bottom-left and corners[2] the top-right corner in world space; these
        // bound the hit test below.
        rectTrans.GetWorldCorners(corners);

        Vector3 worldPoint;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.transform as RectTransform, point, mainCamera, out worldPoint);
        
        if (worldPoint.x > corners[2].x || worldPoint.x < corners[0].x
            || worldPoint.y > corners[2].y || worldPoint.y < corners[0].y)
        {
            return;
        }

        // Runs before the startTime guard, so a press on an entry ready to unlock both starts the
        // unlock and starts a hold timer.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlanetGalaxyItemUnlockIdle"))
        {
            anim.Play("PlanetGalaxyItemUnlockDisappaer");
            realObj.SetActive(true);
            Invoke("Unlock",unlockTime);
        }

        // A second down event while a press is already being timed keeps the first start time.
        if (startTime != 0)
        {
            return;
        }

        startTime = Time.realtimeSinceStartup;
    }

    private void OnTouchMove()
    {
        if (startTime == 0)
        {
            return;
        }
        else if (Time.realtimeSinceStartup - startTime > GalaxyPlanetListController.itemPopTime && !lockObj.activeSelf)
        {
            if (maskFlag)
            {
                return;
            }
            maskFlag = true;

            string enterName = "MaskInfoUpIn";
            // An entry above the camera uses the lower panel with the "Don" clips; any other entry
            // uses the upper panel.
            if (this.transform.position.y > mainCamera.transform.position.y)
            {
                currentText = downText;
                enterName = "MaskInfoDonIn";

                disappearName = "MaskInfoDonOut";
            }
            else
            {
                currentText = upText;
                disappearName = "MaskInfoUpOut";
            }

            // The config is looked up by this object's name under the unlock block type; its Name
            // and Introduction fill the panel.
            BlockItemConfig blockConfig = BlockConfig.GetInstance().GetBlockItem(Common.OBJECT_TYPE_UNLOCK_BLOCK, this.gameObject.name);

            GameObject title = currentText.transform.FindChild("Title").gameObject;
            GameObject info = currentText.transform.FindChild("Info").gameObject;

            title.GetComponent<LocalizatronText>().Init(blockConfig.Name, title.GetComponent<Text>());
            info.GetComponent<LocalizatronText>().Init(blockConfig.Introduction, info.GetComponent<Text>());

            currentText.SetActive(true);
            currentText.GetComponent<Animator>().Play(enterName);
        }
    }

    private void OnTouchEnd()
    {
        // Cleared on every release, including releases of presses outside the entry, so the next
        // press can start a fresh timer.
        startTime = 0;

        if (currentText != null)
        {
            currentText.GetComponent<Animator>().Play(disappearName);
            maskFlag = false;

            currentText = null;
        }
    }

    /// <summary>
    /// Runs through Invoke from OnTouchBegin. It hides the lock, swaps the number label for the
    /// title, hides the new marker, then moves the parent list on.
    /// </summary>
    private void Unlock()
    {
        this.lockObj.SetActive(false);
        Transform titleText = this.transform.FindChild("TitleText");
        titleText.FindChild("Number").gameObject.SetActive(false);
        titleText.FindChild("Title").gameObject.SetActive(true);

        textNew.SetActive(false);

        parentController.MoveNextUnlockObj();
    }
}
