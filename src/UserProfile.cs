/*
 * Keeps the player's profile (id, nickname, avatar url, coin balance, level, match count) in a
 * singleton that survives scene loads, and writes it through Helper after each money or avatar
 * change and on quit. Listeners for money, avatar and ads are held in lists; money listeners run
 * after each balance change, avatar listeners after each url change. LoadUserAsGuest fills the
 * fields from old or new user info and restores the ads flag. Daily reward state lives in a
 * separate binary file, from which LoadDailyRewardModel decides whether to show the daily reward
 * dialog.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class UserProfile : MonoSingleton<UserProfile> {
	private string KEY_OLDUSER = "KEY_OLDUSER";
	private int id;
	private string nickname;
	private long money;
	private int level;
	private int totalMatch;
	public List<OnUpdateMoney> callbackUpdateMoneys;
	public delegate void OnUpdateMoney(long money);
	private string avatarUrl;
	private string KEY_ADS = "KEY_ADS";
	private bool ads = true;
	private int indexDaily = -1;
	private bool isDaily;
	public long moneyBuyin;
	private bool callonce;
	private List<Action> AdsCallbacks;
	/// <summary>
	/// Reads callonce on whatever Instance resolves to: the object that finds it unset sets it and
	/// is kept across scenes, and any later object that finds it set destroys itself.
	/// </summary>
	private void Awake () {
		if (!MonoSingleton<UserProfile>.Instance.callonce) {
			callonce = true;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}
	public void setID (int id) {
		this.id = id;
	}
	public int getId () {
		return id;
	}
	public void setNickname (string nickName) {
		nickname = nickName;
	}
	public string getNickname () {
		return nickname;
	}
	/// <summary>
	/// There is no lower-bound check here, unlike reduceMoney; the new total is saved before it is
	/// broadcast to every money listener.
	/// </summary>
	public void addMoney (long money) {
		this.money += money;
		SaveUserInfo ();
		if (callbackUpdateMoneys == null) {
			return;
		}
		foreach (var item in callbackUpdateMoneys) {
			item (this.money);
		}
	}
	public void setMoney (long money) {
		this.money = money;
		SaveUserInfo ();
		if (callbackUpdateMoneys == null) {
			return;
		}
		foreach (var item in callbackUpdateMoneys) {
			item (this.money);
		}
	}
	public long getMoney () {
		return money;
	}
	public bool reduceMoney (long money) {
		// Example: balance 100, cost 150 gives -50, so it returns false with no save or callback;
		// a cost of 100 leaves 0 and is allowed.
		if (this.money - money < 0) {
			return false;
		}
		this.money -= money;
		SaveUserInfo ();
		if (callbackUpdateMoneys != null) {
			foreach (var item in callbackUpdateMoneys) {
				item (this.money);
			}
		}
		return true;
	}
	public int getIndexDaily () {
		return indexDaily;
	}
	public bool getIsDaily () {
		return isDaily;
	}
	public void RemoveAds () {
		// The guard makes banner removal and the write happen once; HasAds is already false by the
		// write, so 0 is stored.
		if (HasAds ()) {
			ads = false;
			MonoSingleton<AdManager>.Instance.RemoveBanner ();
			PlayerPrefs.SetInt (KEY_ADS, HasAds () ? 1 : 0);
		}
	}
	public bool HasAds () {
		return ads;
	}
	/// <summary>
	/// A new callback is invoked once at once; a duplicate is ignored and not invoked again.
	/// </summary>
	public void AddAdsCallback (Action callback) {
		if (AdsCallbacks == null) {
			AdsCallbacks = new List<Action> ();
		}
		if (AdsCallbacks != null && !AdsCallbacks.Contains (callback)) {
			AdsCallbacks.Add (callback);
			callback ();
		}
	}
	public void RemoveAdsCallback (Action callback) {
		if (AdsCallbacks == null) {
			AdsCallbacks = new List<Action> ();
		}
		if (AdsCallbacks != null && AdsCallbacks.Contains (callback)) {
			AdsCallbacks.Remove (callback);
		}
	}
	public void ClearAdsCallback () {
		if (AdsCallbacks != null) {
			AdsCallbacks.Clear ();
		}
	}
	public void turnOffDaily () {
		isDaily = false;
	}
	public void SetAvatarUrl (string url) {
		avatarUrl = url;
		SaveUserInfo ();
		// Unlike money listeners, avatar listeners are not called when they register, only here.
		if (avatarCallbacks != null) {
			foreach (var item in avatarCallbacks) {
				item ();
			}
		}
	}
	public string GetAvatarUrl () {
		return avatarUrl;
	}
	[ContextMenu ("Clear data")]
	private void ClearData () {
		PlayerPrefs.DeleteAll ();
	}
	public void LoadUserAsGuest (Action callback) {
		UserInfo user;
		// KEY_OLDUSER is set below after the first load, so each later run takes the old-user
		// path.
		if (PlayerPrefs.HasKey (KEY_OLDUSER)) {
			user = MonoSingleton<Helper>.Instance.GetOldUserInfo ();
		} else {
			 user = MonoSingleton<Helper>.Instance.GetNewUserInfo ();
		}
		ParseUserInfo (user);
		SaveUserInfo ();
		Debug.Log (PlayerPrefs.HasKey (KEY_ADS));
		// Ads stay on unless KEY_ADS exists and isn't 1: a missing key gives true, a stored 0 from
		// RemoveAds gives false.
		ads = (PlayerPrefs.HasKey (KEY_ADS) && PlayerPrefs.GetInt (KEY_ADS) != 1) ? false : true;
		Debug.Log("Ads = " + ads);
		PlayerPrefs.SetInt (KEY_OLDUSER, 0);
		callback ();
		Debug.Log ("Load");
	}
	/// <summary>
	/// The callback runs only after a login with no error; otherwise it is never called. A
	/// successful login still loads through the guest path.
	/// </summary>
	public void LoadUserAsFacebook (Action callback) {
		MonoSingleton<FacebookScript>.Instance.Login ((ILoginResult result) => {
			if (result.Error == null && MonoSingleton<FacebookScript>.Instance.IsLoggedin ()) {
				LoadUserAsGuest (callback);
			}
		});
	}
	public void SaveUserInfo () {
		// Snapshots all six fields, so anything changed outside this class must be set here before
		// saving; money is also sent as the score while logged in.
		UserInfo user = new UserInfo (id, nickname, avatarUrl, money, level, totalMatch);
		MonoSingleton<Helper>.Instance.SaveUserInfo (user);
		Debug.Log ("Save");
		if (MonoSingleton<FacebookScript>.Instance.IsLoggedin ()) {
			MonoSingleton<FacebookScript>.Instance.SetScore (money);
		}
	}
	public void ParseUserInfo (UserInfo user) {
		id = user.id;
		nickname = user.name;
		avatarUrl = user.avatarUrl;
		money = user.money;
		level = user.level;
		totalMatch = user.totalMatch;
	}
	private void OnApplicationQuit () {
		SaveUserInfo ();
	}
	List<Action> avatarCallbacks;
	public void AddAvatarListener (Action callback)	{
		// No duplicate check here, so adding the same callback twice calls it twice per avatar
		// change.
		avatarCallbacks = avatarCallbacks ?? new List<Action> ();
		avatarCallbacks.Add (callback);
	}
	public void AddUpdateMoney (OnUpdateMoney callback) {
		if (callbackUpdateMoneys == null) {
			callbackUpdateMoneys = new List<OnUpdateMoney> ();
		}
		if (callbackUpdateMoneys != null && !callbackUpdateMoneys.Contains (callback)) {
			callbackUpdateMoneys.Add (callback);
			callback (money);
		}
	}
	public void RemoveUpdateMoney (OnUpdateMoney callback) {
		if (callbackUpdateMoneys == null) {
			callbackUpdateMoneys = new List<OnUpdateMoney> ();
		}
		if (callbackUpdateMoneys != null && callbackUpdateMoneys.Contains (callback)) {
			callbackUpdateMoneys.Remove (callback);
		}
	}
	public void ClearUpdateMoney () {
		if (callbackUpdateMoneys != null) {
			callbackUpdateMoneys.Clear ();
		}
	}
	public void LoadDailyRewardModel () {
		try {
			SaveDailyReward dailyReward = LoadDailyReward ();
			// A missing save file is treated as first play: the reward model is initialised and
			// the dialog shown with isDaily set.
			if (dailyReward == null) {
				CheckDailyReward.GetInstance ().UpdateFirstPlay ();
				int coin = CheckDailyReward.GetInstance ().GetCoin ();
				indexDaily = CheckDailyReward.GetInstance ().DailyRewardModel.IndexDay;
				isDaily = true;
				MonoSingleton<GameManager>.Instance.OnShowDialog<DailyReward> ("GUI/Dialogs/DailyReward", indexDaily);
			} else {
				CheckDailyReward.GetInstance ().DailyRewardModel = dailyReward;
				ProcessDailyReward ();
			}
		} catch (System.Exception e) {
			Debug.LogError (e);
		}
	}
	private void ProcessDailyReward () {
		indexDaily = CheckDailyReward.GetInstance ().DailyRewardModel.IndexDay;
		// isDaily and the dialog both follow Check; when it is false nothing is shown and the
		// chest reward is not reset.
		isDaily = CheckDailyReward.GetInstance ().Check ();
		if (CheckDailyReward.GetInstance ().Check ()) {
			MonoSingleton<Chest>.Instance.ResetReward ();
			MonoSingleton<GameManager>.Instance.OnShowDialog<DailyReward> ("GUI/Dialogs/DailyReward", indexDaily);
		}
	}
	public void SaveDailyRewardModel (SaveDailyReward saveDailyReward) {
		BinaryFormatter bf = new BinaryFormatter ();
		// File.Create replaces any earlier save at the same path that LoadDailyReward reads.
		FileStream file = File.Create (Application.persistentDataPath + "/dailyreward.savegame");
		bf.Serialize (file, saveDailyReward);
		file.Close ();
	}
	private SaveDailyReward LoadDailyReward () {
		SaveDailyReward dailyReward = null;
		if (File.Exists (Application.persistentDataPath + "/dailyreward.savegame")) {
			BinaryFormatter bf = new BinaryFormatter ();
			using (FileStream file = File.Open (Application.persistentDataPath + "/dailyreward.savegame", FileMode.Open)) {
				dailyReward = (SaveDailyReward) bf.Deserialize (file);
			}
		}
		return dailyReward;
	}
}
