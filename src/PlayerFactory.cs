/*
 * Holds tuning values for the player and spawns each new object one interval above lastCircle;
 * Awake publishes the instance, which Player.StartGame reads.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerFactory : MonoBehaviour {
    public static PlayerFactory instance;
    public GameObject objectPrefab;
    public GameObject lastCircle;
    public float bornInterval = 2;
    public float downSpeed = 0.1f;
    public float upSpeed = 0.1f;
    public float dieDownSpeed = 0.1f;
    public float invokeTime = 1f;
    public float firstCircleInterval = 5f;
    public float gravityScale = 10f;
    public float deadRotateSpeed = 0.1f;
    public float deadRotateInterval = 0.1f;
    public float intoSunSpeed = -0.5f;
    public float intoSunUpSpeed = 0.05f;
    public float initPlayerPosY = 2.015f;
    
    void Awake()
    {
        instance = this;
    }

    public void CreateNew ()
    {
        Vector3 newPos = lastCircle.transform.position;
        SpriteRenderer render = lastCircle.GetComponent<SpriteRenderer>();
        // Example: a last circle at y 10 with sprite half-height 1 and y scale 2, plus
        // bornInterval 2, spawns the new one at y 14.
        float lastHeight = render.sprite.bounds.extents.y * lastCircle.transform.localScale.y;
        newPos = new Vector3(newPos.x, newPos.y + lastHeight + bornInterval, newPos.z);

        GameObject.Instantiate(objectPrefab, newPos, objectPrefab.transform.rotation);
    }
}
