/*
 * Start hooks PlaySound onto the click event of the Button on this object, so a Button component
 * must be present. Without a custom clip, the sound type is mapped to a clip name that the
 * resource manager loads on every click.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour
{
	[SerializeField]
	private ButtonSoundType soundType = ButtonSoundType.Click;

	[SerializeField]
	private AudioClip customClip;

	private void Start()
	{
		Button component = base.gameObject.GetComponent<Button>();
		component.onClick.AddListener(PlaySound);
	}

	/// <summary>
	/// Plays the custom clip, or without one the sound of soundType.
	/// </summary>
	public void PlaySound()
	{
		if (customClip != null)
		{
			AudioManager.Instance.PlaySFX(customClip);
		}
		else
		{
			AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(GetSoundNameByType(soundType)));
		}
	}

	private string GetSoundNameByType(ButtonSoundType type)
	{
		// Any type not listed maps to "DefaultSound".
		return type switch
		{
			ButtonSoundType.Return => "ReturnSound", 
			ButtonSoundType.Confirm => "ConfirmSound", 
			ButtonSoundType.Click => "ClickSound", 
			_ => "DefaultSound", 
		};
	}
}
