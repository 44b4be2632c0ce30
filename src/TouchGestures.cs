using UnityEngine;

public class TouchGestures : MonoBehaviour {
	
	/// <summary>
	/// TOUCH Structure used to store where the touch began, to calculate direction
	/// </summary>
	public struct TOUCH {
		
		public TOUCH(float x1, float y1, float time1)
		{
			x = x1;
			y = y1;
			time = time1;
		}
		/// <summary>
		/// The x position.
        /// </summary>
		public float	x;
		/// <summary>
		/// The y position.
        /// </summary>
		public float	y;
		
		/// <summary>
		/// The time.
		/// </summary>
		public float time;
	}
	
	/// <summary>
	/// The inital touch collection of maximum 10 per frame
	/// </summary>
	TOUCH[] initialT = new TOUCH[10];

	/// <summary>
	/// The minimum distance to be considered a gesture
	/// </summary>
	float minDistance = 10;
	
	/// <summary>
	/// Detects the touch.
	/// </summary>
	/// <returns>
	/// The type of touch 0 - 5
	/// </returns>
	public int TouchDetect()
	{
        // When not exactly one touch
		if (Input.touchCount != 1)
        {
			// Any multi-touch frame gives no gesture.
			return 0;
		}
        // Loops through touches gathered
        foreach (Touch inputTouch in Input.touches)
        {
            // If the gathered touch is a touch that is happening for the first time
			if (inputTouch.phase == TouchPhase.Began)
            {
                // It adds the corresponding touch values to the inital touch array
                initialT[inputTouch.fingerId] = new TOUCH(inputTouch.position.x, inputTouch.position.y, Time.time);
			}
            // If the gathered touch is the end
			if (inputTouch.phase == TouchPhase.Ended)
            {
                // Calculations for touch length
                // dx and dy are temp floats representing the horizontal and vertical
                // length of the touch
                float dx = inputTouch.position.x - initialT[inputTouch.fingerId].x;
                // The start values come from the Began phase of the same fingerId on an earlier
                // call. They are only recorded if TouchDetect runs every frame.
                float directionX = Mathf.Sign(dx);
                float dy = inputTouch.position.y - initialT[inputTouch.fingerId].y;
                float directionY = Mathf.Sign(dy);
                // distance is the length of the touch
                float distance = Mathf.Sqrt(Mathf.Pow((inputTouch.position.x - initialT[inputTouch.fingerId].x), 2) +
                    Mathf.Pow((inputTouch.position.y - initialT[inputTouch.fingerId].y), 2));

                // If the touch is longer than the mini distance
                if (distance > minDistance)
                {
                    // The touch must last less than half a seconds to be valid
                    if (Time.time - initialT[inputTouch.fingerId].time < 0.5f)
                    {
                        // If they are then it's most likely a horizontal or vertical input
                        // So the incorrect input is then tossed out
                        if (Mathf.Abs(dx) >= Mathf.Abs (dy))
                        {
                            // Ties go to horizontal, and a zero dx counts as right.
                            return directionX == 1 ? 1 : 3;
                        }
                        else
                        {
                            // 2 is up and 4 is down.
                            return directionY == 1 ? 2 : 4;
                        }
                    }
                }  else
                    {
                        // A touch of 10 pixels or less is a tap (5) whatever its duration. A long
                        // swipe slower than 0.5 s gives 0.
                        return 5;
                    }
            }
        }
        // Return no gesture value
        return 0;
	}
}
