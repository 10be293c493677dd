using System;
using UnityEngine;

// The host's part, which Unity plays in a game: loads the scene "test", starts a suite on an
// object of its own and plays frames until the suite has finished.
public static class Program
{
	public static int Main ()
	{
		return play(typeof(Specs)).failed > 0 ? 1 : 0;
	}

	public static Gunpowder play (Type suite)
	{
		Application.levels["test"] = TestScene.build;
		Application.LoadLevel("test");
		Gunpowder runner = (Gunpowder) new GameObject("specs").AddComponent(suite);
		while (!runner.finished)
		{
			Application.PlayFrame();
		}
		return runner;
	}
}
