using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pulses the alpha of a sibling Text while isFlashing is set, or fades it once via alphatoZero and
/// alphatoFull.
/// </summary>
public class ColorFlash : MonoBehaviour {


	Color defaultColor = new Color(255f,233f,0f, 1f);
	bool fadingOut = false;

	bool fadingIn = false;

	public float timer = 0;

	public bool isFlashing = false;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if(isFlashing)
		{
			timer += Time.deltaTime;

			// Half-second fade out then half-second fade in at 3 alpha per second, then the timer
			// resets so the cycle repeats each second; alpha stays between 0 and 1.
			if(timer <= 0.5f)
			{
				GetComponent<Text>().color = new Color(GetComponent<Text>().color.r,GetComponent<Text>().color.g,GetComponent<Text>().color.b,Mathf.Clamp01(GetComponent<Text>().color.a-3f*Time.deltaTime));
			}
			if(timer > 0.5f)
			{
				GetComponent<Text>().color = new Color(GetComponent<Text>().color.r,GetComponent<Text>().color.g,GetComponent<Text>().color.b,Mathf.Clamp01(GetComponent<Text>().color.a+3f*Time.deltaTime));
			}
			if(timer > 1f)
			{
				timer = 0f;
			}
		}
	}
	void Update()
	{
		if(fadingOut)
		{
			// The step is 0.05 per rendered frame, so fade speed follows frame rate; alpha stays
			// between 0 and 1.
			GetComponent<Text>().color = new Color(GetComponent<Text>().color.r,GetComponent<Text>().color.g,GetComponent<Text>().color.b,Mathf.Clamp01(GetComponent<Text>().color.a-0.05f));
		}
		else if(fadingIn)
		{
			GetComponent<Text>().color = new Color(GetComponent<Text>().color.r,GetComponent<Text>().color.g,GetComponent<Text>().color.b,Mathf.Clamp01(GetComponent<Text>().color.a+0.05f));
		}
	}
	public void alphatoZero()
	{
		fadingIn = false;
		fadingOut = true;
	}
	public void alphatoFull()
	{
		fadingIn = true;
		fadingOut = false;
	}
}
