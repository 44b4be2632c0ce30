/*
 * Each test rebuilds a level through Example with a freshly reset Host and a temporary prefs file,
 * feeds it text commands (moves, swipes, pad presses, waits, key presses, zooms) and then checks
 * positions, saved prefs and component state. xUnit makes a new instance for each test, so each
 * test gets its own file from Path.GetTempFileName, and Dispose deletes it afterwards. Begin has
 * to come first in a test; it can also be called again mid-test to start over with the other input
 * mode.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Each job of the level, built by the example's builder and driven by its commands.
public class LevelTests : IDisposable {

	/// <summary>
	/// The file starts empty, so the prefs a test reads back, such as Attempts1, Time1 or
	/// ExpectedHWV, are only those written while it ran.
	/// </summary>
	string prefs = Path.GetTempFileName();

	public void Dispose() {
		File.Delete(prefs);
	}

	/// <summary>
	/// Host.Reset runs before PrefsFile and Example.dpad are set and before Example.Start, so the
	/// level is built with this test's settings.
	/// </summary>
	void Begin(bool dpad, int level = 1) {
		Host.Reset();
		Host.PrefsFile = prefs;
		Example.dpad = dpad;
		Example.Start(level);
	}

	static Vector3 PlayerAt { get { return Example.player.transform.position; } }

	[Fact]
	public void EntranceFliesTheCameraInAndBeginsTheLevel() {
		Begin(true);

		// These checks come straight after Begin with no wait command, so the entrance has already
		// finished by the time Example.Start returns.
		Assert.True(Example.scene.begunLevel);
		Vector3 camera = Example.cam.transform.position;
		Assert.Equal(1, camera.x, 2);
		Assert.Equal(-2.92, camera.z, 2);
		Assert.True(Dpad.I.DpadLeft.activeSelf);
	}

	[Fact]
	public void KeysMoveThePlayerOverFloorOnly() {
		Begin(false);

		// Moving up from the start is refused and the player stays at the origin, while two moves
		// right reach x 2.
		Example.Run("up");
		Assert.Equal(new Vector3(0, 0, 0), PlayerAt);
		Example.Run("right");
		Example.Run("right");
		Assert.Equal(new Vector3(2, 0, 0), PlayerAt);
		// One second later the camera has followed the player to x 2.
		Example.Run("wait 1");
		Assert.Equal(2, Example.cam.transform.position.x, 2);
	}

	[Fact]
	public void SwipesAndThePadMoveThePlayer() {
		Begin(false);
		Example.Run("swipe right");
		Assert.Equal(new Vector3(1, 0, 0), PlayerAt);
		Example.Run("tap");
		Assert.Equal(new Vector3(1, 0, 0), PlayerAt);

		// In pad mode a swipe is ignored and only the pad moves the player, the reverse of the
		// keyboard run above.
		Begin(true);
		Example.Run("swipe right");
		Assert.Equal(new Vector3(0, 0, 0), PlayerAt);
		Example.Run("pad right");
		Assert.Equal(new Vector3(1, 0, 0), PlayerAt);
	}

	[Fact]
	public void AnExplosionKillsThePlayerAndLeavesARagdoll() {
		Begin(false);
		Example.Run("right");
		Color before = Example.player.mat.color;
		SceneController scene = Example.scene;

		// Segment 1 explodes 3 s after the level began.
		Example.Run("wait 2.6");
		// Segment 1 at x 1 killed the player: attempts is 1, the player is back at the origin in a
		// new colour, and the ragdoll keeps the old colour and has been thrown more than 0.5 from
		// x 1.
		Assert.Equal(1, scene.attempts);
		Assert.Equal(new Vector3(0, 0, 0), PlayerAt);
		Assert.NotEqual(before, Example.player.mat.color);
		GameObject ragdoll = GameObject.FindGameObjectWithTag("Ragdoll");
		Assert.Equal(before, ragdoll.GetComponent<Renderer>().sharedMaterial.color);
		Assert.True(Vector3.Distance(new Vector3(1, 0, 0), ragdoll.transform.position) > 0.5f);

		// Straight after the death a move is ignored; a second later the same move works again.
		Example.Run("right");
		Assert.Equal(new Vector3(0, 0, 0), PlayerAt);
		Example.Run("wait 1");
		Example.Run("right");
		Assert.Equal(new Vector3(1, 0, 0), PlayerAt);
		Example.Run("left");
		Example.Run("wait 1.5");
		Assert.Null(GameObject.FindGameObjectWithTag("Ragdoll"));
		// With no ragdoll left, R keeps the same scene, while the R below, pressed while a ragdoll
		// lies there, gives a new scene with attempts back at 0.
		Example.Run("r");
		Assert.Same(scene, Example.scene);

		// The next explosion, then R while that ragdoll lies there.
		Example.Run("right");
		Example.Run("wait 3.5");
		Assert.Equal(2, scene.attempts);
		Example.Run("r");
		Assert.NotSame(scene, Example.scene);
		Assert.Equal(0, Example.scene.attempts);

		// An unset interval fires on every fixed step; a hang fails here after five seconds.
		AudioSource blast = null;
		// The loop leaves blast holding the AudioSource of the last segment.
		foreach (Transform segment in Example.scene.platforms.transform) {
			segment.GetComponent<SegmentController>().interval = 0;
			blast = segment.GetComponent<AudioSource>();
		}
		Assert.True(Task.Run(() => Example.Run("wait 3.5")).Wait(5000));
		// With interval 0 the segment fires again within 0.05 s, so the stopped sound is playing
		// once more.
		blast.Stop();
		Example.Run("wait 0.05");
		Assert.True(blast.isPlaying);
	}

	[Fact]
	public void TheExitEndsTheLevel() {
		Begin(false);
		foreach (string move in new[] { "right", "right", "right", "up", "right" })
			Example.Run(move);
		// The sounds are stopped before the wait, so the check below shows that none of them
		// starts again once the exit is reached.
		foreach (Transform segment in Example.scene.platforms.transform)
			segment.GetComponent<AudioSource>().Stop();

		Example.Run("wait 5");

		foreach (Transform segment in Example.scene.platforms.transform)
			Assert.False(segment.GetComponent<AudioSource>().isPlaying);
		Assert.StartsWith("Attempts: 0", Example.score.text);
		Assert.Equal(0, PlayerPrefs.GetInt("Attempts1"));
		Assert.True(PlayerPrefs.GetFloat("Time1") > 2);
		Assert.True(Example.fireworks.isPlaying);
	}

	[Fact]
	public void ZoomStaysWithinTheBoundaryAndIsKept() {
		Begin(false);

		// A zoomout of 100 stops at 3.5; a zoomin of 10 then lowers it by 0.3 and a pinch of -50
		// by another 0.5.
		Example.Run("zoomout 100");
		Assert.Equal(3.5, Example.cam.expectedHalfWidthViewPort, 2);
		Example.Run("zoomin 10");
		Assert.Equal(3.2, Example.cam.expectedHalfWidthViewPort, 2);
		Example.Run("pinch -50");
		Assert.Equal(2.7, Example.cam.expectedHalfWidthViewPort, 2);
		Assert.Equal(2.7, PlayerPrefs.GetFloat("ExpectedHWV"), 2);

		Example.Run("level 2");
		Assert.Equal(2.7, Example.cam.expectedHalfWidthViewPort, 2);
		// At 1000 by 1000 the aspect is 1, and since the half width is orthographicSize times
		// aspect, the size equals the kept 2.7.
		Example.Run("resize 1000 1000");
		Assert.Equal(2.7, Camera.main.orthographicSize, 2);
	}

	[Fact]
	public void TheMapSlowsTheGameAndTakesTheInput() {
		Begin(true);

		Example.Run("map");
		Assert.Same(Example.map, Camera.main);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(Dpad.I.DpadLeft.activeSelf);
		Example.Run("pad right");
		Assert.Equal(new Vector3(0, 0, 0), PlayerAt);

		Example.Run("map");
		Assert.Same(Example.cam.GetComponent<Camera>(), Camera.main);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Dpad.I.DpadLeft.activeSelf);
		Example.Run("pad right");
		Assert.Equal(new Vector3(1, 0, 0), PlayerAt);
	}

	[Fact]
	public void SoundTakesTheSavedLevelsAndTheMusicFollowsTheLevel() {
		// Begin is not used here, so that mSlider can be saved after the reset and before the
		// level starts.
		Host.Reset();
		Host.PrefsFile = prefs;
		PlayerPrefs.SetFloat("mSlider", -3);
		Example.Start(1);

		Assert.True(Example.audio.masterMixer.GetFloat("MusicMasterVolume", out float music) && music == -3);
		Assert.True(Example.audio.masterMixer.GetFloat("SfxMasterVolume", out float sfx) && sfx == -8);
		Assert.True(Example.audio.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("world1", Example.music.Clip.name);

		Example.Run("level 9");
		Assert.Equal("world1", Example.music.Clip.name);
		Example.Run("wait 3");
		Assert.Equal("world2", Example.music.Clip.name);
	}

	[Fact]
	public void TheTutorialShowsOnceAndAMoveClosesIt() {
		Begin(false);
		Assert.True(Example.tutorial.GetComponent<Animator>().GetBool("Tut1K"));
		Example.Run("right");
		Assert.True(Example.tutorial == null);

		// The second Begin uses the same prefs file, and this time Tut1K is not set.
		Begin(false);
		Assert.False(Example.tutorial.GetComponent<Animator>().GetBool("Tut1K"));
	}

	[Fact]
	public void TheSmallScriptsDoTheirParts() {
		Begin(false);
		Assert.Equal(60, float.Parse(Example.fps.text), 1);
		Assert.Equal("1280  720", Example.res.text);

		Transform camera = Example.cam.transform, square = null;
		// After one step the sign matches the camera's rotation and the selection square stays
		// upright although the player is turned 90 degrees.
		camera.rotation = Quaternion.Euler(10, 20, 0);
		Example.player.transform.rotation = Quaternion.Euler(0, 0, 90);
		foreach (Transform child in Example.player.transform)
			if (child.GetComponent<selectionSquare>() != null)
				square = child;
		Transform ragdoll = UnityEngine.Object.Instantiate(Example.player.ragdoll, new Vector3(5, 5, 0), Quaternion.identity);
		Example.Step();
		foreach (Transform bone in ragdoll)
			bone.localPosition = new Vector3(3, 3, 3);
		var animated = new GameObject();
		new AnimationDisable().OnStateEnter(animated.AddComponent<Animator>(), new AnimatorStateInfo(), 0);
		Example.Step();

		Assert.Equal(0, Quaternion.Angle(camera.rotation, Example.sign.transform.rotation), 2);
		Assert.Equal(0, Quaternion.Angle(Quaternion.identity, square.rotation), 2);
		foreach (Transform bone in ragdoll)
			Assert.Equal(new Vector3(0, 0.5f, 0), bone.localPosition);
		// The object counts as null once the step after OnStateEnter has run.
		Assert.True(animated == null);

		string folder = Directory.CreateTempSubdirectory().FullName, here = Directory.GetCurrentDirectory();
		// Shots are written to the working directory, which is restored in finally so that later
		// tests do not run inside the deleted folder.
		Directory.SetCurrentDirectory(folder);
		try {
			Example.Run("shot 3");
			Assert.Equal(new[] { "0.png", "1.png", "2.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
		} finally {
			Directory.SetCurrentDirectory(here);
			Directory.Delete(folder, true);
		}
	}
}
