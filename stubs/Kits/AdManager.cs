// Stand-in for the ad service (AdManager): no video plays; each request is written to HEKitLog
// and answered at once with NextResult (Finished unless a test asks for another).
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
        if (options != null && options.resultCallback != null)
        {
            options.resultCallback(result);
        }
    }
}
