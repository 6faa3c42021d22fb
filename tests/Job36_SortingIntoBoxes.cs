// Job 36: sorting pieces into boxes (Slovo1 pieces dragged through TouchController, Counter).
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// Each test builds its scene with LevelRig helpers (BuildRoom, Child, Obj, Add, Box, Open), drives
/// input with Drag and Tap, moves time on with Engine.Seconds and Engine.Frame, and then asserts on
/// component state.
/// </summary>
public class Job36_SortingIntoBoxes : LevelRig
{
    [Fact]
    public void Job36_SortingIntoBoxes_RightBoxesFinish_WrongBoxSendsPiecesBack()
    {
        BuildRoom();
        var counterGo = Child("counter", root.transform, Vector3.zero);
        // finishCounter is 2 because two pieces have to be placed correctly before onFinishCounter
        // fires.
        var counter = Add<Counter>(counterGo); counter.finishCounter = 2;
        // The listener is bound by target and method name, so FinishLevel on level runs once the
        // count reaches finishCounter; Finished is read later to see whether it ran.
        counter.onFinishCounter.AddPersistentListener(level, "FinishLevel");
        GameObject Box(string n, float x)
        {
            // The box sits at z 1 and its collider is 3 deep, so it spans z -0.5 to 2.5. The drop
            // points used later (box position plus (0,0,-1), so z 0) fall inside that range.
            var b = Child(n, root.transform, new Vector3(x, -3, 1)); Box<BoxCollider>(b).size = new Vector3(1.5f, 1.5f, 3); return b;
        }
        var grcka = Box("kutijaGrcka", -3); var rim = Box("kutijaRim", 3);
        Slovo1 Piece(string n, float x, int kutija, GameObject box)
        {
            var p = Child(n, root.transform, new Vector3(x, 2, 0));
            // Each piece gets a 0.5 cube collider and a SpriteRenderer before Slovo1 is added.
            Box<BoxCollider>(p, false).size = new Vector3(0.5f, 0.5f, 0.5f); Add<SpriteRenderer>(p);
            // kutija pairs each piece with its box: a carries 1 and points at grcka, b carries 2
            // and points at rim. counter receives the GameObject holding Counter, not the
            // component.
            var s = Add<Slovo1>(p); s.kutija = kutija; s.counter = counterGo; s.boxPosition = box.transform;
            var e = Add<ObjectClickEvents>(p);
            // ObjectClickEvents forwards press, release, drag and click by method name to Slovo1's
            // Pressed, Relesed, Move and Clicked. Drag in the rig therefore reaches the piece
            // through the same calls a touch would.
            e.onPressedEvent.AddPersistentListener(s, "Pressed"); e.onRelesedEvent.AddPersistentListener(s, "Relesed");
            e.onDrag.AddPersistentListener(s, "Move"); e.onClick.AddPersistentListener(s, "Clicked");
            return s;
        }
        // The start positions (-1,2,0) and (1,2,0) are the points the pieces are expected to
        // travel back to after a wrong drop.
        var a = Piece("a", -1, 1, grcka); var b = Piece("b", 1, 2, rim);
        Open();

        // Right box for a, then b dropped on a's box: a is sent back and the count reset.
        Drag(a.gameObject, grcka.transform.position + new Vector3(0, 0, -1));
        // A correct drop raises the count to 1 and disables a's collider, so a placed piece cannot
        // be picked up again.
        Assert.Equal(1, counter.counter);
        Assert.False(a.GetComponent<Collider>().enabled);
        Drag(b.gameObject, grcka.transform.position + new Vector3(0, 0, -1));
        // The wrong drop resets the count to 0 and turns a's collider back on, so a can be placed
        // again.
        Assert.Equal(0, counter.counter);
        Assert.True(a.GetComponent<Collider>().enabled);
        // The return is not instant: the positions are checked only after two seconds and within
        // 0.01.
        Engine.Seconds(2);
        Assert.True(Vector3.Distance(new Vector3(-1, 2, 0), a.transform.position) < 0.01f);
        Assert.True(Vector3.Distance(new Vector3(1, 2, 0), b.transform.position) < 0.01f);
        // No finish, because the count never reached 2.
        Assert.False(Finished);

        // Both pieces into their own boxes.
        Drag(a.gameObject, grcka.transform.position + new Vector3(0, 0, -1));
        Drag(b.gameObject, rim.transform.position + new Vector3(0, 0, -1));
        // Two correct drops bring the count to 2, which equals finishCounter.
        Assert.Equal(2, counter.counter);
        // Finished is checked only after one more frame has run.
        Engine.Frame();
        Assert.True(Finished);
        // Debug.errors gathers errors logged during the run; the scene must have logged none.
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// The sprite is 10x10 and has no texture. Only its name matters, because the assertions
    /// compare sprite names.
    /// </summary>
    static Sprite Pic(string n) { var sp = Sprite.Create(null, new Rect(0, 0, 10, 10), Vector2.zero); sp.name = n; return sp; }

    // Animals into the box (AnimalBox, CounterBio, SlovoCheck.CheckBiology, animatBio, Fish): animals that
    // live there are dragged into "Kutu"; a wrong one sends every placed animal back and resets the count.
    [Fact]
    public void Job36_AnimalsIntoBox_RightOnesFinish_WrongOneSendsAllBack()
    {
        // AnimalBox.selected is read through the type, so it is static and could carry over from
        // an earlier test; it is cleared before the scene is built.
        BuildRoom(); AnimalBox.selected = null;
        // The count of 2 matches the two animals with kutija 1, zaba and ribica.
        var counter = Add<CounterBio>(Child("counter", root.transform, Vector3.zero)); counter.finishCounter = 2;
        counter.onFinishCounter.AddPersistentListener(level, "FinishLevel");
        var box = Child("Kutu", root.transform, new Vector3(0, -3, 1)); Box<BoxCollider>(box).size = new Vector3(1.5f, 1.5f, 3);
        var check = Add<SlovoCheck>(Child("check", root.transform, Vector3.zero));
        check.Animals = new UnityEvent[5]; for (int k = 0; k < 5; k++) check.Animals[k] = new UnityEvent();
        // Every event in Animals switches on its own shown object, so the assertions can tell
        // which event CheckBiology fired: shown[2] after the first right animal, shown[4] after
        // the second.
        var shown = new GameObject[5]; for (int k = 0; k < 5; k++) { shown[k] = Obj("shown" + k, root.transform); check.Animals[k].AddPersistentListener(shown[k], "SetActive", true); }
        // cpd is added disabled; after the last right animal its GameObject is expected to be
        // inactive.
        check.cpd = Add<ChangePositionsDeley>(Child("cpd", root.transform, Vector3.zero)); check.cpd.enabled = false;
        AnimalBox Animal(string n, float x, int kutija)
        {
            var g = Child(n, root.transform, new Vector3(x, 2, 0)); Box<BoxCollider>(g, false).size = new Vector3(0.5f, 0.5f, 0.5f);
            Add<SpriteRenderer>(g).sprite = Pic(n + "1");
            // objectToDisable is the animal's own GameObject. finishPosition (0,-3.5,1) lies half
            // a unit below the box centre at y -3.
            var a = Add<AnimalBox>(g); a.kutija = kutija; a.counter = counter.gameObject; a.boxPosition = box.transform; a.objectToDisable = g;
            // Each right drop calls CheckBiology on check, and that is what drives the shown
            // objects.
            a.finishPosition = new Vector3(0, -3.5f, 1); a.OnRight.AddPersistentListener(check, "CheckBiology");
            var e = Add<ObjectClickEvents>(g);
            e.onPressedEvent.AddPersistentListener(a, "Pressed"); e.onRelesedEvent.AddPersistentListener(a, "Relesed");
            e.onDrag.AddPersistentListener(a, "Move"); e.onClick.AddPersistentListener(a, "Clicked");
            return a;
        }
        // zaba and ribica carry kutija 1 and belong in the box; Pacov carries 2.
        var zaba = Animal("zaba", -2, 1); var rat = Animal("Pacov", 0, 2); var fish = Animal("ribica", 2, 1);
        // Only zaba gets a senka; after the send-back it must be active again with its renderer
        // enabled.
        zaba.senka = Child("senka", root.transform, new Vector3(-2, 1.8f, 0.1f)); Add<SpriteRenderer>(zaba.senka);
        // animatBio cycles the three ribica sprites at speed 0.2, and Fish is added to the same
        // object.
        var bio = Add<animatBio>(fish.gameObject); bio.animalSprite = new[] { Pic("ribica1"), Pic("ribica2"), Pic("ribica3") }; bio.speed = 0.2f;
        Add<Fish>(fish.gameObject);
        Open();
        // 0.3 s is more than one 0.2 step and less than two, which is why the second sprite,
        // ribica2, is expected.
        Engine.Seconds(0.3f);
        Assert.Equal("ribica2", fish.GetComponent<SpriteRenderer>().sprite.name);   // the fish swims
        Vector3 into = box.transform.position + new Vector3(0, 0, -1);

        Drag(zaba.gameObject, into);
        // The right animal plays the FROG sound.
        Assert.True(Playing(SoundsController.SOUND_IDS.FROG));
        Assert.Equal(1, counter.counter);
        Assert.True(shown[2].activeSelf);
        Assert.False(zaba.GetComponent<Collider>().enabled);
        Drag(rat.gameObject, into);              // the rat does not belong in the box
        Assert.True(Playing(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_WRONG_CODE));
        Assert.Equal(0, counter.counter);
        Assert.True(zaba.GetComponent<Collider>().enabled);
        Engine.Seconds(2);
        // Unlike the first test, the return positions are compared exactly.
        Assert.True(new Vector3(-2, 2, 0) == zaba.transform.position && new Vector3(0, 2, 0) == rat.transform.position);
        Assert.True(zaba.senka.activeSelf && zaba.senka.GetComponent<SpriteRenderer>().enabled);   // its shadow is back

        Drag(zaba.gameObject, into); Drag(fish.gameObject, into);
        Assert.True(shown[4].activeSelf);
        Assert.False(check.cpd.gameObject.activeSelf);
        Assert.Equal(2, counter.counter);
        // After the finish AnimalBox.disabled is set; tapping the leftover rat must then leave its
        // collider off.
        Assert.True(AnimalBox.disabled);
        Engine.Frame();
        Assert.True(Finished);
        Tap(rat.gameObject);                     // after the finish the rest stay put
        Assert.False(rat.GetComponent<BoxCollider>().enabled);
        Assert.Empty(Debug.errors);
    }

    // Letters into the boxes of their script (Slovo, SlovoCheck.CheckSlova, SlovoOnEnable): four Greek
    // letters mark their hint step, a Roman one in the Greek box sends the placed letters back.
    [Fact]
    public void Job36_LettersIntoBoxes_GroupOfFourMarksStep_WrongBoxSendsBack()
    {
        BuildRoom();
        // The count of 5 is the four letters with kutija 1 plus the one with kutija 2.
        var counter = Add<Counter>(Child("counter", root.transform, Vector3.zero)); counter.finishCounter = 5;
        counter.onFinishCounter.AddPersistentListener(level, "FinishLevel");
        // hwa is given the shared hints object, and hints.stepsDone[1] is checked once all four
        // letters of the first group are in.
        var check = Add<SlovoCheck>(Child("check", root.transform, Vector3.zero)); check.hwa = hints;
        // Slova holds 12 events that have no listeners.
        check.Slova = new UnityEvent[12]; for (int k = 0; k < 12; k++) check.Slova[k] = new UnityEvent();
        GameObject Box(string n, float x) { var b = Child(n, root.transform, new Vector3(x, -3, 1)); Box<BoxCollider>(b).size = new Vector3(1.5f, 1.5f, 3); return b; }
        var grcka = Box("kutijaGrcka", -3); var rim = Box("kutijaRim", 3);
        Slovo Letter(string n, float x, int kutija, GameObject box)
        {
            var g = Child(n, root.transform, new Vector3(x, 2, 0)); Box<BoxCollider>(g, false).size = new Vector3(0.5f, 0.5f, 0.5f); Add<SpriteRenderer>(g);
            // finishPosition is the box centre itself.
            var l = Add<Slovo>(g); l.kutija = kutija; l.counter = counter.gameObject; l.boxPosition = box.transform; l.finishPosition = box.transform.position;
            // OnRight goes to CheckSlova and OnWrong to Wrong; the wrong drop is expected to play
            // the ERROR sound.
            l.OnRight.AddPersistentListener(check, "CheckSlova"); l.OnWrong.AddPersistentListener(check, "Wrong");
            var e = Add<ObjectClickEvents>(g);
            e.onPressedEvent.AddPersistentListener(l, "Pressed"); e.onRelesedEvent.AddPersistentListener(l, "Relesed");
            e.onDrag.AddPersistentListener(l, "Move"); e.onClick.AddPersistentListener(l, "Clicked");
            return l;
        }
        // The letters are named "gr1", "gr1 (1)", "gr1 (2)" and "gr1 (3)", at x -3, -2, -1 and 0,
        // and all belong to the box at x -3.
        var gr = new Slovo[4]; for (int k = 0; k < 4; k++) gr[k] = Letter(k == 0 ? "gr1" : "gr1 (" + k + ")", -3 + k, 1, grcka);
        var r = Letter("rim", 1.5f, 2, rim);
        // SlovoOnEnable watches gr[0]'s collider; switching the label on after gr[0] has been
        // placed must leave it hidden.
        var label = Obj("label", root.transform); Add<SlovoOnEnable>(label).slovo = gr[0].GetComponent<BoxCollider>();
        Open();
        // With boxes at z 1, Into gives a point at z 0 over the box centre.
        Vector3 Into(GameObject b) { return b.transform.position + new Vector3(0, 0, -1); }

        Drag(gr[0].gameObject, Into(grcka));
        Assert.Equal(1, counter.counter);
        Assert.True(gr[0].done);
        label.SetActive(true);                   // its letter is placed: the label stays hidden
        Assert.False(label.activeSelf);
        // Half a second passes between drops here and in the loop below.
        Engine.Seconds(0.5f);
        Drag(r.gameObject, Into(grcka));         // a Roman letter in the Greek box
        Assert.True(Playing(SoundsController.SOUND_IDS.ERROR));
        Assert.Equal(0, counter.counter);
        // The wrong drop also clears done on the letter that was already placed.
        Assert.False(gr[0].done);
        Engine.Seconds(2);
        Assert.True(gr[0].GetComponent<BoxCollider>().enabled);
        Assert.True(new Vector3(-3, 2, 0) == gr[0].transform.position);

        // All four letters go in with half a second between them, which marks hint step 1.
        foreach (var l in gr) { Drag(l.gameObject, Into(grcka)); Engine.Seconds(0.5f); }
        Assert.True(hints.stepsDone[1]);
        Drag(r.gameObject, Into(rim));
        // 4 + 1 correct drops reach finishCounter 5.
        Assert.Equal(5, counter.counter);
        Engine.Frame();
        Assert.True(Finished);
        Assert.Empty(Debug.errors);
    }

    // Turning letter tiles (SlovaRotation): the tiles must be turned in the order of the word MOZART;
    // a wrong letter turns the tiles back and starts the word again.
    [Fact]
    public void Job36_LetterTiles_Mozart_Finishes_WrongLetterStartsOver()
    {
        BuildRoom();
        var tilesGo = Child("tiles", root.transform, Vector3.zero);
        var mistakes = Obj("mistakes", root.transform);
        SlovaRotation Tile(string letter, float x)
        {
            // Each tile gets three children in order: front, back and spine. The skin check later
            // reads GetChild(2), which is the spine.
            var g = Child("tile" + letter, tilesGo.transform, new Vector3(x, 0, 0)); Box<BoxCollider>(g, false).size = new Vector3(0.8f, 0.8f, 0.1f);
            Child("front", g.transform, g.transform.position); Child("back", g.transform, g.transform.position);
            // Set writes the SkeletonAnimation field _animationName as "turn"; SpineHelper is
            // added on the same spine object.
            var sp = Obj("spine", g.transform); Set(Add<Spine.Unity.SkeletonAnimation>(sp), "_animationName", "turn"); Add<SpineHelper>(sp); sp.SetActive(true);
            // Every tile shares the level and shows mistakes through onMistake.
            var t = Add<SlovaRotation>(g); t.lvl = level; t.onMistake.AddPersistentListener(mistakes, "SetActive", true);
            // A click passes the tile's letter string to OppositeBool.
            Add<ObjectClickEvents>(g).onClick.AddPersistentListener(t, "OppositeBool", letter);
            return t;
        }
        var tiles = new System.Collections.Generic.Dictionary<string, SlovaRotation>();
        // The tiles are laid out T, E, Z, M, A, O, R from x -3 to 3, so the order on screen does
        // not follow the word.
        int x = -3; foreach (var l in new[] { "T", "E", "Z", "M", "A", "O", "R" }) tiles[l] = Tile(l, x++);
        Open();

        // M is right as the first letter, but E is not the second, so the tiles turn back.
        Tap(tiles["M"].gameObject); Tap(tiles["E"].gameObject);
        // The wrongly tapped tile's spine skin is set to its letter, E.
        Assert.Equal("E", tiles["E"].transform.GetChild(2).GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.Skin.Name);
        Assert.True(mistakes.activeSelf);
        Assert.False(tiles["O"].GetComponent<Collider>().enabled);   // all locked while the tiles turn back
        Engine.Seconds(2);
        Assert.True(Playing(SoundsController.SOUND_IDS.ERROR));
        Assert.True(tiles["O"].GetComponent<Collider>().enabled);
        // currentLetter is static and goes back to 0, so the word starts again from M.
        Assert.Equal(0, SlovaRotation.currentLetter);

        // Five of the six letters are in; T is the last.
        foreach (var l in new[] { "M", "O", "Z", "A", "R" }) Tap(tiles[l].gameObject);
        Assert.False(Finished);
        Tap(tiles["T"].gameObject);
        Assert.True(Finished);
        // After the finish the unused E tile stays locked.
        Assert.False(tiles["E"].GetComponent<Collider>().enabled);
        Assert.Empty(Debug.errors);
    }
}
