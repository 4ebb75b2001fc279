using UnityEngine;

/// <summary>
/// The sun's ring. Once the round has begun, the player leaving it exits the sun and coming back in
/// enters it.
/// </summary>
public class SunOutCircle : MonoBehaviour
{
    public InitObj initObj;

    private bool trappedObj;

    public bool TrappedObj
    {
        get
        {
            return trappedObj;
        }
        set
        {
            trappedObj = value;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Player player = other.GetComponent<Player>();
        if (player == null || GameManager.GetInstance().gameStatus != GameManager.gameStatusEnum.Start)
        {
            return;
        }
        player.IntoSun();
        initObj.IntoSun();
    }

    void OnTriggerExit2D(Collider2D other)
    {
        Player player = other.GetComponent<Player>();
        if (player == null || GameManager.GetInstance().gameStatus != GameManager.gameStatusEnum.Start)
        {
            return;
        }
        player.ExitSun();
        initObj.OutSun();
    }
}
