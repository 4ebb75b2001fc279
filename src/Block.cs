using UnityEngine;

/// <summary>
/// A planet on a circle. In play it turns around its circle; touching the player knocks it, except
/// for a special block (block config 101), which is collected instead, and a shielded player.
/// </summary>
public class Block : MonoBehaviour
{
    public int specialCircleIndex;
    public int specialOder;
    public float angleSpeed = 60f;

    private Transform circle;
    private float radius;
    private float angle;

    public void Turn(Transform circle, float radius, float angle)
    {
        this.circle = circle;
        this.radius = radius;
        this.angle = angle;
        Move();
    }

    void Update()
    {
        if (circle == null)
        {
            return;
        }
        angle = angle + angleSpeed * Time.deltaTime;
        Move();
    }

    private void Move()
    {
        float rad = angle * Mathf.Deg2Rad;
        transform.position = new Vector3(circle.position.x + Mathf.Cos(rad) * radius, circle.position.y + Mathf.Sin(rad) * radius, circle.position.z);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Player player = other.GetComponent<Player>();
        if (player == null)
        {
            return;
        }
        string blockName = gameObject.name.Replace("(Clone)", "");
        if (BlockConfig.GetInstance().GetBlockList(Common.OBJECT_TYPE_SPECIAL_BLOCK).ContainsKey(blockName))
        {
            GameManager.GetInstance().AddSpecialBlockChip(blockName, 1);
            UIManager.instance.endBannerController.NextName = blockName;
            Destroy(gameObject);
            return;
        }
        if (player.ReviveFlag)
        {
            return;
        }
        player.CircleKnockDead();
    }
}
