/*
 * Holds character archive rows read from a DynamicPacket and keeps them in a singleton dictionary
 * keyed by ID. Each CharacterArchiveCfg reads its fields in packet order, splitting two
 * '&'-separated strings into lists. CharacterArchiveCfgMgr reads a row count, stores that many
 * rows and serves lookups by ID.
 */
using System.Collections.Generic;
/// <summary>
///  人物档案图
/// </summary>
public class CharacterArchiveCfg
{
	/// <summary>
	///  序号
	/// </summary>
	public int ID;
	public int LanguageId;
	/// <summary>
	///  角色名
	/// </summary>
	public string Name;
	/// <summary>
	///  解锁亲密视频经验值
	/// </summary>
	public List<int > UnlockVideos;
	/// <summary>
	///  主图
	/// </summary>
	public string MainImage;
	/// <summary>
	///  名字图
	/// </summary>
	public string NameImage;
	/// <summary>
	///  文本框
	/// </summary>
	public string TextBg;
	/// <summary>
	///  照片1
	/// </summary>
	public string Image1;
	/// <summary>
	///  照片2
	/// </summary>
	public string Image2;
	/// <summary>
	///  照片3
	/// </summary>
	public string Image3;
	/// <summary>
	///  照片4
	/// </summary>
	public string Image4;
	/// <summary>
	///  照片5
	/// </summary>
	public string Image5;
	/// <summary>
	///  照片6
	/// </summary>
	public string Image6;
	/// <summary>
	///  视频路径
	/// </summary>
	public List<string> videoPaths;
	public void Deserialize(DynamicPacket packet)
	{
		// The read order must match the packet layout exactly; one read out of place shifts every
		// later field.
		ID = packet.PackReadInt32();
		LanguageId = packet.PackReadInt32();
		Name = packet.PackReadString();
		// UnlockVideos becomes a list of ints and videoPaths a list of strings, both split on '&'.
		UnlockVideos = SheetGenCommonFunc.GetListInt(packet.PackReadString(),'&');
		MainImage = packet.PackReadString();
		NameImage = packet.PackReadString();
		TextBg = packet.PackReadString();
		Image1 = packet.PackReadString();
		Image2 = packet.PackReadString();
		Image3 = packet.PackReadString();
		Image4 = packet.PackReadString();
		Image5 = packet.PackReadString();
		Image6 = packet.PackReadString();
		videoPaths = SheetGenCommonFunc.GetListString(packet.PackReadString(),'&');
	}
}
public class CharacterArchiveCfgMgr
{
	static CharacterArchiveCfgMgr mInstance;
	public static CharacterArchiveCfgMgr Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new CharacterArchiveCfgMgr();
			}
			return mInstance;
		}
	}

	Dictionary<int, CharacterArchiveCfg> mDict = new Dictionary<int, CharacterArchiveCfg>();
	public Dictionary<int, CharacterArchiveCfg> Dict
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
			CharacterArchiveCfg ent = new CharacterArchiveCfg();
			ent.Deserialize(packet);
			// Duplicate IDs replace the earlier row; rows from earlier packets stay, since the
			// dictionary is not cleared.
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
	/// Returns null for an unknown ID, so callers must check before use; TableContainID answers the
	/// same question as a bool.
	/// </summary>
	public CharacterArchiveCfg GetDataByID(int id)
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
