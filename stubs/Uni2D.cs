// Stand-in for the Uni2D sprite component: the game only sets its vertex colour.
using UnityEngine;

public class Uni2DSprite : MonoBehaviour
{
	public Color VertexColor = Color.white;
}
