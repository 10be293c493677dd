// Stand-in for the Unity scene "test" that the specs load: no scene file, the level is built in
// code, with plain reactions to the input that the specs hold.
using UnityEngine;

public class TestScene : MonoBehaviour
{
	public static void build ()
	{
		place("box", -3, 0.5f, -10);
		place("ball", -1, 0.5f, -10);
		place("player", 1.6f, 0.5f, -13).AddComponent(typeof(TestScene));
		place("cylinder", 4, 0.25f, -10);
		place("plane", 0, 0, -10);
	}

	static GameObject place (string name, float x, float y, float z)
	{
		GameObject placed = new GameObject(name);
		placed.AddComponent(typeof(Renderer));
		placed.transform.position = new Vector3(x, y, z);
		return placed;
	}

	// The player walks 7.5 units a second, the ball hides while "Fire1" is held, the box while
	// "h" is, and the plane once the cylinder has fallen to it.
	void Update ()
	{
		float step = 7.5f * Time.deltaTime;
		Vector3 position = transform.position;
		transform.position = new Vector3(position.x + Gunpowder.getAxis("Vertical") * step, position.y, position.z + Gunpowder.getAxis("Horizontal") * step);
		GameObject.Find("ball").renderer.enabled = !Gunpowder.getButton("Fire1");
		GameObject.Find("box").renderer.enabled = !Gunpowder.getKey("h");
		GameObject plane = GameObject.Find("plane");
		if (GameObject.Find("cylinder").transform.position.y <= plane.transform.position.y)
		{
			plane.renderer.enabled = false;
		}
	}
}
