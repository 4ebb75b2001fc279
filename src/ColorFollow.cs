using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes a UI Image copy the colour of the SpriteRenderer on the same object every frame. Both
/// components are required.
/// </summary>
public class ColorFollow : MonoBehaviour {

    private SpriteRenderer spriteRenderer;
    private Image image;

	// Use this for initialization
	void Start () {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        image = gameObject.GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update () {
        image.color = spriteRenderer.color;
    }
}
