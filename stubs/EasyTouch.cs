// Small working replacement of the touch-input asset, which can't be had here: the Gesture it hands
// to the scripts, and its dispatch of On_TouchStart and On_SwipeEnd to every active script in the scene.
using System.Linq;
using UnityEngine;

public enum SwipeType { None, Left, Right, Up, Down }

public class Gesture
{
	public GameObject pickObject;
	public SwipeType swipe;
}

public static class TouchInput
{
	/// <summary>A finger on obj, or on nothing. Like the asset's raycast, it picks obj only while obj is
	/// active and its collider enabled.</summary>
	public static void Touch (GameObject obj)
	{
		var picked = obj != null && obj.activeInHierarchy && obj.collider != null && obj.collider.enabled;
		Send("On_TouchStart", new Gesture { pickObject = picked ? obj : null });
	}

	public static void Swipe (SwipeType swipe) { Send("On_SwipeEnd", new Gesture { swipe = swipe }); }

	static void Send (string message, Gesture gesture)
	{
		foreach (var g in Engine.objects.ToList())
			if (g.live)
				g.SendMessage(message, gesture);
	}
}
