/*
 * Wraps a Toggle so that changing whether it can be clicked also switches the target type of the
 * MouseClickReceiver on its Background child between itsOnCursor and itsOffCursor.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiToggleSwitcher : MonoBehaviour
{
    public int  itsOnCursor = 0;
    public int  itsOffCursor = 0;

    Toggle  itsToggle;
    MouseClickReceiver  itsMouseClickReceiver;

    void Awake()
    {
        if (!itsToggle){
            Setup();
            itsMouseClickReceiver.itsTargetType = (itsToggle.interactable) ? itsOnCursor : itsOffCursor;
        }
    }
    public void SetInteractable(bool theValue)
    {
        // Setup runs on first use, so these methods work even when they are called before Awake.
        if (!itsToggle) Setup();
        itsToggle.interactable = theValue;
        if (itsMouseClickReceiver) itsMouseClickReceiver.itsTargetType = (theValue) ? itsOnCursor : itsOffCursor;
    }
    public void SetIsOn(bool theValue)
    {
        if (!itsToggle) Setup();
        // Changes the state without firing the toggle's value-changed listeners.
        itsToggle.SetIsOnWithoutNotify(theValue);
    }
    public void Setup()
    {
        itsToggle = GetComponent<Toggle>();
        itsMouseClickReceiver = transform.Find("Background").GetComponent<MouseClickReceiver>();
    }
}
