// The engine's part, done in code: builds the scene's objects as the engine would load them (one
// object a manager, the UI under a canvas, prefabs kept inactive, blank placeholder sprites),
// runs its frames and carries out typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Made only through Build. Afterwards Command, Target and Show find everything by name, in
	/// objects, in managers by type name, or through the joystick, so anything a command names must
	/// have been made in Load.
	/// </summary>
	public class Scene
	{
		// Where each UI object sits: "parent: children". Objects named nowhere sit on the canvas.
		const string Layout = @"
mainMenuPanel: videoButton coinInterface higheScoreEndGameTxt xpLevel currentInterXpText currentXpLevelText currentInterXpProgresImage kafaUI govdeUI kuyrukUI ghostBuyBtn growBuyBtn nameField
coinInterface: coinCountTxt
xpLevel: nextXpLevelText
InGameMenuPanel: scoreInGameTxt maxScoreInGameTxt ghostBooster growBooster magnetBooster leaderList joystickBack joystickKnob
ghostBooster: ghostBoosterTimeImage
growBooster: growBoosterTimeImage
magnetBooster: magnetBoosterTimeImage
statisticsPopUp: eatenMass eatenEnemy survivalTime yourScore
doubleXpPopup: earnedXPTxtOnDoublePopup yesDoubleXpTxt noDoubleXpTxt
earnedXpAnimGo: earnedXpAnimText
popUpxpLevelReached: xpLevelStarImage earnedSkinImage reachedXpLevelText rewordForNewXpLevelText nextSkinGos closeBtnLevelReached coinParticleNewXpLevel
nextSkinGos: newxtXpSkinImage nextXPSkinText skinProgress1 skinProgress2 skinProgress3 skinProgress4 skinProgress5
earndCoinPopUp: coinParticleEarndVideo
shopPanel: premiumSkinGrid veteranSkinGrid";

		/// <summary>
		/// Load deactivates these only after parenting. A name not made by then gets a new bare
		/// object from Ui.
		/// </summary>
		const string StartInactive = "coinBuyPanel noCoin popUpxpLevelReached earnedXpAnimGo shopPanel";

		/// <summary>
		/// Each name maps to one object. A later Ui call with the same name returns the first
		/// object and ignores the type it asks for.
		/// </summary>
		public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject> ();
		/// <summary>
		/// Child name to parent name, read from Layout. If a child were listed twice, the later
		/// line would win, since the entry is overwritten.
		/// </summary>
		readonly Dictionary<string, string> parents = new Dictionary<string, string> ();
		/// <summary>
		/// Kept in creation order. Their objects stay inactive until the end of Load.
		/// </summary>
		readonly List<Component> managers = new List<Component> ();
		/// <summary>
		/// The fallback parent for every object in objects that Layout does not name as a child.
		/// </summary>
		Transform canvas;
		MoveJoystick joystick;

		public static Scene Build ()
		{
			var scene = new Scene ();
			scene.Load ();
			return scene;
		}

		void Load ()
		{
			// Only lines holding a colon count, so the blank first line of the verbatim string is
			// skipped. For example "coinInterface: coinCountTxt" gives parents["coinCountTxt"] =
			// "coinInterface"; RemoveEmptyEntries drops the empty piece left by the space after
			// the colon.
			foreach (string line in Layout.Split ('\n').Where (l => l.Contains (":"))) {
				string[] parts = line.Split (':');
				foreach (string child in parts [1].Split (' ', StringSplitOptions.RemoveEmptyEntries))
					parents [child] = parts [0];
			}
			canvas = new GameObject ("Canvas").transform;

			// Each manager's fields are filled while its object is still inactive.
			var game = Manager<GameManager> ();
			game.myCamera = new GameObject ("Main Camera", typeof(Camera)).GetComponent<Camera> ();
			game.myCamera.transform.position = new Vector3 (0, 0, -10);
			game.nameCanvas = new GameObject ("NameCanvas").transform;
			game.nameTxtPrefab = Prefab ("nameTxt", typeof(Text));
			game.aiPrefab = Prefab ("wormHead", typeof(SpriteRenderer), typeof(EnemyDebugger));
			Manager<CollisionSystem> ();
			Manager<XpManager> ();

			var skins = Manager<SkinManager> ();
			skins.defaultSkin = Skin ("default");
			// One premium skin per line of the resource: a text of three lines gives premium1,
			// premium2 and premium3.
			int premiumCount = (Resources.Load ("primativeCoins") as TextAsset).text.Split ('\n').Length;
			for (int i = 1; i <= premiumCount; i++)
				skins.skins.Add (Skin ("premium" + i));
			// Every fifth level from 5 to 100, which is 20 skins, from veteran5 to veteran100.
			for (int level = 5; level <= 100; level += 5)
				skins.skinsVeteran.Add (Skin ("veteran" + level));
			skins.skinGridPrefab = Prefab ("skinGridItem", typeof(SkinGridItem));
			// Given a parent, Fill makes the tile's UI objects as children of the prefab, outside
			// objects, so they never take part in the scene's parenting.
			Fill (skins.skinGridPrefab.GetComponent<SkinGridItem> (), skins.skinGridPrefab.transform);
			skins.premiumSkinGrid = (RectTransform)Ui ("premiumSkinGrid", typeof(RectTransform)).transform;
			skins.veteranSkinGrid = (RectTransform)Ui ("veteranSkinGrid", typeof(RectTransform)).transform;

			var gui = Manager<GUiManager> ();
			game.guiManager = gui;
			// With no parent, each UI field of GUiManager gets the scene object of the same name.
			// A field name therefore lands under the Layout parent that carries its name, or on
			// the canvas.
			Fill (gui, null);
			// skinProgress1 to skinProgress5 are Layout children of nextSkinGos, and they enter
			// the list in that order.
			for (int i = 1; i <= 5; i++)
				gui.newSkinProgresImages.Add (Ui ("skinProgress" + i, typeof(Image)).GetComponent<Image> ());

			game.leaderboard = Manager<LeaderboardManager> ();
			game.leaderboard.leaderList = Ui ("leaderList", typeof(Text)).GetComponent<Text> ();
			Manager<adController> ();
			Manager<ParticleManager> ().particlePrefab = Prefab ("particle", typeof(ParticleSystem));

			var pool = Manager<poolManager> ();
			pool.bodyPartPrefab = Prefab ("bodyPart", typeof(SpriteRenderer));
			pool.eatablePrefab = Prefab ("eatable", typeof(SpriteRenderer));
			pool.ejectedMassPrefab = Prefab ("ejectedMass", typeof(SpriteRenderer));
			Manager<BoosterManager> ().boosterPrefab = Prefab ("booster", typeof(SpriteRenderer));

			game.names = Manager<nameScript> ();
			game.names.nameField = Ui ("nameField", typeof(Text)).GetComponent<Text> ();
			joystick = Manager<MoveJoystick> ();
			joystick.movementRange = 50;
			joystick.buttonBack = (RectTransform)Ui ("joystickBack", typeof(RectTransform)).transform;
			joystick.buttonKnob = (RectTransform)Ui ("joystickKnob", typeof(RectTransform)).transform;
			// The chained assignment puts both at (150, 150, 0). The drag command measures its
			// offset from the back's position.
			joystick.buttonBack.position = joystick.buttonKnob.position = new Vector3 (150, 150, 0);
			Manager<GameServicesController> ();

			// Creates every Layout parent, as a bare object where nothing asked for one. The
			// parenting loop below can then index objects by parent name without a missing key.
			// These calls come after the typed requests above, so a typed request is the one that
			// fixes the components.
			foreach (string parent in parents.Values.Distinct ().ToList ())
				Ui (parent);
			// An object that already has a parent keeps it. Otherwise it goes under its Layout
			// parent, or else under the canvas. The loop changes only transforms, never objects,
			// so enumerating the dictionary stays valid.
			foreach (GameObject go in objects.Values)
				go.transform.SetParent (go.transform.parent ?? (parents.ContainsKey (go.name) ? objects [parents [go.name]].transform : canvas));
			// Done after parenting, so a hidden panel such as shopPanel also takes its whole
			// subtree out of the hierarchy.
			foreach (string name in StartInactive.Split (' '))
				Ui (name).SetActive (false);
			// Activated last and in creation order, once every field is filled and every scene
			// object is placed.
			foreach (Component manager in managers)
				manager.gameObject.SetActive (true);
		}

		/// <summary>
		/// Each call makes another object named after the type, so a second call for the same T
		/// would add a second manager. Target would then find only the first one.
		/// </summary>
		T Manager<T> () where T : Component
		{
			var go = new GameObject (typeof(T).Name);
			go.SetActive (false);
			managers.Add (go.AddComponent<T> ());
			return (T)managers.Last ();
		}

		/// <summary>
		/// Inactive, without a parent and left out of objects, so neither the parenting pass nor
		/// Show reaches it.
		/// </summary>
		static GameObject Prefab (string name, params Type[] types)
		{
			var go = new GameObject (name);
			go.SetActive (false);
			foreach (Type type in types)
				go.AddComponent (type);
			return go;
		}

		/// <summary>
		/// Placeholder sprites named after the skin, for example "premium2 head" and "premium2
		/// body".
		/// </summary>
		static Skin Skin (string name)
		{
			return new Skin { Kafa = new Sprite { name = name + " head" }, Govde = new Sprite { name = name + " body" } };
		}

		/// <summary>
		/// The scene object of that name, made with the component the first time it is asked for.
		/// </summary>
		GameObject Ui (string name, Type type = null)
		{
			GameObject go;
			if (!objects.TryGetValue (name, out go)) {
				// A RectTransform goes to the constructor, not to AddComponent; GameObject as the
				// type means no component at all.
				go = type == typeof(RectTransform) ? new GameObject (name, type) : new GameObject (name);
				if (type != null && type != typeof(RectTransform) && type != typeof(GameObject))
					go.AddComponent (type);
				objects [name] = go;
			}
			return go;
		}

		/// <summary>
		/// Gives each UI field of the component an object of its own, under parent when one is given.
		/// </summary>
		void Fill (Component owner, Transform parent)
		{
			// Only public fields are read, and only those of type GameObject, Text, Image or
			// ParticleSystem get an object.
			foreach (FieldInfo f in owner.GetType ().GetFields ()) {
				Type type = f.FieldType;
				if (type != typeof(GameObject) && type != typeof(Text) && type != typeof(Image) && type != typeof(ParticleSystem))
					continue;
				// Without a parent, the shared scene object of that name; with one, always a new
				// object under it.
				GameObject go = parent == null ? Ui (f.Name, type) : new GameObject (f.Name);
				if (parent != null) {
					if (type != typeof(GameObject))
						go.AddComponent (type);
					go.transform.SetParent (parent);
				}
				// A GameObject field gets the object itself; any other gets the first component of
				// the field's type. If Ui returned an older object without such a component, Find
				// gives null and the field is set to null.
				f.SetValue (owner, type == typeof(GameObject) ? go : go.components.Find (type.IsInstanceOfType));
			}
		}

		public void Frames (int count)
		{
			// A count of zero or less runs no frame.
			for (int i = 0; i < count; i++)
				Engine.RunFrame ();
		}

		/// <summary>
		/// Carries out one typed command: frames N, click TARGET METHOD [ARG...], type TEXT,
		/// drag DX DY, key K or show.
		/// </summary>
		public void Command (string line, TextWriter output)
		{
			// Splitting drops empty pieces, so extra spaces do nothing, and a blank line does
			// nothing at all. A missing or malformed word throws, and the caller reports the
			// error.
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return;
			switch (words [0]) {
			case "frames":
				Frames (int.Parse (words [1]));
				break;
			case "click":
				// Every word after TARGET and METHOD is passed as an argument, for example "click
				// premium:2 M 1 2" calls M with "1" and "2".
				Click (Target (words [1]), words [2], words.Skip (3).ToArray ());
				break;
			case "type":
				// Inner spaces are kept: "type  Big Worm " is trimmed to "type  Big Worm", loses
				// its first four characters to leave "  Big Worm", and is trimmed again to "Big
				// Worm". A bare "type" gives an empty name.
				GameManager.instance.names.nameField.text = line.Trim ().Substring (4).Trim ();
				break;
			case "drag":
				// Parsed with the invariant culture, so "1.5" reads the same under any locale.
				Vector2 offset = new Vector2 (float.Parse (words [1], CultureInfo.InvariantCulture), float.Parse (words [2], CultureInfo.InvariantCulture));
				// The pointer lands at the back's position plus the offset: with the back at (150,
				// 150), "drag 30 -20" drags to (180, 130).
				joystick.OnDrag (new PointerEventData { position = (Vector2)joystick.buttonBack.position + offset });
				break;
			case "key":
				// The key name is matched ignoring case, so "key space" and "key Space" both give
				// KeyCode.Space.
				Input.PressKey ((KeyCode)Enum.Parse (typeof(KeyCode), words [1], true));
				break;
			case "show":
				Show (output);
				break;
			default:
				output.WriteLine ("unknown command: " + words [0]);
				break;
			}
		}

		/// <summary>
		/// A shop tile (premium:N, veteran:N), a manager by its type's name, or a scene object by name.
		/// </summary>
		object Target (string name)
		{
			// Any name with exactly one colon is taken as a tile, and the number counts from 1:
			// "premium:3" gives premiumSkinItems[2]. Any prefix other than "premium" selects the
			// veteran tiles.
			string[] tile = name.Split (':');
			if (tile.Length == 2)
				return (tile [0] == "premium" ? SkinManager.instance.premiumSkinItems : SkinManager.instance.veteranSkinItems) [int.Parse (tile [1]) - 1];
			// Managers are searched before scene objects. The cast lets ?? join a Component and a
			// GameObject, and a name found in neither throws KeyNotFoundException from the
			// dictionary.
			return (object)managers.Find (c => c.GetType ().Name == name) ?? objects [name];
		}

		/// <summary>
		/// Calls a public method as a UI button would; arguments left out take their defaults.
		/// </summary>
		static void Click (object target, string method, string[] args)
		{
			// Picks the first public method, in GetMethods order, whose parameter count is at
			// least the number of arguments and whose remaining parameters are all optional. If
			// none fits, First throws InvalidOperationException.
			MethodInfo m = target.GetType ().GetMethods ().First (x => x.Name == method && x.GetParameters ().Skip (args.Length).All (p => p.IsOptional) && x.GetParameters ().Length >= args.Length);
			// Each given word is converted to its parameter's type with the invariant culture, so
			// "2" becomes an int 2 for an int parameter. The others take their declared defaults.
			object[] values = m.GetParameters ().Select ((p, i) => i < args.Length ? Convert.ChangeType (args [i], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray ();
			try {
				m.Invoke (target, values);
			} catch (TargetInvocationException e) {
				// Rethrows the method's own exception, so the printed error message is that
				// exception's message rather than the reflection wrapper's.
				throw e.InnerException;
			}
		}

		/// <summary>
		/// Prints the screen as text: the active panels and popups, each visible text, the shop's
		/// tiles when it is open, the player's worm, the worms and pellets on the map and the
		/// boosters.
		/// </summary>
		public void Show (TextWriter output)
		{
			GUiManager gui = GameManager.instance.guiManager;
			// Every public GameObject field of GUiManager, with the shop panel added from objects.
			// Only those active in the hierarchy are printed.
			var panels = typeof(GUiManager).GetFields ().Where (f => f.FieldType == typeof(GameObject)).Select (f => (GameObject)f.GetValue (gui)).Append (objects ["shopPanel"]);
			output.WriteLine ("panels: " + string.Join (" ", panels.Where (p => p.activeInHierarchy).Select (p => p.name)));
			ShowTexts (canvas, output);
			Player player = GameManager.instance.myPlayer;
			// The player line is printed only while the state is InGame.
			if (GameManager.instance.gameState == GameState.InGame)
				output.WriteLine ("player " + player.name + ": head " + (Vector2)player.head.Position + ", heading " + player.ForwardAngle.ToString ("F0") + ", parts " + player.bodyParts.Count + ", size " + player.bodySize.ToString ("F2") + ", score " + player.score);
			output.WriteLine ("worms " + GameManager.instance.allPlayers.Count + ", pellets " + Pellets ());
			foreach (Booster b in BoosterManager.instance.activeBoosters)
				output.WriteLine ("booster " + b.boosterType + (b.isLive ? " at " + (Vector2)b.Position : " off the map"));
		}

		/// <summary>
		/// The eatables on the map: pellets and the food that worms drop.
		/// </summary>
		public static int Pellets ()
		{
			// Only eatables are static: the eatable constructor of ColInfo sets isStatic, and the
			// worm constructor leaves it false. Counting static entries in every map cell
			// therefore counts the eatables.
			return CollisionSystem.instance.map.Sum (cell => cell.Count (c => c.isStatic));
		}

		static void ShowTexts (Transform t, TextWriter output)
		{
			// The walk starts at the canvas, and an inactive object stops it for its whole
			// subtree. Checking activeSelf at each level thus matches activeInHierarchy.
			if (!t.gameObject.activeSelf)
				return;
			var tile = t.GetComponent<SkinGridItem> ();
			if (tile != null) {
				// Names the active buttons among use, cancel, buy and locked, in that order.
				var buttons = new[] { tile.useBtn, tile.cancelBtn, tile.buyBtn, tile.lockedBtn }.Where (b => b.activeSelf).Select (b => b.name);
				output.WriteLine (tile.type + ":" + tile.skinId + ": " + tile.coinTxt.text + " coins, " + tile.levelTxt.text + ", " + string.Join (" ", buttons));
				// A tile's child texts are not walked, since its one line already reports them.
				return;
			}
			var text = t.GetComponent<Text> ();
			if (text != null)
				output.WriteLine (t.gameObject.name + ": " + text.text.TrimEnd ().Replace (Environment.NewLine, " | "));
			foreach (Transform child in t.children)
				ShowTexts (child, output);
		}
	}
}
