/*
 * Drag control on a game-over panel. A press inside btnTransform's rect starts a drag. While the
 * button is held, the button follows the pointer, clamped to this object's rect. FixedUpdate moves
 * the sight toward the same target at the same step. Once the sight sits exactly on the target,
 * PlayAnim is scheduled after moveInterval. Release snaps both transforms back, and if a drag was
 * active it opens the end panel after activePanelTime.
 */
using UnityEngine;

public class SightBtnController : MonoBehaviour {

    public Transform sightTransform;
    public Transform btnTransform;

    public Animator anim;

    /// <summary>
    /// Largest local distance moved per step, by the button in Update and by the sight in
    /// FixedUpdate. Example: with 10, moving from (0,0) toward (25,0) gives (10,0), (20,0), (25,0).
    /// </summary>
    public float maxDistanceDelta = 10;
    public float moveInterval = 0.5f;
    public float activePanelTime = 0.5f;

    /// <summary>
    /// True from an accepted press until the next release.
    /// </summary>
    public bool startMove;

    private Vector2 sightMovePoint;
    private Rect rect;
    private Rect btnRect;
    private Vector3 initPos;
	// Use this for initialization
	void Start () {
        this.rect = this.gameObject.GetComponent<RectTransform>().rect;
        this.btnRect = this.btnTransform.GetComponent<RectTransform>().rect;
        this.initPos = this.btnTransform.localPosition;
	}

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            this.OnTouchBegin(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            this.OnTouchMove(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            this.OnTouchEnd();
        }
    }

    private void OnTouchBegin(Vector2 point)
    {
        // The pointer is converted into btnTransform's local space and compared against btnRect.
        var localPos = this.btnTransform.InverseTransformPoint(point);

        if (localPos.x > this.btnRect.xMax || localPos.x <  this.btnRect.xMin
            || localPos.y > this.btnRect.yMax || localPos.y < this.btnRect.yMin)
        {
            return;
        }

        this.sightMovePoint = localPos;

        this.startMove = true;
    }

    private void OnTouchMove(Vector2 point)
    {
        if (!this.startMove)
        {
            return;
        }

        var localPos = this.transform.InverseTransformPoint(point);

        float x = localPos.x;
        float y = localPos.y;

        // Clamps each axis to this object's rect. With xMin -100 and xMax 100, an x of 140 becomes
        // 100.
        if(x > this.rect.xMax)
        {
            x = this.rect.xMax;
        }

        if(x < this.rect.xMin)
        {
            x = this.rect.xMin;
        }

        if(y > this.rect.yMax)
        {
            y = this.rect.yMax;
        }

        if(y < this.rect.yMin)
        {
            y = this.rect.yMin;
        }

        localPos = new Vector2(x, y);

        this.btnTransform.localPosition = Vector2.MoveTowards(this.btnTransform.localPosition, localPos, this.maxDistanceDelta);
        // The sight aims at the clamped pointer, not at the button's lagging position.
        this.sightMovePoint = localPos;
    }

    private void FixedUpdate()
    {
        if (this.startMove)
        {
            // MoveTowards lands exactly on the target once it is within one step, so exact
            // equality does become true. IsInvoking keeps the delayed calls from stacking.
            if (this.sightTransform.localPosition.x == this.sightMovePoint.x && this.sightTransform.localPosition.y == this.sightMovePoint.y
                && !this.IsInvoking("PlayAnim"))
            {
                this.Invoke("PlayAnim", this.moveInterval);
            }
        }

        if (!this.startMove)
        {
            return;
        }

        this.sightTransform.localPosition = Vector2.MoveTowards(this.sightTransform.localPosition, sightMovePoint, maxDistanceDelta);
    }

    private void PlayAnim()
    {
        // Checked again after the delay, so a drag that moved on or ended skips the clip, and a
        // clip already in that state is not restarted.
        if (this.startMove && this.sightTransform.localPosition.x == this.sightMovePoint.x
                    && this.sightTransform.localPosition.y == this.sightMovePoint.y && !this.anim.GetCurrentAnimatorStateInfo(0).IsName("GameOver_unkownPlanet_idle"))
        {

            this.anim.Play("GameOver_unkownPlanet_idle");
        }
    }

    private void OnTouchEnd()
    {
        this.btnTransform.localPosition = this.initPos;
        // The sight is reset to the button's starting position, not to its own.
        this.sightTransform.localPosition = this.initPos;

        // Read before the flag is cleared, so a release without an accepted press does not open
        // the panel.
        if (this.startMove)
        {
            Invoke("ActiveOtherPlanetPanel",this.activePanelTime);
        }

        this.startMove = false; 
    }

    private void ActiveOtherPlanetPanel()
    {
        UIManager.instance.ActiveEndPanel(false);
    }
}
