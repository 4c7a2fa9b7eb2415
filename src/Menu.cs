/*
 * Main menu that turns taps on named scene objects into scene loads, external pages or GameManager
 * calls. Start finds the panels by name, hides the multiplayer panel, reads the promo address,
 * starts GameManager's remote-config coroutine and then go, which sets ready after a short delay.
 * On_TouchStart ignores taps until ready is set, then dispatches on the picked object's name.
 * Renaming a scene object therefore disconnects its button. Most branches write game state to the
 * GameManager singleton before they load a scene.
 */
using UnityEngine;
using System.Collections;

public  class Menu : MonoBehaviour
{

	
	private GameObject unibill;
	/// <summary>
	/// Every object tagged "Player" when Start runs; a Match tap destroys them all before loading.
	/// </summary>
	private GameObject[] bouton;
	 string urlmarket;
	public GameObject join; 

	public GameObject info; 

	public GameObject create;
	public GameObject multi;
	public GameObject solo;
	public EasyFontTextMesh infotext;
	public string level;

	/// <summary>
	/// Stays false until go finishes, about 0.1 s after Start, so taps made during scene setup are
	/// dropped.
	/// </summary>
	private bool ready;

	void  Start (){
		
		
		// These lookups overwrite whatever was assigned in the inspector; if "multimenu" is
		// absent, multi is null and the SetActive call below throws.
		bouton = GameObject.FindGameObjectsWithTag("Player");
		join = GameObject.Find("join");
		info  = GameObject.Find("info");
		create  = GameObject.Find("create");
		multi  = GameObject.Find("multimenu");
		solo  = GameObject.Find("solo");
		
		multi.SetActive(false);
		
		// Read once here, so a promo address that GameManager receives later is not seen by the
		// promo button.
		urlmarket  = GameManager.me.AutoPromoMarketUrl;
		
		GameManager.me.StartCoroutine("GetDistantConfig");
		
		StartCoroutine(go());
		
	}
	
	
	IEnumerator go()
	{
		yield return  new WaitForSeconds(0.1f);
		
		Debug.Log("ok");
		ready = true;
		
	}
	
	void  menuintro (){
		
		for(int a = 0;a<bouton.Length;a++)
		{
			
		}
	}
	
	void  On_TouchStart (Gesture gesture){
		if (gesture.pickObject != null && ready) {		
			if(gesture.pickObject.name  =="1")
			{
				
				
			}

			else if(gesture.pickObject.name  =="start")
			{
				
				
			  	// Start only acts in the scene named Menu; Application.LoadLevel takes effect at
			  	// the end of the frame, so the chart flag below is still set first.
			  	if (Application.loadedLevelName == "Menu") 
				{
  									 
							
					Application.LoadLevel("CarSelect");	
					GameManager.me.chart = true;
				}
				
				
			}
			
			else if(gesture.pickObject.name  =="Match")
			{
				
					// Match starts a single run: it leaves cup mode, zeroes the score and begins
					// at level 1 of the scene named in level.
					GameManager.me.coupe = 0;
					GameManager.me.now_score = 0;
					GameManager.me.now_level = 1;
					for(int a = 0;a<bouton.Length;a++)
					{
						
						Destroy(bouton[a]);
						
					}

								                infotext.Text = "Loading";
				Application.LoadLevel(level);
								
				
				
			}
			
				else if(gesture.pickObject.name  =="matchfinal")
			{
				
				// matchfinal starts cup mode: it resets inlevel, empties the four bracket lists
				// and takes list_match from list_matchbase before the Select scene loads.
				GameManager.me.inlevel = 0;
				GameManager.me.coupe = 1;
            	GameManager.me.seize.Clear();
		 		GameManager.me.huit.Clear();
		 		GameManager.me.quatre.Clear();
		 		GameManager.me.demi.Clear();
				
				GameManager.me.list_match = GameManager.me.list_matchbase;

				Application.LoadLevel("Select");
				
				
			}
			
		  else if(gesture.pickObject.name  =="rank")
			{
					
					Application.LoadLevel("Ranking");
		
				
				
			}
			
				else if(gesture.pickObject.name  =="facebook")
			{
				
				Application.OpenURL ("https://www.facebook.com/pages/GarvaRo/175402839194156");
				
				
			}
			
				else if(gesture.pickObject.name  =="twiter")
			{
				
				Application.OpenURL ("https://twitter.com/GarvaRo");
				
				
			}
			
			
				else if(gesture.pickObject.name  =="chart")
			{
			GameManager.me.chartshow();
				
				
			}
				else if(gesture.pickObject.name  =="admob")
			{
				
			
			GameManager.me.admobshow();
				
					
				
				
			}
			else if(gesture.pickObject.name  =="more")
			{
				
			Application.OpenURL ("http://www.garvaro.example");
				
				
			}
			
				else if(gesture.pickObject.name  =="promo")
			{
				
					
				Application.OpenURL (urlmarket);
				
				
			}
			else if(gesture.pickObject.name  =="info"){

				
			}
			else if(gesture.pickObject.name  =="blue"){
				
				// Swaps the solo panel for the multiplayer one; nothing here swaps them back.
				multi.SetActive(true);
				solo.SetActive(false);
				
			}
			else if(gesture.pickObject.name  =="rate"){
				
				Application.OpenURL ("https://play.google.com/store/apps/developer?id=Poo+and+Play");
				
			}
			else if(gesture.pickObject.name  =="heyzap"){
				
				
			}
			
		}
	}
}
