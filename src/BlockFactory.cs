using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the block prefabs and makes the blocks that CircleManager asks for; GameOver destroys
/// those in play.
/// </summary>
public class BlockFactory : MonoBehaviour
{
    public static BlockFactory instance;
    public List<GameObject> needUnlockBlockPrefabs;
    public List<GameObject> specialBlockPrefabs;

    private List<GameObject> blocks = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    public GameObject CreateBlock(GameObject prefab, Transform circle, float radius, float angle)
    {
        GameObject block = Instantiate(prefab);
        block.GetComponent<Block>().Turn(circle, radius, angle);
        blocks.Add(block);
        return block;
    }

    public void GameOver()
    {
        foreach (GameObject block in blocks)
        {
            if (block != null)
            {
                Destroy(block);
            }
        }
        blocks.Clear();
    }
}
