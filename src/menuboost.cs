/*
 * Upgrade screen for the current car. Start copies the car's atk, def, level and nitro into
 * stuff[0..3], shows the money, draws each level as a row of "I" bars and enables taps after 0.5
 * s. A stat tap calls refresh, which charges a price that grows with level, raises the level to at
 * most 8, redraws the bars and copies the four levels back to the car. Arrow taps page with a
 * spin; buy and readybt handle purchase and scene load.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class menuboost : MonoBehaviour
{
	/* 
	Ecran qui affiche les boosts
	*/
	
	public int page;
	public int pagecount;
	
	private GameObject bt_droite;
	private GameObject bt_gauche;
	private GameObject bt_start;
	
	private EasyFontTextMesh money;
	private EasyFontTextMesh cost;
	private EasyFontTextMesh buy;
	private EasyFontTextMesh nom;
	private EasyFontTextMesh speed;
	
	private GameObject image;
	
	public AudioSource son;
	
	public string level;
	
	public EasyFontTextMesh txt;
	
	public bool ready = true;

	
	public bool create = true;
	
	
	
	 IEnumerator  Start (){
		
		// stuff slots 0 to 3 hold the car's attack, defence, level and nitro in that order;
		// refresh writes them back in the same order.
		GameManager.me.stuff[0].level = GameManager.me.car[GameManager.me.incar].atk;
		GameManager.me.stuff[1].level = GameManager.me.car[GameManager.me.incar].def;
		GameManager.me.stuff[2].level = GameManager.me.car[GameManager.me.incar].level;
		GameManager.me.stuff[3].level = GameManager.me.car[GameManager.me.incar].nitro;
		
		
		EasyFontTextMesh money = GameObject.Find("cash").GetComponent<EasyFontTextMesh>();	
		money.Text = GameManager.me.money.ToString();
		
		for(int a = 0;a <= 3;a++)
		{
		
			EasyFontTextMesh txt = GameObject.Find("info"+a).GetComponent<EasyFontTextMesh>();
			
			string me_txt ="";
			
			// The loop runs from 0 to level+1 inclusive, so it draws level+2 bars: level 0 shows
			// "II" and level 3 shows "IIIII".
			for(int b =0;b<=GameManager.me.stuff[a].level+1;b++)
			{
				
				me_txt = me_txt+"I";
			}	
			
			txt.Text  = me_txt;
		}
		
		
		
		yield return  new WaitForSeconds(0.5f);
	  	ready = true;
		
		
	}	
	
	void LateUpdate()
	{

		
	}
	
	void createGridMenu(float largeurBT,float hauteurBT,float nbCol,float nbBt,float bx, float by,float page){
		
		int nbLine = int.Parse(nbCol.ToString());				
					
		for (int i = 0; i < nbBt; i++) {
 
           float x = bx + (largeurBT * (i % nbLine));
          float y = by - (hauteurBT*  (i / nbLine));					
					
			GameObject bt1 = Instantiate(Resources.Load("BtContainer"), new Vector3(x, y, 0), Quaternion.identity) as GameObject;
					float a = i+1+page;
					var c = a.ToString();
					bt1.name = c;

			var tabTxt = bt1.GetComponentsInChildren<TextMesh>();
			TextMesh levelText = null;
			foreach(var item in tabTxt)
			{
				if(item.gameObject.name.Contains("A_LevelText"))
					levelText = item;
			}
			
			
			GameObject locked = GameObject.Find(c+"/Locked");
			GameObject stars = GameObject.Find(c+"/Stars");
			locked.SetActive(false);
					
			levelText.gameObject.SetActive(true);
				// levelStars is read at a-1, so button 1 uses entry 0; a stars count of 0 or below
				// hides the Stars child.
				if(GameManager.me.levelStars[int.Parse(a.ToString())-1] <= 0)
				{
					stars.SetActive(false);
				}
			
			GameObject obj = GameObject.Find(c+"/BtBase");
					
					obj.name = c;
					
					levelText.text  = a.ToString();
					
					
				
				
				
		}	
		
	}
	
	

	void  On_SwipeEnd (Gesture gesture){
		
	
	}
	
	

