using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class Job33_DrawingAndTracing : PairsRoom
{
    [Fact]
    public void Job33_JoinTheDots_BothShapesInAnyOrder_ShowTheDrawings()
    {
        var hint = Add<HintWithAssets>(Obj("Hint")); HintWithAssets.instance = hint;
        hint.stepsDone = new bool[40]; hint.stepsHint = new int[40]; hint.stepObject = new GameObject[40];
        var game = Obj("MiniGame", level.transform); Add<MiniGameContrloller>(game).onClose = new UnityEvent();
        for (int i = 0; i < 7; i++) game.GetComponent<MiniGameContrloller>().onClose.AddPersistentListener(game, "SetActive", true);
        var board = Obj("Board", game.transform); Add<Animator>(board); Add<SetAnimationBool>(board);
        var drawer = Obj("Drawer", board.transform); var d = Add<DrawObject>(drawer); Obj("Lines", drawer.transform).SetActive(true);
        d.lineRendererPrefab = Obj("Line"); Add<LineRenderer>(d.lineRendererPrefab);
        d.pointerDrag = Obj("pd"); d.pointerClick = Obj("pc");
        var dots = new GameObject[7];
        for (int i = 1; i <= 6; i++)
        {
            dots[i] = Tappable("Dot" + i, drawer.transform, new Vector3((i - 1) % 3 * 2 - 2, i <= 3 ? 1 : -2, 0), null, null);
            var k = Add<KugliceInformatika>(dots[i]); k.ID = i;
            dots[i].GetComponent<ObjectClickEvents>().onPressedEvent.AddPersistentListener(k, "Press"); dots[i].SetActive(true);
        }
        GameObject Shape(int[] lines, int step) { var s = Obj("Drawing"); Add<SpriteRenderer>(s); var f = Add<FadeInSpriteBetter>(s); f.onFadeIn = new UnityEvent(); f.onFadeOut = new UnityEvent(); s.SetActive(false);
            d.finishedDrawings.Add(new DrawObject.FinishedDrawings { finishedLines = lines.ToList(), steps = new[] { step }, finishedDrawing = s }); return s; }
        var top = Shape(new[] { 12, 23, 13 }, 1); var bottom = Shape(new[] { 45, 56, 46 }, 2);
        game.SetActive(true); board.SetActive(true); drawer.SetActive(true);
        Engine.Frame();
        void Stroke(params int[] path)
        {
            Input.mousePosition = cam.WorldToScreenPoint(dots[path[0]].transform.position); Input.SetMouseButton(0, true); Engine.Frame();
            foreach (int p in path.Skip(1)) { Input.mousePosition = cam.WorldToScreenPoint(dots[p].transform.position); Engine.Frame(); }
            Input.SetMouseButton(0, false); Engine.Frame(); Engine.Seconds(1.5f);
        }
        Stroke(1, 2, 5);                                   // a wrong stroke: error, lines wiped
        Assert.True(Playing(SoundsController.SOUND_IDS.ERROR));
        Assert.Empty(d.lines);
        Stroke(4, 5, 6, 4);                                // the second shape drawn first
        Assert.True(bottom.activeSelf && hint.stepsDone[2] && hint.stepsDone[22]);
        Stroke(1, 2, 3, 1);
        Assert.True(top.activeSelf && hint.stepsDone[1] && d.allFinished);
        Engine.Seconds(1f);
        Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
        Assert.False(board.GetComponent<Animator>().GetBool("Front"));
    }
}
