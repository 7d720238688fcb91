/*
 * Runs node actions frame by frame through the test engine host and checks transforms, colours and
 * callbacks. Node resets the host through TestHost.Fresh and gives the node a scale of 2, so a
 * scale-by result can be told apart from a scale-to result. Calls records each callback by name
 * and argument, so their order can be compared. The frame windows fit a step of about 1/60 s: 15
 * frames is about 0.25 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActionTests
{
	public class Calls
	{
		/// <summary>
		/// Appended in call order, so an equality check on the list also checks the order.
		/// </summary>
		public List<string> made = new List<string>();
		public void Done() { this.made.Add("done"); }
		/// <summary>
		/// The string comes first in the entry, so With(7, "x") records "x7".
		/// </summary>
		public void With(int n, string s) { this.made.Add(s + n); }
	}

	static CC3Node Node()
	{
		TestHost.Fresh();
		CC3Node node = CC3Node.nodeWithName("node");
		node.transform.localScale = new Vector3(2, 2, 2);
		return node;
	}

	/// <summary>
	/// Tweens land within float error of their target, so exact equality would be brittle; 0.01 is
	/// the tolerance.
	/// </summary>
	static void Near(Vector3 want, Vector3 got)
	{
		Assert.True(Vector3.Distance(want, got) < 0.01f, "want " + want + " got " + got);
	}

	// A sequence moves, scales by, rotates and waits in turn, then calls back with and without parameters.
	[Fact]
	public void SequenceMovesScalesRotatesWaitsThenCalls()
	{
		CC3Node node = Node();
		Calls calls = new Calls();
		node.runAction(CC3MoveTo.act(0.5f, new Vector3(1, 2, 3)), CC3ScaleBy.actionWithDuration_scaleBy(0.5f, new Vector3(2, 3, 1)),
			CC3RotateBy.act(0.5f, new Vector3(0, 90, 0)), CCDelayTime.act(0.5f), CCCallFunc.act(calls, "Done"), CCCallFunc.act(calls, "With", 7, "x"));

		// About 0.25 s in, the first 0.5 s move is near its midpoint and the scale step has not
		// started, so the scale is still 2.
		EngineHost.RunFrames(15);
		Assert.InRange(node.transform.localPosition.x, 0.3f, 0.7f);
		Assert.Equal(new Vector3(2, 2, 2), node.transform.localScale);
		// About 1.6 s in, the three 0.5 s tweens are done and the 0.5 s delay is still running, so
		// no callback has fired yet.
		EngineHost.RunFrames(80);
		Near(new Vector3(1, 2, 3), node.transform.localPosition);
		// ScaleBy multiplies the current scale: (2,2,2) times (2,3,1) gives (4,6,2).
		Near(new Vector3(4, 6, 2), node.transform.localScale);
		Near(new Vector3(0, 90, 0), node.transform.localEulerAngles);
		Assert.Empty(calls.made);
		// About 2.25 s in, the delay has ended and both calls ran in sequence order.
		EngineHost.RunFrames(40);
		Assert.Equal(new[] { "done", "x7" }, calls.made);
		Assert.Empty(node.allRunningActions);
		Assert.Empty(EngineHost.exceptions);
	}

	// An eased move reaches its target along its curve, not the straight line.
	[Fact]
	public void EasedMoveFollowsItsCurveToTheTarget()
	{
		CC3Node node = Node();
		node.runAction(CCEaseInOut.act(CC3MoveTo.act(1f, new Vector3(10, 0, 0))));
		// At about a quarter of the 1 s duration, a straight move would be near 2.5. The eased
		// curve is still slow, so x sits between 0.8 and 1.8.
		EngineHost.RunFrames(15);
		Assert.InRange(node.transform.localPosition.x, 0.8f, 1.8f);
		// About 65 frames is just over the 1 s duration, so the move has finished.
		EngineHost.RunFrames(50);
		Near(new Vector3(10, 0, 0), node.transform.localPosition);
	}

	// Tint and fade on a renderer's _Color, a named material colour, a Text and an Image; a node with nothing to colour is skipped.
	[Fact]
	public void TintAndFadeReachTheirColours()
	{
		CC3Node node = Node();
		Material mat = node.gameObject.AddComponent<MeshRenderer>().material;
		// Tint with no property name writes _Color. This setting shows that _ColorMultiply is not
		// the property it changes.
		mat.SetColor("_ColorMultiply", Color.white);
		node.runAction(CCTintTo.act(0.2f, new Color(1, 0, 0, 1)));
		CC3Node named = CC3Node.nodeWithName("named");
		Material namedMat = named.gameObject.AddComponent<MeshRenderer>().material;
		namedMat.SetColor("_ColorMultiply", Color.white);
		named.runAction(CCFadeTo.act(0.2f, 0.25f, "_ColorMultiply"));
		CC3Node text = CC3Node.nodeWithName("text");
		text.gameObject.AddComponent<Text>().color = Color.white;
		text.runAction(CCFadeOut.act(0.2f));
		CC3Node image = CC3Node.nodeWithName("image");
		// The fade-in starts from alpha 0 and must keep the blue channel, which the later equality
		// checks.
		image.gameObject.AddComponent<Image>().color = new Color(0, 0, 1, 0);
		image.runAction(CCFadeIn.act(0.2f));
		CC3Node bare = CC3Node.nodeWithName("bare");
		// A node with no renderer, Text or Image. The empty exception list proves the fade skips
		// it rather than throwing.
		bare.runAction(CCFadeOut.act(0.2f));

		// About 0.33 s, past every 0.2 s action.
		EngineHost.RunFrames(20);
		Assert.Equal(new Color(1, 0, 0, 1), mat.GetColor("_Color"));
		Assert.Equal(0.25f, namedMat.GetColor("_ColorMultiply").a, 3);
		// A fade given a property name changes only that property, so _Color keeps its starting
		// white.
		Assert.Equal(Color.white, namedMat.GetColor("_Color"));
		Assert.Equal(0f, text.GetComponent<Text>().color.a, 3);
		Assert.Equal(new Color(0, 0, 1, 1), image.GetComponent<Image>().color);
		Assert.Empty(EngineHost.exceptions);
	}

	// A counted repeat ends and hands on; a tagged endless repeat stops by its tag.
	[Fact]
	public void RepeatsCountOrRunUntilStoppedByTag()
	{
		CC3Node node = Node();
		Calls calls = new Calls();
		// Three 0.1 s moves of 1 add up to x = 3, and only then does the following call run.
		node.runAction(CCRepeatForever.actionWithAction_times(CC3MoveBy.actionWithDuration_moveBy(0.1f, new Vector3(1, 0, 0)), 3), CCCallFunc.act(calls, "Done"));
		CC3Node spinner = CC3Node.nodeWithName("spinner");
		// Each turn adds 90 degrees on z every 0.5 s, with no end, so a tag is the handle for
		// stopping it.
		CCRepeatForever spin = CC3RotateBy.act(0.5f, new Vector3(0, 0, 90)).repeatForever();
		spin.tag = "spin";
		spinner.runAction(spin);

		EngineHost.RunFrames(60);
		Near(new Vector3(3, 0, 0), node.transform.localPosition);
		Assert.Equal(new[] { "done" }, calls.made);
		float turned = spinner.transform.localEulerAngles.z;
		// The reading is taken mid-run, so it must be non-zero.
		Assert.NotEqual(0f, turned);
		spinner.stopActionByTag("spin");
		EngineHost.RunFrames(60);
		// After the stop, further frames leave the angle unchanged and the tag lookup finds
		// nothing.
		Assert.Equal(turned, spinner.transform.localEulerAngles.z);
		Assert.Null(spinner.getActionByTag("spin"));
	}

	// Lookups pass over a child without a node, a named child gets a node of its own, a missing clip has no length.
	[Fact]
	public void LookupsSkipBareChildrenAndMissingClips()
	{
		CC3Node node = Node();
		// A plain child GameObject with no node, which getNodeTagged must pass over without
		// failing.
		SceneFixture.Child(node.gameObject, "bare");
		CC3Node tagged = CC3Node.nodeWithName("tagged");
		tagged.tag = 3;
		node.addChild(tagged);
		Assert.Same(tagged, node.getNodeTagged(3));
		Assert.Same(tagged, node.getNodeNamed("tagged"));
		// Gives the bare child a node. The getNodeNamed check below then finds that same instance
		// again.
		CC3Node bare = node.getChildGameObjectNamed("bare");
		Assert.Equal("bare", bare.name);
		Assert.Same(bare, node.getNodeNamed("bare"));
		node.gameObject.AddComponent<Animation>();
		// The Animation component has no clip with this name, so the duration comes back as -1.
		Assert.Equal(-1f, node.getAnimationDuration("none"));
	}

	// Pause holds, resume finishes, stop all ends the chain without its call; unscaled-time actions run while time is stopped.
	[Fact]
	public void PauseResumeStopAllAndUnscaledTime()
	{
		CC3Node node = Node();
		node.runAction(CC3MoveTo.act(0.5f, new Vector3(5, 0, 0)));
		CC3Node stopped = CC3Node.nodeWithName("stopped");
		Calls calls = new Calls();
		stopped.runAction(CC3MoveTo.act(0.5f, new Vector3(5, 0, 0)), CCCallFunc.act(calls, "Done"));
		// About 0.17 s into the 0.5 s moves, both nodes are mid-way.
		EngineHost.RunFrames(10);
		node.pauseAllActions();
		// Stopping all also removes the queued call, so Done never runs.
		stopped.stopAllActions();
		float held = node.transform.localPosition.x;
		float stoppedAt = stopped.transform.localPosition.x;
		EngineHost.RunFrames(60);
		Assert.Equal(held, node.transform.localPosition.x);
		Assert.Equal(stoppedAt, stopped.transform.localPosition.x);
		Assert.Empty(stopped.allRunningActions);
		// Resume continues from the held x. About 0.66 s more covers the remaining part of the
		// move.
		node.resumeAllActions();
		EngineHost.RunFrames(40);
		Near(new Vector3(5, 0, 0), node.transform.localPosition);
		Assert.Empty(calls.made);

		CC3Node game = CC3Node.nodeWithName("game");
		CC3Node unscaled = CC3Node.nodeWithName("unscaled");
		// With time scale 0, scaled delta time is zero, so the first move cannot advance.
		Time.timeScale = 0;
		game.runAction(CC3MoveTo.act(0.2f, new Vector3(1, 0, 0)));
		// The leading true makes this action use unscaled time, so it finishes within about 0.33 s
		// regardless.
		unscaled.runAction(true, CC3MoveTo.act(0.2f, new Vector3(1, 0, 0)));
		EngineHost.RunFrames(20);
		Assert.Equal(Vector3.zero, game.transform.localPosition);
		Near(new Vector3(1, 0, 0), unscaled.transform.localPosition);
		Assert.Empty(EngineHost.exceptions);
	}
}
