/*
 * Lets the player drag-rotate an object on the main menu, then springs it back. OnMouseDown acts
 * only while the main menu is current: it disables the Animator and records where the pointer hits
 * the "plane" layer and the current rotation. While dragging, the pointer's offset from that point
 * is clamped to the drag limits and mapped to an angle between the recorded rotation and the
 * origin rotation plus minRotation or maxRotation. On release the object eases back to the origin
 * with a decaying overshoot, and after delayToAutoRotate seconds the Animator is re-enabled with
 * the "autoRotate" trigger.
 */
using UnityEngine;

public class ObjectRotator : MonoBehaviour
{
    public float yDragLimit = 100;
    public float xDragLimit = 100;
    public float backRotSpeed = 20;
    public float bouncines = 1.5f;
    public float delayToAutoRotate = 2;

    /// <summary>
    /// Offsets added to the origin Euler angles at a full drag in either direction.
    /// </summary>
    public Vector3 minRotation;
    public Vector3 maxRotation;

    /// <summary>
    /// Set to bouncines on release and reduced by 5 × bouncines per second, so a value of 1.5
    /// reaches 0 after about 0.2 s.
    /// </summary>
    float bounce;

    float delR;
    bool autoRotate;

    Vector3 originRotation;
    Vector3 lastRotation;
    float yMouseDist;
    float xMouseDist;

    float begX;
    float begY;

    bool dragging;

    Animator anims;

    private void Start()
    {
        originRotation = transform.eulerAngles;
        lastRotation = originRotation;
        delR = delayToAutoRotate;
        anims = GetComponent<Animator>();
    }

    private Vector3 GetMousePositionInPlaneOfLauncher()
    {
        // Converts the pointer to a world point and casts along the camera's forward direction for
        // up to 100 units against the "plane" layer; if nothing is hit it throws, so the plane
        // must lie under the whole drag area.
        Vector3 mousePositionOnScreen = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        RaycastHit hit;
        int mask = LayerMask.GetMask("plane");
        if (Physics.Raycast(mousePositionOnScreen,
            Camera.main.transform.forward, out hit, 100.0F, mask))
        {
            return hit.point;
        }

        throw new UnityException("Mouse position ray not intersecting launcher plane");
    }

    private void OnMouseDown()
    {
        if (MenuSceneUICTR.instance.currMenu == MenuSceneUICTR.instance.mainMenu)
        {
            autoRotate = false;
            anims.enabled = false;

            dragging = true;
            Vector3 pos = GetMousePositionInPlaneOfLauncher();
            begX = pos.x;
            begY = pos.y;

            lastRotation = transform.eulerAngles;
        }
    }

    private void Update()
    {
        // Releasing the button ends the drag, starts the bounce and restarts the auto-rotate
        // countdown.
        if (Input.GetMouseButtonUp(0) && dragging == true)
        {
            bounce = bouncines;
            dragging = false;
            delR = delayToAutoRotate;
        }

        if (dragging == true)
        {
            UpdateRotationByMouse();
        }
        else
        {
            UpdateOriginRotation();
            if (!dragging)
            {
                AutoRotate();
            }
        }
    }

    void AutoRotate()
    {
        delR -= Time.deltaTime;

        if(!autoRotate && delR < 0)
        {
            autoRotate = true;
            anims.enabled = true;
            anims.SetTrigger("autoRotate");
        }
    }

    private void UpdateRotationByMouse()
    {
        Vector3 pos = GetMousePositionInPlaneOfLauncher();
        yMouseDist = begY - pos.y;
        xMouseDist = begX - pos.x;
       
        yMouseDist = Mathf.Clamp(yMouseDist, -yDragLimit, yDragLimit);
        xMouseDist = Mathf.Clamp(xMouseDist, -xDragLimit, xDragLimit);

        // The fraction of the limit dragged, from 0 to 1; for example, with xDragLimit 100 a drag
        // of 50 gives 0.5, putting yaw halfway from lastRotation.y to the target angle.
        float legY = Mathf.Abs(yMouseDist/yDragLimit);
        float legX = Mathf.Abs(xMouseDist / xDragLimit);

        float y = originRotation.y;
        float x = originRotation.x;

        // Horizontal drag sets yaw and vertical drag sets pitch. A positive distance (pointer
        // moved to lower x or y than the start) moves toward maxRotation, otherwise toward
        // minRotation. A zero limit leaves that axis at the origin angle.
        if (xDragLimit != 0 && xMouseDist >= 0)
        {
            y = Mathf.LerpAngle(lastRotation.y, originRotation.y + maxRotation.y, legX);
        }
        else if (xDragLimit != 0)
        {
            y = Mathf.LerpAngle(lastRotation.y, originRotation.y + minRotation.y, legX);
        }

        if (yDragLimit != 0 && yMouseDist >= 0)
        {
            x = Mathf.LerpAngle(lastRotation.x, originRotation.x + maxRotation.x, legY);
        }
        else if (yDragLimit != 0)
        {
            x = Mathf.LerpAngle(lastRotation.x, originRotation.x + minRotation.x, legY);
        }

        transform.eulerAngles = new Vector3(
            x,
            y,
            lastRotation.z);
    }

    private void UpdateOriginRotation()
    {
        // The target is the origin pushed past by the last drag distance times bounce/10, on the
        // side opposite the drag, so the object overshoots and settles as bounce decays. Each
        // frame it moves backRotSpeed × deltaTime of the remaining angle.
        float x = Mathf.LerpAngle(transform.eulerAngles.x, originRotation.x + yMouseDist * bounce/10, backRotSpeed * Time.deltaTime);
        float y = Mathf.LerpAngle(transform.eulerAngles.y, originRotation.y - xMouseDist * bounce/10, backRotSpeed * Time.deltaTime);
        bounce -= bouncines * 5 * Time.deltaTime;

        if(bounce < 0)
        {
            bounce = 0;
        }

        transform.eulerAngles = new Vector3(
            x,
            y,
            originRotation.z) ;
    }
}
