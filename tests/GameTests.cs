/*
 * Drives the block-pushing game through its static engine and checks play, scoring, records, help,
 * volume, window size and sprites. Each test builds a scene under a fresh HOME folder, seeds
 * Unity's random generator and runs one second. It then sends text commands through
 * Program.Command and reads results back from Program.View or from named GameObjects. Seed picks a
 * seed whose colour draws match a plan of lettered pushes, and Push turns that plan into clicks,
 * so Play yields a known sequence of blocks. Records live in a bit-packed file that is written and
 * read with BitArreyUtil.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Evaluated on each access, so the path is resolved after NewScene has changed HOME.
    /// </summary>
    static string RecordFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "fenrilix", "BlockPush", "records.dat");

    // A new home folder in a temporary folder, with these records in its file, and the scene run for 1 s from this seed.
    static void NewScene(int theSeed = 0, params int[] theRecords)
    {
        string theHome = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(theHome, "Documents"));
        // A new HOME per scene means a test starts with no record file unless it writes one, which
        // the empty '****' records elsewhere rely on.
        Environment.SetEnvironmentVariable("HOME", theHome);
        // No file is written when no records are given.
        if (0 < theRecords.Length){
            // Eighteen bytes hold 144 bits, room for ten 14-bit records (140 bits); record i
            // starts at bit i * 14, so i = 2 occupies bits 28 to 41.
            byte[] theData = new byte[18];
            for (int i = 0; i < theRecords.Length; i ++) BitArreyUtil.SetInt(theData, i * 14, 14, theRecords[i]);
            Directory.CreateDirectory(Path.GetDirectoryName(RecordFile));
            File.WriteAllBytes(RecordFile, theData);
        }
        StartScene(theSeed);
    }
    static void StartScene(int theSeed = 0)
    {
        SceneBuilder.Build();
        // Seeding comes after Build, so only the draws made from Run onward follow theSeed.
        UnityEngine.Random.InitState(theSeed);
        Engine.Run(1.0f);
    }
    /// <summary>
    /// A command counts as done only when Program.Command returns null; any other value fails the
    /// test.
    /// </summary>
    static void Do(string theCommand) => Assert.Null(Program.Command(theCommand));
    static T Get<T>(string theName) => GameObject.Find(theName).GetComponent<T>();
    static bool Able(string theName) => Get<Selectable>(theName).interactable;
    static string Number(string theName) => GameObject.Find(theName).transform.Find("Text").GetComponent<Text>().text;
    /// <summary>
    /// Row 0 is the tenth line of Program.View from the top and row 1 the ninth; spaces are
    /// dropped, so a row reads as six cells such as 'A.....'.
    /// </summary>
    static string Row(int y) => Program.View().Split('\n')[9 - y].Replace(" ", "");
    static bool IsDeadEnd => GameObject.Find("DeadEndMsg") != null;

    // A seed whose blocks come in the plan's colours ("A0 B3": a block of colour A into column 0, then one of another colour into column 3).
    static int Seed(string thePlan)
    {
        string[] theSteps = thePlan.Split(' ');
        // Tries seeds from 0 upward and returns the first match; a plan may use at most five
        // distinct letters, since only five colours are drawn.
        for (int theSeed = 0; ; theSeed ++){
            UnityEngine.Random.InitState(theSeed);
            // One Range(0, 5) draw per step, in plan order, taken as the colour of each pushed
            // block.
            int[] theColors = theSteps.Select(p => UnityEngine.Random.Range(0, 5)).ToArray();
            IEnumerable<int> theIndices = Enumerable.Range(0, theSteps.Length);
            // Accepts when equal letters mean equal colours and different letters mean different
            // ones; for 'A0 B0 B1 B2' the draws must be x, y, y, y with x ≠ y.
            if (theIndices.All(i => theIndices.All(j => (theSteps[i][0] == theSteps[j][0]) == (theColors[i] == theColors[j])))) return theSeed;
        }
    }
    static void Push(string thePlan)
    {
        // Column digit c becomes a click at x = c - 5 on y = -5, so 'A3' sends 'click -2 -5' and
        // column 5 sends 'click 0 -5'.
        foreach (string p in thePlan.Split(' ')) Do("click " + (p[1] - '0' - 5) + " -5");
    }
    static void Play(string thePlan, params int[] theRecords)
    {
        NewScene(Seed(thePlan), theRecords);
        Push(thePlan);
    }
    static void FillToDeadEnd()
    {
        // At most eleven clicks, stopping once the dead-end message exists; the assert fails if it
        // never appears.
        for (int i = 0; i < 11 && !IsDeadEnd; i ++) Do("click 0 0");
        Assert.True(IsDeadEnd);
    }

    [Fact]
    public void StartsAfterHalfASecond()
    {
        NewScene();
        SceneBuilder.Build();
        // Timing counts from this fresh Build: at 0.4 s the buttons are still off, and at 0.6 s
        // they are on.
        Engine.Run(0.4f);
        Assert.False(Able("HelpButton"));
        Engine.Run(0.2f);
        Assert.True(Able("HelpButton") && Able("QuitButton") && Able("VolumeSlider"));
        Assert.False(Able("StartButton"));
        Assert.Equal("   0", Number("Score"));
        for (int i = 1; i <= 10; i ++) Assert.Equal("****", Number("Record" + i));
    }

    [Fact]
    public void PushMovesTheColumnUpAndARunOfThreeVanishesWithNoPoints()
    {
        NewScene(Seed("A0 B0 B1 B2"));
        Push("A0 B0");
        string theFirst = Row(1);
        Assert.Matches("^[A-E][.]{5}$", theFirst);
        Assert.Matches("^[A-E][.]{5}$", Row(0));
        // Pushing B into column 0 lifts A to row 1, so the two rows hold single blocks of
        // different colours.
        Assert.NotEqual(theFirst, Row(0));
        Push("B1 B2");
        // The three Bs on row 0 vanish and A falls back to row 0, leaving row 1 empty and the
        // score at zero.
        Assert.Equal(theFirst, Row(0));
        Assert.Equal("......", Row(1));
        Assert.Equal("   0", Number("Score"));
    }

    [Theory]
    [InlineData("A2 A3 A5 A4", "   1")]                  // a run of 4 up to the right edge: (4 - 3)^2
    [InlineData("B2 B3 A2 A3 B0 B1 A4", "   2")]          // a run of 3, then a run of 4 in the second generation: doubled
    [InlineData("B0 A0 B1 A1 B3 A3 B2 A2", "   4")]       // two runs of 4 at once: 1 + 1 and a bonus of 2
    public void RunsScoreByLengthGenerationAndCount(string thePlan, string theScore)
    {
        Play(thePlan);
        Assert.Equal(theScore, Number("Score"));
        Assert.Equal("......", Row(0));
    }

    [Fact]
    public void DeadEndEntersTheScoreAndRestarts()
    {
        // Records 5 and 1 are preloaded and this plan scores 2, so the dead end inserts the new
        // score between them.
        Play("B2 B3 A2 A3 B0 B1 A4", 5, 1);
        FillToDeadEnd();
        Assert.Contains("play DeadEnd", Engine.sounds);
        Assert.Equal(new[] { "   5", "   2", "   1", "****" }, new[] { 1, 2, 3, 4 }.Select(i => Number("Record" + i)));
        HashSet<string> theBlinks = new HashSet<string>();
        // Sampling Record2 over twelve frames collects every text it shows; the new record blinks
        // between blank and '   2'.
        for (int i = 0; i < 12; i ++){
            Engine.Frame();
            theBlinks.Add(Number("Record2"));
        }
        Assert.Equal(new[] { "", "   2" }, theBlinks.OrderBy(s => s));
        Assert.True(Able("StartButton"));
        // Both restart paths are tried in turn, and each pass ends at a new dead end, so the next
        // restart has one to leave.
        foreach (string theRestart in new[] { "press StartButton", "key Submit" }){
            Do(theRestart);
            Assert.False(IsDeadEnd || Able("StartButton"));
            Assert.Equal("......", Row(0));
            Assert.Equal("   0", Number("Score"));
            FillToDeadEnd();
        }
    }

    [Theory]
    [InlineData("press QuitButton")]
    [InlineData("key Cancel")]
    public void QuitDuringPlayCleansTheFieldAndTurnsEveryControlOff(string theQuit)
    {
        NewScene();
        Do("click -5 0");
        Assert.False(Engine.hasQuit);
        Do(theQuit);
        Assert.True(Engine.hasQuit);
        Assert.Equal("......", Row(0));
        Assert.False(new[] { "StartButton", "HelpButton", "QuitButton", "VolumeSlider" }.Any(Able));
    }

    [Fact]
    public void HelpPausesTheFieldAndTurnsItsPages()
    {
        NewScene();
        Do("press HelpButton");
        // With help open the click places nothing and row 0 stays empty; after closing, the same
        // click places a block.
        Do("click -5 0");
        Assert.Equal("......", Row(0));
        Do("press Page2");
        Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "HelpPage2.txt")), Get<Text>("HelpText").text);
        Assert.False(Able("Page2"));
        Do("press CloseButton");
        Assert.Null(GameObject.Find("Help"));
        Do("click -5 0");
        Assert.NotEqual("......", Row(0));
    }

    [Fact]
    public void RecordsAreSavedAndShownByANewScene()
    {
        Play("A0 A1 A3 A2");
        FillToDeadEnd();
        // StartScene keeps the same HOME, so the new scene reads the file the dead end wrote.
        StartScene();
        Assert.Equal("   1", Number("Record1"));
        Assert.Equal("****", Number("Record2"));
    }

    [Fact]
    public void RecordsOutOfOrderAreRepaired()
    {
        // Records 5, 9, 3: 9 is above 5, so only 5 is kept and the later slots are rewritten as 0,
        // which shows as '****'.
        NewScene(0, 5, 9, 3);
        Assert.Equal(new[] { "   5", "****", "****" }, new[] { 1, 2, 3 }.Select(i => Number("Record" + i)));
        byte[] theData = File.ReadAllBytes(RecordFile);
        Assert.Equal(new[] { 5, 0, 0 }, new[] { 0, 1, 2 }.Select(i => BitArreyUtil.GetInt(theData, i * 14, 14)));
    }

    [Fact]
    public void VolumeSliderSetsTheVolumeAndIsKept()
    {
        NewScene();
        Do("slide VolumeSlider 500");
        // Slider 500 gives (sqrt(101) - 1) / 100, about (10.050 - 1) / 100 = 0.0905, checked to
        // three decimals, while the label shows 50.
        Assert.Equal((Math.Pow(101, 0.5) - 1) / 100, AudioListener.volume, 3);
        Assert.Equal("50", Get<Text>("VolumeValue").text);
        Assert.Equal(new[] { "play VolumeTest", "stop VolumeTest" }, Engine.sounds);
        StartScene();
        Assert.Equal(500, Get<Slider>("VolumeSlider").value);
    }

    [Fact]
    public void WindowSizeFollowsTheTogglesFitAndReset()
    {
        NewScene();
        Do("press Size960");
        Assert.Equal((960, 960), (Screen.width, Screen.height));
        Assert.True(Get<Toggle>("Size960").isOn && !Get<Toggle>("Size720").isOn && !Able("Size960"));
        Do("window 1000 800");
        // A size matching no toggle is shown in SizeOther with a trailing '*', and Fit becomes
        // available.
        Assert.Equal("1000×800*", GameObject.Find("SizeOther").transform.Find("Label").GetComponent<Text>().text);
        Assert.True(Able("FitButton"));
        Do("press FitButton");
        // Fit on the 1000×800 window gives 792×792 and then turns itself off.
        Assert.Equal((792, 792), (Screen.width, Screen.height));
        Assert.False(Able("FitButton"));
        Do("window 480 480");
        Assert.True(Get<Toggle>("Size480").isOn);
        // A size that matches a toggle selects that toggle and removes SizeOther.
        Assert.Null(GameObject.Find("SizeOther"));
        Do("press ResetButton");
        Assert.Equal((720, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
        Do("press FullScreen");
        Assert.True(Screen.fullScreen && Get<Toggle>("FullScreen").isOn);
    }

    [Fact]
    public void SpritesVersionAndCursorAreShown()
    {
        NewScene();
        Assert.Same(GameSpriteProvider.GetRim(), Get<SpriteRenderer>("ScreenRim").sprite);
        Assert.Same(GameSpriteProvider.GetKnob(), Get<Image>("Handle").sprite);
        Assert.Same(GameSpriteProvider.GetTgBack(), GameObject.Find("Size480").transform.Find("Background").GetComponent<Image>().sprite);
        Assert.Same(GameSpriteProvider.GetTgCheck(), Get<Image>("Checkmark").sprite);
        Assert.Same(GameSpriteProvider.GetNumber(), Get<Image>("Score").sprite);
        Assert.Same(GameSpriteProvider.GetBanner(), Get<SpriteRenderer>("GameMaster").sprite);
        Assert.Equal("1.0", Get<Text>("Version").text);
        Do("press HelpButton");
        Assert.Equal("Hand", Cursor.texture.name);
        Assert.Same(GameSpriteProvider.GetPageMark(), Get<Image>("PageMark").sprite);
        Do("press StartButton");
        Assert.Equal("Arrow", Cursor.texture.name);
        Do("press CloseButton");
        FillToDeadEnd();
        Assert.Same(GameSpriteProvider.GetDeadEnd(), Get<SpriteRenderer>("DeadEndMsg").sprite);
        Assert.Same(GameSpriteProvider.GetColor(), Get<SpriteRenderer>("DeadEnd").sprite);
    }

    [Fact]
    public void BitsAndValuesAtUnalignedPositionsReadBack()
    {
        byte[] theData = new byte[18];
        // 14-bit fields at bits 3 to 16 and 17 to 30, then bit 31, packed with no gaps across byte
        // edges; 9999 fits below 2^14 = 16384.
        BitArreyUtil.SetInt(theData, 3, 14, 9999);
        BitArreyUtil.SetInt(theData, 17, 14, 5);
        BitArreyUtil.SetBit(theData, 31, true);
        Assert.Equal(9999, BitArreyUtil.GetInt(theData, 3, 14));
        Assert.Equal(5, BitArreyUtil.GetInt(theData, 17, 14));
        Assert.True(BitArreyUtil.GetBit(theData, 31));
        // Bits 2 and 32 sit just outside the written range and must stay clear.
        Assert.False(BitArreyUtil.GetBit(theData, 2) || BitArreyUtil.GetBit(theData, 32));
        // Zeroing the middle field must leave both neighbours intact.
        BitArreyUtil.SetInt(theData, 17, 14, 0);
        Assert.Equal(9999, BitArreyUtil.GetInt(theData, 3, 14));
        Assert.True(BitArreyUtil.GetBit(theData, 31));
    }
}
