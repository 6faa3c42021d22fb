using UnityEngine;

/// <summary>
/// Variant that hands the ball this point's own array rather than copying values into the ball's.
/// </summary>
public class BiologyLvl3_PointTwo : MonoBehaviour
{
    public int pointID;
    public int[] previousAndNextPointsID;
    public bool taken;

    public void Click()
    {
        if (BilogyLvl3_ballMove1.selected != null)
        {
            for (int i = 0; i < BilogyLvl3_ballMove1.selected.possibleMoves.Length; i++)
            {
                if (BilogyLvl3_ballMove1.selected.possibleMoves[i] == pointID)
                {
                    if (!taken)
                    {
                        BilogyLvl3_ballMove1.selected.SetCurrentFree();
                        BilogyLvl3_ballMove1.selected.currentPoint = pointID;
                        BilogyLvl3_ballMove1.selected.MoveToNextPoint(this.transform.position);
                        // The ball and the point now share one array, so writing to
                        // possibleMoves[0] on the ball also changes this point's data.
                        BilogyLvl3_ballMove1.selected.possibleMoves = previousAndNextPointsID;
                        taken = true;
                        return;
                    }
                }
            }
        }
    }
}
