/*
 * Stands in for the game's two Unity scenes, MainMenu and Jogo: each builder creates the scene's
 * GameObjects and components, then fills in what the scene file held (references, textures and
 * audio clips) by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each builder resets added and creates objects through Make, which records every MonoBehaviour it
/// adds. The builder ends with FillIn, which sets empty public fields on the recorded behaviours
/// and then clears the list. Make must run inside a builder, because added is null otherwise.
/// </summary>
public static class Scenes {

	/// <summary>
	/// This one size serves both for the hands' box and for the padding of the menu's dive trigger.
	/// </summary>
	static readonly Vector3 handsSize = new Vector3(0.3f, 0.3f, 0.8f);

	// The behaviours the running builder added, for the fill-in.
	static List<MonoBehaviour> added;

	public static void BuildMainMenu() {
		added = new List<MonoBehaviour>();

		// ScreenScale marks whether the persistent objects already exist, so they are created only
		// on the first MainMenu load. Later menu loads keep the survivors.
		if(UnityEngine.Object.FindObjectOfType(typeof(ScreenScale)) == null) {
			Type[] persistent = {
				typeof(ScreenScale), typeof(GameSettings), typeof(PersistantGameData), typeof(MyHighScores),
				typeof(PowerUpsManager), typeof(AudioHandler), typeof(GooglePlayGames), typeof(FacebookHandler),
				typeof(Achievements), typeof(AdmobHandler), typeof(PopupHandler), typeof(GoogleAnalytics)
			};
			foreach(Type type in persistent) {
				GameObject go = Make(type.Name, type);
				// Only these two are kept here. Shown classes among the rest, such as Achievements
				// and MyHighScores, call DontDestroyOnLoad in their own Awake.
				if(type == typeof(PopupHandler) || type == typeof(GoogleAnalytics)) {
					UnityEngine.Object.DontDestroyOnLoad(go);
				}
			}
		}

		Make("LanguageHandler", typeof(LanguageHandler));
		Make("Menu", typeof(MenuScreens), typeof(DrawMainMenu), typeof(LevelObjectives), typeof(ShowLevelSelection),
			typeof(ShowLoader), typeof(ShowHighscores), typeof(ShowTopScores), typeof(ShowAchievements), typeof(ShowSettings),
			typeof(ShowHelp), typeof(ShowHelpStore), typeof(ShowStore), typeof(FPS));

		GameObject gr = Make("gr", typeof(Animator));
		gr.transform.position = new Vector3(0f, 0f, -8f);
		MakeHands(gr);

		// The trigger box around the five dive points (the hands' boxes there), away from the rest pose.
		Vector3 min = KeeperPose.offsets[1];
		Vector3 max = KeeperPose.offsets[1];
		for(int i = 2; i < KeeperPose.offsets.Length; i++) {
			Vector3 o = KeeperPose.offsets[i];
			min = new Vector3(Mathf.Min(min.x, o.x), Mathf.Min(min.y, o.y), Mathf.Min(min.z, o.z));
			max = new Vector3(Mathf.Max(max.x, o.x), Mathf.Max(max.y, o.y), Mathf.Max(max.z, o.z));
		}
		GameObject dives = Make("GRMainMenuCollider", typeof(GRMainMenuCollider), typeof(BoxCollider));
		// The offsets are relative to the keeper, so the trigger sits at the keeper's position and
		// its center is the offsets' midpoint.
		dives.transform.position = gr.transform.position;
		BoxCollider box = dives.GetComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = (min + max) * 0.5f;
		box.size = max - min + handsSize;

		FillIn();
	}

	public static void BuildJogo() {
		added = new List<MonoBehaviour>();

		Make("Game", typeof(CurrentGameData), typeof(GamePlay), typeof(LevelChecker), typeof(LevelObjectives),
			typeof(GamePlayAdsHandler), typeof(HUDisplay), typeof(StartMenu), typeof(PauseMenu), typeof(GameFinishAnimation),
			typeof(GameFinishedMenu), typeof(InGameLevelLoader), typeof(InGameMenuLoader), typeof(FPS));

		GameObject ball = Make("classic_ball1", typeof(Rigidbody), typeof(BoxCollider), typeof(BallShootOut), typeof(BallShoot),
			typeof(BallCollider), typeof(RestartBall));
		// The ball starts at ballSpot, the point from which KeeperPose computes where each shot
		// crosses the keeper's line.
		ball.transform.position = KeeperPose.ballSpot;
		ball.GetComponent<BoxCollider>().size = new Vector3(0.22f, 0.22f, 0.22f);

		GameObject gr = Make("gr", typeof(Animator), typeof(InputHandler));
		gr.transform.position = KeeperPose.keeperSpot;
		MakeHands(gr);

		GameObject net = Make("DetectBallInNet", typeof(BoxCollider));
		net.tag = "DetectBallInNet";
		BoxCollider netBox = net.GetComponent<BoxCollider>();
		netBox.isTrigger = true;
		netBox.center = new Vector3(0f, 1.2f, -3.4f);
		netBox.size = new Vector3(7.4f, 2.6f, 1.0f);

		// The trash objects are placed at x 21, 22 and 23, z 10.
		for(int i = 1; i <= 3; i++) {
			GameObject trash = Make("lixo" + i, typeof(Rigidbody), typeof(BoxCollider), typeof(TrashShoot));
			trash.tag = "Lixo";
			trash.transform.position = new Vector3(20f + i, 0f, 10f);
			trash.GetComponent<BoxCollider>().size = new Vector3(0.22f, 0.22f, 0.22f);
		}

		Make("jogador", typeof(Animation), typeof(PlayerShoot));

		FillIn();
	}

	/// <summary>
	/// AddComponent's result is recorded only when it is a MonoBehaviour, so FillIn never touches
	/// Rigidbody, BoxCollider or Animator.
	/// </summary>
	static GameObject Make(string name, params Type[] components) {
		GameObject go = new GameObject(name);
		foreach(Type type in components) {
			MonoBehaviour behaviour = go.AddComponent(type) as MonoBehaviour;
			if(behaviour != null) {
				added.Add(behaviour);
			}
		}
		return go;
	}

	// The keeper's hands: a kinematic trigger that KeeperPose moves with the keeper's Animator.
	static void MakeHands(GameObject keeper) {
		// The hands are kinematic, so physics leaves them alone and only KeeperPose's FixedUpdate
		// moves them.
		GameObject hands = Make("PlayerHands", typeof(Rigidbody), typeof(BoxCollider), typeof(KeeperPose));
		hands.tag = "PlayerHands";
		hands.GetComponent<Rigidbody>().isKinematic = true;
		BoxCollider box = hands.GetComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = handsSize;
		KeeperPose pose = hands.GetComponent<KeeperPose>();
		pose.animator = keeper.GetComponent<Animator>();
		pose.keeper = keeper.transform;
		// The hands start at the rest pose, before the first FixedUpdate places them.
		hands.transform.position = keeper.transform.position + KeeperPose.offsets[0];
	}

	// What the scene file would have set: references to the scene's objects, a blank texture for
	// each image, an AudioSource for each sound.
	static void FillIn() {
		foreach(MonoBehaviour behaviour in added) {
			// Only public instance fields are read, and a field that already holds a value is left
			// as it is.
			foreach(FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				object value = field.GetValue(behaviour);
				Type type = field.FieldType;
				if(type == typeof(AudioSource)) {
					if(value == null) {
						AudioSource source = behaviour.gameObject.AddComponent<AudioSource>();
						// The source takes its field's name as clipName, for example au_kick.
						source.clipName = field.Name;
						field.SetValue(behaviour, source);
					}
				}
				else if(typeof(Component).IsAssignableFrom(type)) {
					// A field named instance stays null. Other component fields get the first
					// object of their type, found by FindObjectOfType.
					if(value == null && field.Name != "instance") {
						field.SetValue(behaviour, UnityEngine.Object.FindObjectOfType(type));
					}
				}
				else if(type == typeof(GameObject)) {
					// Of all GameObject fields, only those named gr are set.
					if(value == null && field.Name == "gr") {
						field.SetValue(behaviour, GameObject.Find("gr"));
					}
				}
				else if(type == typeof(Texture) || type == typeof(Texture2D)) {
					if(value == null) {
						field.SetValue(behaviour, Placeholder(field.Name));
					}
				}
				else if(value is List<Texture>) {
					List<Texture> list = (List<Texture>)value;
					for(int i = 0; i < list.Count; i++) {
						if(list[i] == null) {
							list[i] = Placeholder(field.Name + "[" + i + "]");
						}
					}
				}
				else if(value is List<Texture2D>) {
					List<Texture2D> list = (List<Texture2D>)value;
					for(int i = 0; i < list.Count; i++) {
						if(list[i] == null) {
							list[i] = Placeholder(field.Name + "[" + i + "]");
						}
					}
				}
			}
		}
		// The list is cleared so the next builder starts its own.
		added = null;
	}

	static Texture2D Placeholder(string name) {
		return new Texture2D(256, 256) { name = name };
	}
}
