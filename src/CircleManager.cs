using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Brings blockNum blocks onto the circle, spaced evenly, each drawn at random from the pieces the
/// player owns and the special pieces of this circle.
/// </summary>
public class CircleManager : MonoBehaviour
{
    public static CircleManager instance;
    public int blockNum = 4;
    public int circleIndex = 1;
    public GameObject circle;
    public float radius = 1.5f;

    private List<GameObject> blocks = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    public void InitBlock()
    {
        ResourceManager resourceManager = ResourceManager.GetInstance();
        List<GameObject> prefabs = new List<GameObject>(resourceManager.OwnedUnlockBlockPrefabs);
        prefabs.AddRange(resourceManager.GetSpecialBlockByIndex(circleIndex).Values);

        circle.SetActive(true);
        for (int i = 0; i < blockNum; i++)
        {
            GameObject prefab = prefabs[Random.Range(0, prefabs.Count)];
            blocks.Add(BlockFactory.instance.CreateBlock(prefab, circle.transform, radius, 360f / blockNum * i));
        }
    }

    public void GameOver()
    {
        foreach (GameObject block in blocks)
        {
            if (block != null)
            {
                block.SetActive(false);
            }
        }
        blocks.Clear();
        circle.SetActive(false);
    }
}
