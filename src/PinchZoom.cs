/*
 * Zooms the main camera with a two-finger pinch while the static enable flag is set, and keeps the
 * Rooms object at the midpoint between the fingers. Once fewer than two touches remain, it clears
 * the flag and hands input back to TouchController.
 */
using UnityEngine;


	public class PinchZoom : MonoBehaviour
	{
		public float perspectiveZoomSpeed = 0.5f;        // The rate of change of the field of view in perspective mode.
		public float orthoZoomSpeed = 0.5f;        // The rate of change of the orthographic size in orthographic mode.
        

     

        public GameObject Rooms;


	    public static float StartFieldOfView;
	    public  static float MaxFieldOfView;
        public static bool enable;
		void Update()
		{
            if (Input.touchCount == 2 && enable)
			{
               

				Touch touchZero = Input.GetTouch(0);
				Touch touchOne = Input.GetTouch(1);


                

				Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
				Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
				float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

			    
			    // Touches are projected 8 units in front of the camera, and the midpoint's z is
			    // then set to 0.
			    var t1 = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 8);
			    var touch1 = Camera.main.ScreenToWorldPoint(t1);
			    var t2 = new Vector3(Input.GetTouch(1).position.x, Input.GetTouch(1).position.y, 8);
			    var touch2 = Camera.main.ScreenToWorldPoint(t2);
			    
			    var center = Vector3.Lerp(touch1,touch2,0.5f);
                center.z = 0;



			    

			    

				// Fingers 100 pixels apart last frame and 120 apart now give -20; multiplied by
				// 0.5, that lowers the field of view by 10, which zooms in. Pinching together
				// zooms out.
				float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;





                Camera.main.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;




			    Rooms.transform.position = center;
               

				// MaxFieldOfView is the lower bound and StartFieldOfView the upper bound.
				Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, MaxFieldOfView, StartFieldOfView);
                return;

			}
			if(Input.touchCount < 2 && enable)
			{
				enable = false;
				TouchController.instance.enabled = true;
			}

           }
        
    }
