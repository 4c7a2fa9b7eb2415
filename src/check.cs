using UnityEngine;

public class check : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		
		
		
	}
	
	
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Stay reassigns the target every physics step. After an exit clears it, a Robot still inside
	/// is picked up again on the next step.
	/// </summary>
	public void OnTriggerStay(Collider other) 
	{
		if (other.tag == "Robot") 
		{
			easy.me.Shoot_Target= other.gameObject;
		}
		
	}
	
	public void OnTriggerExit(Collider other) 
		{
			if (other.tag == "Robot") 
			{
				easy.me.Shoot_Target= null;
			}
			
	}
}
