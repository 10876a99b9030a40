/*
 * Scrolls a ScrollRect downward while canScroll is true and jumps back to the top on reaching the
 * bottom. Reset returns the view to the top and stops the scrolling.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Ixrebex/Utils/UI/AutoScroll")]
public class AutoScroll : MonoBehaviour 
{
    public ScrollRect scrollView;

    public float speedModifier = 0.05f;

    private float   mPosition = 0.0f;
    private bool    startScroll = false;

    public float    position { get { return mPosition; } }

    public bool     canScroll { get { return startScroll; } set { startScroll = value; } }

	// Use this for initialization
	void Start () 
    {
        mPosition = scrollView.verticalNormalizedPosition;	
	}
	
	// Update is called once per frame
	void Update () 
    {
	    if(startScroll)
        {
            // The value applied here is the one from the previous frame; the step below takes
            // effect on the next frame.
            scrollView.verticalNormalizedPosition = mPosition;
            // The position falls by speedModifier per second, so at 0.05 going from the top (1) to
            // the bottom (0) takes about 20 seconds.
            mPosition += Time.smoothDeltaTime * -speedModifier;

            if(mPosition <= 0.0f)
                mPosition = 1.0f;
        }
	}

    public void Reset()
    {
        mPosition = 1.0f;
        scrollView.verticalNormalizedPosition = mPosition;
        startScroll = false;
    }
}
