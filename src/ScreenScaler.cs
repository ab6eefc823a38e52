/*
 * Once at start, shrinks this object uniformly when the screen is narrower than 1.77; a 4:3 screen
 * gives 1.333 / 1.77 ≈ 0.753.
 */
using UnityEngine;

public class ScreenScaler : MonoBehaviour
{
	private const float TARGET_ASPECT_RATIO = 1.77f;

	private void Start()
	{
		float num = (float)Screen.width / (float)Screen.height;
		if (num < 1.77f)
		{
			float num2 = num / 1.77f;
			base.transform.localScale = new Vector3(num2, num2, num2);
		}
	}
}
