using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds in code the objects that the scene holds, and plays balls as the
/// engine's input, physics and animations would.
/// </summary>
public class Scene
{
	public SinglePlayerManager manager;
	public GameObject pit, sweep, camera, tutorial;
	public ColorFlash prompt;
	readonly HashSet<GameObject> seen = new HashSet<GameObject>();

	public Scene()
	{
		Engine.Reset();
		camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 15, -185);

		GameObject machine = new GameObject("machine");
		machine.transform.position = new Vector3(0, 10, 117.55f);
		GameObject rack = new GameObject("pins");
		for (int row = 0; row < 4; row++)
			for (int i = 0; i <= row; i++)
			{
				GameObject pin = new GameObject("pin") { tag = "pin" };
				pin.AddComponent<Rigidbody>();
				pin.AddComponent<Collider>();
				pin.transform.SetParent(rack.transform);
				pin.transform.localPosition = new Vector3(i * 2 - row, -10, row * 1.8f);
			}
		Engine.Prefab(rack);

		GameObject ball = new GameObject("ball");
		ballControl control = ball.AddComponent<ballControl>();
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<AudioSource>();
		control.subMesh = new GameObject("subMesh");
		control.subMesh.transform.SetParent(ball.transform);
		Engine.Prefab(ball);

		GameObject managerObject = new GameObject("manager") { tag = "manager" };
		manager = managerObject.AddComponent<SinglePlayerManager>();
		managerObject.AddComponent<Animator>();
		managerObject.AddComponent<AudioSource>();
		manager.hScoreclip = new AudioClip();
		manager.pinsObject = rack;
		manager.machine = machine;
		manager.ballPrefab = ball;
		manager.ballOrigin = new Vector3(0, 1, -130);
		manager.scoresText = Labels<Text>(10);
		manager.scoresText2 = Labels<Text>(10);
		manager.cumaltiveScoreT = Labels<Text>(1)[0];
		manager.highSoreText = Labels<TextMeshProUGUI>(1)[0];
		manager.highSoreText2 = Labels<TextMeshProUGUI>(1)[0];
		manager.strikeObject = new GameObject("strike");
		manager.strikeObject.AddComponent<TextMeshProUGUI>();
		manager.strikeObject.AddComponent<AudioSource>();
		manager.menuObject = new GameObject("menu");
		manager.menuObject.AddComponent<RectTransform>();
		manager.scoresObject = new GameObject("scores");
		manager.scoresObject.AddComponent<Animator>();
		manager.starEffect = new GameObject("stars");
		manager.effect1 = new GameObject("effect");
		manager.strikeEffect = new GameObject("strike effect");

		tutorial = manager.tutorialObject = new GameObject("tutorial");
		tutorial.AddComponent<Image>();
		tutorial.AddComponent<TextMeshProUGUI>();
		GameObject tap = new GameObject("prompt");
		tap.transform.SetParent(tutorial.transform);
		tap.AddComponent<Text>();
		prompt = tap.AddComponent<ColorFlash>();
		prompt.isFlashing = true;

		sweep = new GameObject("sweep bar");
		sweep.AddComponent<cswe>();
		pit = new GameObject("pit");
		pit.AddComponent<destroyPin>();

		// As the scene starts: a rack in the deck and a ball at ballOrigin.
		Object.Instantiate(rack, machine.transform.position, Quaternion.identity);
		Object.Instantiate(ball, manager.ballOrigin, Quaternion.identity);
		Engine.Frame();
		EnterDeck();
	}

	static T[] Labels<T>(int count) where T : Component, new() => Enumerable.Range(0, count).Select(i => new GameObject("label").AddComponent<T>()).ToArray();

	public ballControl ball => Object.FindObjectOfType<ballControl>();

	/// <summary>
	/// Presses at one screen point, moves to the other over the given frames, then lets go.
	/// </summary>
	public void Drag(Vector3 from, Vector3 to, int steps)
	{
		Input.mouseDown = Input.mouseHeld = true;
		for (int i = 0; i <= steps; i++)
		{
			Input.mousePosition = Vector3.Lerp(from, to, steps == 0 ? 0 : (float)i / steps);
			Engine.Frame();
		}
		Input.mouseHeld = false;
		Input.mouseUp = true;
		Engine.Frame();
	}

	public void Tap(Vector3 at) => Drag(at, at, 0);

	/// <summary>
	/// Throws a ball that knocks the given number of standing pins out of the deck into the pit,
	/// lets the scripts score it and plays the animations that they trigger; returns the board.
	/// </summary>
	public string Bowl(int pins)
	{
		ballControl thrown = ball;
		// From the start strip up the screen, so along the lane.
		Drag(new Vector3(540, 300, 0), new Vector3(540, 800, 0), 20);
		Engine.Run(2.4f);
		GameObject touched = manager.activePins[0];
		foreach (GameObject pin in manager.activePins.Take(pins).ToList())
		{
			manager.gameObject.SendMessage("OnTriggerExit", pin.GetComponent<Collider>());
			pin.transform.position = new Vector3(0, -5, 135);
			pit.SendMessage("OnCollisionEnter", new Collision(pin));
		}
		thrown.gameObject.SendMessage("OnCollisionEnter", new Collision(touched));
		Engine.Run(2.1f);
		string board = Board();
		PlayAnimations();
		return board;
	}

	public void Restart()
	{
		manager.Restart();
		PlayAnimations();
	}

	public string Board()
	{
		string banner = manager.strikeObject.activeSelf ? " | " + manager.strikeObject.GetComponent<TextMeshProUGUI>().text : "";
		string Join(Text[] labels) => string.Join(" ", labels.Select(t => t.text == "" ? "-" : t.text));
		return Join(manager.scoresText) + " | " + Join(manager.scoresText2) + " | total " + manager.cumaltiveScoreT.text + banner;
	}

	/// <summary>
	/// "clean": lift the standing pins, sweep the fallen ones, set the standing ones down; "newRound":
	/// sweep the old pins, lower the new rack into the deck, hand it to the machine, set it down.
	/// </summary>
	public void PlayAnimations()
	{
		Animator animator = manager.GetComponent<Animator>();
		if (animator.triggers.Remove("clean"))
		{
			manager.gameObject.SendMessage("movePinsUp");
			Engine.Run(1);
			Sweep();
			Engine.Run(1);
		}
		else if (animator.triggers.Remove("newRound"))
		{
			Sweep();
			Engine.Run(1);
			EnterDeck();
			manager.gameObject.SendMessage("handOverPins");
			Engine.Run(1);
		}
		else
			return;
		manager.gameObject.SendMessage("staticPins");
		Engine.Run(3);
	}

	void Sweep()
	{
		foreach (GameObject pin in seen.Where(p => p && !manager.activePins.Contains(p)))
			sweep.SendMessage("OnCollisionStay", new Collision(pin));
	}

	/// <summary>
	/// The pins not seen before, those of a new rack, enter the deck trigger.
	/// </summary>
	void EnterDeck()
	{
		foreach (GameObject pin in GameObject.FindGameObjectsWithTag("pin").Where(seen.Add))
			manager.gameObject.SendMessage("OnTriggerEnter", pin.GetComponent<Collider>());
	}
}
