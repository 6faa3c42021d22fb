using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// Steps a ball one point forward around a closed ring, moving only when the next point is free.
/// </summary>
public class BilogyLvl3_ballMove : MonoBehaviour
{
    public GameObject[] points;
    int currentPoint;
    int nextPoint;
    int previousPoint;
    bool isLerping;
    Vector3 startLerpPos, endLerpPos;
    float distance;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void MoveToNextPoint()
    {
        // Wraps to 0 past the last index, e.g. with 4 points, 3 goes to 0.
        nextPoint = currentPoint == points.Length - 1 ? 0 : currentPoint + 1;
        if (!points[nextPoint].GetComponent<BiologyLvl3_Point>().taken)
        {
            // The old point is released and the new one claimed before moving, so two balls cannot
            // target the same point.
            points[currentPoint].GetComponent<BiologyLvl3_Point>().taken = false;
            currentPoint++;
            if (currentPoint == points.Length)
            {
                currentPoint = 0;
            }
            nextPoint = currentPoint;
            points[currentPoint].GetComponent<BiologyLvl3_Point>().taken = true;
            startLerpPos = gameObject.transform.position;
            endLerpPos = points[currentPoint].transform.position;
            isLerping = true;
        }
    }
    private void FixedUpdate()
    {
        if (isLerping)
        {
            // Lerp factor grows 0.1 per physics step, so a move takes about 10 FixedUpdate calls;
            // the position is snapped to the end once x matches or the factor reaches 1.
            distance += 0.1f;
            GetComponent<Collider>().enabled = true;
            gameObject.transform.position = Vector3.Lerp(startLerpPos, endLerpPos, distance);
            if (gameObject.transform.position.x == endLerpPos.x || distance >= 1)
            {
                distance = 0;
                GetComponent<Collider>().enabled = true;
                gameObject.transform.position = endLerpPos;
                isLerping = false;
            }
        }
    }
}
