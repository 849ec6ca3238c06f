/*
 * While SetActive(true) is in effect, turns each left-button press into a field click at the
 * matching world point. It also sets the cursor from itsCursorTexture through the instance kept by
 * Awake; ShowCursor does nothing before an instance has awoken.
 */
using UnityEngine;

public class MouseClickDispatcher : MonoBehaviour
{
    public Texture2D[]  itsCursorTexture;

    static MouseClickDispatcher  itsInstance;
    GameMasterController  itsGameMaster;
    bool  isActive = false;

    void Awake()
    {
        itsInstance = this;
        itsGameMaster = GetComponent<GameMasterController>();
    }
    void Update()
    {
        if (isActive && Input.GetMouseButtonDown(0)){
            itsGameMaster.itsGameField.ClickField(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }
    public void SetActive(bool theValue)
    {
        isActive = theValue;
    }
    public static void ShowCursor(int theType)
    {
        if (itsInstance) Cursor.SetCursor(itsInstance.itsCursorTexture[theType], Vector2.zero, CursorMode.Auto);
    }
}
