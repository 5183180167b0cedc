/*
 * Cycles the background image's tint through a fixed palette. Update waits changeColorTime
 * seconds, then picks a random palette column that differs from the current one and stores its 0–1
 * target, and ChangeBackgroundColor moves each channel toward that target every frame. When all
 * three channels match, the timer and the idChanged flag are reset, so the wait starts again.
 * While GameManager.gameEnd is set, the wait stops counting, but a fade already under way still
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BackgroundController : MonoBehaviour {
	
	public RawImage background;
	private float changeColorTimer;
	private int colorId;
	private bool idChanged;
	private float red, green, blue;
	private float changeColorTime = 5f;
	/// <summary>
	/// Each column is one palette entry and the rows are red, green and blue in 0–255 units; Update
	/// divides them by 255 to get Unity's 0–1 color range.
	/// </summary>
	private float[,] backgroundColors = new float[,]
	{
		{93,93,101,126,93,126,126}, //R
		{116,104,93,93,123,110,93}, //G
		{126,126,126,122,108,93,93} //B
	};

	// Use this for initialization
	void Start () {
		colorId = 0;
		
	}
	
	// Update is called once per frame
	void Update () {
		if (changeColorTimer < changeColorTime)
		{
			if (GameManager.gameEnd) //if game ended - no more color changes
			{
				return;
			}
			
			changeColorTimer += Time.deltaTime;		
		}
		else
		{
			// idChanged keeps one target for the whole fade, so a new color is drawn only once per
			// cycle.
			if (!idChanged)
			{
				bool blockWithoutRand = true;
				while (blockWithoutRand)
				{
					// The int overload of Range excludes the upper bound, so rand covers column
					// indices 0 to 6; drawing again when it equals colorId makes the fade head to
					// a different color.
					int rand = UnityEngine.Random.Range(0, backgroundColors.GetLength(1));
					if (rand == colorId) 
						continue;
						
					idChanged = true;
					colorId = rand;
					
					red = backgroundColors[0, colorId] / 255f;
			       	green = backgroundColors[1, colorId] / 255f;
			        blue = backgroundColors[2, colorId] / 255f;

					break;
				}				
			}
			
           	ChangeBackgroundColor();
		}
	}
	
	/// <summary>
	/// Each channel moves by deltaTime/5 per frame, which is a full 0–1 span in five seconds, and
	/// the step is trimmed so it lands on the target; e.g. r = 0.40, red = 0.45 and a step of 0.1
	/// gives a change of 0.05. completed stays true only when all channels already match on entry,
	/// so the reset comes on the frame after the last step.
	/// </summary>
	private void ChangeBackgroundColor () {
	    float r = background.color.r;
	    float g = background.color.g;
	    float b = background.color.b;
	    float seconds = 5;
	    bool completed = true;

	    if (!Mathf.Approximately (r, red)) {
	    	completed = false;
	        if (r < red) {
	            float change = Time.deltaTime / seconds;
	            if ((r + change) > red) {
		            change = red - r;
		        }
	            r += change;
	        }
	        if (r > red) {
	            float change = Time.deltaTime / seconds;
	            if ((r - change) < red) {
		            change = r - red;
		        }
	            r -= change;
	        }
	    }

	    if (!Mathf.Approximately (g, green)) {
	    	completed = false;
	        if (g < green) {
		        float change = Time.deltaTime / seconds;
	            if ((g + change) > green) {
		            change = green - g;
		        }
	            g += change;
	        }
	        if (g > green) {
	            float change = Time.deltaTime / seconds;
	            if ((g - change) < green) {
		            change = g - green;
		        }
	            g -= change;
	        }
	    }

	    if (!Mathf.Approximately (b, blue)) {
	    	completed = false;
	        if (b < blue) {
		        float change = Time.deltaTime / seconds;
	            if ((b + change) > blue) {
		            change = blue - b;
		        }
	            b += change;
	        }
	        if (b > blue) {
	            float change = Time.deltaTime / seconds;
	            if ((b - change) < blue) {
		            change = b - blue;
		        }
	            b -= change;
	        }
	    }
	    
	    Color c = new Color (r, g, b, background.color.a);
	    background.color = c;
	    
	    if (completed)
	    {
	    	changeColorTimer = 0;
	    	idChanged = false;
	    }
	}
}
