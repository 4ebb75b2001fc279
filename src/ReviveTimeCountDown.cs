/*
 * Revive countdown whose CallBackFun runs the dialog's stored death callback and hides relatedObj,
 * unless an ad is in progress.
 */
using UnityEngine;

public class ReviveTimeCountDown : TimeCountDown
{
    // Use this for initialization
    protected override void Init()
    {

    }

    protected override void CallBackFun()
    {
        var buttonReviveHandler = relatedObj.GetComponent<ReviveButtonController>();
        // While an ad plays, the ad result handler decides the outcome instead of this countdown.
        if (buttonReviveHandler.revivePauseFlag)
        {
            return;
        }

        buttonReviveHandler.LaterDead();
        relatedObj.SetActive(false);
    }

    protected override void LaterTimeCountDown()
    {

    }
}
