/*
 * Drives a two-player tic-tac-toe manager with simulated taps on nine box-collider cells, then
 * checks win detection, draw detection, the saved totals and a board controller that copies the
 * marks onto sprite slots. Build wires the camera, cells, marks and every object the manager
 * reads, and Tap turns a named object's position into a screen click through that camera, so Build
 * must run before any Tap. The fields cam, cells, xs and os are shared by Build, Tap and the
 * assertions.
 */
using UnityEngine;
using Xunit;

public class Job25_TicTacToe : World
{
    Manager2P game; Camera cam;
    /// <summary>
    /// The three arrays share one index: cells[i] is the collider and xs[i] and os[i] are its
    /// marks.
    /// </summary>
    GameObject[] xs = new GameObject[9], os = new GameObject[9], cells = new GameObject[9];

    GameObject Collider(string name, Vector3 pos, Transform parent = null)
    {
        var go = Obj(name, parent); go.transform.position = pos; Add<BoxCollider>(go); go.SetActive(true); return go;
    }
    static GameObject Mark(string name, Transform parent, Color c)
    {
        var m = Obj(name, parent); Add<SpriteRenderer>(Obj("s", m.transform)).color = c;
        m.transform.GetChild(0).gameObject.SetActive(true); return m;
    }
    /// <summary>
    /// GameObject.Find returns only active objects, so "OKDugme" can be tapped only while its
    /// parent Poruka is active.
    /// </summary>
    void Tap(string name) { Click(cam.WorldToScreenPoint(GameObject.Find(name).transform.position)); }

    Manager2P Build()
    {
        var camGo = Obj("Cam"); camGo.tag = "MainCamera"; camGo.transform.position = new Vector3(0, 0, -10);
        cam = Add<Camera>(camGo); camGo.SetActive(true);
        var go = Obj("Multi"); var m = Add<Manager2P>(go);
        for (int i = 0; i < 9; i++)
        {
            // Column i % 3 - 1 and row 1 - i / 3 give x and y in -1..1, with indexes 0-2 on the
            // top row; for example, i = 5 gives (1, 0) and i = 6 gives (-1, -1).
            cells[i] = Collider("Polje" + i, new Vector3(i % 3 - 1, 1 - i / 3, 0));
            xs[i] = Mark("X", cells[i].transform, Color.red); os[i] = Mark("O", cells[i].transform, Color.blue);
        }
        m.PoljaXPolja = xs; m.PoljaYPolja = os;
        m.Linije = new GameObject[8]; for (int i = 0; i < 8; i++) m.Linije[i] = Obj("Linija" + i);
        m.Rezultati = new TextMesh[3]; for (int i = 0; i < 3; i++) m.Rezultati[i] = Add<TextMesh>(Obj("Rez" + i));
        m.zvukPotez = Add<AudioSource>(go); m.DugmeZvuk = m.zvukPotez;
        m.PobedioText = Obj("Pobedio"); m.NereshenoText = Obj("Nereseno"); m.PorukaX = Obj("PX"); m.PorukaY = Obj("PY");
        m.TurnZnakX = Obj("TurnX"); m.TurnZnakY = Obj("TurnY"); m.Poruka = Obj("Poruka");
        // The OK collider sits at x = 3, clear of the grid.
        Collider("OKDugme", new Vector3(3, 0, 0), m.Poruka.transform);
        m.GornjiMulti = Obj("G"); m.SingleGornji = Obj("SG"); m.Singleplayer = Obj("S"); m.loader = Obj("L");
        // The manager is activated only after all its references are set.
        go.SetActive(true); Engine.Frame();
        return m;
    }

    [Fact]
    public void Job25_TicTacToe_WinAndDrawDetected_TotalsSaved()
    {
        int seed = 0; // a seed with which X opens
        // The seed is raised until the first Range(0, 100) draw is below 50, and reseeding then
        // makes the next draw repeat that value.
        do Random.InitState(++seed); while (Random.Range(0, 100) >= 50);
        Random.InitState(seed);
        game = Build();
        // The turn marker shows the opener, and the first tap places that player's mark.
        bool xShown = game.TurnZnakX.activeSelf;
        Assert.True(xShown && !game.TurnZnakY.activeSelf);
        Tap("Polje0");
        Assert.Equal(xShown, xs[0].activeSelf);
        Assert.Equal(!xShown, os[0].activeSelf);
        // Opener takes the top row: 0, 1, 2; the other plays 3, 4.
        foreach (var c in new[] { "Polje3", "Polje1", "Polje4", "Polje2" }) Tap(c);
        // Taps alternate, so the opener holds 0, 1 and 2 and the other player holds 3 and 4.
        Assert.True(game.Linije[0].activeSelf);
        Assert.True(game.Poruka.activeSelf && game.PobedioText.activeSelf);
        Assert.Equal(xShown, game.PorukaX.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(xShown ? "brojPobedaXMulti" : "brojPobedaOMulti"));

        // The board as the level's picture shows it: X/O copied onto the slots.
        var board = Obj("Board"); var iks = Add<IksOksController>(board);
        iks.iks = new Sprite { name = "iks" }; iks.oks = new Sprite { name = "oks" };
        iks.polja = cells; iks.slots = new GameObject[9];
        for (int i = 0; i < 9; i++) { iks.slots[i] = Obj("slot" + i, board.transform); Add<SpriteRenderer>(iks.slots[i]); iks.slots[i].SetActive(true); }
        board.SetActive(true); Engine.Frame();
        // Slot 2, the top-right cell, went to the opener, and slot 5 was never played.
        Assert.Equal(xShown ? "iks" : "oks", iks.slots[2].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(xShown ? Color.red : Color.blue, iks.slots[2].GetComponent<SpriteRenderer>().color);
        Assert.Null(iks.slots[5].GetComponent<SpriteRenderer>().sprite);

        // OK: a new game, opened by the other player; this one ends in a draw.
        Tap("OKDugme");
        Assert.False(game.Poruka.activeSelf || xs[0].activeSelf || os[0].activeSelf);
        // The players alternate, so one holds 0, 2, 3, 7 and 8 and the other holds 1, 4, 5 and 6;
        // no line is complete whoever opens.
        foreach (var c in new[] { 0, 1, 2, 4, 3, 5, 7, 6, 8 }) Tap("Polje" + c);
        Assert.True(game.NereshenoText.activeSelf && !game.PobedioText.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("brojNeresenoMulti"));
        Assert.Equal("1", game.Rezultati[2].text);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job25_TicTacToe_TapAfterAWinBeforeOK_WinCountedOnce()
    {
        game = Build();
        foreach (var c in new[] { 0, 3, 1, 4, 2 }) Tap("Polje" + c);   // the opener takes the top row
        Tap("Polje8");
        // A tap after the win and before OK places no mark.
        Assert.False(xs[8].activeSelf || os[8].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("brojPobedaXMulti") + PlayerPrefs.GetInt("brojPobedaOMulti"));
    }
}
