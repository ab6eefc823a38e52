/// <summary>
/// Holds fixed server endpoint constants and two mutable resource folder prefixes. Two helpers
/// build paths: a file URL into the streaming assets folder, and a slash-joined hierarchy path for
/// a Transform. Neither helper keeps state.
/// </summary>
public static class PathTools
{
	public const string HttpUrl = "http://203.0.113.10/";

	public const string WebSocketUrl = "ws://203.0.113.10/ws";

	public const string PureUrl = "203.0.113.10";

	public const string GetRankListUrl = "http://203.0.113.10//rank/list";

	public const string PostRankVoteUrl = "http://203.0.113.10//rank/vote";

	public const string GetVoteCountUrl = "http://203.0.113.10//gift/own/get";

	public const string PostAddPlayerVoteUrl = "http://203.0.113.10//gift/add";

	public const string GetContributionInfoUrl = "http://203.0.113.10//gift/record/get";

	public const string HeartUrl = "http://203.0.113.10//online/v1/check";

	public const string NetworkCheckUrl = "http://203.0.113.10//online/v2/check";

	public static string AAResPath = "AARes/";

	public static string RawResPath = "RawRes/";

	public static string GetAssetStreamPath(string path)
	{
		return $"file://{UnityEngine.Application.streamingAssetsPath}{path}";
	}

	public static string GetGameObjectInspectorFullPath(UnityEngine.Transform transform)
	{
		string text = transform.name;
		// Walks up to the root, prepending each parent's name, so a Button under Panel under
		// Canvas gives "Canvas/Panel/Button".
		while (transform.parent != null)
		{
			transform = transform.parent;
			text = transform.name + "/" + text;
		}
		return text;
	}
}
