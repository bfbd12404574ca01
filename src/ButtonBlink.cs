/*
 * Blinks a Text (when type is "Text") or otherwise an Image between color and color2. Timer sweeps
 * down to timermin and back up to timermax by 0.01 per physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBlink : MonoBehaviour 
{
    public Color color;
    public Color color2;
    public int onOff;
    public float timer;
    public float timermax;
    public float timermin;
    public string type;

	void FixedUpdate ()
    {
        if (type == "Text")
        {
			if(onOff == 0)
			{
				GetComponent<Text>().color = color;
				timer -= 0.01f;
				if(timer <= timermin)
				{
					onOff = 1;
				}
			}
			// Not an else, so the step that flips onOff to 1 also runs this branch.
			if(onOff == 1)
			{
				GetComponent<Text>().color = color2;
				timer += 0.01f;
				if(timer >= timermax)
				{
					onOff = 0;
				}
			}
        }
        else
        {
			if(onOff == 0)
			{
				GetComponent<Image>().color = color;
				timer -= 0.01f;
				if(timer <= timermin)
				{
					onOff = 1;
				}
			}
			if(onOff == 1)
			{
				GetComponent<Image>().color = color2;
				timer += 0.01f;
				if(timer >= timermax)
				{
					onOff = 0;
				}
			}
        }
	
	}

	/// <summary>
	/// Returns to the first colour phase on the Image; timer keeps its current value.
	/// </summary>
	public void Reset()
	{
		onOff = 0;
		GetComponent<Image>().color = color;
	}
}
