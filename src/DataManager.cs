/*
 * A persistent singleton component holds the game's global state: display settings, unlock lists
 * for achievements, photo album, rank characters, archive entries, items and conditions, plus rank
 * and vote data from HTTP responses. Local state is stored under ES3 keys. Most collection changes
 * go through SaveData, which writes locally and, once the upload interval has passed, copies the
 * save file to a backup and uploads that backup to Epic or Steam cloud. InitLocalData reads config
 * tables and calls GlobalManager's achievement manager, so those must already exist. Response
 * handlers registered in OnEnable update characterDict and the coin count, then broadcast
 * MessageCenter messages for UI refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using SUIFW;

using Sirenix.OdinInspector;

public class DataManager : SerializedMonoBehaviour
{
	private static DataManager _Instance;

	public static DataManager Instance
	{
		get
		{
			// The first access creates a new GameObject and keeps it across scene loads; later
			// accesses reuse it.
			if (_Instance == null)
			{
				_Instance = new GameObject("DataManager").AddComponent<DataManager>();
				DontDestroyOnLoad(_Instance.gameObject);
			}
			return _Instance;
		}
	}



	//全局数据放这里

	#region 亮度调节

	public bool isBuyDLC;
	ColorAdjustments colorAdjustments;
	float brightness;
	public float Brightness
	{
		get { return brightness; }
		set
		{
			brightness = value;
			// The ColorAdjustments override is fetched once from the UIManager post-processing
			// profile on the first set and cached after that.
			if (colorAdjustments == null)
			{
				SUIFW.UIManager.Instance.postProcessing.profile.TryGet(out colorAdjustments);
			}
			//再获取colorAjustments中的postExposure属性的参数值
			colorAdjustments.postExposure.value = brightness;
			// This is saved with ES3.Save directly rather than SaveData, so brightness changes
			// never trigger a cloud upload.
			ES3.Save("Brightness", brightness);
		}
	}
	#endregion

	#region 设置

	int resolution;
	public int Resolution
	{
		get
		{
			return resolution;
		}
		set
		{
			resolution = value;
			// Index mapping: 0 is 3840x2160, 1 is 2560x1440, 2 is 1920x1080 and 3 is 1280x720. Any
			// other value is stored but applies nothing.
			switch (resolution)
			{
				case 0:
					CheckIfResolutionSupportsAndSet(3840, 2160);
					break;
				case 1:
					CheckIfResolutionSupportsAndSet(2560, 1440);
					break;
				case 2:
					CheckIfResolutionSupportsAndSet(1920, 1080);
					break;
				case 3:
					CheckIfResolutionSupportsAndSet(1280, 720);
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// In DisplayMode 0 the current screen size is re-applied as a full-screen window and the
	/// target is ignored; only windowed mode 1 uses the target size. If the target is too large, an
	/// open PopUpPanel is cancelled instead.
	/// </summary>
	private void CheckIfResolutionSupportsAndSet(int targetWidth, int targetHeight)
	{
		if (IsResolutionSupported(targetWidth, targetHeight))
		{
			var fullScreenMode = FullScreenMode.FullScreenWindow;
			switch (DisplayMode)
			{
				case 0:
					fullScreenMode = FullScreenMode.FullScreenWindow;
					Screen.SetResolution(Screen.width, Screen.height, fullScreenMode);
					break;
				case 1:
					fullScreenMode = FullScreenMode.Windowed;
					Screen.SetResolution(targetWidth, targetHeight, fullScreenMode);
					break;
				default:
					break;
			}

		}
		else
		{
			if (SUIFW.UIManager.Instance.GetSingleUIForm<PopUpPanel>("PopUpPanel") != null)
				SUIFW.UIManager.Instance.GetSingleUIForm<PopUpPanel>("PopUpPanel").OnCancelClicked();
		}
	}


	/// <summary>
	/// Returns true as soon as any reported mode is at least as large in both dimensions. A
	/// 2560x1440 target passes on a display listing 3840x2160, but fails if 1920x1080 is the
	/// largest listed mode.
	/// </summary>
	private bool IsResolutionSupported(int width, int height)
	{
		var supportedResolutions = Screen.resolutions;

		foreach (Resolution resolution in supportedResolutions)
		{
			if (resolution.width >= width && resolution.height >= height)
			{
				return true;
			}
		}

		return false;
	}

	int displayMode;
	public int DisplayMode
	{
		get
		{
			return displayMode;
		}
		set
		{
			displayMode = value;
			// 0 means full-screen window and any other value means windowed; both use the
			// monitor's current resolution.
			if (displayMode == 0)
				Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, FullScreenMode.FullScreenWindow);
			else
				Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, FullScreenMode.Windowed);
		}
	}


	/// <summary>
	/// Only the display mode is persisted; LoadSettingInfo resets the resolution on every start.
	/// </summary>
	public void SaveSettingInfo()
	{
		ES3.Save("DisplayMode", displayMode);
	}





	#endregion

	#region 玩家答案数据


	/// <summary>
	/// Fire-and-forget wrapper: callers cannot await it, and an exception rethrown by SaveDataAsync
	/// is not returned to the caller.
	/// </summary>
	public async void SaveData<T>(string key, T data)
	{
		await SaveDataAsync(key, data);
	}


	private async Task SaveDataAsync<T>(string key, T data)
	{
		try
		{
			ES3.Save(key, data);

			// Time.time counts seconds since startup and lastToCloudTime starts at 0, so uploads
			// are throttled. With an interval of 60, a save at 61s uploads, and saves before 121s
			// only write locally.
			if (Time.time - lastToCloudTime > GameConst.SaveToCloundInterval)
			{
				lastToCloudTime = Time.time;
				await SaveToCloundAsync();
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("SaveDataAsync encountered an error: " + ex);
			throw;
		}
	}

	private float lastToCloudTime = 0f;

	/// <summary>
	/// Copies the save file to the backup path, uploads that copy to the current platform's cloud,
	/// then deletes it. If anything throws, the main save is restored from the backup. On other
	/// platforms no upload happens, but success is still logged and the backup is deleted.
	/// </summary>
	private async Task SaveToCloundAsync()
	{
		try
		{
			string backupFilePath = GameConst.BackupPath;

			CreateBackup();

			if (GlobalConfig.Instance.platform == Platform.Epic)
			{
				GlobalManager.Instance.cloundSaveManager.SaveToEpicClound(backupFilePath);
			}
			else if (GlobalConfig.Instance.platform == Platform.Steam)
			{
				GlobalManager.Instance.cloundSaveManager.SaveToSteamCloud(backupFilePath);
			}
			Debug.Log("游戏已成功存档！");
			DeleteBackupFile();
		}
		catch (Exception ex)
		{
			RestoreBackup();
			Debug.LogError("存档失败,错误信息: " + ex.Message);
		}
	}

	/// <summary>
	/// Uploads the given path only when the configured platform is Steam.
	/// </summary>
	void SaveToSteamClound(string saveFilePath)
	{
		if (GlobalConfig.Instance.platform == Platform.Steam)
		{
			GlobalManager.Instance.cloundSaveManager.SaveToSteamCloud(saveFilePath);

		}
	}



	/// <summary>
	/// When the main save file does not exist yet, ES3.CreateBackup is called on it before the
	/// copy.
	/// </summary>
	private void CreateBackup()
	{
		if (ES3.FileExists(GameConst.EasySavePath))
		{
			ES3.CopyFile(GameConst.EasySavePath, GameConst.BackupPath);
		}
		else
		{
			ES3.CreateBackup(GameConst.EasySavePath);
			ES3.CopyFile(GameConst.EasySavePath, GameConst.BackupPath);
		}
	}

	public void DeleteBackupFile()
	{
		if (File.Exists(GameConst.BackupPath))
		{
			File.Delete(GameConst.BackupPath);
		}
	}

	public bool IsBackupFileExists()
	{
		return File.Exists(GameConst.BackupPath);
	}


	/// <summary>
	/// Overwrites the main save with the backup only if a backup is present. Successful uploads
	/// delete the backup, so IsBackupFileExists reports whether one was left behind.
	/// </summary>
	public void RestoreBackup()
	{
		if (ES3.FileExists(GameConst.BackupPath))
		{

			ES3.CopyFile(GameConst.BackupPath, GameConst.EasySavePath);
			Debug.Log("已从备份恢复存档！");

		}
	}



	#endregion

	#region 成就币
	int achievementCoinCount;
	/// <summary>
	/// Every assignment broadcasts UpdateAchievementCoinText, even when the value is unchanged.
	/// </summary>
	public int AchievementCoinCount
	{
		set
		{
			achievementCoinCount = value;
			MessageCenter.SendMessage("UpdateAchievementCoinText");
		}
		get
		{
			return achievementCoinCount;
		}
	}

	#endregion
	#region 本地/联网数据

	/// <summary>
	/// Keyed by actor id; filled by rank list responses and SetCharacterInfo.
	/// </summary>
	public Dictionary<int, RankInfo> characterDict = new Dictionary<int, RankInfo>();

	public string token = "YOUR_API_TOKEN";
	public string userId = "null";
	public List<int> GotItemList = new List<int>();
	public Dictionary<int, bool> conditionCheckDict = new Dictionary<int, bool>();
	public List<int> unlockAchievementList = new List<int>();
	public Dictionary<int, string> getAchievementTime = new Dictionary<int, string>();

	public List<int> unlockPhotoAlbumList = new List<int>();

	public List<int> rankUnlockCharacter = new List<int>();

	/// <summary>
	/// One flag per unlock video for each character archive ID; true means unlocked.
	/// </summary>
	public Dictionary<int, bool[]> archivesInfoList = new Dictionary<int, bool[]>();

	/// <summary>
	/// Loads every saved list, then unlocks rank characters 1 to 42. When unlockAllVideo is set, it
	/// also unlocks album entries 1 to 16 and archive indexes 0 to 5 for actors 1 to 8. That last
	/// step expects each of those actors present in archivesInfoList to have at least six flags.
	/// </summary>
	public void InitLocalData()
	{
		this.LoadUnlockAchievementList();
		this.LoadUnlockPhotoAlbumList();
		this.LoadBrightness();
		this.LoadSettingInfo();
		this.LoadArchivesInfos();
		this.LoadRankUnlockCharacter();
		this.LoadGotItemList();
		this.LoadConditionCheckDict();

		// Each newly added id goes through SaveData, so a first run can cause up to 42 local
		// writes.
		for (int i = 1; i <= 42; i++)
		{
			this.UnlockRankCharacter(i);
		}

		if (GlobalConfig.Instance.unlockAllVideo)
		{
			for (int i = 1; i <= 16; i++)
			{
				this.UnlockPhotoAlbum(i);
			}

			for (int i = 1; i <= 8; i++)
			{
				for (int j = 0; j < 6; j++)
				{
					this.UnlockArchivesInfo(i, j);
				}
			}
		}
	}
	/// <summary>
	/// The default of 0 also goes through the setter, so the exposure is pushed to the profile and
	/// saved.
	/// </summary>
	public void LoadBrightness()
	{
		if (ES3.KeyExists("Brightness"))
		{
			Brightness = ES3.Load<float>("Brightness");
		}
		else
			Brightness = 0;

	}

	public void LoadSettingInfo()
	{
		if (ES3.KeyExists("DisplayMode"))
		{
			DisplayMode = ES3.Load<int>("DisplayMode");
		}
		// Set after DisplayMode, so the resolution switch sees the loaded mode; index 2
		// (1920x1080) is applied on every load.
		Resolution = 2;

	}


	/// <summary>
	/// Ids missing from the inventory table are rejected. Duplicates are not added again, but the
	/// list is still saved.
	/// </summary>
	public void GetItemById(int id)
	{
		if (!InventoryInfoCfgMgr.Instance.TableContainID(id))
		{
			Debug.LogError("没找到对应ID的物品，检测表格");
			return;
		}
		if (GotItemList.Contains(id))
		{
			Debug.Log("已经获得过该道具了");
		}
		else
			GotItemList.Add(id);
		SaveData("GotItemList", GotItemList);
	}

	public void LoadGotItemList()
	{
		if (ES3.KeyExists("GotItemList"))
		{
			GotItemList = ES3.Load<List<int>>("GotItemList");
		}
	}

	public bool HasItem(int id)
	{
		// Find returns 0 when nothing matches, so the result is compared with 0; an item id of 0
		// therefore always reads as not held.
		return GotItemList.Find(t => t == id) != 0;
	}


	/// <summary>
	/// Only ids already in the dictionary are updated; unknown ids are ignored. The save goes
	/// straight to ES3 with no cloud upload.
	/// </summary>
	public void SetCondition(int id, bool condition)
	{
		if (conditionCheckDict.ContainsKey(id))
		{
			conditionCheckDict[id] = condition;
			ES3.Save("ConditionCheck", conditionCheckDict);
		}
	}



	/// <summary>
	/// On first run, only conditions whose Condition field is empty get an entry, set to false.
	/// Every other id stays absent, so SetCondition ignores it.
	/// </summary>
	public void LoadConditionCheckDict()
	{
		if (ES3.KeyExists("ConditionCheck"))
		{
			conditionCheckDict = ES3.Load<Dictionary<int, bool>>("ConditionCheck");
		}
		else
		{
			foreach (var conditionInfoCfg in ConditionInfoCfgMgr.Instance.Dict)
			{
				if (conditionInfoCfg.Value.Condition == string.Empty)
					conditionCheckDict.TryAdd(conditionInfoCfg.Key, false);
			}
		}
	}


	/// <summary>
	/// The achievement times are loaded before the list so the achievement manager's Init sees
	/// both. On first run an empty list is created and saved. CheckSteamAchievement runs in either
	/// case.
	/// </summary>
	public void LoadUnlockAchievementList()
	{
		print("成就是否包含" + ES3.KeyExists("GetAchievementTime"));



		if (ES3.KeyExists("GetAchievementTime"))
		{
			getAchievementTime = ES3.Load<Dictionary<int, string>>("GetAchievementTime");
		}

		if (ES3.KeyExists("UnlockAchievementList"))
		{
			unlockAchievementList = ES3.Load<List<int>>("UnlockAchievementList");
			GlobalManager.Instance.achievementManager.Init();

		}
		else
		{
			unlockAchievementList = new List<int>();
			GlobalManager.Instance.achievementManager.Init();
			this.SaveUnlockAchievementList();
		}
		GlobalManager.Instance.achievementManager.CheckSteamAchievement();
	}


	/// <summary>
	/// The list is saved locally only; the times go through SaveData and may start a cloud upload.
	/// </summary>
	public void SaveUnlockAchievementList()
	{
		ES3.Save("UnlockAchievementList", unlockAchievementList);
		this.SaveData("GetAchievementTime", getAchievementTime);
	}

	public void LoadUnlockPhotoAlbumList()
	{
		if (ES3.KeyExists("UnlockPhotoAlbumList"))
		{
			unlockPhotoAlbumList = ES3.Load<List<int>>("UnlockPhotoAlbumList");
		}
	}


	public void UnlockPhotoAlbum(int id)
	{
		if (!unlockPhotoAlbumList.Contains(id))
		{
			unlockPhotoAlbumList.Add(id);
			this.SaveUnlockPhotoAlbumList();
		}
	}


	public void SaveUnlockPhotoAlbumList()
	{
		this.SaveData("UnlockPhotoAlbumList", unlockPhotoAlbumList);
	}


	/// <summary>
	/// With no saved list, character 1 is unlocked, which also saves the list.
	/// </summary>
	public void LoadRankUnlockCharacter()
	{
		if (ES3.KeyExists("RankUnlockCharacter"))
		{
			rankUnlockCharacter = ES3.Load<List<int>>("RankUnlockCharacter");
		}
		else
		{
			this.UnlockRankCharacter(1);
		}
	}

	public void UnlockRankCharacter(int id)
	{
		if (!rankUnlockCharacter.Contains(id))
		{
			rankUnlockCharacter.Add(id);
			this.SaveUnlockRankCharacter();
		}
	}


	public void SaveUnlockRankCharacter()
	{
		this.SaveData("RankUnlockCharacter", rankUnlockCharacter);
	}


	/// <summary>
	/// On first run, an all-false array is built for each archive, sized by its UnlockVideos count,
	/// and then saved.
	/// </summary>
	public void LoadArchivesInfos()
	{
		if (ES3.KeyExists("ArchivesInfos"))
		{
			archivesInfoList = ES3.Load<Dictionary<int, bool[]>>("ArchivesInfos");
		}
		else
		{
			foreach (var characterArchive in CharacterArchiveCfgMgr.Instance.Dict.Values)
			{
				var boolList = new bool[characterArchive.UnlockVideos.Count];
				this.archivesInfoList.Add(characterArchive.ID, boolList);
			}

			this.SaveArchivesInfosList();
		}
	}

	/// <summary>
	/// Unknown actors are ignored, and index must lie within that actor's array. A save happens
	/// only on a change from false to true.
	/// </summary>
	public void UnlockArchivesInfo(int actorId, int index)
	{
		if (archivesInfoList.ContainsKey(actorId))
		{
			if (archivesInfoList[actorId][index] == false)
			{
				archivesInfoList[actorId][index] = true;
				this.SaveArchivesInfosList();
			}
		}
	}

	public void SaveArchivesInfosList()
	{
		this.SaveData("ArchivesInfos", archivesInfoList);
	}

	#endregion


	/// <summary>
	/// Returns the canvas x scale, or 1 when UIManager has no canvas transform.
	/// </summary>
	public float canvasScale
	{
		get
		{
			if (SUIFW.UIManager.Instance._CanvasTransform != null)
				return SUIFW.UIManager.Instance._CanvasTransform.localScale.x;
			else
				return 1;
		}
	}


	#region 网络数据

	/// <summary>
	/// OnDisable removes the same handlers, so a disabled instance receives no responses.
	/// </summary>
	public void OnEnable()
	{
		NetCenter.SubscribeHttpResponse(NetConst.GetRankList, OnGetRankListResponse);
		NetCenter.SubscribeHttpResponse(NetConst.PostRankVote, OnPostRankVoteResponse);
		NetCenter.SubscribeHttpResponse(NetConst.GetVoteCount, OnGetVoteCountResponse);
		NetCenter.SubscribeHttpResponse(NetConst.PostAddPlayerVote, OnPostAddPlayerVoteResponse);
		NetCenter.SubscribeHttpResponse(NetConst.GetContributionInfo, OnGetContributionInfoResponse);
		NetCenter.SubscribeHttpResponse(NetConst.GetPlayerUnlockAchievement, OnGetPlayerUnlockAchievement);
		NetCenter.SubscribeHttpResponse(NetConst.GetActorProgress, this.OnGetActorProgress);
		NetCenter.SubscribeHttpResponse(NetConst.GetChapterSettlement, GetChapterSettlement);


	}

	public void OnDisable()
	{
		NetCenter.UnSubscribeHttpResponse(NetConst.GetRankList, OnGetRankListResponse);
		NetCenter.UnSubscribeHttpResponse(NetConst.PostRankVote, OnPostRankVoteResponse);
		NetCenter.UnSubscribeHttpResponse(NetConst.GetVoteCount, OnGetVoteCountResponse);
		NetCenter.UnSubscribeHttpResponse(NetConst.PostAddPlayerVote, OnPostAddPlayerVoteResponse);
		NetCenter.UnSubscribeHttpResponse(NetConst.GetContributionInfo, OnGetContributionInfoResponse);
		NetCenter.UnSubscribeHttpResponse(NetConst.GetPlayerUnlockAchievement, OnGetPlayerUnlockAchievement);
		NetCenter.UnSubscribeHttpResponse(NetConst.GetActorProgress, this.OnGetActorProgress);
		NetCenter.UnSubscribeHttpResponse(NetConst.GetChapterSettlement, GetChapterSettlement);


	}


	public void SetCharacterInfo(int id, RankInfo info)
	{
		if (characterDict.ContainsKey(id))
		{
			characterDict[id] = info;
		}
		else
		{
			characterDict.Add(id, info);
		}
	}



	public RankInfo GetCharacterInfo(int id)
	{
		if (characterDict.ContainsKey(id))
		{
			return characterDict[id];
		}
		return null;
	}







	/// <summary>
	/// Sorts by total popularity, highest first, and writes a 1-based Rank onto the shared RankInfo
	/// objects, so characterDict entries change too. For example, votes of 50, 80 and 20 give ranks
	/// 2, 1 and 3.
	/// </summary>
	public Dictionary<int, RankInfo> GetRankByPopularity()
	{
		var dict = new Dictionary<int, RankInfo>();

		dict = characterDict.OrderByDescending(p => p.Value.AllPopularityValue).ToDictionary(o => o.Key, o => o.Value);

		int rank = 1;
		foreach (var info in dict.Values)
		{
			info.Rank = rank++;
		}

		return dict;
	}




	/// <summary>
	/// Each listed actor's entry is replaced with a new RankInfo, so any MyPopularityValue stored
	/// earlier is dropped. IsUnlock mirrors rankUnlockCharacter. After the loop, the achievement
	/// panel is refreshed and RankPanel is shown.
	/// </summary>
	private void OnGetRankListResponse(JSONNode response)
	{

		foreach (JSONNode rankingInfo in response["data"].AsArray)
		{
			RankInfo info = new RankInfo();
			info.Id = rankingInfo["actorId"];
			info.Name = LocalizationMgr.GetWordByDirect(info.Id);
			info.AllPopularityValue = rankingInfo["votes"];

			if (rankUnlockCharacter.Contains(info.Id))
			{
				info.IsUnlock = true;
			}
			else
			{
				info.IsUnlock = false;
			}

			if (characterDict.ContainsKey(info.Id))
			{
				characterDict[info.Id] = info;
			}
			else
			{
				characterDict.Add(info.Id, info);
			}

		}


		MessageCenter.SendMessage("RefreshAchievementPanel");
		SUIFW.UIManager.Instance.ShowUIForms("RankPanel");
	}

	/// <summary>
	/// Responses without data are ignored. Personal and total votes are updated only for known
	/// actors, but the coin count is always taken from ticket.
	/// </summary>
	private void OnPostRankVoteResponse(JSONNode response)
	{
		if (response["data"] == null)
		{
			return;
		}
		int id = response["data"]["actorId"];
		int voteValue = response["data"]["vote"];
		int totalFans = response["data"]["votes"];
		int ticket = response["data"]["ticket"];

		if (characterDict.ContainsKey(id))
		{
			characterDict[id].MyPopularityValue = voteValue;
			characterDict[id].AllPopularityValue = totalFans;
		}
		AchievementCoinCount = ticket;

		MessageCenter.SendMessage("UpdatePopularityValue", id);



	}

	private void OnGetVoteCountResponse(JSONNode response)
	{
		if (response["data"] == null)
		{
			return;
		}

		AchievementCoinCount = response["data"]["tickets"];
	}

	private void OnPostAddPlayerVoteResponse(JSONNode response)
	{

	}

	/// <summary>
	/// This handler and the ones below set the coin count from data.tickets, which also refreshes
	/// the coin text.
	/// </summary>
	private void OnGetPlayerUnlockAchievement(JSONNode response)
	{
		AchievementCoinCount = (int)response["data"]["tickets"];
	}

	private void OnGetActorProgress(JSONNode response)
	{
		AchievementCoinCount = response["data"]["tickets"];
	}

	private void OnGetUnlockActor(JSONNode response)
	{

	}

	/// <summary>
	/// Data is read without a null check, and UpdatePopularityValue is sent even when the actor is
	/// not in characterDict.
	/// </summary>
	private void OnGetContributionInfoResponse(JSONNode response)
	{
		int id = response["data"]["actorId"];
		if (characterDict.ContainsKey(id))
		{
			characterDict[id].MyPopularityValue = response["data"]["contribution"];
		}
		MessageCenter.SendMessage("UpdatePopularityValue", id);
	}

	private void GetChapterSettlement(JSONNode response)
	{
		AchievementCoinCount = response["data"]["tickets"];
	}



	#endregion

}
