// The text host: does Unity's part for the game. It builds the scene, runs frames, takes typed commands
// for the mouse, keys and window, and prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs one second first so every Awake and Start has happened before the first view; then each
    /// line is handled until input ends or the game quits.
    /// </summary>
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        SceneBuilder.Build();
        Engine.Run(1.0f);
        Console.WriteLine(View());
        string theLine;
        while (!Engine.hasQuit && (theLine = Console.ReadLine()) != null){
            Console.WriteLine(Command(theLine) ?? View());
        }
    }

    // Runs one command and then 1 s of frames; a mistyped command or an unknown name changes nothing and returns one line.
    public static string Command(string theLine)
    {
        string[] w = theLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Find sees active objects only, so a hidden name counts as unknown and falls to the
        // default case.
        GameObject theObject = (w.Length == 2 || w.Length == 3) ? GameObject.Find(w[1]) : null;
        float x = 0.0f, y = 0.0f;
        bool isNumbers = w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
        switch (w.FirstOrDefault()){
        case "click" when isNumbers:
            // The camera shows 2 × orthographicSize units of height, and the width scaled by the
            // aspect ratio; world (0, 0) maps to the window centre. Example: at 720×720 with size
            // 6, click 3 0 gives ((3/12 + 0.5) × 720, 360) = (540, 360).
            float theHeight = 2.0f * Camera.main.orthographicSize;
            Engine.ClickMouse(new Vector3((x / (theHeight * Screen.width / Screen.height) + 0.5f) * Screen.width, (y / theHeight + 0.5f) * Screen.height, 0.0f));
            break;
        case "press" when theObject != null && w.Length == 2:
            Engine.Click(theObject);
            break;
        case "slide" when w.Length == 3 && theObject?.GetComponent<Slider>() != null && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x):
            Slider theSlider = theObject.GetComponent<Slider>();
            if (theSlider.interactable){
                // The button is held through the change and 0.2 s of frames, so code reading
                // Input.GetMouseButton sees a drag before the release.
                Engine.HoldMouse(true);
                theSlider.value = x;
                Engine.Run(0.2f);
                Engine.HoldMouse(false);
            }
            break;
        case "key" when w.Length == 2 && (w[1] == "Submit" || w[1] == "Cancel"):
            Engine.PressButton(w[1]);
            break;
        // The cast drops fractions: window 480.7 480 asks for 480×480.
        case "window" when isNumbers && 0 < x && 0 < y:
            Screen.SetResolution((int)x, (int)y, false);
            break;
        case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x):
            Engine.Run(x);
            break;
        default:
            return "? " + theLine + " (click X Y, press NAME, slide NAME VALUE, key Submit|Cancel, window W H, wait S)";
        }
        // Every accepted command adds one second so that coroutines, such as the 0.2 s removal
        // steps, can run before the view.
        Engine.Run(1.0f);
        return null;
    }

    // What the screen shows: the field, the texts and controls, the volume, the window, the cursor and the sounds.
    public static string View()
    {
        StringBuilder theView = new StringBuilder();
        Transform theField = GameObject.Find("GameField").transform;
        // Maps a cell's sprite to its block-table index: 0–7 print A–H, 8 and up print a, b and so
        // on, and a null or unknown sprite prints a dot. Index 10 prints c.
        string Letter(string theName)
        {
            int i = Array.IndexOf(GameSpriteProvider.GetBlockTable(), theField.Find(theName).GetComponent<SpriteRenderer>().sprite);
            return i < 0 ? "." : ((char)(i < 8 ? 'A' + i : 'a' + i - 8)).ToString();
        }
        for (int y = 9; 0 <= y; y --){
            theView.AppendLine(string.Concat(Enumerable.Range(0, 6).Select(x => Letter("Cell" + x + y).PadLeft(3))));
        }
        // Gives each column's world x for use with click: the field is at -2.5 and its cells at x
        // - 2.5 within it, so the columns read -5 to 0.
        theView.AppendLine(string.Concat(Enumerable.Range(0, 6).Select(x => (theField.position.x + x - 2.5f).ToString(CultureInfo.InvariantCulture).PadLeft(3))) + "  (x)");
        theView.AppendLine("next:" + Letter("Next").PadLeft(10));
        if (GameObject.Find("DeadEndMsg")) theView.AppendLine("DEAD END");
        Describe(GameObject.Find("Scene").transform, theView);
        theView.AppendLine("volume: " + AudioListener.volume.ToString("0.000", CultureInfo.InvariantCulture));
        theView.AppendLine("window: " + Screen.width + "×" + Screen.height + (Screen.fullScreen ? " full screen" : " windowed"));
        theView.AppendLine("cursor: " + (Cursor.texture ? Cursor.texture.name : "none"));
        if (0 < Engine.sounds.Count) theView.AppendLine("sound: " + string.Join(", ", Engine.sounds));
        // Clearing here makes each view list only the sounds played since the previous one.
        Engine.sounds.Clear();
        if (Engine.hasQuit) theView.AppendLine("quit");
        return theView.ToString();
    }

    static void Describe(Transform theTransform, StringBuilder theView)
    {
        GameObject o = theTransform.gameObject;
        // An inactive object hides its whole subtree.
        if (!o.activeInHierarchy) return;
        // A child named Text reports under its parent's name, so the number displays print as
        // Record1 or Score.
        string theName = (o.name == "Text") ? theTransform.parent.gameObject.name : o.name;
        string Able(Selectable s) => s.interactable ? "enabled" : "disabled";
        if (o.GetComponent<Text>() is Text t && o.name != "Label") theView.AppendLine(theName + ": " + t.text);
        if (o.GetComponent<Button>() is Button b) theView.AppendLine(theName + ": button " + Able(b));
        if (o.GetComponent<Toggle>() is Toggle g) theView.AppendLine(theName + ": toggle " + (g.isOn ? "[x] " : "[ ] ") + theTransform.Find("Label").GetComponent<Text>().text + " " + Able(g));
        if (o.GetComponent<Slider>() is Slider s) theView.AppendLine(theName + ": slider " + s.value + " " + Able(s));
        for (int i = 0; i < theTransform.childCount; i ++) Describe(theTransform.GetChild(i), theView);
    }
}
