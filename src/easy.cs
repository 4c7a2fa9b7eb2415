using UnityEngine;

/// <summary>
/// The player's shooting script, as far as the target check needs it: the target it shoots at.
/// </summary>
public class easy : MonoBehaviour
{
	public static easy me;

	public GameObject Shoot_Target;

	void Awake ()
	{
		me = this;
	}
}
