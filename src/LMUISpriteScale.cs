/*
 * Resizes the UISprite on this object to cover the screen in reference UI units. It uses the
 * aspect size of a linked LMUIRootScale when one is set, and its own fields otherwise. Awake
 * caches the screen size and both ratios and subscribes to NGUI resize events, and
 * ScreenSizeChanged refreshes them and reapplies the size. Update resizes every frame from the
 * cached ratios and writes only the dimensions enabled by modifyWidth and modifyHeight.
 */
using UnityEngine;

public class LMUISpriteScale : MonoBehaviour
{
    public LMUIRootScale m_rootScaleScript = null;
    public int aspectWidth = 1136;
    public int aspectHeight = 640;
    public bool modifyHeight = true;
    public bool modifyWidth = true;

    private UISprite m_sprite = null;
    private float m_defaultAspectRatio;
    private float m_currentAspectRatio;
    float m_width;
    float m_height;

    // Use this for initialization
    void Awake()
    {
        m_sprite = gameObject.GetComponent<UISprite>();

        m_width = Screen.width;
        m_height = Screen.height;

        // The reference ratio is cached here, so changes to the root script's aspect fields affect
        // it only after the next resize, although Update reads the width and height fresh each
        // frame.
        if (m_rootScaleScript != null)
        {
            m_defaultAspectRatio = m_rootScaleScript.aspectWidth * 1f / m_rootScaleScript.aspectHeight;
            m_currentAspectRatio = (m_width / m_height);
        }
        else
        {
            m_defaultAspectRatio = aspectWidth * 1f / aspectHeight;
            m_currentAspectRatio = (m_width / m_height);
        }

        UICamera.onScreenResize += ScreenSizeChanged;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_sprite != null)
        {
            int realWidth = 0;
            int realHeight = 0;
            int iAspectWidth = (m_rootScaleScript != null) ? m_rootScaleScript.aspectWidth : aspectWidth;
            int iAspectHeight = (m_rootScaleScript != null) ? m_rootScaleScript.aspectHeight : aspectHeight;
            // With a 1136x640 reference on a 1024x768 screen, 1.775 > 1.333 gives 1136 by
            // round(1136 / 1.333) = 852. On a 2436x1125 screen (ratio about 2.165) it gives
            // round(640 * 2.165) = 1386 by 640.
            if (m_defaultAspectRatio > m_currentAspectRatio)
            {
                realWidth = iAspectWidth;
                realHeight = Mathf.RoundToInt(iAspectWidth / m_currentAspectRatio);
            }
            else
            {
                realWidth = Mathf.RoundToInt(iAspectHeight * m_currentAspectRatio);
                realHeight = iAspectHeight;
            }

            // When both flags are false, the sprite keeps its size.
            if (modifyHeight && modifyWidth)
            {
                m_sprite.width = realWidth;
                m_sprite.height = realHeight;
            }
            else if (!modifyHeight && modifyWidth)
            {
                m_sprite.width = realWidth;
            }
            else if (modifyHeight && !modifyWidth)
            {
                m_sprite.height = realHeight;
            }
        }
        else
        {
            Debug.LogError("请使用这个脚本的相关人挂载Sprite控件!");
        }
    }

    void OnDestroy()
    {
        m_rootScaleScript = null;
        UICamera.onScreenResize -= ScreenSizeChanged;
    }

    void ScreenSizeChanged()
    {
        m_width = Screen.width;
        m_height = Screen.height;

        if (m_rootScaleScript != null)
        {
            m_defaultAspectRatio = m_rootScaleScript.aspectWidth * 1f / m_rootScaleScript.aspectHeight;
            m_currentAspectRatio = (m_width / m_height);
        }
        else
        {
            m_defaultAspectRatio = aspectWidth * 1f / aspectHeight;
            m_currentAspectRatio = (m_width / m_height);
        }

        Update();
    }
}
