/*
 * Car shop screen. Start shows the money, spawns a preview of car at pos and starts two
 * coroutines: wait sets ready after 1 s, and wait2 builds two grids of level buttons when create
 * is true. LateUpdate spins the camera pivot and shows buy only while money covers page*10000.
 * droite and gauche change page and block taps until hot's spin tween calls readybis. Buy spends
 * money on GameManager.me.car[page] and replaces the preview.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


public class MenuCreatorCar : MonoBehaviour {
	
	public int page;
	public int pagecount;
	
	private GameObject bt_droite;
	private GameObject bt_gauche;
	public AudioSource son;
	private GameObject BuyAll;
	
	private GameObject bt_start;
	public EasyFontTextMesh money;
	private EasyFontTextMesh cost;
	public GameObject buy;
	private EasyFontTextMesh nom;
	private EasyFontTextMesh speed;
	public string level;
	
	private GameObject image;
	
	public GameObject Base;
	
	public GameObject Cam_pivot;
	public GameObject car;
	public GameObject pos;
	/// <summary>
	/// Starts true, so taps work before wait runs; hot sets it false and readybis sets it back.
	/// </summary>
	public bool ready = true;
	
	public  GameObject temp_car;
	public bool create = true;
	// Use this for initialization

	
	void Start () {
		
		
		money.Text = GameManager.me.money.ToString();
			
			
			temp_car = Instantiate(car, pos.transform.position, Quaternion.identity) as GameObject;
	
		
		
		
		
		StartCoroutine(wait());
		
			StartCoroutine(wait2());
		
	}
	
	
	
	 IEnumerator wait2()
     {
     	
    	 yield return new WaitForSeconds(0.01f);
		
		if(create == true)
		{
			
			// First grid: buttons 1 to 10 at x = -30 + 14*(i%5) and y = 21 - 15*(i/5), so i=7
			// lands at (-2, 6). The second grid starts 90 units to the right and is numbered 11 to
			// 20.
			createGridMenu(14f,15,5,10,-30f,21,0);
				createGridMenu(14f,15,5,10,60f,21,10);
			
		}
  
     }
	
	
	void LateUpdate()
	{
		
		
		// deltaTime*33 turns the pivot 33 degrees per second about y, whatever the frame rate.
		Cam_pivot.transform.eulerAngles = new Vector3(0,Cam_pivot.transform.eulerAngles.y+Time.deltaTime*33,0);
		
		
		// Example: page 2 shows buy only with money of at least 20000; on page 0 the test is 0 <=
		// money.
		if(page*10000 <= GameManager.me.money)
		{

				if(buy.activeSelf == false)
				{
				buy.SetActive(true);
				}
				

		}
		else
		{

				buy.SetActive(false);
					
			
		}
		
		
	}
	
	/// <summary>
	/// i/nbLine is integer division, so it gives the row and i%nbLine the column. Children are
	/// found by path with GameObject.Find, which sees only active objects; if Locked, Stars or
	/// A_LevelText is missing, the next use throws. levelStars must hold at least page+nbBt
	/// entries, 20 for the calls above.
	/// </summary>
	void createGridMenu(float largeurBT,float hauteurBT,float nbCol,float nbBt,float bx, float by,float page){
		
		int nbLine = int.Parse(nbCol.ToString());				
					
		for (int i = 0; i < nbBt; i++) {
 
           float x = bx + (largeurBT * (i % nbLine));
          float y = by - (hauteurBT*  (i / nbLine));					
					
			GameObject bt1 = Instantiate(Resources.Load("BtContainer"), new Vector3(x, y, 0), Quaternion.identity) as GameObject;
					// a is a whole-number float, so ToString gives names like "11", which the path
					// lookups below depend on.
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
				if(GameManager.me.levelStars[int.Parse(a.ToString())-1] <= 0)
				{
					stars.SetActive(false);
				}
			
			
			GameObject obj = GameObject.Find(c+"/BtBase");
					
					// The BtBase child takes the same number as its container, so a tap on either
					// reports the level number.
					obj.name = c;
					levelText.text  = a.ToString();
					
					
				
				
		}	
		
	}
	
	void  On_SwipeEnd (Gesture gesture){
		
	
	}
	
	void  On_TouchStart (Gesture gesture){
		if (gesture.pickObject != null && ready) {
			   Debug.Log("Gesture"+gesture.pickObject);
			if(gesture.pickObject.name  =="droite")
			{
		
				// Pages stay between 0 and pagecount, the last car.
				if(page != pagecount)
				{
					page++;
					
					// Taps stay blocked until the tween started by hot calls readybis.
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
			else if(gesture.pickObject.name  =="BuyAll")
			{
		
				Debug.Log("J'achete Tous ce qui bouge");
				
				
				
				
		    }
			
			else if(gesture.pickObject.name  =="Buy")
			{
				
					if (son != null) 
				{
					son.Play();
				}
				
				// The purchase needs the flat 10000.
				if(GameManager.me.money >= 10000)
				{
					GameManager.me.car[page].igot = true;
					GameManager.me.money -= 10000;
					
					// int Random.Range excludes its upper bound, so the new car index is 0 to 2
					// and the material index is 0 to 9.
					GameManager.me.incar = Random.Range(0,3);
					GameManager.me.inmat = Random.Range(0,10);
					money.Text = GameManager.me.money.ToString();
					
					if(temp_car != null)
					{
						Destroy(temp_car);
					}
					temp_car = Instantiate(car, pos.transform.position, Quaternion.identity) as GameObject;
				}

	
		    }
		    	else if(gesture.pickObject.name  =="Start")
			{
				
				
			if (son != null) 
				{
					
					son.Play();
				}
				
				Application.LoadLevel(level);
			
				
		    }
			else{
				Debug.Log("J'ai cliqué on sais pas ou");
			}
			
	     }
	}
	
	public void unibill()
		{
			
			if (son != null) 
			{
					son.Play();
			}
		
		}
	

	/// <summary>
	/// Turns select_menu by a relative 360 degrees over 0.25 s; readybis clears the tap lock when
	/// the tween ends.
	/// </summary>
	void hot()
	{
		
		
	
		GameObject cam = GameObject.Find("select_menu");
			TweenParms parms = new TweenParms();
			parms.Prop("rotation", new Vector3 (0, 360,0), true);
			parms.Ease(EaseType.EaseOutQuart);
			parms.OnComplete(readybis);
			HOTween.To(cam.transform, 0.25f, parms);
		
	
		
		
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
