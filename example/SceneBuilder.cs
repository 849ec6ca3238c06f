// Builds the game's scene as the Unity scene holds it: under an inactive root, public fields set
// as the inspector would, then activated. Program and the tests both start from here.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class SceneBuilder
{
    /// <summary>
    /// Engine.Reset clears the previous scene first, so tests can build repeatedly. Everything is
    /// wired under an inactive root. SetActive(true) at the end then runs Awake and OnEnable depth
    /// first, in the order children and components were added, and Start waits for the first frame.
    /// </summary>
    public static GameObject Build()
    {
        Engine.Reset();
        // ScreenManager's Awake runs only at activation, after this call, and records the current
        // size then as the size ResetWindow restores.
        Screen.SetResolution(720, 720, false);
        Application.version = "1.0";
        GameObject theRoot = new GameObject("Scene");
        theRoot.SetActive(false);

        // A size of 6 shows 12 world units of height, which Program.Command uses to turn click
        // coordinates into pixels.
        Make("Main Camera", theRoot).AddComponent<Camera>().orthographicSize = 6.0f;
        Make("SpriteProvider", theRoot).AddComponent<GameSpriteProvider>().itsBaseTexture = new Texture2D(256, 256);

        GameObject theMaster = Make("GameMaster", theRoot);
        theMaster.AddComponent<SpriteRenderer>();
        GameMasterController theController = theMaster.AddComponent<GameMasterController>();
        // Cursor index 0 is the arrow that MouseClickReceiver restores on exit; index 1 is the one
        // set as itsOnCursor on the buttons and toggles.
        theMaster.AddComponent<MouseClickDispatcher>().itsCursorTexture = new[] { new Texture2D(32, 32) { name = "Arrow" }, new Texture2D(32, 32) { name = "Hand" } };
        theMaster.AddComponent<AudioSource>();
        theMaster.AddComponent<AudioClipPlayer>().itsDeadEndClip = new AudioClip { name = "DeadEnd" };

        // The field and the dead-end overlay share the position (-2.5, 0.5), so the overlay lies
        // over the field.
        GameFieldController theField = Make("GameField", theRoot, -2.5f, 0.5f).AddComponent<GameFieldController>();
        GameObject theDeadEnd = Make("DeadEnd", theRoot, -2.5f, 0.5f);
        theDeadEnd.AddComponent<SpriteRenderer>();
        theDeadEnd.AddComponent<DeadEndAction>();
        Make("DeadEndMsg", theDeadEnd).AddComponent<SpriteRenderer>();
        // Deactivated before the root activates, so DeadEndAction is not awoken until the field
        // shows the dead end.
        theDeadEnd.SetActive(false);
        GameObject theRim = Make("ScreenRim", theRoot);
        theRim.AddComponent<SpriteRenderer>();
        theRim.AddComponent<ScreenRimSetup>();

        GameObject theRecords = Make("Records", theRoot);
        ScoreManager theScore = theRecords.AddComponent<ScoreManager>();
        UserDataManager theUserData = theRecords.AddComponent<UserDataManager>();
        theUserData.itsFolderName = "BlockPush";
        theUserData.itsFileName = "records.dat";
        // Eleven numbers: i from 0 to 9 becomes Record1 to Record10 in itsRecordDisplay, and i =
        // 10 becomes Score.
        for (int i = 0; i <= 10; i ++){
            GameObject theNumber = Make(i < 10 ? "Record" + (i + 1) : "Score", theRecords);
            theNumber.AddComponent<Image>();
            theNumber.AddComponent<NumberFrameSetup>();
            NumberDisplay theDisplay = theNumber.AddComponent<NumberDisplay>();
            theDisplay.itsText = Make("Text", theNumber).AddComponent<Text>();
            if (i < 10) theScore.itsRecordDisplay[i] = theDisplay; else theScore.itsScoreDisplay = theDisplay;
        }
        // The controller and the field reference each other, and all of it is assigned before
        // activation, so no Awake sees an unset field.
        theField.itsGameMaster = theController;
        theField.itsScoreManager = theScore;
        theField.itsDeadEnd = theDeadEnd;
        theController.itsGameField = theField;
        theController.itsStartButton = MakeButton("StartButton", theRoot, theController.CommandStart);
        theController.itsHelpButton = MakeButton("HelpButton", theRoot, theController.CommandHelp);
        theController.itsQuitButton = MakeButton("QuitButton", theRoot, theController.CommandQuit);

        GameObject theHelp = Make("Help", theRoot);
        HelpManager theHelpManager = theHelp.AddComponent<HelpManager>();
        GameObject thePanel = Make("HelpPanel", theHelp);
        thePanel.AddComponent<Image>();
        GameObject theContents = Make("HelpContents", thePanel);
        for (int i = 0; i < 4; i ++){
            // A fresh copy for each pass, so each page button's lambda keeps its own index;
            // capturing i itself would give 4 to all of them.
            int thePage = i;
            // The help pages are read from HelpPage1.txt to HelpPage4.txt beside the program; a
            // missing file throws here.
            theHelpManager.itsHelpText[i] = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "HelpPage" + (i + 1) + ".txt")));
            theHelpManager.itsPageButton[i] = MakeButton("Page" + (i + 1), theContents, () => theHelpManager.MovePage(thePage));
        }
        theHelpManager.itsCloseButton = MakeButton("CloseButton", theContents, theHelpManager.CloseHelp);
        theHelpManager.itsDisplayText = Make("HelpText", theContents).AddComponent<Text>();
        GameObject theMark = Make("PageMark", theContents);
        theMark.AddComponent<Image>();
        theMark.AddComponent<PageMarkSetup>();
        theHelpManager.itsPageMark = theMark.transform;
        // Help and its contents start hidden, so their components are not awoken at activation.
        theContents.SetActive(false);
        theHelp.SetActive(false);
        theController.itsHelp = theHelp;

        GameObject theVolume = Make("Volume", theRoot);
        AudioVolumeManager theVolumeManager = theVolume.AddComponent<AudioVolumeManager>();
        theVolumeManager.itsPrefsKey = "AudioVolume";
        // The default of 800 is on the same scale as the slider's maxValue of 1000.
        theVolumeManager.itsDefaultPosition = 800;
        AudioVolumeSettingSd theSetting = theVolume.AddComponent<AudioVolumeSettingSd>();
        theVolume.AddComponent<AudioSource>().clip = new AudioClip { name = "VolumeTest" };
        theVolume.AddComponent<LoopAudio>();
        GameObject theSliderObject = Make("VolumeSlider", theVolume);
        Slider theSlider = theSliderObject.AddComponent<Slider>();
        theSlider.maxValue = 1000.0f;
        theSlider.onValueChanged.AddListener(theSetting.ChangeAudioVolume);
        Make("Handle", Make("Handle Slide Area", theSliderObject)).AddComponent<Image>();
        theSliderObject.AddComponent<SliderImageSetup>();
        theSetting.itsAudioVolumeSlider = theSlider;
        theSetting.itsAudioVolumeDisplay = Make("VolumeValue", theVolume).AddComponent<Text>();
        theController.itsAudioVolumeSetting = theSetting;

        GameObject theScreen = Make("ScreenSize", theRoot);
        theScreen.AddComponent<ScreenManager>();
        ScreenSizeSelectorTg theSelector = theScreen.AddComponent<ScreenSizeSelectorTg>();
        theSelector.isSelfAvail = true;
        theSelector.itsFitScale = 12;
        string[] theNames = { "Size480", "Size720", "Size960", "FullScreen", "SizeOther" };
        string[] theLabels = { "480×480", "720×720", "960×960", "全画面", "" };
        theSelector.itsWindowSizeToggle = new Toggle[theNames.Length];
        for (int i = 0; i < theNames.Length; i ++){
            int theIndex = i;
            GameObject theObject = Make(theNames[i], theScreen);
            theSelector.itsWindowSizeToggle[i] = theObject.AddComponent<Toggle>();
            // theIndex keeps each toggle's own index; the listener ignores isOn, so turning a
            // toggle off also calls ResizeWindow with its index.
            theSelector.itsWindowSizeToggle[i].onValueChanged.AddListener(isOn => theSelector.ResizeWindow(theIndex));
            theObject.AddComponent<UiToggleSwitcher>().itsOnCursor = 1;
            theObject.AddComponent<ToggleImageSetup>();
            Make("Label", theObject).AddComponent<Text>().text = theLabels[i];
            GameObject theBackground = Make("Background", theObject);
            theBackground.AddComponent<Image>();
            theBackground.AddComponent<MouseClickReceiver>();
            Make("Checkmark", theBackground).AddComponent<Image>();
        }
        // The Fit and Reset buttons get no MouseClickReceiver or switcher, unlike the toggles and
        // the buttons from MakeButton.
        theSelector.itsFitWindowButton = Make("FitButton", theScreen).AddComponent<Button>();
        theSelector.itsFitWindowButton.onClick.AddListener(theSelector.FitWindow);
        Make("ResetButton", theScreen).AddComponent<Button>().onClick.AddListener(theSelector.ResetWindow);

        GameObject theVersion = Make("Version", theRoot);
        theVersion.AddComponent<Text>();
        theVersion.AddComponent<VersionDisplayAction>();

        theRoot.SetActive(true);
        return theRoot;
    }

    /// <summary>
    /// Sets the parent first and then localPosition, so theX and theY are relative to the parent.
    /// </summary>
    static GameObject Make(string theName, GameObject theParent, float theX = 0.0f, float theY = 0.0f)
    {
        GameObject theObject = new GameObject(theName);
        theObject.transform.SetParent(theParent.transform);
        theObject.transform.localPosition = new Vector3(theX, theY, 0.0f);
        return theObject;
    }
    /// <summary>
    /// Buttons start not interactable and are returned as their UiButtonSwitcher, which is what the
    /// controller and help fields hold.
    /// </summary>
    static UiButtonSwitcher MakeButton(string theName, GameObject theParent, Action theClick)
    {
        GameObject theObject = Make(theName, theParent);
        Button theButton = theObject.AddComponent<Button>();
        theButton.interactable = false;
        theButton.onClick.AddListener(theClick);
        theObject.AddComponent<MouseClickReceiver>();
        UiButtonSwitcher theSwitcher = theObject.AddComponent<UiButtonSwitcher>();
        theSwitcher.itsOnCursor = 1;
        return theSwitcher;
    }
}
