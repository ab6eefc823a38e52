/*
 * Holds achievement rows read from a DynamicPacket and keeps them in a singleton dictionary keyed
 * by ID. Each AchievementCfg reads its own fields in a fixed order. AchievementCfgMgr reads a row
 * count, then builds and stores that many rows, and later answers lookups by ID.
 */
using System;
using System.Collections.Generic;
/// <summary>
///  成就描述
/// </summary>
public class AchievementCfg
{
	/// <summary>
	///  编号
	/// </summary>
	public int ID;
	/// <summary>
	///  成就标题
	/// </summary>
	public string Title;
	public int TitleLanguageId;
	/// <summary>
	///  成就描述
	/// </summary>
	public string Desc;
	/// <summary>
	///  通知图标
	/// </summary>
	public string Icon;
	/// <summary>
	///  曲币奖励
	/// </summary>
	public int Reward;
	/// <summary>
	///  类型
	/// </summary>
	public int Type;
	/// <summary>
	///  条件参数1    若该值不存在，请填-1补充
	/// </summary>
	public List<int > TypeParam;
	/// <summary>
	///  条件参数2    若该值不存在，请填-1补充
	/// </summary>
	public List<float> TriggerTime;
	public void Deserialize(DynamicPacket packet)
	{
		// Fields are read in the exact order the packet writes them; reordering or adding a read
		// shifts every later field.
		ID = packet.PackReadInt32();
		Title = packet.PackReadString();
		TitleLanguageId = packet.PackReadInt32();
		Desc = packet.PackReadString();
		Icon = packet.PackReadString();
		Reward = packet.PackReadInt32();
		Type = packet.PackReadInt32();
		// TypeParam and TriggerTime arrive as '&'-separated strings, which SheetGenCommonFunc
		// splits into lists.
		TypeParam = SheetGenCommonFunc.GetListInt(packet.PackReadString(),'&');
		TriggerTime = SheetGenCommonFunc.GetListFloat(packet.PackReadString(),'&');
	}
}
public class AchievementCfgMgr
{
	static AchievementCfgMgr mInstance;
	public static AchievementCfgMgr Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new AchievementCfgMgr();
			}
			return mInstance;
		}
	}

	Dictionary<int, AchievementCfg> mDict = new Dictionary<int, AchievementCfg>();
	public Dictionary<int, AchievementCfg> Dict
	{
		get
		{
			return mDict;
		}
	}
	// 解析发过来的数据包，和方法解封装
	public void Deserialize(DynamicPacket packet)
	{
		int count = packet.PackReadInt32();
		for (int i = 0; i < count; i++)
		{
			AchievementCfg ent = new AchievementCfg();
			ent.Deserialize(packet);
			// A repeated ID overwrites the earlier row, so the last one wins; the dictionary is
			// never cleared, so a second packet merges into the rows already held.
			if(mDict.ContainsKey(ent.ID))
			{
				mDict[ent.ID] = ent;
			}
			else
			{
				mDict.Add(ent.ID, ent);
			}
		}
	}

	public AchievementCfg GetDataByID(int id)
	{
		if(mDict.ContainsKey(id))
			return mDict[id];
		return null;
	}

	public bool TableContainID(int id)
	{
		if(mDict.ContainsKey(id))
			return true;
		return false;
	}
}
