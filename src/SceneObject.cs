using UnityEngine;

// An object of the loaded level, found by its name.
public class SceneObject
{
	string name;

	public SceneObject (string name)
	{
		this.name = name;
	}

	public GameObject getGameObject ()
	{
		return GameObject.Find(name);
	}

	public void moveTo (float x, float y, float z)
	{
		getGameObject().transform.position = new Vector3(x, y, z);
	}
}
