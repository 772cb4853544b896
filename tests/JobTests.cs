/*
 * Drives each small gameplay behaviour through the stubbed engine and checks its visible effect.
 * Tests build plain objects and attach a behaviour with Load and pairs of field name and value.
 * They then act by direct calls, SendMessage, key presses or Frames(n, step), which advances n
 * frames of step seconds, so Frames(2, 0.25f) is half a second. Results come from object state,
 * from Counter delegates wired into the behaviours' events, or from printed lines gathered in
 * Printed and, for sounds, Played.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class JobTests : SceneTest
{
    [Fact]
    public void CollisionMessageFiresOnCollisionEnter()
    {
        int fired = 0;
        GameObject fish = new GameObject("fish");
        Load<ActionCollision>(fish, "onCollisionEnter", Counter(() => fired++));
        // SendMessage also reaches the FishIA on the same fish, yet the event must fire exactly
        // once.
        Load<FishIA>(fish);
        fish.SendMessage("OnCollisionEnter", new Collision());
        Assert.Equal(1, fired);
    }

    [Fact]
    public void ChangeVisibilityFlipsEachObjectAndSkipsNull()
    {
        GameObject shown = new GameObject("shown"), hidden = new GameObject("hidden");
        hidden.SetActive(false);
        // The null between them is passed over without ending the loop, so hidden, listed after
        // it, still turns on.
        Load<ActivateIfDeactivated>(new GameObject("switch"), "objects", new List<GameObject> { shown, null, hidden }).ChangeVisibility();
        Assert.False(shown.activeSelf);
        Assert.True(hidden.activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ActivateObjectsGivesTheListsOppositeStates(bool activate)
    {
        GameObject a = new GameObject("a"), b = new GameObject("b");
        // With activate true, ActivateObjectsNow turns a on and b off and UnactivateObjectsNow
        // swaps both; false reverses every state.
        ActivateObjects objects = Load<ActivateObjects>(new GameObject("switch"), "activateObjects", new List<GameObject> { a }, "unactivateObjects", new List<GameObject> { b }, "activate", activate);
        objects.ActivateObjectsNow();
        Assert.Equal(activate, a.activeSelf);
        Assert.Equal(!activate, b.activeSelf);
        objects.UnactivateObjectsNow();
        Assert.Equal(!activate, a.activeSelf);
        Assert.Equal(activate, b.activeSelf);
    }

    /// <summary>
    /// Turns early on at 0.5 s and late on at 1 s, holds an entry with no object at 0.5 s, and
    /// turns off off at 0.5 s; early and late start inactive so a switch shows.
    /// </summary>
    private ActivateObjectsByTime Timed(GameObject host, GameObject early, GameObject late, GameObject off)
    {
        early.SetActive(false);
        late.SetActive(false);
        return Load<ActivateObjectsByTime>(host,
            "objectsToActivate", new List<ActivateObjectInTime> { new ActivateObjectInTime { objectToActivate = early, timeInSeconds = 0.5f }, new ActivateObjectInTime { objectToActivate = late, timeInSeconds = 1f }, new ActivateObjectInTime { timeInSeconds = 0.5f } },
            "objectsToDeactivate", new List<ActivateObjectInTime> { new ActivateObjectInTime { objectToActivate = off, timeInSeconds = 0.5f } });
    }

    [Fact]
    public void ActivateObjectsByTimeSwitchesEachEntryAfterItsOwnSeconds()
    {
        GameObject early = new GameObject("early"), late = new GameObject("late"), off = new GameObject("off");
        Timed(new GameObject("timer"), early, late, off).ActivateObjects(true);
        // 0.5 s in: early and off have switched, late has not, and the empty entry is reported
        // under the host's name.
        Frames(2, 0.25f);
        Assert.True(early.activeSelf);
        Assert.False(off.activeSelf);
        Assert.False(late.activeSelf);
        Assert.Contains("timer ActivateObjectInTime with null object", Printed);
        Frames(2, 0.25f);
        Assert.True(late.activeSelf);
    }

    [Fact]
    public void ActivateObjectsByTimeDropsPendingSwitchesWhenDeactivated()
    {
        GameObject timer = new GameObject("timer"), early = new GameObject("early");
        Timed(timer, early, new GameObject("late"), new GameObject("off")).ActivateObjects(true);
        // Deactivating the host before any time passes drops its pending switches, so a second
        // later early is still off.
        timer.SetActive(false);
        Frames(4, 0.25f);
        Assert.False(early.activeSelf);
    }

    [Fact]
    public void AnimationModifyParameterDrivesTheNamedParameter()
    {
        GameObject dolphin = new GameObject("dolphin");
        Animator animator = dolphin.AddComponent<Animator>();
        AnimationModifyParameter modify = Load<AnimationModifyParameter>(dolphin, "parameter", "jump", "animator", animator);
        modify.ChangeBool();
        Assert.True(animator.GetBool("jump"));
        modify.ChangeBool();
        Assert.False(animator.GetBool("jump"));
        modify.SetBool(true);
        Assert.True(animator.GetBool("jump"));
        modify.SetInt(3);
        Assert.Equal(3, animator.GetInteger("jump"));
        // Rebind clears the bool, so true after ChangeTrigger comes from the trigger, which this
        // stub keeps as a bool.
        animator.Rebind();
        modify.ChangeTrigger();
        Assert.True(animator.GetBool("jump"));

        // Without an animator the call logs an error and does not throw.
        Load<AnimationModifyParameter>(new GameObject("none"), "parameter", "jump").ChangeTrigger();
        Assert.Contains("Error: There is no animator assigned", Printed);
    }

    [Fact]
    public void SavedIntOrMinusOneReachesTheAnimatorOnEnable()
    {
        GameObject skin = new GameObject("skin");
        Animator animator = skin.AddComponent<Animator>();
        // Loading enables the object; with nothing saved under skinIndex the animator gets -1, and
        // re-enabling later reads the saved 4.
        Load<AnimationModifyParameterByPlayerPrefs>(skin, "indexPlayerPrefsStringID", "skinIndex", "paramName", "skin", "animatorToModify", animator);
        Assert.Equal(-1, animator.GetInteger("skin"));
        PlayerPrefs.SetInt("skinIndex", 4);
        skin.SetActive(false);
        skin.SetActive(true);
        Assert.Equal(4, animator.GetInteger("skin"));
    }

    [Fact]
    public void MultiplyVelocityStacksInsideTheWindowThenResets()
    {
        GameObject fish = new GameObject("fish");
        Animator animator = fish.AddComponent<Animator>();
        Animator child = Child("tail", Child("body", fish)).AddComponent<Animator>();
        // multiplySpeed 2 over a 1 s window: the first call sets the root animator to 2 and the
        // tail's, two levels down, to 20.
        AnimatorChangeSpeed change = Load<AnimatorChangeSpeed>(fish, "multiplySpeed", 2f, "timeWithThatSpeed", 1f);
        change.MultiplyVelocity();
        Assert.Equal(2f, animator.speed);
        Assert.Equal(20f, child.speed);
        Frames(2, 0.25f);
        // 0.5 s later a second call stacks to 4 and 40; 1 s after the first call both reset to 1,
        // though the second came only 0.5 s before.
        change.MultiplyVelocity();
        Assert.Equal(4f, animator.speed);
        Assert.Equal(40f, child.speed);
        Frames(2, 0.25f);
        Assert.Equal(1f, animator.speed);
        Assert.Equal(1f, child.speed);
    }

    [Fact]
    public void StartGivesObjectAndFirstChildTheSameRandomSpeed()
    {
        GameObject fish = new GameObject("fish");
        Animator animator = fish.AddComponent<Animator>();
        Animator child = Child("body", fish).AddComponent<Animator>();
        Load<ChangeAnimatorVelocityRandom>(fish, "min", 0.5f, "max", 0.75f);
        // The speed is drawn on the first frame, between 0.5 and 0.75, and the child's animator
        // gets the same value.
        Engine.Frame(0.1f);
        Assert.InRange(animator.speed, 0.5f, 0.75f);
        Assert.Equal(animator.speed, child.speed);
    }

    [Fact]
    public void CameraDepthIsEnabledOnlyWhenNoneIsSet()
    {
        // Only the behaviour is added, so this Camera comes from its required component.
        Camera added = new GameObject("camera").AddComponent<EnableCameraDepthInForward>().GetComponent<Camera>();
        GameObject other = new GameObject("other");
        Camera kept = other.AddComponent<Camera>();
        kept.depthTextureMode = DepthTextureMode.DepthNormals;
        other.AddComponent<EnableCameraDepthInForward>();
        // After one frame, a camera with no depth mode gets Depth; one set to DepthNormals keeps
        // it.
        Engine.Frame(0.1f);
        Assert.Equal(DepthTextureMode.Depth, added.depthTextureMode);
        Assert.Equal(DepthTextureMode.DepthNormals, kept.depthTextureMode);
    }

    [Fact]
    public void ForceDeactivateSwitchesUntilForcedOff()
    {
        int activated = 0, wasActive = 0, wasNotActive = 0;
        GameObject panel = new GameObject("panel");
        ForceDeactivate force = Load<ForceDeactivate>(panel, "onActivate", Counter(() => activated++), "onDeactivateWasActive", Counter(() => wasActive++), "onDeactivateWasNotActive", Counter(() => wasNotActive++));
        // The first false meets an active panel and the second an inactive one, giving one event
        // of each deactivate kind.
        force.Activate = false;
        force.Activate = false;
        Assert.Equal((0, 1, 1), (activated, wasActive, wasNotActive));
        force.Activate = true;
        Assert.True(panel.activeSelf);
        Assert.Equal(1, activated);
        // Once forced off, Activate true is refused; the force and the refusal add one event of
        // each deactivate kind and no activation.
        force.ForceDeactivateNow();
        Assert.False(panel.activeSelf);
        force.Activate = true;
        Assert.False(panel.activeSelf);
        Assert.Equal((1, 2, 2), (activated, wasActive, wasNotActive));
        // Setting the private test field lets the next activation through.
        Engine.SetField(force, "test", true);
        force.Activate = true;
        Assert.True(panel.activeSelf);
    }

    [Fact]
    public void LoadSceneLoadsTheBuildIndex()
    {
        new GameObject("menu").AddComponent<LoadSceneNow>().LoadScene(2);
        Assert.Equal(new[] { "LoadScene 2" }, Printed);
    }

    [Fact]
    public void OpenURLHandsItsUrlToThePlatform()
    {
        new GameObject("more").AddComponent<OpenURL>().OpenURLNow();
        // The address is fixed in the behaviour; the call must print exactly one OpenURL line.
        Assert.Equal(new[] { "OpenURL https://links.example/MoreApps" }, Printed);
    }

    [Fact]
    public void TriggerEnterLiftsTheOtherObject()
    {
        GameObject cube = new GameObject("cube");
        cube.transform.position = new Vector3(1, 2, 3);
        // The collider is the message value; moveUpDistance 2 lifts the cube from y 2 to 4.
        Load<MoveUpIfEnter>(new GameObject("spring"), "moveUpDistance", 2).gameObject.SendMessage("OnTriggerEnter", cube.AddComponent<BoxCollider>());
        Near(new Vector3(1, 4, 3), cube.transform.position);
    }

    private static AudioSource Source(string name) => new GameObject(name).AddComponent<AudioSource>();

    /// <summary>
    /// Notes are out of time order: mi at 2 with pitch 1.5, do at 0 with pitch left at its default,
    /// printed as 1, and re at 1 with pitch 0.5.
    /// </summary>
    private static MusicSheet Sheet()
    {
        List<MusicSheet.Note> notes = new List<MusicSheet.Note>
        {
            new MusicSheet.Note { audio = Source("mi"), time = 2, pitch = 1.5f },
            new MusicSheet.Note { audio = Source("do"), time = 0 },
            new MusicSheet.Note { audio = Source("re"), time = 1, pitch = 0.5f },
        };
        return Load<MusicSheet>(new GameObject("sheet"), "editList", notes);
    }

    [Fact]
    public void MusicSheetPlaysInTimeOrderAndWraps()
    {
        MusicSheet sheet = Sheet();
        // Four calls play by time, do, re, mi, then wrap to do.
        for (int i = 0; i < 4; i++)
        {
            sheet.PlayNext();
        }
        Assert.Equal(new[] { "AudioSource do plays at pitch 1", "AudioSource re plays at pitch 0.5", "AudioSource mi plays at pitch 1.5", "AudioSource do plays at pitch 1" }, Played);
        // OnValidate fills preview with the notes sorted by time.
        sheet.OnValidate();
        Assert.Equal(new[] { 0f, 1f, 2f }, sheet.preview.ConvertAll(n => n.time));
    }

    [Fact]
    public void PointerDownPlaysTheSetSourceOrTheObjectsOwn()
    {
        GameObject button = new GameObject("button");
        AudioSource own = button.AddComponent<AudioSource>();
        // The test adds no EventTrigger, so PlaySoundNow brings its own; with no audioSource set,
        // the button plays its own source.
        button.AddComponent<PlaySoundNow>();
        AudioSource other = Source("other");
        GameObject second = new GameObject("second");
        Load<PlaySoundNow>(second, "audioSource", other);
        button.GetComponent<EventTrigger>().OnPointerDown(new PointerEventData());
        second.GetComponent<EventTrigger>().OnPointerDown(new PointerEventData());
        Assert.True(own.isPlaying);
        Assert.True(other.isPlaying);
    }

    [Fact]
    public void PlaySoundNowArrayPlaysTheIndexedSource()
    {
        AudioSource[] sources = { Source("a"), Source("b") };
        Load<PlaySoundNowArray>(new GameObject("pad"), "audioSources", sources).PlaySound(1);
        Assert.Equal(new[] { "AudioSource b plays at pitch 1" }, Played);
    }

    [Fact]
    public void InOrderTapsPlayTheSheetAndIgnoreCloseTaps()
    {
        // With a 0.5 s gap, the tap at 0.25 s is ignored and does not advance the sheet, so the
        // tap at 0.75 s plays re, the note after do.
        PlaySoundNowArrayInOrder pad = Load<PlaySoundNowArrayInOrder>(new GameObject("pad"), "timeBetweenSound", 0.5f, "musicSheet", Sheet());
        pad.PlaySound();
        Engine.Frame(0.25f);
        pad.PlaySound();
        Engine.Frame(0.5f);
        pad.PlaySound();
        Assert.Equal(new[] { "AudioSource do plays at pitch 1", "AudioSource re plays at pitch 0.5" }, Played);
    }

    [Fact]
    public void RandomTapsPlayOneSourceAndIgnoreCloseTaps()
    {
        PlaySoundNowArrayRandom pad = Load<PlaySoundNowArrayRandom>(new GameObject("pad"), "audioSources", new[] { Source("a"), Source("b") }, "timeBetweenSound", 0.5f);
        pad.PlaySound();
        Engine.Frame(0.25f);
        pad.PlaySound();
        Assert.Single(Played);
        Engine.Frame(0.5f);
        pad.PlaySound();
        Assert.Equal(2, Played.Length);
    }

    [Fact]
    public void NamedSheetsPlayWithOffsetRepeatAndMoveOn()
    {
        // Sheet one plays do at its default 1 and re at 0.5, each plus the 0.25 offset, giving
        // 1.25 and 0.75; reproduceTimes 1 plays a sheet twice before the next. fa is not among the
        // notes.
        PlaySoundNowInOrderByName.MusicSheetNamed[] sheets =
        {
            new PlaySoundNowInOrderByName.MusicSheetNamed { musicSheet = "do re 0.5", pitchOffset = 0.25f, reproduceTimes = 1 },
            new PlaySoundNowInOrderByName.MusicSheetNamed { musicSheet = "mi fa", reproduceTimes = 1 },
        };
        List<AudioSource> notes = new List<AudioSource> { Source("do"), Source("re"), Source("mi") };
        PlaySoundNowInOrderByName piano = Load<PlaySoundNowInOrderByName>(new GameObject("piano"), "musicSheets", sheets, "notes", notes, "timeToStartMusic", 1f);
        Engine.Frame(0.5f);
        // At 0.5 s the 1 s warm-up has not passed, so nothing plays.
        piano.PlaySound();
        Assert.Empty(Played);
        Engine.Frame(0.75f);
        // Pitches are read with a dot whatever the device's culture.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // Nine taps: sheet one twice, then mi and, for the unknown fa, do at pitch 1 plus an
        // error, twice over, then sheet one again.
        for (int i = 0; i < 9; i++)
        {
            piano.PlaySound();
        }
        CultureInfo.CurrentCulture = culture;
        // With no warm-up, the first tap plays.
        PlaySoundNowInOrderByName bell = Load<PlaySoundNowInOrderByName>(new GameObject("bell"), "musicSheets", sheets, "notes", notes, "timeToStartMusic", 0f);
        Engine.Frame(0.1f);
        bell.PlaySound();
        // The last entry is the bell's first tap, from the start of its own first sheet.
        string[] expected = { "do 1.25", "re 0.75", "do 1.25", "re 0.75", "mi 1", "do 1", "mi 1", "do 1", "do 1.25", "do 1.25" };
        Assert.Equal(System.Array.ConvertAll(expected, n => "AudioSource " + n.Replace(" ", " plays at pitch ")), Played);
        Assert.Contains("Error: There is a wrong note fa", Printed);
    }

    [Fact]
    public void EscapeFiresOnBackPushedOnce()
    {
        int fired = 0;
        Load<PushBackAction>(new GameObject("back"), "onBackPushed", Counter(() => fired++));
        Input.PressKey(KeyCode.Escape);
        // The key is down during the first frame only, so two frames fire the event once.
        Frames(2, 0.1f);
        Assert.Equal(1, fired);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EnablingRebindsOnlyWhenSet(bool onEnable)
    {
        GameObject door = new GameObject("door");
        Animator animator = door.AddComponent<Animator>();
        Load<RebindAnimatorOnEnable>(door, "animator", animator, "onEnable", onEnable);
        animator.SetBool("open", true);
        door.SetActive(false);
        door.SetActive(true);
        // Re-enabling rebinds, clearing open, only when onEnable is set.
        Assert.Equal(!onEnable, animator.GetBool("open"));
    }

    [Fact]
    public void OnClickReturnsEverySiblingToItsStartPosition()
    {
        GameObject board = new GameObject("board");
        // b sits one level deeper, under row, and must still be returned.
        GameObject a = Child("a", board, new Vector3(1, 0, 0)), b = Child("b", Child("row", board), new Vector3(0, 2, 0));
        a.AddComponent<ReturnToPosition>();
        b.AddComponent<ReturnToPosition>();
        ReturnToPositionManager manager = Child("reset", board).AddComponent<ReturnToPositionManager>();
        Engine.Frame(0.1f);
        a.transform.position = new Vector3(5, 5, 5);
        b.transform.position = new Vector3(-5, 5, 5);
        manager.OnClick();
        Near(new Vector3(1, 0, 0), a.transform.position);
        Near(new Vector3(0, 2, 0), b.transform.position);
    }

    [Fact]
    public void SliderValueHeldFiresGreaterOrLowerAndChangesCancel()
    {
        int greater = 0, lower = 0;
        GameObject volume = new GameObject("volume");
        Slider slider = volume.AddComponent<Slider>();
        SliderActionGreaterThan action = Load<SliderActionGreaterThan>(volume, "_slider", slider, "timeWithoutChange", 1f, "valueMinToThrowEvent", 0.5f, "onValueChangeGreaterOrEqual", Counter(() => greater++), "onValueChangeLower", Counter(() => lower++));
        // The behaviour hears the slider only through this listener.
        slider.onValueChanged.AddListener(_ => action.OnValueChange());
        // Threshold 0.5 and 1 s without change: 0.7 is replaced after 0.5 s, cancelling its event;
        // 0.2 then holds a full second and fires lower.
        slider.value = 0.7f;
        Frames(2, 0.25f);
        slider.value = 0.2f;
        Frames(4, 0.25f);
        Assert.Equal((0, 1), (greater, lower));
        // A value equal to the threshold counts as greater or equal.
        slider.value = 0.5f;
        Frames(4, 0.25f);
        Assert.Equal((1, 1), (greater, lower));
    }
}
