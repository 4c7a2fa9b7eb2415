/*
 * Runs each screen through Host.Run command strings and checks the printed output, the scene
 * objects and GameManager.me. xUnit builds a new ScreenTests for each test, and its constructor
 * sends the console output to a fresh StringWriter and rebuilds the host. Console and Engine are
 * static and shared, which is why test parallelization is turned off. Play returns only the output
 * of its own commands, and Obj finds objects even when they are hidden.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each screen run as the example runs it: the host's commands over the host's scenes.</summary>
public class ScreenTests
{
	/// <summary>
	/// Collects all console output from construction onward; Play reads slices of it.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public ScreenTests ()
	{
		Console.SetOut(log);
		Host.Reset();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	string Play (string commands)
	{
		// The current length marks where this call's output begins.
		var start = log.ToString().Length;
		// Lines are split on '\n' only; Run skips empty ones.
		foreach (var line in commands.Split('\n'))
			Host.Run(line);
		return log.ToString().Substring(start);
	}

	/// <summary>
	/// Unlike GameObject.Find, this also returns hidden objects, so a test can assert that
	/// something is inactive.
	/// </summary>
	static GameObject Obj (string path) { return Engine.Lookup(path, false); }

	static GameManager gm { get { return GameManager.me; } }

	[Fact]
	public void Main_menu ()
	{
		// The first "tap start" comes before any frame has run, and Menu is expected to stay
		// loaded. After a wait, the same tap is expected to load CarSelect and set chart.
		Play("load Menu\ntap start\nwait 0.1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(Obj("multimenu").activeSelf);
		Play("tap blue");
		Assert.True(Obj("multimenu").activeSelf);
		Assert.False(Obj("solo").activeSelf);
		Play("load Menu\nwait 0.1\ntap start");
		Assert.Equal("CarSelect", Application.loadedLevelName);
		Assert.True(gm.chart);
	}

	[Fact]
	public void Menu_match_starts_a_single_match_and_the_cup_resets_the_brackets ()
	{
		// The values are set before the screen's first frame. Tapping Match is then expected to
		// zero coupe and now_score, set now_level to 1, and show "Loading".
		Play("load Menu\nset GameManager.coupe 2\nset GameManager.now_score 50\nset GameManager.now_level 4\nwait 0.1");
		var infotext = Obj("infotext").GetComponent<EasyFontTextMesh>();
		Assert.Contains("load Arena", Play("tap Match"));
		Assert.Equal(new[] { 0, 0, 1 }, new[] { gm.coupe, gm.now_score, gm.now_level });
		Assert.Equal("Loading", infotext.Text);

		Play("load Menu\nset GameManager.inlevel 3\nwait 0.1\ntap matchfinal");
		Assert.Equal("Select", Application.loadedLevelName);
		Assert.Equal(new[] { 0, 1 }, new[] { gm.inlevel, gm.coupe });
		Assert.All(new[] { gm.seize, gm.huit, gm.quatre, gm.demi }, Assert.Empty);
		// Assert.Same checks that list_match is the very same list object as list_matchbase, not
		// just equal to it.
		Assert.Same(gm.list_matchbase, gm.list_match);

		Play("load Menu\nwait 0.1\ntap rank");
		Assert.Equal("Ranking", Application.loadedLevelName);
	}

	[Fact]
	public void Menu_touch_on_nothing_or_a_button_without_work_does_nothing ()
	{
		Play("load Menu\nwait 0.1");
		// The output must be exactly the four echoes, so none of these taps may print, load or
		// open anything.
		Assert.Equal("> tap\n> tap info\n> tap heyzap\n> tap 1\n", Play("tap\ntap info\ntap heyzap\ntap 1"));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void Menu_links_promo_and_ads ()
	{
		// Each link button is expected to print an "open" line, and chart and admob are expected
		// to print the two ad lines.
		var output = Play("load Menu\nwait 0.1\ntap facebook\ntap twiter\ntap more\ntap rate\ntap promo\ntap chart\ntap admob");
		Assert.Contains("open https://www.facebook.com/pages/GarvaRo/175402839194156\n", output);
		Assert.Contains("open https://twitter.com/GarvaRo\n", output);
		Assert.Contains("open http://www.garvaro.example\n", output);
		Assert.Contains("open https://play.google.com/store/apps/developer?id=Poo+and+Play\n", output);
		Assert.Contains("open http://www.garvaro.example/promo\n", output);
		Assert.Contains("ad: interstitial\n", output);
		Assert.Contains("ad: banner\n", output);
		// After a second load of the menu, promo is expected to open a URL other than the
		// inspector's.
		Assert.Contains("open http://www.garvaro.example/promo/cars\n", Play("load Menu\nwait 0.1\ntap promo"));
	}

	[Fact]
	public void Menu_promo_keeps_the_inspector_URL_when_the_config_cannot_be_read ()
	{
		Play("set GameManager.DistantConfigUrl file:///nowhere/distant_config.txt\nload Menu\nwait 0.1\nload Menu\nwait 0.1");
		Assert.Contains("open http://www.garvaro.example/promo\n", Play("tap promo"));
	}

	[Fact]
	public void Car_purchase_screen ()
	{
		Play("load CarSelect\nwait 0.1");
		var screen = Obj("Main Camera").GetComponent<MenuCreatorCar>();
		Assert.Equal("30000", screen.money.Text);
		// The copy is expected at pos (0, 1, 5); Instantiate offsets the whole tree so that it
		// lands there.
		Assert.Equal(new Vector3(0, 1, 5), Obj("car(Clone)").transform.position);
		for (var i = 1; i <= 20; i++)
			Assert.Equal("" + i, Obj(i + "/A_LevelText").GetComponent<TextMesh>().text);
		Assert.True(Obj("2/Stars").activeSelf);
		Assert.False(Obj("3/Stars").activeSelf);
		var yaw = screen.Cam_pivot.transform.eulerAngles.y;
		Play("wait 1");
		// "wait 1" is 30 frames, and the yaw is compared to 2 decimal places.
		Assert.Equal(yaw + 33, screen.Cam_pivot.transform.eulerAngles.y, 2);

		Assert.True(screen.buy.activeSelf);
		Play("tap Buy");
		Assert.True(gm.car[0].igot);
		Assert.Equal(20000, gm.money);
		Assert.InRange(gm.incar, 0, 2);
		Assert.InRange(gm.inmat, 0, 9);
		Assert.Equal("20000", screen.money.Text);
		// After the purchase, exactly one car copy is expected in the scene.
		Assert.Single(Engine.objects, g => g.name == "car(Clone)");
		Assert.Contains("load Map", Play("tap Start"));
	}

	[Fact]
	public void Car_purchase_pages_wait_for_the_spin_and_Buy_needs_the_money ()
	{
		// gauche on page 0 is expected to leave the page at 0. After 0.3 s, Buy costs 10000 out of
		// 30000.
		Play("load CarSelect\nwait 0.1\ntap gauche\nwait 0.3\ntap Buy");
		var screen = Obj("Main Camera").GetComponent<MenuCreatorCar>();
		Assert.Equal(0, screen.page);
		Assert.Equal(20000, gm.money);
		Play("set GameManager.money 9999\ntap Buy");
		Assert.Equal(9999, gm.money);
		// Two droite taps with no wait between them are expected to move only one page, because
		// the second comes during the spin.
		Play("set GameManager.money 30000\ntap droite\ntap droite\nwait 0.2");
		Assert.Equal(1, screen.page);
		Play("tap droite\nwait 0.1\ntap droite\nwait 0.3\ntap droite\nwait 0.3\ntap Buy");
		Assert.Equal(2, screen.page);
		Assert.True(gm.car[2].igot);
		// With 19999, the buy button is expected to be hidden on page 2 and shown again on page 1.
		Play("set GameManager.money 19999\nwait 0.1");
		Assert.False(screen.buy.activeSelf);
		Play("tap gauche");
		Assert.Equal(1, screen.page);
		Assert.True(screen.buy.activeSelf);
	}

	[Fact]
	public void Level_map ()
	{
		// "wait 0.5" runs 15 frames, and one button is expected under Map for each level from 1 to
		// 230.
		Play("load Map\nwait 0.5");
		var buttons = Engine.objects.Where(g => g.transform.parent == Obj("Map").transform).ToList();
		Assert.Equal(Enumerable.Range(1, 230).Select(i => "" + i), buttons.Select(g => g.name));
		Assert.All(buttons, b => Assert.Equal(b.name, b.transform.Find("txt_level").GetComponent<EasyFontTextMesh>().Text));
		Assert.True(Obj("1/obj").activeSelf);
		Assert.Equal("120", Obj("1/txt_score").GetComponent<EasyFontTextMesh>().Text);
		Assert.False(Obj("3/obj").activeSelf);
		Assert.Equal("", Obj("3/txt_score").GetComponent<EasyFontTextMesh>().Text);
		Assert.Equal(new[] { false, false, false, true }, new[] { "1", "2", "3", "4" }.Select(n => Obj(n + "/cadena").activeSelf));
		// The locked button's collider is disabled, so TouchInput.Touch does not pick it and "tap
		// 4" does nothing.
		Assert.False(Obj("4").collider.enabled);

		Play("tap 4");
		Assert.Equal("Map", Application.loadedLevelName);
		var txt = Obj("txt").GetComponent<EasyFontTextMesh>();
		var map = Obj("Map");
		// newlevel has no host scene, so LoadLevel only removes objects; the references held above
		// can still be read.
		Assert.Contains("load newlevel", Play("tap 3"));
		Assert.False(map.activeSelf);
		Assert.Equal("Loading", txt.Text);
		Assert.Equal(3, gm.inlevel);
	}

	[Fact]
	public void Level_map_arrows_slide_the_camera_and_swipes_turn_the_page ()
	{
		Play("load Map\nwait 0.5");
		var map = Obj("Main Camera").GetComponent<MenuMap>();
		Assert.False(Obj("gauche").activeSelf);
		// 0.17 s rounds to 5 frames.
		Play("tap droite\nwait 0.17");
		Assert.Equal(1.14f, map.transform.position.x, 2);
		Play("tap droite\nwait 0.8");
		Assert.Equal(new Vector3(10, 0, -10), map.transform.position);
		Assert.Equal(1, map.page);
		Assert.True(Obj("gauche").activeSelf);
		Play("tap gauche\nwait 1");
		Assert.Equal(0, map.transform.position.x);
		Assert.Equal(0, map.page);

		Play("swipe Right\nwait 1.5");
		Assert.Equal(0, map.page);
		// Each swipe runs one frame; the second one, made during the turn, is expected not to move
		// the page again.
		Play("swipe Left\nswipe Left");
		Assert.Equal(1, map.page);
		Assert.NotEqual(0, Obj("select_menu").transform.eulerAngles.y);
		Play("wait 1.5");
		// Euler angles are kept between 0 and 360, and the check allows 3 decimal places.
		Assert.Equal(0, Obj("select_menu").transform.eulerAngles.y, 3);
		// The page is set straight to pagecount, 22, to check that a Left swipe cannot go past it.
		map.page = 22;
		Play("swipe Left");
		Assert.Equal(22, map.page);
		Assert.False(Obj("droite").activeSelf);
	}

	[Fact]
	public void Upgrade_screen ()
	{
		Play("set GameManager.incar 2\nload Boost\nwait 0.5");
		// With incar 2, the first four levels are expected to equal car 2's atk, def, level and
		// nitro: 3, 2, 1, 2.
		Assert.Equal(new[] { 3, 2, 1, 2 }, gm.stuff.Take(4).Select(s => s.level));
		Assert.Equal("30000", Obj("cash").GetComponent<EasyFontTextMesh>().Text);
		Assert.Equal("IIIII", Obj("info0").GetComponent<EasyFontTextMesh>().Text);
		Play("tap 0");
		// 400 is taken, which is four times stuff[0].cost of 100.
		Assert.Equal(29600, gm.money);
		Assert.Equal("IIIIII", Obj("info0").GetComponent<EasyFontTextMesh>().Text);
		Assert.Equal("29600$", Obj("cash").GetComponent<EasyFontTextMesh>().Text);
		Assert.Equal(4, gm.car[2].atk);

		Play("tap droite\nwait 0.7");
		Assert.NotEqual(0, Obj("select_menu").transform.eulerAngles.y);
		Play("tap buy\nwait 0.8\ntap buy");
		// The second buy takes 5000, the value of igotlvl[1]; the first one, made during the turn,
		// takes nothing.
		Assert.Equal(24600, gm.money);
		// On page 2, 7999 is one short of igotlvl[2], which is 8000, so nothing is bought.
		Play("tap droite\nwait 1.5\ntap droite\nwait 1.5\nset GameManager.money 7999\ntap buy");
		Assert.Equal(2, Obj("upgrades").GetComponent<menuboost>().page);
		Assert.Equal(7999, gm.money);
		Play("tap gauche\nwait 1.5\ntap gauche\nwait 1.5\ntap gauche");
		Assert.Equal(0, Obj("upgrades").GetComponent<menuboost>().page);
		var txt = Obj("txt").GetComponent<EasyFontTextMesh>();
		Assert.Contains("load Map", Play("tap readybt"));
		Assert.Equal("Loading", txt.Text);
	}

	[Fact]
	public void Upgrade_is_not_bought_without_the_money_or_past_level_8 ()
	{
		// def 8 puts upgrade 1 at level 8, the expected cap. 199 is less than upgrade 0's next
		// price.
		Play("set GameManager.car.0.def 8\nset GameManager.money 199\nload Boost\nwait 0.5\ntap 0");
		Assert.Equal(199, gm.money);
		Assert.Equal(1, gm.stuff[0].level);
		Assert.Equal("199$", Obj("cash").GetComponent<EasyFontTextMesh>().Text);
		Play("set GameManager.money 9000\ntap 1");
		Assert.Equal(9000, gm.money);
		Assert.Equal(8, gm.stuff[1].level);
		Assert.Equal(8, gm.car[0].def);
	}

	[Fact]
	public void Upgrade_buy_in_CarSelect_takes_the_car_cost_once_and_only_with_the_money ()
	{
		// CarSelect also builds the upgrade objects. The second buy is expected to cost nothing
		// more, and car 2's 25000 is more than the 15000 left.
		Play("load CarSelect\nwait 0.1\ntap droite\nwait 1.5\ntap buy\ntap buy");
		Assert.True(gm.car[1].igot);
		Assert.Equal(15000, gm.money);
		Play("tap droite\nwait 1.5\ntap buy");
		Assert.False(gm.car[2].igot);
		Assert.Equal(15000, gm.money);
	}

	[Fact]
	public void Ambiance_without_random_uses_the_first_texture_on_both_objects ()
	{
		Play("load Ambiance");
		// The random script is hidden before its first frame, so only the non-random Start runs,
		// and it prints "rand0".
		Obj("ambiance random").SetActive(false);
		Assert.Equal("> wait 0.1\nrand0\n", Play("wait 0.1"));
		Assert.Equal("matcap_red", Obj("body").renderer.sharedMaterial.GetTexture("_MatCap").name);
		Assert.Equal("matcap_red", Obj("wheels").renderer.sharedMaterial.GetTexture("_MatCap").name);
	}

	[Fact]
	public void Ambiance_with_random_picks_one_of_three_and_logs_it ()
	{
		Play("load Ambiance");
		var r = int.Parse(Play("wait 0.1").Split('\n')[2].Substring(4));
		Assert.InRange(r, 0, 2);
		Assert.Same(Obj("ambiance random").GetComponent<ambiance>().colormat[r], Obj("wheels").renderer.sharedMaterial.GetTexture("_MatCap"));
	}

	[Fact]
	public void Target_check ()
	{
		// send passes the named object's collider. The crate is untagged and is expected not to
		// become the target; a tagged robot is.
		Play("load Arena\nsend trigger OnTriggerStay crate");
		Assert.Null(easy.me.Shoot_Target);
		Play("send trigger OnTriggerStay robot1");
		Assert.Same(Obj("robot1"), easy.me.Shoot_Target);
		// Exiting with an object that is not the current target is expected to leave the target
		// set.
		Play("send trigger OnTriggerExit crate");
		Assert.Same(Obj("robot1"), easy.me.Shoot_Target);
		Play("send trigger OnTriggerExit robot1");
		Assert.Null(easy.me.Shoot_Target);
		Play("send trigger OnTriggerStay robot1");
		Assert.Same(Obj("robot1"), easy.me.Shoot_Target);
	}
}
