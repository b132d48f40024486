/*
 * Drives the title screen: it loads or creates the player name, runs the once-a-day login reward
 * panel, ties music volume to a slider, and starts a match in one of three modes. Start launches
 * the GetTime coroutine, then subscribes to StateManager events that show or hide this UI as the
 * game moves between title, match and countdown. The daily reward keeps the last claim date and a
 * counter from 1 to 7 in PlayerPrefs. GetTime reads them to lay out the seven day buttons, and Get
 * or DoubleGet advance them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HyperCasual.Storages;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UniRx;

public class TitleUI : HyperCasual.SingletonMonoBehaviour<TitleUI>
{
	private bool show;
	public Slider musicSlider;

	private int Year;
	private int Month;
	private int Day;


	//今日初ログインかどうか
	private static bool IsSignIn = false;

	[SerializeField]
	private BallHolderController Player;
	[SerializeField]
	private InputField PlayerNameField;
	[SerializeField]
	private Image Blind;
	[SerializeField]
	private GameObject TitleScene;
	[SerializeField]
	private GameObject Par_Title;
	[SerializeField]
	private GameObject hasNewSkinIcon = default;

	[SerializeField]
	private GameObject bg;
	[SerializeField]
	private Button PreviousRewardButton;

	public Button settingBtn;
	public GameObject icon;
	bool index = false;
	[SerializeField]
	private GameObject[] SignInBtn = new GameObject[7];

	[SerializeField]
	private Sprite[] SignInSpr = new Sprite[3];

	[SerializeField]
	private Sprite[] Day7SignInSpr = new Sprite[2];

	private KeyValueStore dataStore;

	public GameObject SkinUICamera;

	private void Start()
    {
		// GetTime runs synchronously up to its first yield, so when today's date is already
		// stored, IsSignIn is set before the check at the end of Start reads it.
		StartCoroutine(GetTime());
		Blind.gameObject.SetActive(true);

		TitleScene.SetActive(true);
		dataStore = KeyValueStore.Get("DefaultKVS");

		//名前の入力
		var playerName = "玩家" + UnityEngine.Random.Range(1, 1000);
		// A stored name wins; otherwise a fixed prefix plus a random number from 1 to 999 is used,
		// and it is not written to PlayerPrefs until OnChangedName runs.
		Player.PlayerName = PlayerPrefs.GetString("Name",playerName);
		Debug.Log(PlayerPrefs.GetString("Name"));
		PlayerNameField.text = Player.PlayerName;



		dataStore.Set("PlayerName", PlayerNameField.text);


		//インスタンスの購読
		StateManager.Title.OnStart.Subscribe(_ => {
			ClickObject.IsVideo();
			TitleScene.SetActive(true);
			Blind.gameObject.SetActive(false);

			this.gameObject.SetActive(true);

			//スキンで新しい要素があるかチェック
			hasNewSkinIcon.SetActive(SkinUI.Instance.HasUnusedSkin);

			// The previous-reward button needs both the setting and ClickObject.hasVideo to be
			// true.
			PreviousRewardButton.gameObject.SetActive(SettingManager.Instance.EnablePrevLifeSaverReward && ClickObject.hasVideo);

			//スキン広告を見て帰ってきたら
			if(ClickObject.TryUsing)
			{
				// Cleared before use, so only this one return to the title applies the skin.
				ClickObject.TryUsing = false;
				// TryChangeUseSkin gets a fresh instance of the Model shown in the title
				// ModelViewer, not the viewer's own object.
				Model tempModel = Instantiate(GameObject.Find("IslandInTitle").transform.Find("ModelViewer").GetChild(0).gameObject.GetComponent<Model>());
				SkinManager.Instance.TryChangeUseSkin(tempModel);
			}
		});
		// Entering a match hides this whole UI, while the countdown hides only the title scene
		// object.
		StateManager.Match.OnStart.Subscribe(_ => {
			this.gameObject.SetActive(false);
		});
		StateManager.CountDown.OnStart.Subscribe(_ => {
			TitleScene.SetActive(false);
		});

		settingBtn.onClick.AddListener(() =>
		{
			this.gameObject.transform.parent.Find("AllShowUI").gameObject.SetActive(false);
			StateManager.Instance.ShiftTo(StateManager.SettingUI);
		});

		//ログインしているかどうか1日1回しかログインできないよ
		if(IsSignIn)
        {
			// IsSignIn is set when GetTime finds today's date already stored, so the daily panel
			// stays hidden and the title particles stay off.
			transform.Find("DayLogin").gameObject.SetActive(false);
			Par_Title.SetActive(false);
		}
	}
    private void Update()
    {
		// MatchingUI.Open is set by the Change methods, so this UI hides itself on the frame after
		// one of them runs.
		if(MatchingUI.Open)
		{
			this.gameObject.SetActive(false);
		}

		// The Music object is looked up every frame and its volume is copied from the slider; at 0
		// the muted icon shows.
		GameObject.Find("Music").GetComponent<AudioSource>().volume = musicSlider.value;
		if (musicSlider.value <= 0)
		{
			icon.SetActive(true);
		}
		else
		{
			icon.SetActive(false);
		}
    }
    public void ChangeIntegral()
    {
		// Integral mode opens only at rank 3 or above; lower ranks do nothing.
		if(ScoreManager.Instance.Rank >= 3)
        {
			ClickObject.type = ClickObject.GameType.Integral;
			PlayerPrefs.SetInt("CompleteSumIn", PlayerPrefs.GetInt("CompleteSumIn") + 1);
			var skinUI = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
			// Clothes on the displayed title model are copied onto the first child of the player's
			// third child, so the match uses the skin shown on the title.
			var modelObj = GameObject.Find("IslandInTitle").transform.Find("ModelViewer").GetChild(0).gameObject.transform.GetChild(0).gameObject;
			var player = Player.transform.GetChild(2).GetChild(0).gameObject;

			skinUI.CopyClothes(modelObj, player);
			GameObject.Find("UI").transform.Find("MatchingUI").gameObject.SetActive(true);
			MatchingUI.Open = true;
		}
    }
	public void ChangeInfinite()
    {
			ClickObject.type = ClickObject.GameType.Infinite;
			// Infinite and Integral share the CompleteSumIn counter; Classcial counts in
			// CompleteSumClass.
			PlayerPrefs.SetInt("CompleteSumIn", PlayerPrefs.GetInt("CompleteSumIn") + 1);
			var skinUI = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
			var modelObj = GameObject.Find("IslandInTitle").transform.Find("ModelViewer").GetChild(0).gameObject.transform.GetChild(0).gameObject;
			var player = Player.transform.GetChild(2).GetChild(0).gameObject;

			skinUI.CopyClothes(modelObj, player);
			GameObject.Find("UI").transform.Find("MatchingUI").gameObject.SetActive(true);
			MatchingUI.Open = true;
	}

	public void ChangeClasscial()
    {
			ClickObject.type = ClickObject.GameType.Classcial;
			PlayerPrefs.SetInt("CompleteSumClass", PlayerPrefs.GetInt("CompleteSumClass") + 1);
			var skinUI = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
			var modelObj = GameObject.Find("IslandInTitle").transform.Find("ModelViewer").GetChild(0).gameObject.transform.GetChild(0).gameObject;
			var player = Player.transform.GetChild(2).GetChild(0).gameObject;

			skinUI.CopyClothes(modelObj, player);
			GameObject.Find("UI").transform.Find("MatchingUI").gameObject.SetActive(true);
			MatchingUI.Open = true;
	}

	/// <summary>
	/// The name is written to the player, the key-value store and PlayerPrefs, so the next Start
	/// loads it.
	/// </summary>
	public void OnChangedName()
    {
		Player.PlayerName = PlayerNameField.text;
		dataStore.Set("PlayerName", Player.PlayerName);
		PlayerPrefs.SetString("Name", Player.PlayerName);
	}

	public void OnClickSkinButton()
	{
		this.gameObject.transform.parent.Find("AllShowUI").gameObject.SetActive(false);
		SkinUICamera.SetActive(true);
		StateManager.Instance.ShiftTo(StateManager.SkinUI);
	}

	//デイリーログイン報酬ボタン
	public void Get()
    {
		// Storing today's date makes GetTime skip the panel on later starts today.
		PlayerPrefs.SetInt("YearList", Year);
		PlayerPrefs.SetInt("MonthList", Month);
		PlayerPrefs.SetInt("DayList", Day);
		// The counter runs from 1 to 7: a claim after day 7 wraps it to 1.
		PlayerPrefs.SetInt("SignInNum", PlayerPrefs.GetInt("SignInNum") + 1);
		if (PlayerPrefs.GetInt("SignInNum") == 8)
		{
			PlayerPrefs.SetInt("SignInNum", 1);
		}
		// The reward is counter*5+5, so claim 3 gives 20 and claim 7 gives 40; RankGauge.addMoney
		// gets the same amount.
		PlayerPrefs.SetInt("Life", PlayerPrefs.GetInt("Life") + (PlayerPrefs.GetInt("SignInNum") * 5 + 5));
		RankGauge.addMoney = PlayerPrefs.GetInt("SignInNum") * 5 + 5;
		transform.Find("DayLogin").gameObject.SetActive(false);
		Par_Title.SetActive(false);
	}

	//2倍で報酬を受け取るボタン
	public void DoubleGet()
    {
		PlayerPrefs.SetInt("YearList", Year);
		PlayerPrefs.SetInt("MonthList", Month);
		PlayerPrefs.SetInt("DayList", Day);
		PlayerPrefs.SetInt("SignInNum", PlayerPrefs.GetInt("SignInNum") + 1);
		if (PlayerPrefs.GetInt("SignInNum") == 8)
		{
			PlayerPrefs.SetInt("SignInNum", 1);
		}
		// The date and counter advance as in Get, but no Life is added here; the reward goes
		// through AddLiftCount on the parent's ClickObject.
		transform.parent.GetComponent<ClickObject>().AddLiftCount();
	}

	IEnumerator GetTime()
    {
		//今日の日付
		int SignIndex = 0;
		Year = System.DateTime.Now.Year;
		Month = System.DateTime.Now.Month;
		Day = System.DateTime.Now.Day;
		//ログインしていない時
		if (!(PlayerPrefs.GetInt("YearList") == Year && PlayerPrefs.GetInt("MonthList") == Month && PlayerPrefs.GetInt("DayList") == Day))
		{
			transform.Find("DayLogin").gameObject.SetActive(true);
			Par_Title.SetActive(false);
			ClickObject.TitleCutDownTime = 600;
			SignIndex = PlayerPrefs.GetInt("SignInNum")+1;

		}
		else
		{
			IsSignIn = true;
			yield return 0;
		}


		// A stored 7 gives index 8, which shows as day 1 of a new week.
		if (SignIndex == 8)
		{
			SignIndex = 1;
		}
		// On day 7 all six earlier buttons show the claimed sprite with their number hidden, and
		// the seventh gets its highlighted day-7 sprite.
		if (SignIndex == 7)
		{
			for (int i = 0; i < SignInBtn.Length - 1; i++)
			{
				SignInBtn[i].GetComponent<Image>().sprite = SignInSpr[1];
				SignInBtn[i].transform.Find("NUM").gameObject.SetActive(false);
			}
			SignInBtn[6].GetComponent<Image>().sprite = Day7SignInSpr[1];
		}
		else
		{
			// For example, a stored count of 2 gives SignIndex 3: buttons 0 and 1 show claimed,
			// button 2 shows today's sprite, and buttons 3 to 5 show unclaimed. The loop stops
			// before index 6, which gets its own plain day-7 sprite.
			for (int i = 0; i < SignInBtn.Length - 1; i++)
			{
				if (i < SignIndex - 1)
				{
					SignInBtn[i].GetComponent<Image>().sprite = SignInSpr[1];
					SignInBtn[i].transform.Find("NUM").gameObject.SetActive(false);
				}
				else if (i == SignIndex - 1)
				{
					SignInBtn[i].GetComponent<Image>().sprite = SignInSpr[2];

				}
				else
				{
					SignInBtn[i].GetComponent<Image>().sprite = SignInSpr[0];
				}
				SignInBtn[6].GetComponent<Image>().sprite = Day7SignInSpr[0];
			}
		}
		// After 1.7 s, DoubleGet pops in with an overshooting 0.4 s scale, and only if a video is
		// available; Get follows 0.6 s later.
		yield return new WaitForSeconds(1.7f);
		transform.Find("DayLogin").GetChild(0).transform.Find("DoubleGet").gameObject.SetActive(ClickObject.hasVideo);


		transform.Find("DayLogin").GetChild(0).transform.Find("DoubleGet").transform.localScale = Vector3.zero;
		transform.Find("DayLogin").GetChild(0).transform.Find("DoubleGet").transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);

		yield return new WaitForSeconds(0.6f);


		transform.Find("DayLogin").GetChild(0).transform.Find("Get").transform.localScale = Vector3.zero;
		transform.Find("DayLogin").GetChild(0).transform.Find("Get").transform.DOScale(Vector3.one, 0.4f);
		transform.Find("DayLogin").GetChild(0).transform.Find("Get").gameObject.SetActive(true);

		yield return 0;

	}

	//タイトルに戻ってきた時
	public void CutDownTimeRewardOpen()
    {
		// The stand reward panel and the title particles are shown one at a time; Close reverses
		// Open.
		transform.Find("StandReward").gameObject.SetActive(true);
		Par_Title.SetActive(false);
	}

	public void CutDownTimeRewardClose()
	{
		Par_Title.SetActive(true);
		transform.Find("StandReward").gameObject.SetActive(false);
	}

}
