/*
 * Enables or disables a Button and sets the MouseClickReceiver on the same object to itsOnCursor
 * or itsOffCursor to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiButtonSwitcher : MonoBehaviour
{
    public int  itsOnCursor = 0;
    public int  itsOffCursor = 0;

    Button  itsButton;
    MouseClickReceiver  itsMouseClickReceiver;

    void Awake()
    {
        // Skipped when an earlier SetInteractable call has already run Setup.
        if (!itsButton){
            Setup();
            itsMouseClickReceiver.itsTargetType = (itsButton.interactable) ? itsOnCursor : itsOffCursor;
        }
    }
    public void SetInteractable(bool theValue)
    {
        if (!itsButton) Setup();
        itsButton.interactable = theValue;
        if (itsMouseClickReceiver) itsMouseClickReceiver.itsTargetType = (theValue) ? itsOnCursor : itsOffCursor;
    }
    public void Setup()
    {
        itsButton = GetComponent<Button>();
        itsMouseClickReceiver = GetComponent<MouseClickReceiver>();
    }
}
