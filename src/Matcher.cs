/*
 * Wraps one value and checks it. Each matcher computes whether the value matched and passes that
 * through check, which applies any negation. When a failures list was given, check records a
 * message there.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

// Checks one value: each matcher returns its outcome and, for an expect, records a failure in the
// running spec.
public class Matcher
{
	object actual;
	List<string> failures;
	bool negated;

	public Matcher (object actual, List<string> failures)
	{
		// A SceneObject is looked up once, here, so later matchers test the object found now, or
		// null.
		this.actual = actual is SceneObject ? ((SceneObject) actual).getGameObject() : actual;
		this.failures = failures;
	}

	public Matcher @not ()
	{
		// A toggle, so calling not() twice cancels it.
		negated = !negated;
		return this;
	}

	public bool toBeTruthy ()
	{
		return check("toBeTruthy", "truthy", actual, RuntimeServices.ToBool(actual));
	}

	public bool toBeFalsy ()
	{
		return check("toBeFalsy", "falsy", actual, !RuntimeServices.ToBool(actual));
	}

	public bool toExist ()
	{
		return check("toExist", "an object", actual, actual != null);
	}

	public bool toEqual (object expected)
	{
		return check("toEqual", expected, actual, RuntimeServices.EqualityOperator(actual, expected));
	}

	public bool toHavePosition (object x, object y, object z, object tolerance = null)
	{
		Vector3 expected = new Vector3(Convert.ToSingle(x), Convert.ToSingle(y), Convert.ToSingle(z));
		Vector3 position = ((GameObject) actual).transform.position;
		// Each axis is compared on its own, and without a tolerance the match must be exact.
		float margin = Convert.ToSingle(tolerance ?? 0);
		bool near = Math.Abs(position.x - expected.x) <= margin && Math.Abs(position.y - expected.y) <= margin && Math.Abs(position.z - expected.z) <= margin;
		return check("toHavePosition", expected, position, near);
	}

	public bool toBeVisible ()
	{
		bool visible = ((GameObject) actual).renderer.enabled;
		return check("toBeVisible", "visible", visible ? "visible" : "hidden", visible);
	}

	public bool toBeHidden ()
	{
		bool visible = ((GameObject) actual).renderer.enabled;
		return check("toBeHidden", "hidden", visible ? "visible" : "hidden", !visible);
	}

	public bool toPass ()
	{
		return check("toPass", true, actual, RuntimeServices.ToBool(actual));
	}

	public bool toFail ()
	{
		return check("toFail", false, actual, !RuntimeServices.ToBool(actual));
	}

	bool check (string matcher, object expected, object got, bool matched)
	{
		// A negated matcher passes exactly when the plain check fails.
		bool outcome = matched != negated;
		if (!outcome && failures != null)
		{
			// Example: expect(1).toEqual(2) records "toEqual: expected 2, got 1".
			failures.Add(matcher + ": expected " + (negated ? "not " : "") + (expected ?? "null") + ", got " + (got ?? "null"));
		}
		return outcome;
	}
}