/// <summary>
/// Price is cost*(level+1). Example: cost 100 at level 2 needs money of at least 300; the purchase
/// takes 300 and raises the level to 3. Since level rises by one and stops at 8, 8 is the cap. Taps
/// on "4" to "7" pass those indexes, so stuff must have entries for them.
/// </summary>
void refresh(int stat)
{
	
	Debug.Log(GameManager.me.incar+"refresh "+stat);
	
	if(GameManager.me.money >= GameManager.me.stuff[stat].cost*(GameManager.me.stuff[stat].level+1) && GameManager.me.stuff[stat].level != 8)
	{
		GameManager.me.money -= GameManager.me.stuff[stat].cost*(GameManager.me.stuff[stat].level+1);
		GameManager.me.stuff[stat].level++;
		
		// Only this stat's bar row is redrawn, with the same level+2 count that Start uses.
		EasyFontTextMesh txt = GameObject.Find("info"+stat).GetComponent<EasyFontTextMesh>();	
			
			string me_txt ="";
			
			for(int b =0;b<=GameManager.me.stuff[stat].level+1;b++)
			{
				
				me_txt = me_txt+"I";
			}	
			
			txt.Text  = me_txt;

     }
     
     EasyFontTextMesh money = GameObject.Find("cash").GetComponent<EasyFontTextMesh>();	
		// Runs whether or not the upgrade went through; this label gets a "$" that Start's label
		// does not.
		money.Text = GameManager.me.money+"$";
		
		// Copies the levels back to car[incar] so they stay with that car after leaving the
		// screen; a failed purchase writes back the unchanged values.
		GameManager.me.car[GameManager.me.incar].atk = GameManager.me.stuff[0].level;
		GameManager.me.car[GameManager.me.incar].def = GameManager.me.stuff[1].level;
		GameManager.me.car[GameManager.me.incar].level = GameManager.me.stuff[2].level;
		GameManager.me.car[GameManager.me.incar].nitro = GameManager.me.stuff[3].level;
		
		
}
	
	void  On_TouchStart (Gesture gesture){
		Debug.Log(" pick " );
		if (gesture.pickObject != null && ready) {
			Debug.Log(" pick " + gesture.pickObject.name);
			// Only taps on "0" to "4" play the sound; taps on "5" to "7" call refresh silently.
			if(gesture.pickObject.name  =="0") 
			{
				refresh(int.Parse(gesture.pickObject.name));
				if (son != null) 
				{
					son.Play();
				}
			}
			
			else if(gesture.pickObject.name  =="1") 
			{
				refresh(int.Parse(gesture.pickObject.name));
				if (son != null) 
				{
					son.Play();
				}
			}
			
			else if(gesture.pickObject.name  =="2") 
			{
				refresh(int.Parse(gesture.pickObject.name));
				if (son != null) 
				{
					son.Play();
				}
			}
			else if(gesture.pickObject.name  =="3") 
			{
				refresh(int.Parse(gesture.pickObject.name));
				if (son != null) 
				{
					son.Play();
				}
			}
			else if(gesture.pickObject.name  =="4") 
			{
				refresh(int.Parse(gesture.pickObject.name));
				if (son != null) 
				{
					son.Play();
				}
			}
			else if(gesture.pickObject.name  =="5")
			{
				refresh(int.Parse(gesture.pickObject.name)); 			
			}
			else if(gesture.pickObject.name  =="6")
			{
				refresh(int.Parse(gesture.pickObject.name)); 				 
			}
			
			else if(gesture.pickObject.name == "7")
			{
					 refresh(int.Parse(gesture.pickObject.name));
			}
			else if(gesture.pickObject.name  =="droite")
			{
		
				// Taps stay off until the spin started by hot finishes. Pages stay between 0 and
				// pagecount, the last entry that buy reads.
				if(page != pagecount)
				{
					page++;
					
					ready = false;
					
					hot();
				}
			  
			}
					else if(gesture.pickObject.name  =="gauche")
			{
		
				if(page != 0)
				{
					page--;
					ready = false;
					hot();
				}
		    }
		
			else if(gesture.pickObject.name  =="buy")
			{
					// In CarSelect the price is the car's cost, and a car is bought once. Anywhere
					// else it comes from igotlvl at the same page index. Nothing is taken without
					// the money.
					if(Application.loadedLevelName=="CarSelect") 
				{
					if(GameManager.me.car[page].igot == false && GameManager.me.money >= GameManager.me.car[page].cost)
					{
						GameManager.me.car[page].igot = true;
						GameManager.me.money -= GameManager.me.car[page].cost;
					}
				}
				else if(GameManager.me.money >= GameManager.me.igotlvl[page])
				{
					
					// Outside CarSelect, the price at igotlvl[page] is taken when affordable; only
					// money changes here.
					GameManager.me.money -= GameManager.me.igotlvl[page];
				}
				
		    }
			else if(gesture.pickObject.name  =="readybt") 
			{
				if (son != null) 
				{
					son.Play();
				}
				
				 // "Loading" is set before the load, so it shows while the next scene is loading.
				 txt.Text = "Loading";
				Application.LoadLevel(level);
			}
			
			
	     }
	}
	
	

	/// <summary>
	/// Spins select_menu a relative 360 degrees over 1.5 s; the completion callback readybis
	/// re-enables taps after paging.
	/// </summary>
	void hot()
	{
		GameObject cam = GameObject.Find("select_menu");
			TweenParms parms = new TweenParms();
			parms.Prop("rotation", new Vector3 (0, 360,0), true);
			parms.Ease(EaseType.EaseOutQuart);
			parms.OnComplete(readybis);
			HOTween.To(cam.transform, 1.5f, parms);
	}

	void readybis()
	{
			Debug.Log("read");
			ready = true;
		
	}
	
	IEnumerator wait()
	{
		yield return new WaitForSeconds(1);
		ready = true;
	}

}
