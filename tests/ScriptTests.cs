/*
 * Drives single scripts directly on bare GameObjects: an outline effect, touch gestures, a colour
 * changer and HSB conversion. The constructor calls Host.Reset, and since xUnit builds a new
 * instance for each test, every test starts from a reset host.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

// The engine stand-in is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests {

	public ScriptTests() {
		Host.Reset();
	}

	[Fact]
	public void NicerOutlineAddsEightShadowsOfEachVertex() {
		var g = new GameObject();
		g.AddComponent<Text>();
		NicerOutline outline = g.AddComponent<NicerOutline>();
		outline.effectDistance = new Vector2(2, -3);
		outline.effectColor = new Color(1, 0, 0, 1);
		List<UIVertex> verts = Enumerable.Range(0, 4).Select(i => new UIVertex { position = new Vector3(i, 10 * i, 0), color = new Color(1, 1, 1, 1) }).ToList();

		outline.ModifyVertices(verts);

		// Four vertices become 36: nine copies of the quad, four vertices each.
		Assert.Equal(36, verts.Count);
		// Shadows first, four vertices each, then the quad itself.
		var offsets = new[] { (2, -3), (2, 3), (-2, -3), (-2, 3), (2, 0), (-2, 0), (0, -3), (0, 3), (0, 0) };
		// For i = 5 the offset is offsets[1] = (2, 3), so vertex 1 at (1, 10) lands at (3, 13)
		// with green 0 from the red effectColor; only the last four keep the white green of 255.
		for (int i = 0; i < 36; i++) {
			(int x, int y) offset = offsets[i / 4];
			Assert.Equal(new Vector3(i % 4 + offset.x, 10 * (i % 4) + offset.y, 0), verts[i].position);
			Assert.Equal(i < 32 ? 0 : 255, verts[i].color.g);
		}
	}

	[Fact]
	public void TouchGesturesTellSwipesFromTaps() {
		TouchGestures gestures = new GameObject().AddComponent<TouchGestures>();
		// Each gesture is a Began touch at (500, 500), which must give 0, then a frame of the
		// given length, then an Ended touch moved by the given offset.
		int Gesture(Vector2 to, float seconds) {
			Host.SetTouches(new Touch { position = new Vector2(500, 500), phase = TouchPhase.Began });
			Assert.Equal(0, gestures.TouchDetect());
			Host.Frame(seconds);
			Host.SetTouches(new Touch { position = new Vector2(500, 500) + to, phase = TouchPhase.Ended });
			return gestures.TouchDetect();
		}

		// Two quick 0.1 s drags, one mostly up and one mostly left, a tiny 2 s press and a 0.6 s
		// drag each give a different result.
		Assert.Equal(2, Gesture(new Vector2(30, 100), 0.1f));
		Assert.Equal(3, Gesture(new Vector2(-100, 30), 0.1f));
		Assert.Equal(5, Gesture(new Vector2(5, 5), 2));
		Assert.Equal(0, Gesture(new Vector2(100, 0), 0.6f));
	}

	[Fact]
	public void ChangeColorSetsTheRendererOrTheLight() {
		var block = new GameObject();
		Renderer renderer = block.AddComponent<Renderer>();
		var shared = new Material();
		renderer.sharedMaterial = shared;
		ChangeColor change = block.AddComponent<ChangeColor>();
		var lamp = new GameObject();
		Light light = lamp.AddComponent<Light>();

		change.SetGreen(0.25f);
		lamp.AddComponent<ChangeColor>().SetBlue(0.5f);

		// Reading renderer.material gives the renderer its own copy, so the shared material keeps
		// a green of 1, and the light only has its blue changed.
		Assert.Equal(0.25f, renderer.material.color.g);
		Assert.Equal(1, shared.color.g);
		Assert.Equal(new Color(1, 1, 0.5f, 1), light.color);

		renderer.material.color = new Color(0, 0, 0, 0);
		// After a click alpha is 1 and the colour is no longer black.
		change.OnPointerClick(new PointerEventData());
		Assert.Equal(1, renderer.material.color.a);
		Assert.NotEqual(new Color(0, 0, 0, 1), renderer.material.color);
	}

	[Fact]
	public void HSBColorGivesEachSectorOfTheWheel() {
		// Hue 0.0625 times 6 is 0.375, in the red-to-yellow sector, so green is 0.375; for hue
		// 0.625 at s 0.5 and b 0.5 the top is 0.5, the bottom 0.25, and green falls to 0.5 - 0.75
		// × 0.25 = 0.3125; hue 1 wraps back to red.
		Assert.Equal(new Color(1, 0.375f, 0, 1), new HSBColor(0.0625f, 1, 1).ToColor());
		Assert.Equal(new Color(0.5f, 1, 0, 1), new HSBColor(0.25f, 1, 1).ToColor());
		Assert.Equal(new Color(0, 1, 0.25f, 1), new HSBColor(0.375f, 1, 1).ToColor());
		Assert.Equal(new Color(0.25f, 0.3125f, 0.5f, 1), new HSBColor(0.625f, 0.5f, 0.5f).ToColor());
		Assert.Equal(new Color(0.5f, 0, 1, 1), new HSBColor(0.75f, 1, 1).ToColor());
		Assert.Equal(new Color(1, 0, 0.75f, 1), new HSBColor(0.875f, 1, 1).ToColor());
		Assert.Equal(new Color(1, 0, 0, 1), new HSBColor(1, 1, 1).ToColor());
	}
}
