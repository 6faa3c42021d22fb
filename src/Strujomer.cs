/*
 * Drags a strip (traka) up and down with the pointer. Clicked records the pointer's world Y, and
 * each DragingUpDown call moves the strip by the pointer's vertical change times brzina. When the
 * strip's local Y is beyond obrtY in either direction, it is reset to localDown or localUp before
 * the move, so the strip wraps around. Its Y scale shrinks as it moves away from local zero.
 */
using UnityEngine;

public class Strujomer : MonoBehaviour
{
    public float obrtY;
    public float brzina;


    public float localUp;
    public float localDown;

    private float worldUpTraka;
    private float worldDownTraka;

    public GameObject traka;

    private float rotationScale;
    public float rotationScale1;

    float oldPositionY;
   
    void Start()
    {
       
        worldUpTraka = traka.transform.TransformPoint(traka.transform.position.x, localUp, traka.transform.position.x).y;
        worldDownTraka = traka.transform.TransformPoint(traka.transform.position.x, localDown, traka.transform.position.x).y;

       
        rotationScale = (1 / localUp);
      
    }

    
    public void Clicked()
    {
        // Using the camera-to-object z distance puts the converted point on this object's plane.
        Vector3 point = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        Vector3 vacnetPosition = Camera.main.ScreenToWorldPoint(point);
        oldPositionY = vacnetPosition.y;
    }

    public void DragingUpDown()
    {
        
        Vector3 point = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        Vector3 vacnetPosition = Camera.main.ScreenToWorldPoint(point);

        // Pointer movement since the last call. Example: the pointer moves from 1.0 to 1.2 with
        // brzina 2, giving -0.4, so the subtraction below raises the strip by 0.4.
        float flo = oldPositionY - vacnetPosition.y;
        flo = flo * brzina;

        //fiksiranje pozicije strujomera da ne izlazi van navedenih koordinata. za svaki slucaj!! :D
        if (traka.transform.localPosition.y > 0)
        {
            // The wrap check runs before the move is applied, so the strip can sit beyond obrtY
            // until the next drag call.
            if (traka.transform.localPosition.y > obrtY)
            {
                traka.transform.localPosition = new Vector3(traka.transform.localPosition.x, localDown, traka.transform.localPosition.z);

            }
        }
        else if (traka.transform.localPosition.y < 0)
        {
            if (traka.transform.localPosition.y < -obrtY)
            {
                traka.transform.localPosition = new Vector3(traka.transform.localPosition.x, localUp, traka.transform.localPosition.z);
               

            }
        }

        //primenjivanje pomeraja na strujomer
        traka.transform.position = new Vector3(traka.transform.position.x, traka.transform.position.y - flo, traka.transform.position.z);

        //primenjivanje skaliranja strujomera
        float rotatioScaleAmmount = Mathf.Abs(traka.transform.localPosition.y) * rotationScale1;
        // Y scale is 1 - |local Y| × rotationScale1; for example, local Y 0.5 and rotationScale1
        // 0.4 give 0.8.
        traka.transform.localScale = new Vector3(1, 1 - rotatioScaleAmmount, 1);


        //cuvanje y pozicije mis
        oldPositionY = vacnetPosition.y;

    }


 

   


}
