/*
 * Drives the end-of-round panel. Start shows share images by current language and wires every
 * button in btnObjList to OnClick, which routes by GameObject name to retry, home, website,
 * leaderboard, share or back-to-planet actions. ActiveInit refreshes the new-planet hint, the
 * new-best marker and the score texts, and it must be called each time the panel opens. The score
 * texts are mirrored into the wx copies used for the share image. ShowComment may open a rating
 * dialog whose chosen button index returns through CommentCallBack. For zh-CN sharing,
 * WXShareImage captures the wxShareRectTrans area to a JPG and ScreenShotShare hands that file on
 * a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class EndButtonController : MonoBehaviour
{

    public Text score;                          //score text
    public Text highestScore;                   //High score text
    public Text wxScore;                        //microblogging score text 
    public Text wxHighestScore;                 //microblogging high score text  
    public GameObject imageFaceBook;         //facebook picture
    public GameObject imageSina;             //microblogging picture
    public GameObject imageShare;             //sharing picture
    public GameObject imageWeixin;           //wechat pictures
    public GameObject newText;              //updated texts
    public GameObject newPlanet;   //new planet unlocked hint

    public List<GameObject> btnObjList;
    public RectTransform wxShareRectTrans;

    private GameManager gameManager;         //gameplay management script


    /// <summary>
    /// Set from outside through UnlockOtherPlanetFlag and read only when ActiveInit runs, so it
    /// must be assigned before the panel is initialised.
    /// </summary>
    private bool unlockOtherPlanetFlag;

    public bool UnlockOtherPlanetFlag
    {
        get { return unlockOtherPlanetFlag; }
        set { unlockOtherPlanetFlag = value; }
    }


    private int nextLevelScore;             //Next Level score

    /// <summary>
    /// True only when Start found the language zh-CN; OnClick uses it to choose between the
    /// image-capture share and the screenshot-with-text share.
    /// </summary>
    private bool zhFlag = false;
    // Use this for initialization
    void Start()
    {
        gameManager = GameManager.GetInstance();
        bindBtnEvents();//Binding button event
        if (HESingleton<Localizatron>.Instance.GetCurrentLanguage().Equals("zh-CN"))
        {
            imageSina.SetActive(true);
            imageFaceBook.SetActive(false);
            imageShare.SetActive(false);
            imageWeixin.SetActive(true);
            zhFlag = true;

        }
        else {
            // In other languages only the Sina and WeChat images are hidden; the Facebook and
            // share images keep whatever state the scene gives them.
            imageSina.SetActive(false);
            imageWeixin.SetActive(false);
        }
        // The share area stays hidden until WXShareImage shows it for one capture.
        wxShareRectTrans.gameObject.SetActive(false);
    }
    /// <summary>
    /// Binding button event
    /// </summary>
    private void bindBtnEvents()
    {

        foreach (GameObject btnObj in btnObjList)
        {
            Button btn = btnObj.GetComponent<Button>();
            // The lambda captures the foreach variable, which C# gives a fresh copy per iteration,
            // so each listener passes its own button object.
            btn.onClick.AddListener(() =>
            {
                OnClick(btnObj);
            });
        }

    }
    private void OnClick(GameObject sender)
    {

        AudioManager.instance.PlayUIAudio(AudioManager.UIAudioTypeEnum.ClickButton);
        // Dispatch goes by GameObject name, so a renamed button falls to the default branch, which
        // only logs.
        switch (sender.name)
        {
            case "Button":              //retry
            case "Image planet":
            case "Image cricle":
            case "Image cricle2":                         //retry
                gameManager.RetryGame();    //retry game
                break;
            case "Button home":         //home
                gameManager.Home();         //back to the main game screen 
                UIManager.instance.ActiveEndPanel(false);
                UIManager.instance.ActiveStartPanel();
                break;
            case "Button f":        //Official Website
                Application.OpenURL(Common.GetInstance().GetHomeUrl());    //Open the official website
                break;
            case "Button rate"://leaderboard
                HEGameKit.ShowLeaderboard();//Open leaderboard
                break;
            case "Button share":                //Share
                if (zhFlag)
                {
                        StartCoroutine(WXShareImage(wxShareRectTrans.rect));// Open the sharing window
                }
                else
                {
                    // The current score is appended to an empty string to form the text argument
                    // for the endShare translation.
                    string shareMS = HESingleton<Localizatron>.Instance.Translate("endShare", "bestScore", gameManager.CurrentScore + "");
                    HEPlatform.ShareWithScreenshot(shareMS, Common.GetInstance().UrlToShare);       // Open the sharing window
                }
                break;
            case "BtnBack":         //back to the planet selection screen
                UIManager.instance.ActivePlanetPanel(true);
                UIManager.instance.ActiveEndPanel(false);
                break;
            default:
                Debug.Log("undefine name:" + sender.name);
                break;
        }
    }

    /// <summary>
    /// Planet unlocking
    /// </summary>
    private void OtherPlanetUnlock()
    {
        if (unlockOtherPlanetFlag)
        {
            newPlanet.SetActive(true);
        }
        else
        {
            newPlanet.SetActive(false);
        }
    }

    /// <summary>
    /// Update unlock
    /// </summary>
    private void ActiveNewText()
    {
        // Example: PreBestScore 20 and HighestScore 25 shows the marker; equal values hide it.
        if (GameManager.GetInstance().PreBestScore < GameManager.GetInstance().HighestScore)
        {
            newText.SetActive(true);
        }
        else
        {
            newText.SetActive(false);
        }
    }

    private void SetScoreText()
    {
        score.text = gameManager.CurrentScore + "";
        highestScore.text = "BEST " + gameManager.HighestScore;

        // The wx texts copy the visible ones so the captured share image shows the same numbers.
        wxScore.text = score.text;
        wxHighestScore.text = highestScore.text;
    }

    public void ActiveInit()
    {
        OtherPlanetUnlock();
        ActiveNewText();
        SetScoreText();
    }


    public void ShowComment(bool adResult)
    {
        // A true adResult skips the dialog entirely.
        if (adResult)
            return;
		if (gameManager.CommentResult != 0)//是否评论过
            return;
        // A score of 14 returns here, while 15 goes on to the dialog.
        if (gameManager.CurrentScore < 15)//15分以下不弹出评论
            return;

        string title = HESingleton<Localizatron>.Instance.Translate("rateTitle");
        string message = HESingleton<Localizatron>.Instance.Translate("rateMessage");
        string btnGoodStr = HESingleton<Localizatron>.Instance.Translate("rateBtnGood");
        string btnIdeaStr = HESingleton<Localizatron>.Instance.Translate("rateBtnIdea");
        string btnNoStr = HESingleton<Localizatron>.Instance.Translate("rateBtnNo");

        // Buttons are passed as no, good, idea, which CommentCallBack reads as indexes 0, 1 and 2.
        HEPlatform.ShowDialog(CommentCallBack,title, message, btnNoStr, btnGoodStr, btnIdeaStr);
    }
    void CommentCallBack(int selectedIndex)
    {
        switch (selectedIndex)
        {
            case 0://don't rate it
                gameManager.SetComment(false);
                break;
            case 1://rate it
                gameManager.SetComment(true);
                Application.OpenURL(Common.GetInstance().UrlToShare);
                break;
            case 2://give feedback
                gameManager.SetComment(true);
                Application.OpenURL(Common.GetInstance().GetHomeUrl());    //Open the official website
                break;
            // Any other index records nothing, so the dialog can appear again on a later round.
            default:
                break;
        }
    }

    #region 保存图片到本地

    /// <summary>
    /// Every field of the incoming rect is replaced below, so the passed value does not affect the
    /// capture.
    /// </summary>
    public IEnumerator WXShareImage(Rect rect)
    {
        wxShareRectTrans.gameObject.SetActive(true);
        Vector3[] fourCornersArray = new Vector3[4];
        // Waiting for the end of the frame lets the just-activated area render before ReadPixels
        // copies from the screen.
        yield return new WaitForEndOfFrame();
        wxShareRectTrans.GetWorldCorners(fourCornersArray);
        // Corners 0 and 2 are bottom-left and top-right, so their differences give the area's
        // size, which is then used directly as a pixel size.
        rect.width = fourCornersArray[2].x - fourCornersArray[0].x;
        rect.height = fourCornersArray[2].y - fourCornersArray[0].y;
        // Centres the capture on screen: a width of 400 on a 1080-pixel-wide screen gives x = 540
        // - 200 = 340.
        rect.x = Screen.width * 0.5f - rect.width/2;
        rect.y = Screen.height * 0.5f - rect.height/2;

        // Float sizes are truncated to whole pixels for the texture.
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        byte[] bytes = screenShot.EncodeToJPG();
        // Only the encoded bytes are needed after this, so the texture is released.
        Destroy(screenShot);
        string filename = Path.Combine(Application.persistentDataPath, "Screenshot.jpg");
        // The same file name is used each time, so every capture overwrites the previous one.
        File.WriteAllBytes(filename, bytes);
        StartCoroutine(ScreenShotShare(filename));
    }
    System.Collections.IEnumerator ScreenShotShare(string imagePath)
    {
        // Waits one second after the file is written, then hides the share area only after passing
        // the path on.
        yield return new WaitForSeconds(1.0f);
		HEShareKit.WXShareImage(imagePath, 1);
        wxShareRectTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills a new texture of the target size by bilinear sampling of the source. incX reduces to
    /// 1/targetWidth. px walks the result row by row, with px % targetWidth as the column and
    /// floor(px / targetWidth) as the row. For example, with a targetWidth of 4, px 6 samples u =
    /// 0.5 on row 1.
    /// </summary>
    private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / source.width) * ((float)source.width / targetWidth);
        float incY = (1.0f / source.height) * ((float)source.height / targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth),
                incY * Mathf.Floor(px / targetWidth));
        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }
    #endregion



}
