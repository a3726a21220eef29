/*
 * Holds the screen size in reference UI units (m_realWidth by m_realHeight) and converts positions
 * between pixels and those units, exposed through the static Instance that Awake sets. Awake and
 * the resize handler recompute both ratios and call Update, which derives the size. Other UI
 * scripts read m_realWidth to size full-width widgets. Both placement helpers project a world
 * point into UI units, keep a box of the given size on screen, and convert back to a world point
 * with z set to 0.
 */
using UnityEngine;

public class LMUITools : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awakened instance, and OnDestroy does not clear it.
    /// </summary>
    public static LMUITools Instance = null;
    private float m_defaultAspectRatio;
    private float m_currentAspectRatio;
    [HideInInspector]
    public int m_realWidth;
    [HideInInspector]
    public int m_realHeight;
    float m_width;
    float m_height;

    public int aspectHeight = 640;
    public int aspectWidth = 1136;

    #region Interface
    void Awake()
    {
        Instance = this;
        m_width = Screen.width;
        m_height = Screen.height;

        m_defaultAspectRatio = aspectWidth * 1f / aspectHeight;
        m_currentAspectRatio = (m_width / m_height);
        Update();

        UICamera.onScreenResize += ScreenSizeChanged;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The longer screen side is extended past the reference. A 1024x768 screen gives 1136 by
        // 852, and a wider-than-reference screen keeps the height at 640.
        if (m_defaultAspectRatio > m_currentAspectRatio)
        {
            m_realWidth = aspectWidth;
            m_realHeight = Mathf.RoundToInt(aspectWidth/ m_currentAspectRatio);
        }
        else
        {
            m_realWidth = Mathf.RoundToInt(aspectHeight * m_currentAspectRatio);
            m_realHeight = aspectHeight;
        }
    }
    #endregion

    /// <summary>
    /// Converts pixels to UI units and drops z. With m_realWidth 1136 on a 2272-pixel-wide screen,
    /// x 1000 becomes 500.
    /// </summary>
    public Vector3 GetScreenPosition(Vector3 vPos)
    {
        return new Vector3(vPos.x * (m_realWidth / m_width * 1f), vPos.y * (m_realHeight / m_height * 1f));
    }

    /// <summary>
    /// Inverse of GetScreenPosition, from UI units back to pixels.
    /// </summary>
    public Vector3 SetScreenPosition(Vector3 vPos)
    {
        return new Vector3(vPos.x * (m_width / m_realWidth * 1f), vPos.y * (m_height / m_realHeight * 1f));
    }

    public Vector3 GetDealScreenPositon(Vector3 vtrPos, int iWidth, int iHeight, Camera camera)
    {
        float fDeltaX = 0;
        float fDeltaY = 0;

        Vector3 vtr2Pos = GetScreenPosition(camera.WorldToScreenPoint(vtrPos));

        vtr2Pos.z = 0;

        // The box is centred horizontally on the point, so x is clamped to [iWidth/2, m_realWidth
        // - iWidth/2]. Vertically the point is the box's top edge, so y is clamped to [iHeight,
        // m_realHeight].
        if (vtr2Pos.x - iWidth / 2.0f < 0)
        {
            fDeltaX = iWidth / 2.0f;
        }
        else if (vtr2Pos.x + iWidth / 2.0f > m_realWidth)
        {
            fDeltaX = m_realWidth - iWidth / 2.0f;
        }
        else
        {
            fDeltaX = vtr2Pos.x;
        }

        if (vtr2Pos.y - iHeight < 0)
        {
            fDeltaY = iHeight;
        }
        else if (vtr2Pos.y > m_realHeight)
        {
            fDeltaY = m_realHeight;
        }
        else
        {
            fDeltaY = vtr2Pos.y;
        }

        Vector3 worldPos = camera.ScreenToWorldPoint(SetScreenPosition(new Vector3(fDeltaX, fDeltaY, 0)));
        worldPos.z = 0;

        return worldPos;
    }

    public Vector3 GetTouchScreenPositon(Vector3 vtrPos, int iWidth, int iHeight, Camera camera)
    {
        Vector3 newPos = GetScreenPosition(camera.WorldToScreenPoint(vtrPos));
        Vector3 tempPos = newPos;

        // iWidth / 2 is integer division here, so an odd width such as 75 is halved down to 37.
        if (newPos.x < iWidth / 2)
        {
            newPos.x = iWidth / 2;
        }
        else if (newPos.x > m_realWidth - iWidth / 2)
        {
            newPos.x = m_realWidth - iWidth / 2;
        }

        // The box is first lifted above the point by its height plus a 40-unit gap, then clamped
        // inside the screen.
        newPos.y = newPos.y + iHeight + 40;

        if (newPos.y < iHeight)
        {
            newPos.y = iHeight;
        }
        else if (newPos.y > m_realHeight)
        {
            newPos.y = m_realHeight;
        }

        // If clamping left the point inside the box's span, the box goes below with its top 40
        // units under the point. With m_realHeight 640, iHeight 100 and y 600: 740 clamps to 640,
        // 600 lies in (540, 640), so y becomes 560.
        if (tempPos.y > newPos.y - iHeight && tempPos.y < newPos.y)
        {
            newPos.y = tempPos.y - 40;
        }

        if (newPos.y < iHeight)
        {
            newPos.y = iHeight;
        }
        else if (newPos.y > m_realHeight)
        {
            newPos.y = m_realHeight;
        }

        Vector3 worldPos = camera.ScreenToWorldPoint(SetScreenPosition(newPos));
        worldPos.z = 0;

        return worldPos;
    }

    void OnDestroy()
    {
        UICamera.onScreenResize -= ScreenSizeChanged;
    }

    void ScreenSizeChanged()
    {
        m_width = Screen.width;
        m_height = Screen.height;

        m_defaultAspectRatio = aspectWidth * 1f / aspectHeight;
        m_currentAspectRatio = (m_width / m_height);
        Update();
    }
}
