/*
 * Level map. Start hides the left arrow, runs wait2 to lay out 23 grids of 10 buttons (levels 1 to
 * 230) under Map, and sets ready after 0.4 s. LateUpdate shows each arrow according to page and
 * pagecount. Swipes change page with a spin of select_menu, and arrow taps slide this object 10
 * units. Any other tapped object counts as a level button: its name is parsed as the level number
 * and newlevel is loaded.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MenuMap : MonoBehaviour {
	
	/* 
	Ecran qui affiche les infos du level
	*/
	public int page;
	public int pagecount;
	
	public GameObject bt_droite;
	public GameObject bt_gauche;
	public AudioSource son;
	private GameObject BuyAll;
	
	private GameObject bt_start;
	public EasyFontTextMesh txt;
	
	private GameObject image;
	
	public float largeurBT;
	public float hauteurBT;
	public float nbCol;
	public float nbBt;
	public float bx;
	public float by;
	
	public GameObject bouton;
	
	public GameObject Map;
	public bool ihave_select;
	
	/// <summary>
	/// Starts true, so taps are accepted before Start's 0.4 s wait ends; wait, hot and the tweens
	/// switch it off and back on.
	/// </summary>
	public bool ready = true;
	public bool create = true;
	// Use this for initialization

	
IEnumerator  Start (){
		
		
		
		bt_gauche.SetActive(false);
		
		
			// wait2 runs as its own coroutine, so the grid build and the 0.4 s wait below do not
			// hold each other up.
			StartCoroutine("wait2");
		
		
		
		yield return new WaitForSeconds(0.4f);
	  	ready = true;
	}
	
	
	
	 IEnumerator wait2()
     {
     	
    	 yield return new WaitForSeconds(0.01f);
		
		if(create == true)
		{
			
				// Each call lays out 5 columns 2 units apart and 2 rows 1.5 apart, so a block is
				// 10 units wide. Blocks start 10 units apart and tile without gaps; buttons 21 to
				// 30 begin at x=16. This width matches the 10-unit slide in hot_cam.
				createGridMenu(2f,1.5f,5,10,-4f,1,0);
				createGridMenu(2f,1.5f,5,10,6f,1,10);
				createGridMenu(2f,1.5f,5,10,16f,1,20);
				createGridMenu(2f,1.5f,5,10,26f,1,30);
				createGridMenu(2f,1.5f,5,10,36f,1,40);
				createGridMenu(2f,1.5f,5,10,46f,1,50);
				createGridMenu(2f,1.5f,5,10,56f,1,60);
				createGridMenu(2f,1.5f,5,10,66f,1,70);
				createGridMenu(2f,1.5f,5,10,76f,1,80);
				createGridMenu(2f,1.5f,5,10,86f,1,90);
				createGridMenu(2f,1.5f,5,10,96f,1,100);
				createGridMenu(2f,1.5f,5,10,106f,1,110);
				createGridMenu(2f,1.5f,5,10,116f,1,120);
				createGridMenu(2f,1.5f,5,10,126f,1,130);
				createGridMenu(2f,1.5f,5,10,136f,1,140);
				createGridMenu(2f,1.5f,5,10,146f,1,150);
				createGridMenu(2f,1.5f,5,10,156f,1,160);
				createGridMenu(2f,1.5f,5,10,166f,1,170);
				createGridMenu(2f,1.5f,5,10,176f,1,180);
				createGridMenu(2f,1.5f,5,10,186f,1,190);
				createGridMenu(2f,1.5f,5,10,196f,1,200);
				createGridMenu(2f,1.5f,5,10,206f,1,210);
				createGridMenu(2f,1.5f,5,10,216f,1,220);
			
		}
  
     }
	
	
	void LateUpdate()
	{
		// The left arrow is hidden on page 0 and the right arrow once page reaches pagecount; this
		// is re-checked every frame.
		if(page !=0)
		{
		 bt_gauche.SetActive(true);
				
		}
		else
		{
						 bt_gauche.SetActive(false);
			
		}
		
		if(pagecount <= page)
		{
		bt_droite.SetActive(false);	
		
		}
		else
		{
		bt_droite.SetActive(true);	
			
		}
		
	
		
	}
	
	void createGridMenu(float largeurBT,float hauteurBT,float nbCol,float nbBt,float bx, float by,float page){
		
		int nbLine = int.Parse(nbCol.ToString());				
					
		for (int i = 0; i < nbBt; i++) {
 
           float x = bx + (largeurBT * (i % nbLine));
          float y = by - (hauteurBT*  (i / nbLine));					
					
			GameObject bt1 = Instantiate(bouton, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
					float a = i+1+page;
					var c = a.ToString();
					bt1.name = c;
					// Parenting to Map lets a single Map.SetActive(false) hide every level button.
					bt1.transform.parent = Map.transform;
					
					
				
				
		}	
		
	}
	
	
	
	void  On_SwipeEnd (Gesture gesture){
		
			if(ready == true)
			{
				Debug.Log(gesture.swipe);
			    // The swipe direction is compared by its enum name; a left swipe moves to the next
			    // page, a right swipe to the previous one.
			    if(gesture.swipe.ToString()=="Left") 
				{
			    	
			    	if(page != pagecount)
			    	{
			    					    		
			    		page++;
			    		ready = false;
			    		hot();
			    	}
				}
				else if(gesture.swipe.ToString()=="Right")
				{
					
			    	if(page != 0)
			    	{
			    		page--;
			    		
			    		ready = false;
			    		hot();
			    	}
			    }
			}
	
	}
	
	void  On_TouchStart (Gesture gesture){
		if (gesture.pickObject != null && ready) {			
			// Arrow taps do not check bounds here; LateUpdate hides droite at pagecount and gauche
			// at page 0.
			if(gesture.pickObject.name  =="droite")
			{
		
				hot_cam(10);
				// wait clears ready at once and restores it after 1 s, the same length as the
				// slide tween, whose completion also sets it.
				StartCoroutine("wait");
				page++;
			  
			}
			else if(gesture.pickObject.name  =="gauche")
			{
		
				hot_cam_gauche(10);
				StartCoroutine("wait");
				page--;
		    }
		    else
		    {
		    	// Map is hidden and "Loading" shown before loading; a tapped object whose name is
		    	// not an integer makes int.Parse throw.
		    	Map.SetActive(false);
		    			 txt.Text = "Loading";
		    	GameManager.me.inlevel = int.Parse(gesture.pickObject.name);
		    	Application.LoadLevel("newlevel");
		    }
	     }
	}
	
	void hot()
	{
		GameObject cam = GameObject.Find("select_menu");
			TweenParms parms = new TweenParms();
			parms.Prop("rotation", new Vector3 (0, 360,0), true);
			parms.Ease(EaseType.EaseOutQuart);
			parms.OnComplete(readybis);
			
			// on appel la fonction readybis pour mettre ready a true
			HOTween.To(cam.transform, 1.5f, parms);
	}

	void hot_cam(float plus)
	{
		
		TweenParms parms2 = new TweenParms();
			// With relative set to false the target is absolute: x moves by plus, while y is
			// forced to 0 and z to -10.
			parms2.Prop("position", new Vector3(transform.position.x+plus,0,-10), false);
			parms2.Ease(EaseType.EaseInOutBounce);
			parms2.OnComplete(readybis);
			
		HOTween.To(transform, 1, parms2);
	}
	
	void hot_cam_gauche(float plus)
	{
		Debug.Log("read");
		TweenParms parms = new TweenParms();
			parms.Prop("position", new Vector3(transform.position.x-plus,0,-10), false);
			parms.Ease(EaseType.EaseInOutBounce);
			parms.OnComplete(readybis);
			
		HOTween.To(transform, 1, parms);
	}
	void readybis()
	{
			Debug.Log("read");
			ready = true;
		
	}
	
	IEnumerator wait()
	{
		ready = false;
		
		yield return new WaitForSeconds(1);
		
		ready = true;
	}

}
