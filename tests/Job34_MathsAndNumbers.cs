/*
 * Exercises number and sign puzzles through taps, drags and direct method calls. The checks cover
 * which moves are refused, and whether the solving move sets hint steps, plays the achievement
 * sound and finishes the level. Each test or helper builds its objects in code and wires click,
 * drag and release events to the game component through persistent listeners. It then activates
 * the scene and steps a frame or more before giving input. Static fields such as the
 * clicked-object holders, the selected sign and the current level ID are set at the start so
 * another test's values do not carry in. ThreeLines and Bus build scenes shared by two tests each.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class Job34_MathsAndNumbers : PairsRoom
{
    [Fact]
    public void Job34_NumberStar_AllFiveLinesMaking18_FinishTheLevel()
    {
        var go = Obj("Calculator", level.transform); Add<Animator>(go);
        var calc = Add<Calculator>(go); calc.onSwitch = new UnityEvent(); calc.lvl = level; calc.boxcolider = true;
        calc.objFunct = Add<ObjectFunctions>(go); calc.oec = Add<OnEnableCloud>(Obj("Cloud")); calc.board = Add<BoxCollider>(Obj("Board"));
        calc.pos = new Vector3[11];
        // Slots fill rows of four: x = i%4*2-3 and y = i/4*2-2, so slot 5 is at (-1, 0, 0) and
        // slot 10 at (1, 2, 0).
        Vector3 Slot(int i) { return new Vector3(i % 4 * 2 - 3, i / 4 * 2 - 2, 0); }
        // Each slot is pushed 0.1 forward in z and gets a 0.5 trigger collider and a NumberCheck.
        calc.numbers = Enumerable.Range(0, 11).Select(i => { var s = Obj("Slot" + i, go.transform); s.transform.position = Slot(i) + Vector3.forward * 0.1f;
            var c = Add<BoxCollider>(s); c.isTrigger = true; c.size = Vector3.one * 0.5f; Add<NumberCheck>(s); s.SetActive(true); return s; }).ToArray();
        // pieces named by sprite 1..11; piece v in slot v-1 solves it (every line through the centre 6 makes 18)
        Jednacina.clickedObj = null;
        // Piece v starts in slot v-1, except pieces 1 and 2, which start in each other's slots, 1
        // and 0; swapping those two is what solves it below.
        calc.boxcolliders = Enumerable.Range(1, 11).Select(v => { var p = Tappable("Piece" + v, null, Slot(v == 1 ? 1 : v == 2 ? 0 : v - 1), null, null);
            Add<SpriteRenderer>(p).sprite = new Sprite { name = v.ToString() }; Add<Animator>(p); Add<OnTriggerEnterEvent>(p).otherName = "";
            var j = Add<Jednacina>(p); j.calc = calc; p.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(j, "GetClickTriangle");
            var c = p.GetComponent<BoxCollider>(); c.size = Vector3.one * 0.5f; p.SetActive(true); return c; }).ToArray();
        go.SetActive(true); Engine.Frames(3);
        // boxcolliders is ordered by piece value, so index v-1 gives piece v.
        GameObject Piece(int v) { return calc.boxcolliders[v - 1].gameObject; }
        Tap(Piece(1)); Tap(Piece(3)); Engine.Seconds(2f);  // a swap that leaves lines off 18: nothing happens
        Assert.Equal(0, finished);
        Tap(Piece(3)); Tap(Piece(1)); Tap(Piece(1)); Tap(Piece(2));   // swapped back, then 1 and 2 put right
        Engine.Seconds(2f);
        // The five line totals are read straight from the calculator after the solve.
        Assert.Equal(new[] { 18, 18, 18, 18, 18 }, new[] { calc.Line1, calc.Line2, calc.Line3, calc.Line4, calc.Line5 });
        Assert.Equal(1, finished);
        Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
    }

    [Fact]
    public void Job34_Ekg_WrappingASegmentToItsPlaceMarksThatSegmentsHintStep()
    {
        var hint = Add<HintWithAssets>(Obj("Hint")); HintWithAssets.instance = hint;
        hint.stepsDone = new bool[20]; hint.stepsHint = new int[20]; hint.stepObject = new GameObject[20];
        // numbers is an empty array, so no digit displays take part in this test.
        var ekg = Add<EKG>(Obj("EKG")); ekg.numbers = new DisplayNumber8Segments[0]; ekg.pointer = Obj("pointer");
        ekg.nosac = Obj("Nosac"); Add<MiniGameContrloller>(ekg.nosac).onClose = new UnityEvent();
        for (int i = 0; i < 9; i++) ekg.nosac.GetComponent<MiniGameContrloller>().onClose.AddPersistentListener(ekg.nosac, "SetActive", true);
        ekg.segments = new GameObject[2]; ekg.kardiograms = new GameObject[2];
        for (int j = 0; j < 2; j++)
        {
            ekg.segments[j] = Obj("Segment" + j);
            // Each segment has three wave children, with only wave 0 active at the start.
            for (int c = 0; c < 3; c++) Obj("wave" + c, ekg.segments[j].transform).SetActive(c == 0);
            ekg.kardiograms[j] = Obj("Kardiogram" + j); Add<FadeInSprite>(ekg.kardiograms[j]); ekg.kardiograms[j].SetActive(true);
        }
        // goodOrder holds one flag per segment, all false at the start.
        ekg.order = new[] { 1, 0 }; ekg.goodOrder = new bool[2];
        ekg.gameObject.SetActive(true); Engine.Frame();
        for (int k = 0; k < 3; k++) ekg.Click(ekg.segments[1]);   // segment 1 goes round to wave 0, its place
        Assert.True(ekg.goodOrder[1]);
        Assert.True(hint.stepsDone[11]);
        Assert.False(hint.stepsDone[8] || hint.stepsDone[10]);  // segment 0 is still untouched
        Assert.True(Playing(SoundsController.SOUND_IDS.SPIN_SOUND));   // not solved yet: digits reshuffled
    }

    [Fact]
    public void Job34_Signs_TapSignThenSlot_AllThreeRightFinishTheLevel()
    {
        Add<Animator>(level.gameObject); Level.instance = level;
        var hint = Add<HintWithAssets>(Obj("Hint")); HintWithAssets.instance = hint;
        hint.stepsDone = new bool[5]; hint.stepsHint = new int[5]; hint.stepObject = new GameObject[5];
        var zc = Add<ZnakoviController>(Obj("Signs", level.transform));
        var names = new[] { "plus", "jednako", "minus" };
        var slots = new Pozicija[3]; var signs = new Znak_nov[3];
        for (int i = 0; i < 3; i++)
        {
            // Slots sit at x = -2, 0, 2 on y = 2 and signs below them on y = -2, so sign i starts
            // under its correct slot i.
            slots[i] = Add<Pozicija>(Tappable("Slot" + i, zc.transform, new Vector3(i * 2 - 2, 2, 0), null, null));
            slots[i].GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(slots[i], "onClick");
            var s = Tappable("Sign" + i, zc.transform, new Vector3(i * 2 - 2, -2, 0), null, null); Add<Animator>(s);
            // Each sign gets a child named plus, jednako or minus in turn.
            Obj(names[i], s.transform).SetActive(true);
            signs[i] = Add<Znak_nov>(s); signs[i].tacnaPozicija = slots[i];
            s.GetComponent<ObjectClickEvents>().onPressedEvent.AddPersistentListener(signs[i], "OnPressed");
            s.GetComponent<ObjectClickEvents>().onRelesedEvent.AddPersistentListener(signs[i], "OnRelese");
        }
        // Every slot gets the full slot array before it is activated.
        foreach (var p in slots) { p.pozicije = slots; p.gameObject.SetActive(true); }
        foreach (var s in signs) s.gameObject.SetActive(true);
        // selected is static and cleared so no sign from another test is still chosen.
        zc.znakovi = signs; Znak_nov.selected = null; zc.gameObject.SetActive(true); Engine.Frame();
        Tap(signs[0].gameObject); Tap(slots[0].gameObject);
        Assert.True(hint.stepsDone[1]);
        Tap(signs[2].gameObject); Tap(slots[1].gameObject);        // minus on the equals' place: wrong
        Assert.False(signs[2].tacno);
        Tap(signs[1].gameObject); Tap(slots[1].gameObject);        // equals takes it, minus goes home
        // Minus started at x = 2*2-2 = 2, y = -2, and that is where it is expected after being
        // displaced.
        Assert.Equal(new Vector3(2, -2, 0), signs[2].transform.position);
        Tap(signs[2].gameObject); Tap(slots[2].gameObject);
        Assert.True(Heard(SoundsController.SOUND_IDS.ACHIEVEMENT));
        Engine.Seconds(1f);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void Job34_SignCombination_WrongOrderSendsHome_PlusEqualsMinusFinishes()
    {
        // currentLevelID is static; it is set to 15 here and put back to 0 on the last line, which
        // runs only if every assertion passes.
        Add<Animator>(level.gameObject); LevelController.currentLevelID = 15;
        var hint = Add<HintWithAssets>(Obj("Hint")); HintWithAssets.instance = hint;
        hint.stepsDone = new bool[5]; hint.stepsHint = new int[5]; hint.stepObject = new GameObject[5];
        var board = Obj("Tabla", level.transform); Add<BoxCollider>(board).enabled = false;
        var comb = Add<CombinationMini>(Obj("Comb", level.transform)); comb.lvl = level; comb.tabla = board;
        var names = new[] { "minus", "plus", "jednako" };
        var pieces = new GameObject[3]; comb.places = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Home i is at x = -2, 0, 2 on y = -2, place i straight above it on y = 2, and piece i
            // starts on its home.
            var home = Obj("Home" + i, comb.transform); home.transform.position = new Vector3(i * 2 - 2, -2, 0);
            var p = pieces[i] = Tappable("Piece" + i, comb.transform, home.transform.position, null, null); Add<Animator>(p);
            Obj(names[i], p.transform).SetActive(true);
            Add<OnTriggerEnterEvent>(p); Add<TriggerEventTwo>(p);
            // oldPlace points at the piece's home, where piece 0 is expected back after the wrong
            // combination.
            var z = Add<Znakovi>(p); z.oldPlace = home.transform; z.comb = comb;
            p.GetComponent<ObjectClickEvents>().onPressedEvent.AddPersistentListener(z, "Press");
            p.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(z, "Click");
            var place = comb.places[i] = Tappable("Place" + i, comb.transform, new Vector3(i * 2 - 2, 2, 0), null, null);
            // Each place has its own Znakovi whose placeClicked handles the tap that follows a
            // piece tap.
            Add<TriggerEvent>(place); var pz = Add<Znakovi>(place); pz.comb = comb;
            place.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(pz, "placeClicked");
        }
        comb.colliders = pieces.Select(p => p.GetComponent<BoxCollider>()).ToArray();
        foreach (var g in pieces.Concat(comb.places)) g.SetActive(true);
        Znakovi.clickedObj = null; comb.gameObject.SetActive(true); Engine.Frame();
        // Taps the piece, then the place, then waits 0.2 s.
        void Put(int piece, int place) { Tap(pieces[piece]); Tap(comb.places[place]); Engine.Seconds(0.2f); }
        for (int i = 0; i < 3; i++) Put(i, i);              // minus, plus, equals: wrong
        Assert.True(hint.stepsDone[2] == false && hint.stepsDone[1] == false);
        Engine.Seconds(0.8f);
        Assert.True(Heard(SoundsController.SOUND_IDS.ERROR));
        Assert.Equal(new Vector3(-2, -2, 0), pieces[0].transform.position);
        // Plus to place 0, jednako to place 1, minus to place 2, the plus-equals-minus order of
        // the test name.
        Put(1, 0); Put(2, 1); Put(0, 2);
        Assert.True(hint.stepsDone[1] && hint.stepsDone[2] && hint.stepsDone[3]);
        Engine.Seconds(1.5f);
        Assert.Equal(1, finished);
        Assert.True(Heard(SoundsController.SOUND_IDS.ACHIEVEMENT));
        LevelController.currentLevelID = 0;
    }

    [Fact]
    public void Job34_CircuitBoard_TilesColouredToTheThreeTotals_LightChipsAndCloseTheBoard()
    {
        var hint = Add<HintWithAssets>(Obj("Hint")); HintWithAssets.instance = hint;
        hint.stepsDone = new bool[15]; hint.stepsHint = new int[15]; hint.stepObject = new GameObject[15];
        // isActive and alpha are set as for a zoom already fully shown.
        var zoom = Obj("Zoom", level.transform); var za = Add<ZoomAnimation>(zoom); za.objectForFade = zoom; za.isActive = true; za.alpha = 1;
        var pg = Obj("Ploca", zoom.transform); var p = Add<Ploca>(pg);
        p.green = new Color(0, 1, 0); p.red = new Color(1, 0, 0); p.blue = new Color(0, 0, 1);
        p.chipOne = Obj("chip1"); p.chipTwo = Obj("chip2"); p.chipThree = Obj("chip3"); p.error = Obj("error"); p.error.SetActive(true);
        p.plocaTwo = Obj("plocaTwo"); p.pointer = Obj("pointer"); p.fan = Add<Animator>(Obj("fan")); p.fan.enabled = false;
        // The board's MiniGameContrloller onClose deactivates it, and the board is expected
        // inactive two seconds after the solve.
        p.ploca = Obj("board"); Add<BoxCollider>(p.ploca); var mg = Add<MiniGameContrloller>(p.ploca);
        for (int i = 0; i < 7; i++) mg.onClose.AddPersistentListener(p.ploca, "SetActive", false);
        p.ploca.SetActive(true);
        p.srafciger = Obj("srafciger"); var amc = Add<AssetItemMouseController>(p.srafciger);
        for (int i = 0; i < 11; i++) amc.onDestinationRelesed.AddPersistentListener(p.srafciger, "SetActive", true);
        // Tiles are laid out row by row: x = i%3*2-2, y = i/3*2-2, so tile 4 is at (0, 0, 0) and
        // tile 6 at (-2, 2, 0).
        p.numbers = Enumerable.Range(0, 9).Select(i => { var t = Tappable("N" + i, pg.transform, new Vector3(i % 3 * 2 - 2, i / 3 * 2 - 2, 0), null, null);
            // Each tile's click calls Click with its own index i.
            Add<SpriteRenderer>(t); t.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(p, "Click", i); t.SetActive(true); return t; }).ToArray();
        zoom.SetActive(true); pg.SetActive(true); Engine.Frame();
        // One tap makes a tile green, two red, three blue and four white again, as the calls below
        // rely on.
        void Taps(int tile, int n) { for (int k = 0; k < n; k++) Tap(p.numbers[tile]); }
        Taps(0, 1); Taps(1, 1); Taps(6, 1);                 // green: 23 + 12 + 13 = 48
        Assert.True(p.chipOne.activeSelf && !p.chipTwo.activeSelf);
        Taps(2, 2); Taps(5, 2); Taps(7, 2); Taps(8, 2);     // red: 1 + 8 + 15 + 3 = 27
        Taps(3, 4);                                         // a full cycle puts a tile back to white
        // No tile is blue yet, so chip three is expected off.
        Assert.False(p.chipThree.activeSelf);
        // Tile 3 was just cycled back to white, so three more taps make it blue.
        Taps(3, 3); Taps(4, 3);                             // blue: 14 + 21 = 35
        Assert.True(p.chipOne.activeSelf && p.chipTwo.activeSelf && p.chipThree.activeSelf);
        Assert.True(p.plocaTwo.activeSelf && !p.error.activeSelf && p.fan.enabled && hint.stepsDone[12]);
        Engine.Seconds(2f);
        Assert.False(p.ploca.activeSelf);
        Assert.True(Heard(SoundsController.SOUND_IDS.ACHIEVEMENT)); Assert.Empty(Debug.errors);
    }

    bool Heard(SoundsController.SOUND_IDS id) { return snd.GameSounds.First(x => x.SoundID == id).Clip.isPlaying; }

    // Nine slots (tracking tiles named "broj") in a 3x3 grid and nine tiles named by their sprite's
    // number, start[k] on slot k; the tile at offBoard sits beside the board and leaves its slot empty.
    (ThreeLineCalculate, GameObject[]) ThreeLines(int[] start, int offBoard = -1)
    {
        // Returns the calculator and the tiles, indexed by their starting slot.
        var go = Obj("ThreeLines", level.transform); var t = Add<ThreeLineCalculate>(go);
        t.level = level.gameObject; Add<Animator>(level.gameObject); t.tabla = Obj("Tabla"); Add<BoxCollider>(t.tabla);
        t.Matematika = Add<Animator>(go); t.Matematika.SetBool("Front", true); t.boxcolider = true; t.pos = new Vector3[9];
        // Slot k is at x = k%3*2-2, y = k/3*2-2, so slot 4 is the centre (0, 0, 0) and slot 8 is
        // (2, 2, 0).
        Vector3 At(int k) { return new Vector3(k % 3 * 2 - 2, k / 3 * 2 - 2, 0); }
        var slots = Enumerable.Range(0, 9).Select(k => { var s = Obj("Slot" + k, go.transform); s.transform.position = At(k);
            // useOnTriggerStayOnly is set, and the filter name broj is the name every tile
            // carries.
            Add<BoxCollider>(s).isTrigger = true; var o = Add<OnTriggerEnterEvent>(s); o.otherName = "broj"; o.useOnTriggerStayOnly = true; s.SetActive(true); return s; }).ToArray();
        // clickedObj is static and cleared so no tile from an earlier test is still selected.
        Jednacina.clickedObj = null;
        // Tiles sit 0.1 back in z from their slot; the off-board one goes to (5, 0, 0), clear of
        // all slots.
        var tiles = Enumerable.Range(0, 9).Select(k => { var p = Tappable("broj", go.transform, (k == offBoard ? new Vector3(5, 0, 0) : At(k)) + Vector3.back * 0.1f, null, null);
            Add<SpriteRenderer>(p).sprite = new Sprite { name = start[k].ToString() }; Add<Animator>(p); Add<OnTriggerEnterEvent>(p).otherName = "";
            Add<TriggerEvent>(p); var j = Add<Jednacina>(p); j.tlc = t; p.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(j, "GetClickTriangle");
            p.SetActive(true); return p; }).ToArray();
        // colliders lists the nine slot colliders first, then the nine tile colliders.
        t.colliders = slots.Concat(tiles).Select(x => x.GetComponent<BoxCollider>()).ToArray();
        t.otee = slots.Select(x => x.GetComponent<OnTriggerEnterEvent>()).ToArray();
        go.SetActive(true); Engine.Frames(3);
        return (t, tiles);
    }

    [Fact]
    public void Job34_ThreeLines_SwapTilesUntilEachLineMakes20_FinishTheLevel()
    {
        // tiles[k] is the tile that started in slot k; after a swap it still names that tile, now
        // in its new slot.
        var (t, tiles) = ThreeLines(new[] { 8, 3, 9, 2, 1, 7, 5, 6, 4 });   // solved by 8,1,9,2,3,4,5,6,7 in slots 0..8
        Tap(tiles[2]); Tap(tiles[5]); Engine.Seconds(2f);   // a swap that leaves the lines off 20
        Assert.Equal(0, finished);
        // tiles[2] now sits in slot 5, so tapping the same pair again swaps them back.
        Tap(tiles[2]); Tap(tiles[5]);                       // swapped back
        Tap(tiles[1]); Tap(tiles[4]); Engine.Frames(5);     // 1 and 3 swapped
        // From the start 8,3,9,2,1,7,5,6,4, swapping slots 1 and 4 and then 5 and 8 gives
        // 8,1,9,2,3,4,5,6,7.
        Tap(tiles[5]); Tap(tiles[8]); Engine.Seconds(2f);   // 7 and 4 swapped: solved
        Assert.Equal(new[] { 20, 20, 20 }, new[] { t.line1, t.line2, t.line3 });
        Assert.Equal(1, finished);
        Assert.True(Heard(SoundsController.SOUND_IDS.ACHIEVEMENT));
    }

    [Fact]
    public void Job34_ThreeLines_LastTileTappedOntoTheEmptyPlace_FinishesTheLevel()
    {
        // Starts solved, except that tile 7, index 8, is off the board and slot 8 is empty.
        var (t, tiles) = ThreeLines(new[] { 8, 1, 9, 2, 3, 4, 5, 6, 7 }, 8);   // the 7 waits beside its empty slot
        // The place sits on slot 8's position, 0.1 back in z, and its clicks call PlaceClicked.
        var place = Tappable("Mesto", t.transform, t.otee[8].transform.position + Vector3.back * 0.1f, null, null);
        var j = Add<Jednacina>(place); j.tlc = t; place.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(j, "PlaceClicked");
        place.SetActive(true); Engine.Frames(2);
        Tap(tiles[8]); Tap(place); Engine.Seconds(2f);
        Assert.Equal(new[] { 20, 20, 20 }, new[] { t.line1, t.line2, t.line3 });
        Assert.Equal(1, finished);
    }

    [Fact]
    public void Job34_BookShelves_OnlyTopBookMovesOntoASmallerOne_SortedMainShelfFinishes()
    {
        // The board sits inside a Room object, and activating the room at the end brings the whole
        // shelf scene up.
        var board = Obj("Board", Obj("Room", level.transform).transform);
        var shelves = new Plocice5_3[3];
        // Shelf s holds its books at x = s*3-3, that is -3, 0 and 3; shelf 2 is the main shelf.
        for (int s = 0; s < 3; s++) { shelves[s] = Add<Plocice5_3>(Obj("Shelf" + s, board.transform)); shelves[s].positionXForLocalBooks = s * 3 - 3; }
        shelves[2].glavnaPloca = true;
        var books = new GameObject[7];
        for (int v = 1; v <= 6; v++)
        {
            // Books 1 to 3 start on shelf 2 and books 4 to 6 on shelf 0, book v in slot (v-1)%3,
            // so book 6 is in slot 2, the top of shelf 0.
            int shelf = v <= 3 ? 2 : 0, slot = (v - 1) % 3;
            var b = books[v] = Obj("Book" + v, board.transform); b.transform.localPosition = new Vector3(shelf * 3 - 3, Plocice5_3.positionsY[slot], 0);
            Add<BoxCollider>(b).size = new Vector3(1, 0.3f, 1); Add<SpriteRenderer>(b);
            var ev = Add<ObjectClickEvents>(b);
            var k = Add<Book5_3>(b); k.velicina = v; k.ploca1 = shelves[0].gameObject; k.ploca2 = shelves[1].gameObject; k.ploca3 = shelves[2].gameObject;
            // The book records its shelf and the shelf records the book in positionsTaken, so both
            // agree at the start.
            k.currnetPloca = shelves[shelf].gameObject; shelves[shelf].positionsTaken[slot] = b;
            ev.onPressedEvent.AddPersistentListener(k, "Press"); ev.onDrag.AddPersistentListener(k, "Drag"); ev.onRelesedEvent.AddPersistentListener(k, "MouseUp");
        }
        foreach (var x in board.GetComponentsInChildren<Transform>(true)) x.gameObject.SetActive(true);
        board.transform.parent.gameObject.SetActive(true); Engine.Frame();
        // Drags a book to x = to*3-3, y = 1, over the target shelf, and reports whether it ended
        // anywhere other than where it started.
        bool Move(int book, int to)
        {
            var from = books[book].transform.position;
            Input.mousePosition = cam.WorldToScreenPoint(from); Input.SetMouseButton(0, true); Engine.Frame();
            Input.mousePosition = cam.WorldToScreenPoint(new Vector3(to * 3 - 3, 1, 0)); Engine.Frame();
            Input.SetMouseButton(0, false); Engine.Frame();
            return books[book].transform.position != from;
        }
        Assert.False(Move(5, 1));                          // not the top book: it does not move
        Assert.True(Move(6, 2));                           // 6 onto 3
        Assert.False(Move(5, 2));                          // 5 onto 6: refused, back on its shelf
        Assert.Equal(shelves[0].gameObject, books[5].GetComponent<Book5_3>().currnetPloca);
        // 5 to the empty shelf 1, 6 onto 5, 4 onto 3 on the main shelf, 6 to the empty shelf 0, 5
        // onto 4: each move puts a larger size on a smaller one.
        Assert.True(Move(5, 1) && Move(6, 1) && Move(4, 2) && Move(6, 0) && Move(5, 2));
        Assert.Equal(0, finished);
        // 6 onto 5 completes 1 to 6 on the main shelf, which finishes the level.
        Assert.True(Move(6, 2));
        Assert.Equal(1, finished);
        Assert.True(Heard(SoundsController.SOUND_IDS.ACHIEVEMENT));
    }

    // Mini-game > Zoom(Animator, SetAnimationBool) > Machine > Stops (3 in a row), Lines; one route 1-2-3 with stations at both ends.
    (BusTicketMachine, GameObject, GameObject, Animator, HintWithAssets) Bus()
    {
        var hint = Add<HintWithAssets>(Obj("Hint")); HintWithAssets.instance = hint;
        // stepsHint is filled with 0 to 4 instead of left at zeros.
        hint.stepsDone = new bool[5]; hint.stepsHint = new[] { 0, 1, 2, 3, 4 }; hint.stepObject = new GameObject[5];
        HintWithAssets.useHintBtn = Add<UnityEngine.UI.Button>(Obj("hintBtn"));
        // The mini-game's collider is centred at (50, 50, 0) and, further down, the background's
        // at (-50, 50, 0), both away from the stops.
        var mini = Obj("Mini", level.transform); Add<BoxCollider>(mini).center = new Vector3(50, 50, 0); var mg = Add<MiniGameContrloller>(mini);
        for (int i = 0; i < 5; i++) mg.onClose.AddPersistentListener(mini, "SetActive", true);
        var zoom = Obj("Zoom", mini.transform); var za = Add<ZoomAnimation>(zoom); za.objectForFade = Obj("fade"); za.isActive = true; za.alpha = 1;
        var front = Add<Animator>(zoom); front.SetBool("Front", true); Add<SetAnimationBool>(zoom);
        var m = Add<BusTicketMachine>(Obj("Machine", zoom.transform)); m.transform.position = new Vector3(0, 0, -2);   // 8 from the camera, as the line is drawn
        var stops = Obj("Stops", m.transform); var lines = Obj("Lines", m.transform);
        GameObject[] Objs(string n, int c) { return Enumerable.Range(0, c).Select(i => Obj(n + i)).ToArray(); }
        for (int i = 0; i < 3; i++)
        {
            // Stops stand at x = -1.5, 0 and 1.5, z = -2, and each press calls StartLine with that
            // stop's index.
            var s = Tappable("Stop" + i, stops.transform, new Vector3(i * 1.5f - 1.5f, 0, -2), null, null); s.GetComponent<BoxCollider>().size = Vector3.one * 0.6f;
            s.GetComponent<ObjectClickEvents>().onPressedEvent.AddPersistentListener(m, "StartLine", i);
            Add<SpriteRenderer>(Obj("marker", s.transform)); s.SetActive(true);
        }
        // Each piece links to its neighbours: stop 0 has left -1 and right 1, stop 1 left 0 and
        // right 2, stop 2 left 1 and right -1, and up and down are -1 for all.
        m.pieces = Enumerable.Range(0, 3).Select(i => new BusTicketMachine.Pieces { up = -1, down = -1, left = i - 1, right = i == 2 ? -1 : i + 1 }).ToList();
        // One red two-point LineRenderer prefab fills all four prefab entries.
        var seg = Obj("Segment"); var slr = Add<LineRenderer>(seg); slr.positionCount = 2; slr.sharedMaterial = new Material((Shader)null) { color = Color.red }; Engine.Prefab(seg);
        m.prefabs = new[] { seg, seg, seg, seg };
        m.loader = Obj("Loader"); Add<Animator>(m.loader); m.background = Obj("Bg"); Add<BoxCollider>(m.background).center = new Vector3(-50, 50, 0);
        m.pressedNumbers = Objs("num", 4); m.pressedColors = Objs("col", 4); m.lights = Objs("light", 3); m.hintObjs = Objs("hintObj", 3); m.ObjsToDisable = new GameObject[0];
        m.key = Obj("key"); m.keyAnim = Obj("keyAnim"); m.pointerClick = Obj("pc"); m.pointerMove = Obj("pm"); m.pointerHold = Obj("ph");
        m.combos = new List<BusTicketMachine.FinishCombinations> { new BusTicketMachine.FinishCombinations
            { goodCombinations = new[] { 12, 23 }, staniceCombinations = new[] { 0, 2 }, colorLineID = 3, lineID = 1 } };   // stops 1-2-3, stations at both ends
        // Activated only after every field is set.
        foreach (var g in new[] { stops, lines, m.gameObject, zoom, mini }) g.SetActive(true);
        Engine.Frame();
        return (m, stops, lines, front, hint);
    }

    [Fact]
    public void Job34_BusRoute_LineHeldAtItsTwoStations_LightsTheRouteAndDropsTheKey()
    {
        var (m, stops, lines, front, hint) = Bus();
        // Presses on stop 0 and holds 1.8 s, crosses stops 1 and 2 one frame each, optionally
        // holds 1.8 s on stop 2, then releases.
        void Route(bool holdAtEnd)
        {
            Input.mousePosition = cam.WorldToScreenPoint(stops.transform.GetChild(0).position); Input.SetMouseButton(0, true); Engine.Seconds(1.8f);
            for (int i = 1; i < 3; i++) { Input.mousePosition = cam.WorldToScreenPoint(stops.transform.GetChild(i).position); Engine.Frame(); }
            if (holdAtEnd) Engine.Seconds(1.8f);
            Input.SetMouseButton(0, false); Engine.Frames(2);
        }
        Route(false);                                       // not held at the last stop: no station there
        // Without a station at the far end no segment is kept under Lines, and the route light
        // stays off.
        Assert.Equal(0, lines.transform.childCount);
        Assert.False(m.lights[0].activeSelf);
        Route(true);
        Assert.True(m.lights[0].activeSelf && hint.stepsDone[1]);
        Assert.True(Heard(SoundsController.SOUND_IDS.REWARD));
        // 3.5 s lets the key step and the zoom's Front flag finish before they are checked.
        Engine.Seconds(3.5f);
        Assert.True(m.key.activeSelf && !m.keyAnim.activeSelf);
        Assert.False(front.GetBool("Front"));
        Assert.True(Heard(SoundsController.SOUND_IDS.ACHIEVEMENT)); Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job34_BusRoute_HintBlockOnASecondStroke_StillRemovesTheLiveSegment()
    {
        var (m, stops, lines, front, hint) = Bus();
        for (int stroke = 0; stroke < 2; stroke++)        // BlockEverything is what a hint step calls as it ends its stroke
        {
            Input.mousePosition = cam.WorldToScreenPoint(stops.transform.GetChild(0).position); Input.SetMouseButton(0, true); Engine.Frames(3);
            Input.mousePosition = cam.WorldToScreenPoint(stops.transform.GetChild(1).position); Engine.Frames(2);
            // Two children under Lines once the stroke reaches stop 1, and one expected after
            // BlockEverything mid-stroke; the same counts are checked on both strokes.
            Assert.Equal(2, lines.transform.childCount);
            m.BlockEverything(); Engine.Frame();
            Assert.Equal(1, lines.transform.childCount);
            Input.SetMouseButton(0, false); Engine.Frames(2);
        }
    }
}
