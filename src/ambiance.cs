/*
 * Sets one MatCap texture on obj's shared material: index 0, or any index in colormat when random
 * is on. Every renderer sharing that material changes with it.
 */
using UnityEngine;

public class ambiance : MonoBehaviour
{
	
	public Color[] collight;
	public Color[] colambiance;
	public Color[] colfog;
	public Material[] mat;
	public Material[] sky;
	
	public Light light;
	
	
	public  bool random;
	
	
	public Material matmap;
	
	public Texture2D[] colormat;
	
	public GameObject obj;
	
	// Use this for initialization
	void  Start ()
	{
	
		var r = 0;
		
		
		if(random)
		{
		
			r = Random.Range(0,colormat.Length);
			
		}

		obj.renderer.sharedMaterial.SetTexture("_MatCap",colormat[r]);
		Debug.Log("rand"+r);
	
	}
	
	// Update is called once per frame
	void  Update ()
	{
	}
}
