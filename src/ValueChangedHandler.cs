/*
 * Plays the slide sound and logs only the first time the handler is called on this component
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValueChangedHandler : MonoBehaviour
{
	public AudioClip SlideSound;

	private bool hasBeenCalled;

	public void OnSliderValueChanged(Slider slider)
	{
		if (!hasBeenCalled)
		{
			Debug.Log("Slider value changed: " + slider.value);
			AudioManager.Instance.PlaySFX(SlideSound);
			hasBeenCalled = true;
		}
	}
}
