// Stand-in of Steamworks.NET: the Steam client is not running, so nothing is read or stored.
namespace Steamworks
{
	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultInvalidParam = 8,
	}

	public struct AppId_t
	{
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
	}

	public struct CGameID
	{
		public ulong m_GameID;
		public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
		public static explicit operator ulong(CGameID that) { return that.m_GameID; }
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	// A registered callback; with no client running it is never dispatched.
	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);
		readonly DispatchDelegate func;

		Callback(DispatchDelegate func) { this.func = func; }

		public static Callback<T> Create(DispatchDelegate func) { return new Callback<T>(func); }
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID() { return new AppId_t(0); }
	}

	// Every call fails (returns false) as the Steam API does when the client is not running.
	public static class SteamUserStats
	{
		public static bool RequestCurrentStats() { return false; }
		public static bool GetStat(string pchName, out int pData) { pData = 0; return false; }
		public static bool SetStat(string pchName, int nData) { return false; }
		public static bool StoreStats() { return false; }
		public static bool SetAchievement(string pchName) { return false; }
		public static bool ClearAchievement(string pchName) { return false; }
	}
}
