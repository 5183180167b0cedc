// The start: does Unity's part. It builds the scenes (Scenes.cs), loads level 0, runs 60 frames a
// second of game time and reads commands from standard input, one a line.
// Arguments: [WIDTH HEIGHT] of the screen, 1080 1920 by default.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	const float frameTime = 1 / 60f;

	static void Main(string[] args)
	{
		if (args.Length == 2)
		{
			Screen.width = int.Parse(args[0]);
			Screen.height = int.Parse(args[1]);
		}
		Host.buildLevel = Scenes.Build;
		Host.Load(0);
		// The first frame runs before the first command, so the level has started when it is shown.
		Host.Frame(frameTime);
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				if (words.Length > 0)
				{
					Run(words);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.GetBaseException().Message);
			}
		}
	}

	/// <summary>
	/// wait SECONDS | click OBJECT METHOD [ARG] | set OBJECT FIELD VALUE | key NAME |
	/// collide OBJECT OTHER | show. Events happen between frames; a key press is seen in the one
	/// frame that runs after it.
	/// </summary>
	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); frames > 0 && !Host.quit; frames--)
				{
					Host.Frame(frameTime);
				}
				break;
			case "show":
				Show();
				break;
			case "click":
				Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
				break;
			case "set":
				Set(Find(words[1]), words[2], words[3]);
				break;
			case "key":
				Input.pressed = Enum.Parse<KeyCode>(words[1]);
				Host.Frame(frameTime);
				break;
			case "collide":
				Find(words[1]).SendMessage("OnCollisionEnter", new Collision(Find(words[2]).transform));
				break;
			default:
				throw new ArgumentException("unknown command " + words[0]);
		}
	}

	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

	/// <summary>
	/// What an animation does: sets a public field of one of the object's scripts.
	/// </summary>
	static void Set(GameObject obj, string field, string value)
	{
		MonoBehaviour script = obj.components.OfType<MonoBehaviour>().FirstOrDefault(s => s.GetType().GetField(field) != null)
			?? throw new ArgumentException("no field " + field + " on " + obj.name);
		FieldInfo info = script.GetType().GetField(field);
		info.SetValue(script, Convert.ChangeType(value, info.FieldType, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// The screen: the level, time scale, quality and orientation, then each active object with
	/// what it shows, children indented under their parents.
	/// </summary>
	static void Show()
	{
		Console.WriteLine("level " + Application.loadedLevel + ", time scale " + Host.F(Time.timeScale) + ", quality " + QualitySettings.level
			+ ", orientation " + Screen.orientation + ", autorotate " + (Screen.autorotateToPortrait ? "on" : "off"));
		foreach (GameObject root in GameObject.all.Where(g => g.transform.parent == null).ToList())
		{
			Show(root, "");
		}
	}

	static void Show(GameObject obj, string indent)
	{
		if (!obj.activeSelf)
		{
			return;
		}
		Transform t = obj.transform;
		string line = indent + obj.name;
		if (!t.localPosition.Equals(default(Vector3)))
		{
			line += " at " + t.localPosition;
		}
		if (!t.localRotation.Equals(Quaternion.identity))
		{
			line += " rotation " + t.localRotation;
		}
		foreach (Component c in obj.components)
		{
			line += c switch
			{
				Text text => " text \"" + text.text + "\"",
				RawImage image => " texture " + (image.texture?.name ?? "none") + " colour " + image.color,
				Camera camera => " camera rect " + camera.rect,
				AudioSource audio => " audio " + audio.clip?.name + " volume " + Host.F(audio.volume) + (audio.isPlaying ? " playing" : ""),
				Animator animator => " state " + (animator.state ?? "none"),
				Rigidbody body => " spin " + body.angularVelocity + " gravity " + (body.useGravity ? "on" : "off"),
				Collider collider => " collider " + (collider.enabled ? "on" : "off"),
				_ => ""
			};
		}
		Console.WriteLine(line);
		foreach (Transform child in t.children)
		{
			Show(child.gameObject, indent + "  ");
		}
	}
}
