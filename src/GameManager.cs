using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's state. One instance is kept across scenes and reached through GameManager.me.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager me;

	[System.Serializable]
	public class Car
	{
		public bool igot;
		public int atk;
		public int def;
		public int level;
		public int nitro;
		public int cost;
	}

	[System.Serializable]
	public class Stuff
	{
		public int level;
		public int cost;
	}

	public int money;
	public Car[] car;
	public int incar;
	public int inmat;
	public Stuff[] stuff;
	public int[] lvl;
	public int[] levelStars;
	public int[] igotlvl;
	public int coupe;
	public int now_score;
	public int now_level;
	public int inlevel;
	public bool chart;

	// The cup brackets: the matches left from the last sixteen down to the semi-finals.
	public List<int> seize;
	public List<int> huit;
	public List<int> quatre;
	public List<int> demi;
	public List<int> list_match;
	public List<int> list_matchbase;

	public string AutoPromoMarketUrl;
	public string DistantConfigUrl;

	void Awake ()
	{
		me = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The distant config holds the promo URL. One that can't be read leaves AutoPromoMarketUrl as it was.
	/// </summary>
	IEnumerator GetDistantConfig ()
	{
		WWW www = new WWW(DistantConfigUrl);
		yield return www;

		if (www.error == null)
		{
			AutoPromoMarketUrl = www.text.Trim();
		}
	}

	public void chartshow ()
	{
		Ads.ShowInterstitial();
	}

	public void admobshow ()
	{
		Ads.ShowBanner();
	}
}
