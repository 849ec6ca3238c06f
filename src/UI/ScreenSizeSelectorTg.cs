/*
 * Keeps a row of window-size toggles in step with the screen state that ScreenManager reports, and
 * passes the user's choice back to it. The toggles are laid out by position: all but the last two
 * are fixed window sizes read from their labels, the second to last means full screen, and the
 * last is a hidden entry shown only when the current size matches none of them. Start polls
 * ScreenManager every frame and calls SetToggles when its check count rises or the full-screen
 * flag changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScreenSizeSelectorTg : MonoBehaviour
{
    public Toggle[]  itsWindowSizeToggle;
    public Button    itsFitWindowButton;
    public int       itsFitScale = 1;
    public bool      isSelfAvail = false;

    /// <summary>
    /// One size per fixed-size toggle, so its length is two less than the toggle count, and index i
    /// matches toggle i.
    /// </summary>
    Vector2Int[]       itsWindowSizeTable;
    UiToggleSwitcher[] itsToggleSwitcher;
    bool[]             itsToggleStatus;
    int                itsEntryCount;
    int                itsCurrentEntry = -1;
    Text               itsUnknownText;
    bool               isUnknownSize = false, isOperationAvail = true, isFullScreen;

    void Awake()
    {
        char[] theDelimiterChar = {'×', 'x'};
        int theWidth, theHeight;
        itsEntryCount = itsWindowSizeToggle.Length;
        itsToggleSwitcher = new UiToggleSwitcher[itsEntryCount];
        itsToggleStatus = new bool[itsEntryCount];
        for (int loop = 0; loop < itsEntryCount; loop ++){
            itsToggleSwitcher[loop] = itsWindowSizeToggle[loop].GetComponent<UiToggleSwitcher>();
            itsToggleStatus[loop] = false;
        }
        // Each label must hold a width and height split by '×' or 'x', so "1280×720" gives (1280,
        // 720); any other text makes int.Parse throw here.
        itsWindowSizeTable = new Vector2Int[itsEntryCount - 2];
        for (int loop = 0; loop < itsEntryCount - 2; loop ++){
            string[] theName = itsWindowSizeToggle[loop].transform.Find("Label").GetComponent<Text>().text.Split(theDelimiterChar);
            theWidth = int.Parse(theName[0]);
            theHeight = int.Parse(theName[1]);
            itsWindowSizeTable[loop] = new Vector2Int(theWidth, theHeight);
        }
        // The last toggle's label is rewritten later with the actual size, so its Text is kept
        // here and the toggle starts hidden.
        itsUnknownText = itsWindowSizeToggle[itsEntryCount - 1].transform.Find("Label").GetComponent<Text>();
        itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(false);
    }

    IEnumerator Start()
    {
        // Starting at -1 makes the first frame refresh, as long as the check count is zero or
        // more.
        int theCheckCount = -1;
        SetOperationAvail(isSelfAvail);
        while (true){
            int theValue = ScreenManager.RefCheckCount();
            if (theCheckCount < theValue){
                SetToggles();
                theCheckCount = theValue;
            }else if (isFullScreen != ScreenManager.RefFullScreen()){
                SetToggles();
            }
            yield return null;            // 1フレーム待機
        }
    }
    //--------------------------------------------------------------------------
    public void SetOperationAvail(bool theValue)
    {
        isOperationAvail = theValue;
        // When enabled, every toggle except the selected one becomes clickable again; the hidden
        // last toggle is left as it is.
        if (isOperationAvail){
            for (int loop = 0; loop < itsEntryCount - 1; loop ++){
                SetInteractable(loop, !itsToggleStatus[loop]);
            }
        }
        if (itsFitWindowButton) itsFitWindowButton.interactable = isOperationAvail;
    }
    void SetToggles()
    {
        int theEntry;
        Vector2Int theScreenSize = ScreenManager.GetCurrentSize();
        isFullScreen = ScreenManager.RefFullScreen();
        // Full screen selects the full-screen toggle whatever the size; otherwise the first table
        // entry equal to the size wins, and with no match the last, unknown toggle is chosen.
        if (isFullScreen){
            theEntry = itsEntryCount - 2;
        }else{
            theEntry = itsEntryCount - 1;
            for (int loop = 0; loop < itsEntryCount - 2; loop ++){
                if (itsWindowSizeTable[loop] == theScreenSize){
                    theEntry = loop;
                    break;
                }
            }
        }
        itsCurrentEntry = theEntry;
        // The selected toggle is shown on and made unclickable so that choosing it again does
        // nothing; the last toggle is not part of this loop.
        for (int loop = 0; loop < itsEntryCount - 1; loop ++){
            itsToggleStatus[loop] = loop == itsCurrentEntry;
            SetStatus(loop, itsToggleStatus[loop]);
            SetInteractable(loop, isOperationAvail && !itsToggleStatus[loop]);
        }

        if (itsCurrentEntry == itsEntryCount - 1){
            if (!isUnknownSize){
                isUnknownSize = true;
                itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(true);
            }
            // A 1000×700 window, for example, shows "1000×700*"; the fit button is offered only in
            // this case, and only while the window does not already fit at itsFitScale.
            itsUnknownText.text = theScreenSize[0].ToString() + "×" + theScreenSize[1].ToString() + "*";
            if (itsFitWindowButton) itsFitWindowButton.interactable = !ScreenManager.GetFitState(itsFitScale);
        }else{
            if (isUnknownSize){
                isUnknownSize = false;
                itsUnknownText.text = "";
                itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(false);
            }
            if (itsFitWindowButton) itsFitWindowButton.interactable = false;
        }
    }
    public void ResizeWindow(int theIndex)
    {
        // The isOn and current-entry checks ignore the toggle's off event and a repeat of the
        // current choice.
        if (isOperationAvail && itsWindowSizeToggle[theIndex].isOn && theIndex != itsCurrentEntry){
            // The toggle is switched back off at once and shows as on only after SetToggles sees
            // the new state.
            SetStatus(theIndex, false);
            // In the editor nothing is resized and the request is only logged; the last, unknown
            // toggle never leads to a resize.
            if (Application.isEditor){
                print("Resize Window " + itsCurrentEntry.ToString() + " to " + theIndex.ToString());
            }else if (theIndex < itsEntryCount - 2){			// WindowSize
                ScreenManager.ResizeWindow(itsWindowSizeTable[theIndex]);
            }else if (theIndex == itsEntryCount - 2){			// FullScreen
                ScreenManager.FullScreenWindow(itsFitScale);
            }
        }
    }
    public void FitWindow()
    {
        if (isOperationAvail){
            if (Application.isEditor){
                print("FitWindow");
            }else{
                ScreenManager.FitWindow(itsFitScale);
            }
        }
    }
    //--------------------------------------------------------------------------
    public void ResetWindow()
    {
        if (isOperationAvail){
            if (Application.isEditor){
                print("ResetWindow");
            }else{
                ScreenManager.ResetWindow();
            }
        }
    }
    /// <summary>
    /// Uses the UiToggleSwitcher when there is one, so the cursor type follows the state.
    /// </summary>
    void SetInteractable(int theIndex, bool theValue)
    {
        if (itsToggleSwitcher[theIndex]){
            itsToggleSwitcher[theIndex].SetInteractable(theValue);
        }else{
            itsWindowSizeToggle[theIndex].interactable = theValue;
        }
    }
    /// <summary>
    /// Both paths change the toggle without raising its value-changed event, so ResizeWindow is not
    /// called back.
    /// </summary>
    void SetStatus(int theIndex, bool theValue)
    {
        if (itsToggleSwitcher[theIndex]){
            itsToggleSwitcher[theIndex].SetIsOn(theValue);
        }else{
            itsWindowSizeToggle[theIndex].SetIsOnWithoutNotify(theValue);
        }
    }
}
