using System.Collections.Generic;
/// <summary>
///  人物卡牌区分 
/// </summary>
public class CharacterCardCfg
{
	/// <summary>
	///  序号
	/// </summary>
	public int ID;
	/// <summary>
	///  人物名称
	/// </summary>
	public string txt1;
	public int NameLID;
	/// <summary>
	///  是否是主角
	/// </summary>
	public bool IsLeadActor;
	/// <summary>
	///  详情1
	/// </summary>
	public string txt2;
	/// <summary>
	///  卡牌资源
	/// </summary>
	public string Res;
	/// <summary>
	///  繁忙视频路径
	/// </summary>
	public string VideoPath;
	/// <summary>
	///  伴读图
	/// </summary>
	public string ChapterImagePath;
	/// <summary>
	///  新页次·
	/// </summary>
	public string NewImagePath;
	/// <summary>
	///  新页次视频
	/// </summary>
	public string ChapterVideoPath;
	/// <summary>
	///  密钥卡牌
	/// </summary>
	public string CodeRes;
	/// <summary>
	///  档案图集路径
	/// </summary>
	public string ArchivesImagePath;
	/// <summary>
	///  人物图集封面
	/// </summary>
	public string AlbumCover;
	/// <summary>
	///  简介
	/// </summary>
	public string Introduction;
	public int StorylineID;
	/// <summary>
	///  分页隐藏的人物（1主角 2女主 3女主B 4其他）
	/// </summary>
	public int HideCharacter;
	/// <summary>
	///  曲币数量  100%进度条完成时的奖励数量（-1为不触发）
	/// </summary>
	public List<int > RewardNum;
	/// <summary>
	///  百分比进度条
	/// </summary>
	public List<float> Progressbar;
	/// <summary>
	///  屏蔽亲密度
	/// </summary>
	public int Shield;
	public void Deserialize(DynamicPacket packet)
	{
		// Reads must follow the packet's column order, including the Boolean for IsLeadActor.
		// Changing one read shifts all later ones.
		ID = packet.PackReadInt32();
		txt1 = packet.PackReadString();
		NameLID = packet.PackReadInt32();
		IsLeadActor = packet.PackReadBoolean();
		txt2 = packet.PackReadString();
		Res = packet.PackReadString();
		VideoPath = packet.PackReadString();
		ChapterImagePath = packet.PackReadString();
		NewImagePath = packet.PackReadString();
		ChapterVideoPath = packet.PackReadString();
		CodeRes = packet.PackReadString();
		ArchivesImagePath = packet.PackReadString();
		AlbumCover = packet.PackReadString();
		Introduction = packet.PackReadString();
		StorylineID = packet.PackReadInt32();
		HideCharacter = packet.PackReadInt32();
		// RewardNum and Progressbar are each sent as one '&'-separated string.
		RewardNum = SheetGenCommonFunc.GetListInt(packet.PackReadString(),'&');
		Progressbar = SheetGenCommonFunc.GetListFloat(packet.PackReadString(),'&');
		Shield = packet.PackReadInt32();
	}
}
/// <summary>
/// Singleton table of character cards keyed by ID; Dict exposes the live dictionary.
/// </summary>
public class CharacterCardCfgMgr
{
	static CharacterCardCfgMgr mInstance;
	public static CharacterCardCfgMgr Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new CharacterCardCfgMgr();
			}
			return mInstance;
		}
	}

	Dictionary<int, CharacterCardCfg> mDict = new Dictionary<int, CharacterCardCfg>();
	public Dictionary<int, CharacterCardCfg> Dict
	{
		get
		{
			return mDict;
		}
	}
	// 解析发过来的数据包，和方法解封装
	public void Deserialize(DynamicPacket packet)
	{
		// Rows merge into what is already loaded, and duplicate IDs keep the last row read.
		int count = packet.PackReadInt32();
		for (int i = 0; i < count; i++)
		{
			CharacterCardCfg ent = new CharacterCardCfg();
			ent.Deserialize(packet);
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

	/// <summary>
	/// Null when no card has this ID.
	/// </summary>
	public CharacterCardCfg GetDataByID(int id)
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
