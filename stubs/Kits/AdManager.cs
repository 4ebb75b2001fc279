// Stand-in for the ad service (AdManager): no video plays; each request is written to HEKitLog
// and answered on the next frame, after the caller's own code, as a video's end would be, with
// NextResult (Finished unless a test asks for another).
using UnityEngine.Advertisements;

public class AdManager
{
    private static AdManager instance;

    public static AdManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdManager();
            }
            return instance;
        }
    }

    // Stand-in only: the result of the next video; back to Finished after use.
    public ShowResult NextResult = ShowResult.Finished;

    public void ShowAdVideo(ShowOptions options)
    {
        ShowResult result = NextResult;
        NextResult = ShowResult.Finished;
        HEKitLog.Add("ad video: " + result);
        AdVideo video = new UnityEngine.GameObject("AdVideo").AddComponent<AdVideo>();
        video.result = result;
        video.options = options;
    }
}

// Stand-in only: answers one request in its first Update and goes.
public class AdVideo : UnityEngine.MonoBehaviour
{
    public ShowResult result;
    public ShowOptions options;

    void Update()
    {
        Destroy(gameObject);
        if (options != null && options.resultCallback != null)
        {
            options.resultCallback(result);
        }
    }
}
