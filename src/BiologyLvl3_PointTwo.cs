using UnityEngine;

/// <summary>
/// Variant that hands the ball a copy of this point's whole neighbour array rather than writing two
/// values into the ball's.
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
                        // The ball gets its own copy, so later writes to its possibleMoves leave
                        // this point's data as it is.
                        BilogyLvl3_ballMove1.selected.possibleMoves = (int[])previousAndNextPointsID.Clone();
                        taken = true;
                        return;
                    }
                }
            }
        }
    }
}
