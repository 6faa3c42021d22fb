// Job 40: spot the differences (ClickedDifference): five spots tapped through TouchController.
using UnityEngine;
using Xunit;

/// <summary>
/// Checks that tapping all five spots in a spot-the-differences level finishes it, and that taps
/// beside the spots or repeats of a found spot don't. Each spot's click calls
/// ClickedDifference.setDotN for its own number, and onRightOne counts every counted tap. After the
/// fifth new spot, input is switched off and the board's collider disabled. About two seconds later
/// the level is finished and input comes back.
/// </summary>
public class Job40_SpotTheDifferences : LevelRig
{
    [Fact]
    public void Job40_SpotTheDifferences_FiveFound_FinishesLevel()
    {
        BuildRoom();
        // The five found flags are static, so they outlive a test and must be cleared before the
        // room opens.
        ClickedDifference.dot1 = ClickedDifference.dot2 = ClickedDifference.dot3 = ClickedDifference.dot4 = ClickedDifference.dot5 = false;
        BackgroundController.instance = Add<BackgroundController>(Obj("bc"));
        // A wide collider behind the spots at z 2 catches taps that miss every difference, so a
        // stray tap lands somewhere.
        var board = Child("board", root.transform, new Vector3(0, 0, 2)); Add<BoxCollider>(board).size = new Vector3(12, 8, 0.1f);
        ChangePositionsDeley Fx(string n)
        {
            var f = Add<ChangePositionsDeley>(Obj(n, board.transform.parent)); f.offsetPositions = new Vector3[3]; return f;
        }
        var cd = Add<ClickedDifference>(Child("differences", root.transform, Vector3.zero));
        cd.efekat1 = Fx("fx1"); cd.efekat2 = Fx("fx2"); cd.level = root; cd.mainChecker = true;
        // Counts every onRightOne call, repeats included, for the check after the fifth spot.
        int found = 0; cd.onRightOne.AddListener(() => found++);
        var spots = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            spots[i] = Child("spot" + i, root.transform, new Vector3(-4 + 2 * i, 1, 0)); Box<BoxCollider>(spots[i], false);
            // Spot i calls setDot(i + 1) with true, so spot0 marks dot1 and spot4 marks dot5.
            Add<ObjectClickEvents>(spots[i]).onClick.AddPersistentListener(cd, "setDot" + (i + 1), true);
        }
        Open();

        Tap(board); // a tap beside the differences counts nothing
        for (int i = 0; i < 4; i++) Tap(spots[i]);
        Tap(spots[0]); // found again: counted but no new difference
        // Waiting shows that four distinct spots never finish the level, however long it runs.
        Engine.Seconds(3);
        Assert.False(Finished);
        Tap(spots[4]);
        // Six equals the four first taps, the repeat of spot0 and the fifth spot.
        Assert.Equal(6, found);
        Assert.False(TouchController.interactable);
        Assert.False(board.GetComponent<BoxCollider>().enabled);
        // The finish comes only after a delay, so the level is not finished the moment the fifth
        // spot is tapped.
        Engine.Seconds(2.2f);
        Assert.True(Finished);
        Assert.True(TouchController.interactable);
        Assert.Empty(Debug.errors);
    }
}
