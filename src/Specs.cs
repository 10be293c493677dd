/*
 * A spec suite for the Gunpowder base class that exercises that same framework: its matchers, its
 * scene helpers and the order in which its hooks and specs run. run nests describe and context
 * blocks whose bodies register it specs and beforeEach or afterEach hooks. A top-level beforeEach
 * loads the "test" scene for every spec. The matcher specs check each matcher both ways:
 * match(...) builds a result, and toPass or toFail asserts its outcome. The hook specs share
 * captured counters, so their expected numbers depend on the specs running in declaration order.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

/// <summary>
/// Serializable subclass of Gunpowder whose only real content is the spec tree built in run.
/// </summary>
[Serializable]
public class Specs : Gunpowder
{

	/// <summary>
	/// Builds the whole spec tree through nested lambdas; the describe bodies run when they are
	/// registered, while it bodies and hooks are stored as callables.
	/// </summary>
	public override void run ()
	{
		describe("gunpowder", new CompilerGenerated.VoidCallable(() => {
			beforeEach(new CompilerGenerated.VoidCallable(() => {
				// Registered at the outermost level, so it applies to every spec below, including
				// the nested ones.
				loadScene("test");
			}));
			describe("pending specs", new CompilerGenerated.VoidCallable(() => {
				// An it with no body marks a pending spec.
				it("will test something");
				// The body asserts that 1 equals 5, which cannot pass, so this spec stays harmless
				// only if xit keeps it from running.
				xit("is failing", new CompilerGenerated.VoidCallable(() => {
					// match wraps a value and the matcher returns a result; expect(...).toPass()
					// asserts that the result succeeded, and toFail() asserts the opposite.
					expect(match(1).toEqual(5)).toPass();
				}));
			}));
			describe("matchers", new CompilerGenerated.VoidCallable(() => {
				describe("toBeTruthy", new CompilerGenerated.VoidCallable(() => {
					it("is true", new CompilerGenerated.VoidCallable(() => {
						expect(match(true).toBeTruthy()).toPass();
						expect(match(false).toBeTruthy()).toFail();
					}));
					it("is not true", new CompilerGenerated.VoidCallable(() => {
						// @not() inverts the matcher that follows, so the pass and fail cases swap
						// compared with the spec above.
						expect(match(false).@not().toBeTruthy()).toPass();
						expect(match(true).@not().toBeTruthy()).toFail();
					}));
				}));
				describe("toBeFalsy", new CompilerGenerated.VoidCallable(() => {
					it("is false", new CompilerGenerated.VoidCallable(() => {
						expect(match(false).toBeFalsy()).toPass();
						expect(match(true).toBeFalsy()).toFail();
					}));
					it("is not false", new CompilerGenerated.VoidCallable(() => {
						expect(match(true).@not().toBeFalsy()).toPass();
						expect(match(false).@not().toBeFalsy()).toFail();
					}));
				}));
				describe("toExist", new CompilerGenerated.VoidCallable(() => {
					it("is null", new CompilerGenerated.VoidCallable(() => {
						// null is the case for missing objects: toExist must fail on it and its
						// negation must pass.
						expect(match(null).@not().toExist()).toPass();
						expect(match(null).toExist()).toFail();
					}));
					it("exists in scene", new CompilerGenerated.VoidCallable(() => {
						// Relies on the loaded scene containing an object named "box".
						expect(match(find("box")).toExist()).toPass();
						expect(match(find("box")).@not().toExist()).toFail();
					}));
				}));
				describe("toEqual", new CompilerGenerated.VoidCallable(() => {
					it("equals", new CompilerGenerated.VoidCallable(() => {
						expect(match(1).toEqual(1)).toPass();
						expect(match(1).toEqual(3)).toFail();
					}));
					it("does not equal", new CompilerGenerated.VoidCallable(() => {
						expect(match(3).@not().toEqual(1)).toPass();
						expect(match(1).@not().toEqual(1)).toFail();
					}));
				}));
				describe("toHavePosition", new CompilerGenerated.VoidCallable(() => {
					it("has the correct position", new CompilerGenerated.VoidCallable(() => {
						object box = find("box").getGameObject();
						// Dynamic-runtime form of box.transform.position = new Vector3(1, 2, 3):
						// get the transform, set position on it, then write the transform back.
						object transform = UnityRuntimeServices.GetProperty(box, "transform");
						RuntimeServices.SetProperty(transform, "position", new Vector3(1, 2, 3));
						// This write-back step follows every dynamic property set in this file and
						// keeps the change attached to the object it was read from.
						UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(box, "transform", transform) });
						expect(match(find("box")).toHavePosition(1, 2, 3)).toPass();
						// Same object and coordinates in a different order, so the matcher must
						// compare each axis on its own rather than the set of values.
						expect(match(find("box")).toHavePosition(3, 2, 1)).toFail();
					}));
					it("does not have the correct position", new CompilerGenerated.VoidCallable(() => {
						object box = find("box").getGameObject();
						object transform = UnityRuntimeServices.GetProperty(box, "transform");
						RuntimeServices.SetProperty(transform, "position", new Vector3(1, 2, 3));
						UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(box, "transform", transform) });
						expect(match(find("box")).@not().toHavePosition(3, 2, 1)).toPass();
						expect(match(find("box")).@not().toHavePosition(1, 2, 3)).toFail();
					}));
				}));
				describe("toBeVisible", new CompilerGenerated.VoidCallable(() => {
					it("is visible", new CompilerGenerated.VoidCallable(() => {
						object ball = find("ball").getGameObject();
						object renderer = UnityRuntimeServices.GetProperty(ball, "renderer");
						RuntimeServices.SetProperty(renderer, "enabled", true);
						UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(ball, "renderer", renderer) });
						expect(match(find("ball")).toBeVisible()).toPass();
						// The game object and renderer are fetched again before the second state
						// change instead of reusing the earlier references.
						ball = find("ball").getGameObject();
						renderer = UnityRuntimeServices.GetProperty(ball, "renderer");
						RuntimeServices.SetProperty(renderer, "enabled", false);
						UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(ball, "renderer", renderer) });
						// With the renderer disabled, toBeVisible on the same object must now
						// fail.
						expect(match(find("ball")).toBeVisible()).toFail();
					}));
					it("is not visible", new CompilerGenerated.VoidCallable(() => {
						object ball = find("ball").getGameObject();
						object renderer = UnityRuntimeServices.GetProperty(ball, "renderer");
						RuntimeServices.SetProperty(renderer, "enabled", false);
						UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(ball, "renderer", renderer) });
						expect(match(find("ball")).@not().toBeVisible()).toPass();
						ball = find("ball").getGameObject();
						renderer = UnityRuntimeServices.GetProperty(ball, "renderer");
						RuntimeServices.SetProperty(renderer, "enabled", true);
						UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(ball, "renderer", renderer) });
						// Mirrors the spec above: with the renderer enabled again, the negated
						// matcher must fail.
						expect(match(find("ball")).@not().toBeVisible()).toFail();
					}));
				}));
				describe("toBeHidden", new CompilerGenerated.VoidCallable(() => {
					it("is hidden", new CompilerGenerated.VoidCallable(() => {
						// toBeHidden uses "box" where the toBeVisible specs use "ball", but it is
						// driven by the same renderer.enabled switch.
						object box = find("box").getGameObject();
						object renderer = UnityRuntimeServices.GetProperty(box, "renderer");
						RuntimeServices.SetProperty(renderer, "enabled", false);
						UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(box, "renderer", renderer) });
						expect(match(find("box")).toBeHidden()).toPass();
						box = find("box").getGameObject();
						renderer = UnityRuntimeServices.GetProperty(box, "renderer");
						RuntimeServices.SetProperty(renderer, "enabled", true);
						UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(box, "renderer", renderer) });
						// Re-enabling the renderer must make toBeHidden fail, so both states are
						// checked in one spec.
						expect(match(find("box")).toBeHidden()).toFail();
					}));
					it("is not hidden", new CompilerGenerated.VoidCallable(() => {
						object box = find("box").getGameObject();
						object renderer = UnityRuntimeServices.GetProperty(box, "renderer");
						RuntimeServices.SetProperty(renderer, "enabled", true);
						UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(box, "renderer", renderer) });
						expect(match(find("box")).@not().toBeHidden()).toPass();
						box = find("box").getGameObject();
						renderer = UnityRuntimeServices.GetProperty(box, "renderer");
						RuntimeServices.SetProperty(renderer, "enabled", false);
						UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(box, "renderer", renderer) });
						expect(match(find("box")).@not().toBeHidden()).toFail();
					}));
				}));
			}));
			describe("helpers", new CompilerGenerated.VoidCallable(() => {
				describe("find", new CompilerGenerated.VoidCallable(() => {
					it("can find the game object", new CompilerGenerated.VoidCallable(() => {
						// find("box") must equal the object GameObject.Find returns for the same
						// name, and it must not equal the one found for "ball".
						expect(match(find("box")).toEqual(GameObject.Find("box"))).toPass();
						expect(match(find("box")).toEqual(GameObject.Find("ball"))).toFail();
					}));
				}));
				describe("move", new CompilerGenerated.VoidCallable(() => {
					it("moves forward", new CompilerGenerated.VoidCallable(() => {
						// The expected positions imply a start of about (1.6, 0.5, -13): forward
						// moves x by +0.5 to 2.1, backward by -0.5 to 1.1, right moves z to -12.5
						// and left to -13.5.
						move("forward", 100, new CompilerGenerated.ObjectCallable(() => expect(find("player")).toHavePosition(2.1f, 0.5f, -13f, 0.5f)));
					}));
					it("moves backwards", new CompilerGenerated.VoidCallable(() => {
						move("backward", 100, new CompilerGenerated.ObjectCallable(() => expect(find("player")).toHavePosition(1.1f, 0.5f, -13f, 0.5f)));
					}));
					it("moves right", new CompilerGenerated.VoidCallable(() => {
						// right and left change z rather than x, and y stays at 0.5 for every
						// direction.
						move("right", 100, new CompilerGenerated.ObjectCallable(() => expect(find("player")).toHavePosition(1.6f, 0.5f, -12.5f, 0.5f)));
					}));
					it("moves left", new CompilerGenerated.VoidCallable(() => {
						move("left", 100, new CompilerGenerated.ObjectCallable(() => expect(find("player")).toHavePosition(1.6f, 0.5f, -13.5f, 0.5f)));
					}));
					// Both moves run in one spec without a scene reload between them, so the
					// position carries over from the first move to the second.
					it("can run multiple movements in a single spec", new CompilerGenerated.VoidCallable(() => {
						move("backward", 100, new CompilerGenerated.ObjectCallable(() => expect(find("player")).toHavePosition(1.1f, 0.5f, -13f, 0.5f)));
						// The second move starts from where the first one ended: backward leaves x
						// at 1.1, then left moves z from -13 to -13.5.
						move("left", 100, new CompilerGenerated.ObjectCallable(() => expect(find("player")).toHavePosition(1.1f, 0.5f, -13.5f, 0.5f)));
					}));
				}));
				describe("pressButton", new CompilerGenerated.VoidCallable(() => {
					it("presses the \"control\" button", new CompilerGenerated.VoidCallable(() => {
						// Checks the starting state first, so the later toBeHidden shows what the
						// button press changed and not what the scene already held.
						expect(find("ball")).toBeVisible();
						// The check is passed as a callback and runs once the 500 press has
						// finished, not right away.
						pressButton("Fire1", 500, new CompilerGenerated.ObjectCallable(() => expect(find("ball")).toBeHidden()));
					}));
				}));
				describe("pressKey", new CompilerGenerated.VoidCallable(() => {
					it("presses the \"control\" key", new CompilerGenerated.VoidCallable(() => {
						expect(find("box")).toBeVisible();
						// Same pattern as the button spec, driven by the "h" key and the box
						// instead of Fire1 and the ball.
						pressKey("h", 500, new CompilerGenerated.ObjectCallable(() => expect(find("box")).toBeHidden()));
					}));
				}));
				describe("moveTo", new CompilerGenerated.VoidCallable(() => {
					it("moves the object to the correct location", new CompilerGenerated.VoidCallable(() => {
						// moveTo is called on the wrapper that find returns, and the checks below
						// read the real transform through getGameObject.
						find("ball").moveTo(0, 3, 2);
						// Each axis is read through a chain of dynamic property lookups and
						// compared with the value given to moveTo: x 0, y 3, z 2.
						expect(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(find("ball").getGameObject(), "transform"), "position"), "x")).toEqual(0);
						expect(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(find("ball").getGameObject(), "transform"), "position"), "y")).toEqual(3);
						expect(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(find("ball").getGameObject(), "transform"), "position"), "z")).toEqual(2);
					}));
				}));
				describe("waits", new CompilerGenerated.VoidCallable(() => {
					it("waits the specified time then runs the callback", new CompilerGenerated.VoidCallable(() => {
						// Adds a Rigidbody to the cylinder through a dynamic AddComponent call
						// before the wait starts.
						UnityRuntimeServices.Invoke(find("cylinder").getGameObject(), "AddComponent", new object[] { typeof(Rigidbody) }, typeof(MonoBehaviour));
						expect(find("plane")).toBeVisible();
						// The hidden check is deferred until after the 300 wait, while the visible
						// check above runs immediately.
						waits(300, new CompilerGenerated.ObjectCallable(() => expect(find("plane")).toBeHidden()));
					}));
				}));
			}));
			describe("resetting the scene", new CompilerGenerated.VoidCallable(() => {
				context("a spec finishes", new CompilerGenerated.VoidCallable(() => {
					// Both positions are read when this context body runs, during registration and
					// before either spec below.
					object originalBoxPosition = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(find("box").getGameObject(), "transform"), "position");
					object originalBallPosition = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(find("ball").getGameObject(), "transform"), "position");
					// This spec only changes state; it has no expectations of its own.
					it("moves the objects", new CompilerGenerated.VoidCallable(() => {
						find("box").moveTo(5, 5, 5);
						find("ball").moveTo(3, 3, 3);
					}));
					// Passes only if the moves made by the previous spec are undone between specs;
					// the outer beforeEach reloading "test" is the step shown that runs between
					// them.
					it("resets the objects", new CompilerGenerated.VoidCallable(() => {
						expect(find("box")).toHavePosition(UnityRuntimeServices.GetProperty(originalBoxPosition, "x"), UnityRuntimeServices.GetProperty(originalBoxPosition, "y"), UnityRuntimeServices.GetProperty(originalBoxPosition, "z"));
						expect(find("ball")).toHavePosition(UnityRuntimeServices.GetProperty(originalBallPosition, "x"), UnityRuntimeServices.GetProperty(originalBallPosition, "y"), UnityRuntimeServices.GetProperty(originalBallPosition, "z"));
					}));
				}));
			}));
			describe("beforeEach", new CompilerGenerated.VoidCallable(() => {
				// A plain local captured by every closure below, so its value carries over from
				// spec to spec and is not touched by scene loading.
				int count = 0;
				// checked(count++) returns the old value only because IntCallable needs an int;
				// the side effect is what matters.
				beforeEach(new CompilerGenerated.IntCallable(() => {
					return checked(count++);
				}));
				it("increments the number", new CompilerGenerated.ObjectCallable(() => {
					// Trace from 0: first spec, outer hook gives 1.
					return expect(count).toEqual(1);
				}));
				describe("nested beforeEach", new CompilerGenerated.VoidCallable(() => {
					// This hook runs only for the nested spec and after the outer one: 1 goes to 2
					// and back to 1.
					beforeEach(new CompilerGenerated.IntCallable(() => {
						return checked(count--);
					}));
					it("increments and decrements the number", new CompilerGenerated.ObjectCallable(() => {
						return expect(count).toEqual(1);
					}));
				}));
				it("increments the number again", new CompilerGenerated.ObjectCallable(() => {
					// The outer hook then gives 2 and later 3, which only holds if the nested spec
					// ran in between and left count at 1.
					return expect(count).toEqual(2);
				}));
				it("increments the number yet again", new CompilerGenerated.ObjectCallable(() => {
					return expect(count).toEqual(3);
				}));
			}));
			describe("afterEach", new CompilerGenerated.VoidCallable(() => {
				// afterEach changes count after each spec has checked it, so every spec sees the
				// result of the earlier specs' hooks.
				int count = 3;
				afterEach(new CompilerGenerated.IntCallable(() => {
					return checked(count--);
				}));
				it("does not change the number", new CompilerGenerated.ObjectCallable(() => {
					// Trace from 3: the first spec sees 3, then the outer afterEach leaves 2.
					return expect(count).toEqual(3);
				}));
				describe("nested afterEach", new CompilerGenerated.VoidCallable(() => {
					afterEach(new CompilerGenerated.IntCallable(() => {
						// For nested specs the outer -- and inner ++ cancel out, so count stays at
						// 2 for both of them whichever hook runs first.
						return checked(count++);
					}));
					it("decrements the number", new CompilerGenerated.ObjectCallable(() => {
						return expect(count).toEqual(2);
					}));
					it("increments and decrements the number", new CompilerGenerated.ObjectCallable(() => {
						return expect(count).toEqual(2);
					}));
				}));
				it("decrements the number again", new CompilerGenerated.ObjectCallable(() => {
					return expect(count).toEqual(2);
				}));
				it("decrements the number yet again", new CompilerGenerated.ObjectCallable(() => {
					// "decrements the number again" sees 2 and leaves 1, which this spec then
					// sees.
					return expect(count).toEqual(1);
				}));
			}));
			context("using beforeEach and afterEach together", new CompilerGenerated.VoidCallable(() => {
				// Trace from 4: every spec at this level is raised by one before it runs and
				// lowered by one after, so count returns to 4 between specs.
				int count = 4;
				beforeEach(new CompilerGenerated.IntCallable(() => {
					return checked(count++);
				}));
				afterEach(new CompilerGenerated.IntCallable(() => {
					return checked(count--);
				}));
				it("increments the number", new CompilerGenerated.ObjectCallable(() => {
					return expect(count).toEqual(5);
				}));
				describe("nested beforeEach and afterEach", new CompilerGenerated.VoidCallable(() => {
					// The inner afterEach is declared before its beforeEach; the expected values
					// do not depend on that order because the hooks only add and subtract 1.
					afterEach(new CompilerGenerated.IntCallable(() => {
						return checked(count--);
					}));
					beforeEach(new CompilerGenerated.IntCallable(() => {
						return checked(count++);
					}));
					it("increments the number", new CompilerGenerated.ObjectCallable(() => {
						// For nested specs both beforeEach hooks run: 4 to 5 to 6, and both
						// afterEach hooks bring it back to 4, so the second nested spec also sees
						// 6.
						return expect(count).toEqual(6);
					}));
					it("keeps the number the same", new CompilerGenerated.ObjectCallable(() => {
						return expect(count).toEqual(6);
					}));
				}));
				it("decrements the number", new CompilerGenerated.ObjectCallable(() => {
					// Back at the outer level only one pair of hooks applies, so 4 becomes 5 and
					// the later outer spec sees 5 again.
					return expect(count).toEqual(5);
				}));
				it("keeps the number the same", new CompilerGenerated.ObjectCallable(() => {
					return expect(count).toEqual(5);
				}));
			}));
		}));
	}

	/// <summary>
	/// Empty override of the base Main; all the specs are declared in run.
	/// </summary>
	public override void Main ()
	{
	}

}
