/*
 * Fills one achievement card from its config entry. A missing panel reference aborts with an
 * error. A false isUnlock flag or an id without config shows only the lock panel. Otherwise the
 * card plays its clip, shows the unlock panel, and sets time, number, localized title, font,
 * reward coin and picture. Each optional field is skipped when it is not assigned.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour
{
	public TMP_Text nameText;

	public TMP_Text timeText;

	public TMP_Text numberText;

	public Image coinImg;

	public Image picture;

	public GameObject unlockPanel;

	public GameObject lockPanel;

	public AudioClip AchievementClip;

	public void Init(bool isUnlock, int id, string time)
	{
		if (unlockPanel == null || lockPanel == null)
		{
			Debug.LogError("Panels are missing in the Inspector!");
			return;
		}
		if (!isUnlock)
		{
			unlockPanel.SetActive(value: false);
			lockPanel.SetActive(value: true);
			return;
		}
		AchievementCfg dataByID = AchievementCfgMgr.Instance.GetDataByID(id);
		if (dataByID == null)
		{
			unlockPanel.SetActive(value: false);
			lockPanel.SetActive(value: true);
			return;
		}
		if (AudioManager.Instance != null && AchievementClip != null)
		{
			AudioManager.Instance.PlaySFX(AchievementClip);
		}
		unlockPanel.SetActive(value: true);
		lockPanel.SetActive(value: false);
		if (timeText != null)
		{
			timeText.text = time;
		}
		if (numberText != null)
		{
			// The id is printed as a whole number, so 19 becomes "NO.19".
			numberText.text = $"NO.{id:0}";
		}
		if (nameText != null)
		{
			// The title text is bound to the config's language id instead of being set directly.
			LocalizationMgr.AddTextNotfication(nameText.gameObject, dataByID.TitleLanguageId);
			TMP_FontAsset tMP_FontAsset = null;
			// This scans every loaded TMP_Text, inactive ones included, and takes the first font
			// whose name contains either marker. If none matches, the title keeps its current
			// font.
			TMP_Text[] array = Resources.FindObjectsOfTypeAll<TMP_Text>();
			foreach (TMP_Text tMP_Text in array)
			{
				if ((bool)tMP_Text.font && (tMP_Text.font.name.Contains("Universal") || tMP_Text.font.name.Contains("SourceHan")))
				{
					tMP_FontAsset = tMP_Text.font;
					break;
				}
			}
			if (tMP_FontAsset != null)
			{
				nameText.font = tMP_FontAsset;
			}
		}
		GlobalManager instance = MonoSingleton<GlobalManager>.Instance;
		if (instance != null && instance.resourceManager != null)
		{
			if (coinImg != null)
			{
				// The reward value selects the coin sprite file by name.
				string text = $"AchievementPanel/CoinType/{dataByID.Reward}.png";
				coinImg.sprite = instance.resourceManager.LoadSprite(text);
			}
			if (picture != null)
			{
				// A null or empty icon path falls back to the no-picture sprite.
				string text2 = ((!string.IsNullOrEmpty(dataByID.Icon)) ? dataByID.Icon : "AchievementPanel/NoPicture.png");
				picture.sprite = instance.resourceManager.LoadSprite(text2);
			}
		}
		else
		{
			Debug.LogError("GlobalManager or ResourceManager is MISSING!");
		}
	}
}
