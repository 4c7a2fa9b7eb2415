/*
 * Level button on the map, named by its level number. Start shows GameManager.me.lvl[level] as the
 * score and hides obj when that value is 0. Level 1 is always open. Any other level is open, with
 * its collider on and padlock hidden, only when the previous level's entry is nonzero.
 */
using UnityEngine;

public class Menu_info : MonoBehaviour
{

	public GameObject obj;
	
	public EasyFontTextMesh txt_score;
	public EasyFontTextMesh txt_level;
	
	public GameObject cadena;
	
	void  Start ()
	{
		txt_score = transform.Find("txt_score").GetComponent<EasyFontTextMesh>();
		
		if(GameManager.me.lvl[int.Parse(gameObject.name)] != 0 )
		{
			
				obj.SetActive(true);
				txt_score.Text = GameManager.me.lvl[int.Parse(gameObject.name)].ToString();
		}
		else
		{			
			obj.SetActive(false);
			txt_score.Text = "";
			
		}
		
		transform.Find("txt_level").GetComponent<EasyFontTextMesh>().Text = name;
		
		if(int.Parse(gameObject.name) != 1 )
		{
			
			// Example: button "5" reads lvl[5] for its score and lvl[4] for its lock, so lvl needs
			// an index for every level number.
			if(GameManager.me.lvl[int.Parse(gameObject.name)-1] != 0 )
			{
				collider.enabled = true;
				cadena.SetActive(false);
			}
			else
			{
				collider.enabled = false;
				cadena.SetActive(true);
			}
		
		}
		else
		{
			collider.enabled = true;
			cadena.SetActive(false);
		}
	}
	

		
	// Update is called once per frame
	void  Update ()
	{
	}

}
