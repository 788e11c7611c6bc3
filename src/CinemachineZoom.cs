/*
 * Zooms an orthographic Cinemachine virtual camera with the mouse wheel or a FairyGUI pinch,
 * keeping its size between 2 and 10. After each zoom it clamps the object named "GameObject" so
 * the view stays inside the sprite bounds of "CameraCollider". Start caches the camera and
 * subscribes the pinch handlers, and OnDestroy removes them. SetDamping chooses whether
 * Cinemachine or a FollowTarget component moves the main camera.
 */
using System;
using Cinemachine;
using UnityEngine;
using FairyGUI;

public class CinemachineZoom : MonoBehaviour
{
    const float max_allow_width = 2048;
    const float max_allow_height = 3072;  // 卡牌所需的最大宽高
    float SCREEN_WIDTH = 1136f;                  //默认宽高
    float SCREEN_HEIGHT = 640f;

    float distanceScale;
    private Vector3? pos1 = null;
    private Vector3? pos2 = null;
    /// <summary>
    /// Baseline orthographic size for a pinch. It is captured in Start and at each pinch start, and
    /// is not changed while the pinch runs.
    /// </summary>
    float size = 1;
    const float SCALEPOSTION = 1;
    bool touchBeg = false;  //触屏开始

    private CinemachineVirtualCamera camera;
    PinchGesture gesture;
    
    // Start is called before the first frame update
    void Start()
    {
        SCREEN_HEIGHT = Screen.height;
        SCREEN_WIDTH = Screen.width;

        camera = GetComponent<CinemachineVirtualCamera>();

        if (camera == null)
        {
            Debug.LogError("need camera component");
        }
      

        this.size = camera.m_Lens.OrthographicSize;

        gesture = new PinchGesture(GRoot.inst);
        gesture.onAction.Add(OnPinch);
        gesture.onBegin.Add(OnPinchStart);
    }

    void OnDestroy()
    {
        gesture.onAction.Remove(OnPinch);
        gesture.onBegin.Remove(OnPinchStart);
    }

    //阻尼为100设置跟随效果
    public void SetDamping(float v)
    {
        // 100 is a sentinel value. The main camera's CinemachineBrain is turned off, FollowTarget
        // moves the camera, and damping is set to 0. Any other value keeps the brain on and uses
        // that damping on both axes.
        if (v == 100)
        {
            Camera.main.GetComponent<CinemachineBrain>().enabled = false;
            Camera.main.GetComponent<FollowTarget>().enabled = true;
        }
        else
        {
            Camera.main.GetComponent<CinemachineBrain>().enabled = true;

            Camera.main.GetComponent<FollowTarget>().enabled = false;
        }
        //应用到 Virtual Camera
        CinemachineFramingTransposer vc = camera.GetCinemachineComponent<CinemachineFramingTransposer>();

        v = v == 100 ? 0 : v;

        vc.m_XDamping = v;
        vc.m_YDamping = v;
    }

    void OnPinchStart(EventContext context)
    {
        this.size = camera.m_Lens.OrthographicSize;
    }

    void OnPinch(EventContext context)
    {
        // The scale is relative to the pinch start. A baseline of 6 with cur_scale 2 gives 3 (zoom
        // in), and cur_scale 0.5 gives 12, which is clamped to 10.
        float size = Mathf.Clamp(this.size / gesture.cur_scale, 2, 10);
        camera.m_Lens.OrthographicSize = size;
        // Camera.main is set directly so that ResetCenter, which measures the view through
        // Camera.main, sees the new size in the same frame.
        Camera.main.orthographicSize = size;
        ResetCenter();
    }

    // Update is called once per frame
    void Update()
    {
        bool needResetCenter = false;
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            // Camera.main is written before the lens so both read the same old lens size. If these
            // lines were swapped, the main camera would step by 1 instead of 0.5.
            Camera.main.orthographicSize = Math.Min(camera.m_Lens.OrthographicSize + SCALEPOSTION * 0.5f, 10);
            camera.m_Lens.OrthographicSize = Math.Min(camera.m_Lens.OrthographicSize + SCALEPOSTION * 0.5f, 10);
            needResetCenter = true;
        }
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            needResetCenter = true;
            Camera.main.orthographicSize = Math.Max(camera.m_Lens.OrthographicSize - SCALEPOSTION * 0.5f, 2);
            camera.m_Lens.OrthographicSize = Math.Max(camera.m_Lens.OrthographicSize - SCALEPOSTION * 0.5f, 2);
        }

        if (needResetCenter)
            ResetCenter();
    }

    void ResetCenter()
    {
        GameObject cameraColider = GameObject.Find("CameraCollider");
        SpriteRenderer colider = cameraColider.GetComponent<SpriteRenderer>();
        float colliderWidth = colider.size.x;
        float colliderHeigth = colider.size.y;

        float cameraWidth = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f)).x - Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).x;
        float cameraHeight = Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height, 0f)).y - Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).y;

        // The camera centre may move by the collider's half-size minus the view's half-size around
        // the collider's position. For example, a collider 20 wide at x 0 with a view 8 wide
        // allows x from -6 to 6.
        float xmax = (colliderWidth / 2f) - (cameraWidth / 2f) + cameraColider.transform.position.x;
        float xmin = -(colliderWidth / 2f) + (cameraWidth / 2f) + cameraColider.transform.position.x;
        float ymax = (colliderHeigth / 2f) - (cameraHeight / 2f) + cameraColider.transform.position.y;
        float ymin = -(colliderHeigth / 2f) + (cameraHeight / 2f) + cameraColider.transform.position.y;

        GameObject follow = GameObject.Find("GameObject");
        // Min then Max clamps the value. If the view is larger than the collider, the minimum
        // exceeds the maximum and the result is xmin (or ymin).
        float newPositionY = Math.Min(follow.transform.position.y, ymax);
        newPositionY = Math.Max(newPositionY, ymin);
        float newPositionX = Math.Min(follow.transform.position.x, xmax);
        newPositionX = Math.Max(newPositionX, xmin);
        follow.transform.position = new Vector3(newPositionX, newPositionY, follow.transform.position.z);
    }

    private void ZoomOut(float delta)
    {
        // Changes only the virtual lens, not Camera.main, and does not recentre.
        camera.m_Lens.OrthographicSize = Math.Min(camera.m_Lens.OrthographicSize + delta, 10);
    }
    private void ZoomIn(float delta)
    {
        camera.m_Lens.OrthographicSize = Math.Max(3, camera.m_Lens.OrthographicSize - delta);
    }
}
