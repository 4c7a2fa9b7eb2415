// Stand-in for the text-mesh asset, which can't be had here: a script that holds the text it would draw.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text;
}
