using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Ixrebex/Utils/UI/BarValueInterpolator")]
public class BarValueInterpolator : MonoBehaviour 
{
	public Slider bar;										// Bar to interpolate
	public float amount;								    // Current amount of the bar

	/// <summary>
	/// Per-frame step, not per-second; at 0.005 a bar from 0 to 1 takes 200 frames.
	/// </summary>
	public float speed = 0.005f;					        // Speed to interpolate
	
	private bool increase = false;							// Determines if the bar should interpolate up
	private bool canUpdate = false;

    void Awake()
    {
		bar.value = amount;
	}

    void Update()
    {
		// Any external change to amount restarts the animation.
		if(amount != bar.value)
			canUpdate = true;
		
		if(!canUpdate)
			return;
		
		increase = NeedsUpdate();
		if(increase)
        {
			// Snaps to the target when the next step would overshoot, so the bar never oscillates
			// around it.
			if(bar.value + speed >= amount)
            {
				bar.value = amount;
				canUpdate = false;
				return;
			}
			
			// Increase to the destination
			bar.value += speed;
		}
        else
        {
			if(bar.value - speed <= amount)
            {
				bar.value = amount;
				canUpdate = false;
				return;
			}
			
			// Decrease to the destination
			bar.value -= speed;
		}	
	}

	/// <summary>
	/// Sets both values together so Update sees no difference and does not animate.
	/// </summary>
	public void Instant(float progress)
    {
        bar.value = progress;
        amount = progress;
	}
	
	#region Private Functions

	private bool NeedsUpdate()
    {
		return bar.value <= amount;
	}

	#endregion

	#region Get/Set Functions

	public bool BarAnimating()
    {
		return canUpdate;
	}

	#endregion
}
