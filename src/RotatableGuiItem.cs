/*
 * Draws an on-screen steering wheel with IMGUI and turns touches into a steering value. A touch
 * that begins inside the wheel area captures that finger, and its movement rotates the wheel
 * within ±60°. rotateAngle gets the scaled value from -1 to 1, and releasing the wheel zeroes
 * everything. Update eases SrotateAngle back to 0 while the wheel is not held.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotatableGuiItem : MonoBehaviour
{
    public Vector2 size = new Vector2(128, 128);
    public Texture2D texture;
    public float jangle = 0;

    private float angle;
    private Vector2 pos = new Vector2(0, 0);
    private Rect rect;
    private Vector2 pivot;
    private bool rotating;
    private int steeringFinger;
    private float initialMouseAngle;
    /// <summary>
    /// Steering output: the displayed wheel angle divided by 60, so 30° gives 0.5.
    /// </summary>
    public float rotateAngle;
    public float SrotateAngle;
    public float steertouch;
    public float throttouch;
    public GUITexture front;
    public GUITexture back;
    public GUITexture wheel;

	private void Start()
	{
        UpdateSettings();
	}

    private void UpdateSettings()
    {
        // The wheel is a square one quarter of the screen width, 20 pixels in from the
        // bottom-left. On an 800x480 screen: size 200, centre (120, 380), rect (20, 280, 200,
        // 200), pivot (120, 380).
        size.x = Screen.width / 4;
        size.y = size.x;
        pos = new Vector2(size.x / 2.0f + 20, Screen.height - size.y / 2.0f - 20);
        rect = new Rect(pos.x-size.x*0.5f, pos.y-size.y*0.5f, size.x, size.y);
        pivot = new Vector2(rect.xMin+rect.width*0.5f, rect.yMin+rect.height*0.5f);
    }


    void OnGUI()
    {
        if (Application.isEditor)
        {
            // In the editor the layout is recomputed every GUI pass, so it follows Game view
            // resizes.
            UpdateSettings();
        }

        foreach (Touch touchP in Input.touches) {
            steertouch = Input.touchCount;


            Vector2 touchRotationPosition = touchP.position;
            // Touch y counts up from the bottom while GUI y counts down from the top, so y is
            // flipped before testing the rect.
            touchRotationPosition.y = Screen.height - touchRotationPosition.y;
            if (touchP.phase == TouchPhase.Began && rect.Contains(touchRotationPosition))
            {
                Vector2 direction = touchRotationPosition - pivot;
                // The current angle is subtracted, so a new grab continues from the wheel's
                // present rotation instead of snapping.
                initialMouseAngle = Mathf.Atan2(direction.y, direction.x) - angle * Mathf.PI / 180.0f;
                steeringFinger = touchP.fingerId;
                rotating = true;
            }
            else if (touchP.phase == TouchPhase.Moved && rotating && touchP.fingerId == steeringFinger)
            {
                Vector2 direction = touchRotationPosition - pivot;
                angle = (Mathf.Atan2(direction.y, direction.x) - initialMouseAngle) * 180 / Mathf.PI;
                SrotateAngle = angle / 60.0f;

                // The wheel's shown angle and rotateAngle change only while the raw angle stays
                // within 60° either way; beyond that they hold their last value.
                if (SrotateAngle < 1.0f && SrotateAngle > -1.0f)
                {
                    jangle = angle;
                    rotateAngle = jangle / 60.0f;
                }
            }
            else if ((touchP.phase == TouchPhase.Ended || touchP.phase == TouchPhase.Canceled)
                && (wheel.HitTest(touchP.position) || (rotating && touchP.fingerId == steeringFinger)))
            {
                rotating = false;
                angle = 0;
                jangle = 0;
                rotateAngle = 0;
            }
        }
        angle = Mathf.Clamp(angle, -360, 360);
        Matrix4x4 mat = GUI.matrix;
        // The rotation applies only to this texture; restoring the saved matrix keeps other GUI
        // drawing unrotated.
        GUIUtility.RotateAroundPivot(jangle, pivot);
        GUI.DrawTexture(rect, texture);
        GUI.matrix = mat;
    }

    /// <summary>
    /// When released, values beyond ±0.2 halve each frame and smaller values snap to 0.
    /// </summary>
    void Update()
    {
        if (!rotating)
        {
            // Example: 0.8 becomes 0.4 and then 0.2, and 0.2 then snaps to 0.
            if (SrotateAngle < -0.2f || SrotateAngle > 0.2f)
            {
                SrotateAngle -= SrotateAngle / 2.0f;
            }
            else
            {
                SrotateAngle = 0;
            }
        }
    }

}
