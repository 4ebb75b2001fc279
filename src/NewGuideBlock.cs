using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The guide's block: while moveFlag is set it crosses the screen and comes back in on the left.
/// </summary>
public class NewGuideBlock : MonoBehaviour
{
    public bool moveFlag;
    public float speed = 1.5f;

    void Update()
    {
        if (!moveFlag)
        {
            return;
        }
        Dictionary<string, float> boundary = Common.GetInstance().getCameraBoundary();
        float x = transform.position.x + speed * Time.deltaTime;
        if (x > boundary["rightX"])
        {
            x = boundary["leftX"];
        }
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }
}
