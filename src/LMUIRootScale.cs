/*
 * Sets the parent UIRoot to Constrained scaling and keeps its manualHeight matched to a reference
 * aspect size and the current screen ratio. Start finds the root and runs the calculation once.
 * After that it runs from Update and from NGUI screen resize events, which are registered in Awake
 * and removed in OnDestroy.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIRoot))]
public class LMUIRootScale : MonoBehaviour
{
    public int aspectHeight;
    public int aspectWidth;

    public bool runOnlyOnce;
    public bool useRealScreen;
    public Camera mNGUICamera;

    private UIRoot mRoot;
    private bool mStarted = false;

    #region Unity  Interface
    void Awake()
    {
        UICamera.onScreenResize += ScreenSizeChanged;
    }

    void OnDestroy()
    {
        mNGUICamera = null;
        UICamera.onScreenResize -= ScreenSizeChanged;
    }

    // Use this for initialization
    void Start()
    {
        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        mRoot.scalingStyle = UIRoot.Scaling.Constrained;
        Update();
        mStarted = true;
    }

    void ScreenSizeChanged()
    {
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // A portrait camera (aspect below 1) swaps the stored size into portrait order. With no
        // camera or a landscape one, the size is overwritten with 1136 wide by 640 high.
        if (mNGUICamera != null && mNGUICamera.aspect < 1)
        {
            if (aspectHeight < aspectWidth)
            {
                int hight = aspectHeight;
                int width = aspectWidth;
                aspectHeight = width;
                aspectWidth = hight;
            }
        }
        else
        {
            aspectHeight = 640;
            aspectWidth = 1136;
        }

        float rootRatio = aspectWidth * 1f / aspectHeight;
        float currentRatio = Screen.width * 1f / Screen.height;
        int higth = 0;
        // Example with the 1136x640 reference (ratio 1.775) on a 1024x768 screen (ratio 1.333):
        // the reference is wider, so without useRealScreen the height becomes floor(1136 / 1.333)
        // = 852.
        if (useRealScreen)
        {
            if (rootRatio > currentRatio)
            {
                mRoot.manualHeight = Screen.height;
            }
            else
            {
                higth = Mathf.FloorToInt(aspectWidth / currentRatio);
                mRoot.manualHeight = higth;
            }
        }
        else
        {
            if (rootRatio > currentRatio)
            {
                higth = Mathf.FloorToInt(aspectWidth / currentRatio);
                mRoot.manualHeight = higth;
            }
            else
            {
                mRoot.manualHeight = aspectHeight;
            }
        }

        // The component disables itself after one pass, but resize events still call Update
        // directly.
        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
    }
    #endregion
}
