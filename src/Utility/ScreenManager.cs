/*
 * Wraps the window size and full-screen calls around Screen and counts changes. Each frame, Update
 * compares the size and the full-screen flag with the last ones seen and adds one to a counter on
 * any change, so callers can poll RefCheckCount. Awake takes the start size that ResetWindow
 * restores.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour
{
    static ScreenManager  itsInstance;
    Vector2Int  itsStartSize, itsLastSize;
    bool  isLastFullScreen;
    int  itsCheckCount = 0;

    void Awake()
    {
        itsInstance = this;
        itsStartSize = itsLastSize = GetCurrentSize();
        isLastFullScreen = Screen.fullScreen;
    }
    void Update()
    {
        if (GetCurrentSize() != itsLastSize || Screen.fullScreen != isLastFullScreen){
            itsLastSize = GetCurrentSize();
            isLastFullScreen = Screen.fullScreen;
            itsCheckCount ++;
        }
    }
    public static int RefCheckCount() { return itsInstance.itsCheckCount; }
    public static bool RefFullScreen() { return Screen.fullScreen; }
    public static Vector2Int GetCurrentSize() { return new Vector2Int(Screen.width, Screen.height); }
    public static void ResizeWindow(Vector2Int theSize)
    {
        Screen.SetResolution(theSize.x, theSize.y, false);
    }
    public static void FullScreenWindow(int theScale)
    {
        Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
    }
    public static void FitWindow(int theScale)
    {
        // Example: a 725×700 window with a scale of 12 gives 700 / 12 * 12 = 696, so the window
        // becomes 696×696.
        int theSide = Mathf.Min(Screen.width, Screen.height) / theScale * theScale;
        Screen.SetResolution(theSide, theSide, false);
    }
    public static bool GetFitState(int theScale)
    {
        return Screen.width == Screen.height && Screen.width % theScale == 0;
    }
    public static void ResetWindow()
    {
        ResizeWindow(itsInstance.itsStartSize);
    }
}
