using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartTests
{
	readonly Scene scene = GameTests.NewScene();

	static void Touch(GameObject target, string message, GameObject other) => target.SendMessage(message, new Collision(other));

	[Fact]
	public void LongDragThrowsTheBallAlongTheAimAndTheCameraFollows()
	{
		ballControl ball = scene.ball;
		scene.Drag(new Vector3(540, 300, 0), new Vector3(540, 800, 0), 20);
		Vector3 velocity = ball.GetComponent<Rigidbody>().velocity;
		Assert.True(velocity.z > 50);
		Assert.True(Vector3.Angle(velocity, ball.targetDir) < 1);
		Assert.True(ball.GetComponent<AudioSource>().isPlaying);
		float cameraZ = scene.camera.transform.position.z;
		Engine.Run(1);
		Assert.True(ball.transform.position.z > -60);
		Assert.True(scene.camera.transform.position.z > cameraZ + 10);

		// A press or drag while the ball rolls, on the start strip too, changes neither its aim
		// nor its place.
		int samples = ball.touchPoints.Count;
		float angle = ball.angleLeft;
		scene.Drag(new Vector3(800, 300, 0), new Vector3(100, 600, 0), 10);
		Assert.Equal(samples, ball.touchPoints.Count);
		Assert.Equal(angle, ball.angleLeft);
		Assert.InRange(ball.transform.position.x, -1, 1);
	}

	[Theory]
	[InlineData(540, 300, 540, 575, 11)]
	[InlineData(100, 700, 1000, 700, 30)]
	public void FewSamplesOrShortDragThrowsNothing(float fromX, float fromY, float toX, float toY, int steps)
	{
		ballControl ball = scene.ball;
		scene.Drag(new Vector3(fromX, fromY, 0), new Vector3(toX, toY, 0), steps);
		Assert.Empty(ball.touchPoints);
		Assert.Equal(Vector3.zero, ball.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void TouchOnTheStartStripMovesTheBallSideways()
	{
		scene.Tap(new Vector3(800, 300, 0));
		Assert.InRange(scene.ball.transform.position.x, 5.8f, 6f);
		Assert.Equal(-130, scene.ball.transform.position.z, 3);
	}

	[Theory]
	[InlineData("OnCollisionEnter", "pin")]
	[InlineData("OnCollisionStay", "gutter")]
	public void FirstContactScoresTheBallOnce(string message, string tag)
	{
		ballControl ball = scene.ball;
		GameObject other = new GameObject { tag = tag };
		Touch(ball.gameObject, message, other);
		Touch(ball.gameObject, message, other);
		Engine.Run(2.1f);
		Assert.Equal("0", scene.manager.scoresText[0].text);
		Assert.True(scene.manager.roundTwo);
		Assert.Equal(0, scene.manager.roundNumber);
		Assert.Equal(tag == "gutter", ball.GetComponent<Rigidbody>().velocity.z > 0);
		Engine.Run(0.5f);
		Assert.False(ball);
	}

	[Fact]
	public void PinMachineLiftsDropsLowersAndHandsOverPins()
	{
		SinglePlayerManager manager = scene.manager;
		GameObject pin = manager.activePins[0];
		manager.gameObject.SendMessage("movePinsUp");
		Engine.Frame();
		Assert.Same(manager.machine.transform, pin.transform.parent);
		Assert.True(pin.GetComponent<Rigidbody>().isKinematic);

		manager.gameObject.SendMessage("staticPins");
		Engine.Frame();
		Assert.Null(pin.transform.parent);
		Assert.False(pin.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(2, Object.FindObjectsOfType<ballControl>().Length);

		manager.makeNewPins();
		Assert.Empty(manager.activePins);
		GameObject rack = GameObject.FindGameObjectsWithTag("pin").Last().transform.parent.gameObject;
		Engine.Frame();
		Assert.InRange(rack.transform.position.y, 13.5f, 13.7f);
		manager.gameObject.SendMessage("handOverPins");
		Engine.Frame();
		Assert.Same(manager.machine.transform, rack.transform.parent);

		manager.finished = true;
		manager.gameObject.SendMessage("staticPins");
		Engine.Frame();
		Assert.Equal(2, Object.FindObjectsOfType<ballControl>().Length);
	}

	[Fact]
	public void DeckTriggerCountsPinsInAndOut()
	{
		SinglePlayerManager manager = scene.manager;
		GameObject pin = manager.activePins[0];
		manager.gameObject.SendMessage("OnTriggerExit", pin.GetComponent<Collider>());
		manager.gameObject.SendMessage("OnTriggerExit", pin.GetComponent<Collider>());
		Assert.Equal(9, manager.activePins.Count);
		manager.gameObject.SendMessage("OnTriggerEnter", new GameObject().AddComponent<Collider>());
		Assert.Equal(9, manager.activePins.Count);
		manager.gameObject.SendMessage("OnTriggerEnter", pin.GetComponent<Collider>());
		Assert.Equal(10, manager.activePins.Count);
	}

	[Fact]
	public void ColorFlashFadesOutAndIn()
	{
		Text text = scene.prompt.GetComponent<Text>();
		Engine.Run(0.4f);
		Assert.Equal(0, text.color.a);
		Engine.Run(0.5f);
		Assert.Equal(1, text.color.a);
		// Many seconds later it still fades fully out each second.
		Engine.Run(30);
		float low = 1;
		for (int i = 0; i < 60; i++, Engine.Frame())
			low = System.Math.Min(low, text.color.a);
		Assert.Equal(0, low);

		scene.prompt.isFlashing = false;
		scene.prompt.alphatoZero();
		Engine.Run(2);
		Assert.Equal(0, text.color.a);
		// Seconds after it is gone, the reverse fade shows at once.
		scene.prompt.alphatoFull();
		Engine.Frame();
		Assert.Equal(0.05f, text.color.a, 3);
	}

	[Theory]
	[InlineData(false, "OnCollisionEnter", 6)]
	[InlineData(true, "OnCollisionStay", 3)]
	public void PitAndSweepBarRemoveTouchingPins(bool sweep, string message, float seconds)
	{
		GameObject pin = scene.manager.activePins[0];
		GameObject other = new GameObject();
		Touch(sweep ? scene.sweep : scene.pit, message, other);
		Touch(sweep ? scene.sweep : scene.pit, message, pin);
		if (sweep)
			Assert.Equal(999, pin.transform.position.z);
		Engine.Run(seconds - 0.1f);
		Assert.True(pin);
		Engine.Run(0.2f);
		Assert.False(pin);
		Assert.True(other);
		Assert.NotEqual(999, other.transform.position.z);
	}
}
