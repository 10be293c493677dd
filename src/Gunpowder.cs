/*
 * Runs a suite of specs one at a time across frames. run() registers suites, specs and hooks; then
 * each Update either begins the next spec (before hooks outermost first, then its body) or plays
 * the input steps that spec has queued. Game code reads the held input through getAxis, getButton
 * and getKey. Once the queue is empty, the spec ends: its after hooks run innermost first, then it
 * is tallied and logged. attempt catches any exception from these, fails the running spec and
 * empties its queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The base class of a spec suite. run() declares the specs; once started, the runner plays them
// one at a time across frames and reports each with Debug.Log.
[Serializable]
public class Gunpowder : MonoBehaviour
{
	/// <summary>
	/// The host reads these tallies once finished is set, which begin does after the last spec.
	/// </summary>
	public int passed;
	public int failed;
	public int pending;
	public bool finished;

	// The step that holds its input now, for the game code to read.
	static Step holding;

	/// <summary>
	/// The innermost describe being declared, meaningful only while run() executes.
	/// </summary>
	Suite suite;
	List<Spec> specs = new List<Spec>();
	int next;
	/// <summary>
	/// Null between specs, which is what makes Update begin the next one.
	/// </summary>
	Spec spec;
	/// <summary>
	/// Input steps queued by the running spec's body and callbacks, played front first.
	/// </summary>
	List<Step> steps = new List<Step>();

	public virtual void run ()
	{
	}

	public virtual void Main ()
	{
	}

	public void Start ()
	{
		// Keeps the runner when a spec or hook loads a level.
		DontDestroyOnLoad(gameObject);
		run();
	}

	public void Update ()
	{
		if (finished)
		{
			return;
		}
		if (spec == null)
		{
			begin();
		}
		else
		{
			advance();
		}
		// Checked after both branches, so a spec that queued no step ends on the frame it began.
		if (spec != null && steps.Count == 0)
		{
			end();
		}
	}

	public void describe (string name, CompilerGenerated.VoidCallable body)
	{
		// Pushes a suite whose name already carries its parents' names, and pops it once the body
		// has declared its contents.
		suite = new Suite { name = named(name), parent = suite };
		body();
		suite = suite.parent;
	}

	public void context (string name, CompilerGenerated.VoidCallable body)
	{
		describe(name, body);
	}

	public void it (string name)
	{
		it(name, (CompilerGenerated.VoidCallable) null);
	}

	public void it (string name, CompilerGenerated.VoidCallable body)
	{
		// Hooks are found through the suite at run time, so a hook declared after this it still
		// applies.
		specs.Add(new Spec { name = named(name), suite = suite, body = body });
	}

	public void it (string name, CompilerGenerated.ObjectCallable body)
	{
		// Wrapped so the body's return value, such as a matcher outcome, is dropped.
		it(name, new CompilerGenerated.VoidCallable(() => body()));
	}

	public void xit (string name, CompilerGenerated.VoidCallable body)
	{
		// The body is not kept, so the spec counts as pending.
		it(name);
	}

	public void beforeEach (CompilerGenerated.VoidCallable hook)
	{
		suite.befores.Add(hook);
	}

	public void beforeEach (CompilerGenerated.IntCallable hook)
	{
		beforeEach(new CompilerGenerated.VoidCallable(() => hook()));
	}

	public void afterEach (CompilerGenerated.IntCallable hook)
	{
		suite.afters.Add(new CompilerGenerated.VoidCallable(() => hook()));
	}

	public Matcher expect (object actual)
	{
		// With no spec running, nothing is recorded and only the returned bool tells the outcome.
		return new Matcher(actual, spec == null ? null : spec.failures);
	}

	public Matcher match (object actual)
	{
		return new Matcher(actual, null);
	}

	public SceneObject find (string name)
	{
		return new SceneObject(name);
	}

	public void loadScene (string name)
	{
		Application.LoadLevel(name);
	}

	public void move (string direction, float ms, CompilerGenerated.ObjectCallable callback)
	{
		bool vertical = direction == "forward" || direction == "backward";
		// forward and backward give Vertical 1 and -1, right and left give Horizontal 1 and -1,
		// and any other word holds Horizontal at 0.
		float value = direction == "forward" || direction == "right" ? 1 : direction == "backward" || direction == "left" ? -1 : 0;
		steps.Add(new Step { axis = vertical ? "Vertical" : "Horizontal", value = value, duration = ms, callback = callback });
	}

	public void pressButton (string name, float ms, CompilerGenerated.ObjectCallable callback)
	{
		steps.Add(new Step { button = name, duration = ms, callback = callback });
	}

	public void pressKey (string name, float ms, CompilerGenerated.ObjectCallable callback)
	{
		steps.Add(new Step { key = name, duration = ms, callback = callback });
	}

	public void waits (float ms, CompilerGenerated.ObjectCallable callback)
	{
		steps.Add(new Step { duration = ms, callback = callback });
	}

	public static float getAxis (string name)
	{
		// Only the axis of the held step is overridden; any other axis falls through to Input.
		return holding != null && holding.axis == name ? holding.value : Input.GetAxis(name);
	}

	public static bool getButton (string name)
	{
		return holding != null && holding.button == name || Input.GetButton(name);
	}

	public static bool getKey (string name)
	{
		return holding != null && holding.key == name || Input.GetKey(name);
	}

	string named (string name)
	{
		// Example: it("passes after them") inside describe("errors") is named "errors passes after
		// them".
		return suite == null ? name : suite.name + " " + name;
	}

	// The describes around the running spec, the outermost first.
	List<Suite> suites ()
	{
		List<Suite> found = new List<Suite>();
		for (Suite around = spec.suite; around != null; around = around.parent)
		{
			// Inserting at the front while walking outwards leaves the outermost suite first.
			found.Insert(0, around);
		}
		return found;
	}

	void begin ()
	{
		if (next == specs.Count)
		{
			finished = true;
			Debug.Log(passed + " passed, " + failed + " failed, " + pending + " pending");
			return;
		}
		spec = specs[next++];
		if (spec.body == null)
		{
			pending++;
			Debug.Log("pending: " + spec.name);
			spec = null;
			return;
		}
		// A single attempt covers the hooks and the body, so an exception in a hook skips the
		// body.
		attempt(() => {
			foreach (Suite around in suites())
			{
				around.befores.ForEach(hook => hook());
			}
			spec.body();
		});
	}

	// Holds the input of the first queued step and, once its time is up, calls it back.
	void advance ()
	{
		Step step = steps[0];
		holding = step;
		// Durations are in milliseconds. At 0.02 s frames, a 100 ms step reaches 20, 40, 60, 80
		// and then 100, so it calls back on the fifth frame.
		step.elapsed += Time.deltaTime * 1000;
		if (step.elapsed < step.duration)
		{
			return;
		}
		// Released before the callback, so a step that the callback queues starts holding on the
		// next frame.
		holding = null;
		steps.RemoveAt(0);
		attempt(() => step.callback());
	}

	void end ()
	{
		List<Suite> around = suites();
		around.Reverse();
		// If one after hook throws, the hooks left after it are skipped.
		attempt(() => around.ForEach(described => described.afters.ForEach(hook => hook())));
		if (spec.failures.Count == 0)
		{
			passed++;
			Debug.Log("passed: " + spec.name);
		}
		else
		{
			failed++;
			Debug.Log("failed: " + spec.name);
			spec.failures.ForEach(failure => Debug.Log("  " + failure));
		}
		spec = null;
	}

	// An exception fails the running spec with its message and drops its queued steps.
	void attempt (CompilerGenerated.VoidCallable action)
	{
		try
		{
			action();
		}
		catch (Exception e)
		{
			spec.failures.Add(e.Message);
			// Emptying the queue lets Update end the spec on this frame.
			steps.Clear();
		}
	}

	class Suite
	{
		public string name;
		public Suite parent;
		public List<CompilerGenerated.VoidCallable> befores = new List<CompilerGenerated.VoidCallable>();
		public List<CompilerGenerated.VoidCallable> afters = new List<CompilerGenerated.VoidCallable>();
	}

	class Spec
	{
		public string name;
		public Suite suite;
		public CompilerGenerated.VoidCallable body;
		public List<string> failures = new List<string>();
	}

	class Step
	{
		public string axis;
		public float value;
		public string button;
		public string key;
		public float duration;
		public float elapsed;
		public CompilerGenerated.ObjectCallable callback;
	}
}
