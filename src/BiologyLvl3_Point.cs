/*
 * Marks one numbered point and moves the selected ball onto it when the ball's possibleMoves list
 * it and the point is free. The ball then takes this point's two links as its next moves.
 */
using UnityEngine;

public class BiologyLvl3_Point : MonoBehaviour
{
    public int pointID;
    public int[] previousAndNextPointsID;
    public int first;
    public int second;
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
                        // Order matters: SetCurrentFree must see the old point and MoveToNextPoint
                        // the new one, or the counter goes wrong.
                        BilogyLvl3_ballMove1.selected.SetCurrentFree();
                        BilogyLvl3_ballMove1.selected.currentPoint = pointID;
                        BilogyLvl3_ballMove1.selected.MoveToNextPoint(this.transform.position);
                        BilogyLvl3_ballMove1.selected.possibleMoves[0] = first;
                        BilogyLvl3_ballMove1.selected.possibleMoves[1] = second;
                        taken = true;
                        return;
                    }
                }
            }
        }
    }

    private void Update()
    {
        // Mirrors first and second into the array every frame, so the array needs two elements.
        previousAndNextPointsID[0] = first;
        previousAndNextPointsID[1] = second;
    }
}
