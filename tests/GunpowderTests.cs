/*
 * Plays spec suites through the example's host and checks the counts and the logged lines. play
 * captures everything Debug.Log writes while a suite runs.
 */
using System;
using System.IO;
using Xunit;

// One class, as the engine stand-in's state is static.
public class GunpowderTests
{
	[Fact]
	public void SpecsRunAsTheExampleRunsThem ()
	{
		string report = play(typeof(Specs), 40, 0, 2);
		Assert.Contains("40 passed, 0 failed, 2 pending", report);
	}

	[Fact]
	public void FailuresAndErrorsFailTheirSpecAndTheRunGoesOn ()
	{
		// One spec fails an expectation, one fails by the exception LoadLevel throws, and the last
		// still passes, so a failure does not stop the run.
		string report = play(typeof(ErrorSpecs), 1, 2, 0);
		Assert.Contains("failed: errors fails an expectation", report);
		Assert.Contains("toEqual: expected 2, got 1", report);
		Assert.Contains("failed: errors loads a level the list lacks", report);
		Assert.Contains("'missing'", report);
		Assert.Contains("passed: errors passes after them", report);
	}

	[Fact]
	public void HooksRunFromTheOutermostDescribeInwards ()
	{
		// play asserts the counts; if the hooks ran in the wrong order, the only spec would fail.
		play(typeof(HookSpecs), 1, 0, 0);
	}

	static string play (Type suite, int passed, int failed, int pending)
	{
		// Output is redirected so the report can be searched, and restored in finally even when an
		// assertion throws.
		TextWriter output = Console.Out;
		StringWriter report = new StringWriter();
		Console.SetOut(report);
		try
		{
			Gunpowder runner = Program.play(suite);
			// The report is the assertion's message, so a wrong count shows the log of every spec.
			Assert.True(runner.passed == passed && runner.failed == failed && runner.pending == pending, report.ToString());
		}
		finally
		{
			Console.SetOut(output);
		}
		return report.ToString();
	}

	public class ErrorSpecs : Gunpowder
	{
		public override void run ()
		{
			describe("errors", new CompilerGenerated.VoidCallable(() => {
				it("fails an expectation", new CompilerGenerated.ObjectCallable(() => expect(1).toEqual(2)));
				it("loads a level the list lacks", new CompilerGenerated.VoidCallable(() => {
					// The level is refused before any object is removed, so the box still exists
					// for the next spec.
					loadScene("missing");
				}));
				it("passes after them", new CompilerGenerated.ObjectCallable(() => expect(find("box")).toExist()));
			}));
		}
	}

	// The outer hook reloads the level, so the box keeps the place that the inner hook gives it
	// only when the outer one runs first.
	public class HookSpecs : Gunpowder
	{
		public override void run ()
		{
			describe("hooks", new CompilerGenerated.VoidCallable(() => {
				beforeEach(new CompilerGenerated.VoidCallable(() => {
					loadScene("test");
				}));
				describe("nested", new CompilerGenerated.VoidCallable(() => {
					beforeEach(new CompilerGenerated.VoidCallable(() => {
						find("box").moveTo(9, 9, 9);
					}));
					it("sees the inner hook last", new CompilerGenerated.ObjectCallable(() => expect(find("box")).toHavePosition(9, 9, 9)));
				}));
			}));
		}
	}
}
