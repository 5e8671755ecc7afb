/*
 * Builds the objects for two levels when they load. BuildMainGame first creates the prefabs
 * through small factory helpers and registers each in Prefabs, then builds the scene and wires
 * most script fields by hand. Make records every parentless object in Roots, and Prefab takes its
 * object out again, so by the end Roots holds only scene roots. The last step is a reflection pass
 * (Fill) that gives any public object or array field still empty a value, looking GameObject
 * fields up in Prefabs by name. Each prefab is filled when it is registered, so a prefab can only
 * name prefabs registered before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part of the levels MainGame and NoInternet: the scene and its prefabs as blank
/// placeholders, placed and wired as the scripts read them. Nothing here does the game's own work.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Keyed by object name, plus the extra BrokenCube key. Placeholder hands out the entry whose
	/// key equals a GameObject field's name, and builders read entries such as BaseLine, HitMob and
	/// flashfield directly.
	/// </summary>
	public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
	/// <summary>
	/// Make adds every parentless object here and Prefab removes its object, so at the end of
	/// BuildMainGame the remaining entries are the scene roots that the final Fill pass walks.
	/// </summary>
	static readonly List<GameObject> Roots = new List<GameObject>();
	/// <summary>
	/// Order matters: BuildMainGame indexes the suits made from this list, with 1 for the tank suit
	/// trigger and 4 for the rocket targets. The in-game shop appends Sandwich after these six to
	/// get its seven types.
	/// </summary>
	static readonly ItemPopUp.ItemTypes[] SuitTypes = { ItemPopUp.ItemTypes.FireSuit, ItemPopUp.ItemTypes.TankSuit, ItemPopUp.ItemTypes.AirSuit, ItemPopUp.ItemTypes.BlackMesa, ItemPopUp.ItemTypes.Rocket, ItemPopUp.ItemTypes.TimeSuit };

	public static void Register()
	{
		// Pairs each level name with its builder; Program calls Register before it loads MainGame.
		Host.RegisterLevel("MainGame", BuildMainGame);
		Host.RegisterLevel("NoInternet", BuildNoInternet);
	}

	/// <summary>
	/// Parented objects get identity local rotation and unit scale, so x, y, z are local offsets
	/// from the parent. The position is set last, after parenting, so it is always relative to the
	/// given parent, or to the world for a root.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", int layer = 0)
	{
		GameObject made = new GameObject(name);
		made.tag = tag;
		made.layer = layer;
		if(parent == null)
		{
			Roots.Add(made);
		}
		else
		{
			made.transform.parent = parent;
			made.transform.localRotation = Quaternion.identity;
			made.transform.localScale = Vector3.one;
		}
		made.transform.localPosition = new Vector3(x, y, z);
		return made;
	}

	static BoxCollider Box(GameObject target, float size, bool trigger)
	{
		// Every side gets the same length; a trigger reports overlaps, while a non-trigger box is
		// solid.
		return Box(target, new Vector3(size, size, size), trigger);
	}

	static BoxCollider Box(GameObject target, Vector3 size, bool trigger)
	{
		BoxCollider box = target.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Kinematic with no gravity by default. Projectile and Worker switch isKinematic back off
	/// after calling this, so physics moves them.
	/// </summary>
	static Rigidbody Body(GameObject target)
	{
		Rigidbody body = target.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		return body;
	}

	/// <summary>
	/// Each tween is added disabled, so nothing plays until game code enables it. An alpha tween
	/// starts from 0, and when the object has a UIWidget its alpha is zeroed too, so such a widget
	/// reads alpha 0 right after the build.
	/// </summary>
	static T Tween<T>(GameObject target) where T : UITweener
	{
		T tween = target.AddComponent<T>();
		tween.enabled = false;
		TweenAlpha alpha = tween as TweenAlpha;
		if(alpha != null)
		{
			alpha.from = 0;
			if(target.GetComponent<UIWidget>() != null)
			{
				target.GetComponent<UIWidget>().color.a = 0;
			}
		}
		return tween;
	}

	static UILabel Label(string name, Transform parent, string text = "0")
	{
		// The default text 0 suits the counter labels; labels that should start empty, such as
		// LongestTime and the slot names, pass an empty string.
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The steps run in this order for a reason. The object leaves Roots first, so the final scene
	/// Fill skips it, and it is filled before MakeAsset, so the asset is made with its fields
	/// already set. Entries are keyed by object name, so a later prefab with the same name replaces
	/// an earlier one. The method returns the original object, not the asset.
	/// </summary>
	static GameObject Prefab(GameObject prefab)
	{
		Roots.Remove(prefab);
		Fill(prefab);
		Prefabs[prefab.name] = Host.MakeAsset(prefab);
		return prefab;
	}

	/// <summary>
	/// Gives each unset object field of the scripts below root a blank placeholder: the object's
	/// own transform or component where it has one, a prefab of the field's name, else a child.
	/// </summary>
	static void Fill(GameObject root)
	{
		// Breadth-first list of the root and all of its descendants. The list grows while the loop
		// reads it, so each appended child is visited in turn and its own children are added after
		// it.
		List<Transform> all = new List<Transform> { root.transform };
		for(int i = 0; i < all.Count; i++)
		{
			for(int c = 0; c < all[i].childCount; c++)
			{
				all.Add(all[i].GetChild(c));
			}
		}
		foreach(Transform t in all)
		{
			foreach(MonoBehaviour script in Host.Components(t.gameObject).OfType<MonoBehaviour>())
			{
				// Only public instance fields are looked at; non-public fields stay as they are.
				foreach(FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					Type type = field.FieldType;
					object value = field.GetValue(script);
					// An object field is filled only when it is null and its name is not in
					// RunTimeLinks. The cast to Object makes the null test use Object's equality
					// operator rather than a plain reference check.
					if(typeof(Object).IsAssignableFrom(type) && (Object)value == null && !RunTimeLinks.Contains(field.Name))
					{
						field.SetValue(script, Placeholder(type, field.Name, t.gameObject));
					}
					else if(type.IsArray && value == null)
					{
						Type element = type.GetElementType();
						Array array = Array.CreateInstance(element, typeof(Object).IsAssignableFrom(element) ? 5 : 0);
						for(int i = 0; i < array.Length; i++)
						{
							array.SetValue(Placeholder(element, field.Name + i, t.gameObject), i);
						}
						field.SetValue(script, array);
					}
				}
			}
		}
	}

	// Links the scripts set at run time (a cube's stacked partner and its tile, a shot's or a bug's
	// section); a prefab leaves them empty.
	static readonly string[] RunTimeLinks = { "TopCube", "BottomCube", "MainObject", "Parent" };

	/// <summary>
	/// The component types Placeholder may create. A Component field of any other type, such as
	/// another game script, is left null.
	/// </summary>
	static readonly Type[] Blanks = { typeof(UIWidget), typeof(UITweener), typeof(UIProgressBar), typeof(UIButton), typeof(Animation), typeof(Animator), typeof(AudioSource), typeof(AudioListener), typeof(ParticleSystem), typeof(Renderer), typeof(Rigidbody), typeof(Collider) };

	/// <summary>
	/// Picks a value by type, in this order. A Transform field gets the owner's own transform. A
	/// GameObject field gets the prefab registered under the field name, else a new child of that
	/// name. A non-Component Object type gets a new instance unless it is abstract. A Component
	/// outside Blanks gets null. A Blanks type first reuses the owner's component of that type
	/// name, then falls back to a new child holding one.
	/// </summary>
	static object Placeholder(Type type, string name, GameObject owner)
	{
		if(type == typeof(Transform))
		{
			return owner.transform;
		}
		if(type == typeof(GameObject))
		{
			GameObject prefab;
			// Example: a field named HitMob gets the HitMob prefab, while a field whose name
			// matches no prefab gets an empty child object under the owner, named like the field.
			return Prefabs.TryGetValue(name, out prefab) ? prefab : Make(name, owner.transform);
		}
		if(!typeof(Component).IsAssignableFrom(type))
		{
			// Activator.CreateInstance needs a public parameterless constructor on the type.
			return type.IsAbstract ? null : Activator.CreateInstance(type);
		}
		if(!Blanks.Any(b => b.IsAssignableFrom(type)))
		{
			return null;
		}
		Component own = owner.GetComponent(type.Name);
		if(own != null)
		{
			return own;
		}
		GameObject child = Make(name, owner.transform);
		// A Collider field gets a 1-unit box trigger on the child, and the box is disabled, so it
		// takes no part in contacts.
		if(type == typeof(Collider))
		{
			BoxCollider box = Box(child, 1, true);
			box.enabled = false;
			return box;
		}
		// The component is added by type name. A Rigidbody is then made kinematic and a tween is
		// disabled, matching what Body and Tween do.
		Component added = child.AddComponent(type.Name);
		if(added is Rigidbody)
		{
			((Rigidbody)added).isKinematic = true;
		}
		if(added is UITweener)
		{
			((UITweener)added).enabled = false;
		}
		return added;
	}

	// ---------------- Prefabs ----------------

	static void BuildPrefabs()
	{
		GameObject broken = Make("broken_cube");
		// Nine children: index 7 is named mob_hit and the rest are piece0 to piece8, so there is
		// no piece7.
		for(int i = 0; i < 9; i++)
		{
			Make(i == 7 ? "mob_hit" : "piece" + i, broken.transform);
		}
		Prefab(broken);
		// The extra key holds the object itself, not the asset that Prefab stored under
		// broken_cube.
		Prefabs["BrokenCube"] = broken;
		Prefab(Make("HitMob"));
		Prefab(Make("Explosion"));
		Prefab(GapTrigger(null));
		Prefab(Make("Minus1").AddComponent<UILabel>().gameObject);
		Prefab(Make("Plus1").AddComponent<UILabel>().gameObject);
		GameObject admob = Make("AdmobInstant", null, 0, 0, 0, "Google");
		admob.AddComponent<GoogleAdmobBridge_My>();
		Prefab(admob);

		GameObject field = Make("flashfield");
		Box(field, 1.6f, true);
		field.AddComponent<FlashFailTrigger>();
		Prefab(field);

		// Only this Block call passes fail, so only Cube gets a Fail-tagged trigger child. It is
		// also on layer 8, so Program's Look counts it as a block.
		Prefab(Block("Cube", "Boden", 8, true));
		// Spike registers its own prefab and returns it, so the two spikes are kept for the tile's
		// BadCubes without a second Prefab call.
		GameObject spike1 = Spike("spike_cube");
		GameObject spike2 = Spike("CubeStachel");
		Prefab(MissingCube());

		// The gem is built now but registered only after the parasite exists, so its Parasite
		// field is set before Prefab fills the rest.
		GameObject gem = Item("Gem", ItemPopUp.ItemTypes.Gama);
		Prefab(Item("GreenItem", ItemPopUp.ItemTypes.GreenItem));
		Prefab(Item("BlueItem", ItemPopUp.ItemTypes.Blue));
		Prefab(Item("RedItem", ItemPopUp.ItemTypes.Red));
		Prefab(Item("Sandwhich", ItemPopUp.ItemTypes.Sandwich));
		GameObject fillUp = Item("ItemFillUp", ItemPopUp.ItemTypes.FillUp_Red);
		// The renderer is set on the item itself, so Fill finds FillUpMeshRenderer already set and
		// adds no child for it.
		fillUp.GetComponent<ItemPopUp>().FillUpMeshRenderer = fillUp.AddComponent<SkinnedMeshRenderer>();
		Prefab(fillUp);
		// One item per suit type, named after the enum value plus Item (FireSuit gives
		// FireSuitItem), and kept in SuitTypes order for the tile's Suits.
		GameObject[] suits = SuitTypes.Select(type => Prefab(Item(type + "Item", type))).ToArray();

		// The parasite and its trigger child reference each other, and the animation-event child
		// points back at the parasite script. All of these links are set before Prefab runs Fill.
		GameObject parasite = Make("Parasite", null, 0, 0, 0, "Qualle");
		Box(parasite, 0.8f, true);
		Parasite parasiteScript = parasite.AddComponent<Parasite>();
		parasiteScript.MyAnimation = parasite.AddComponent<Animation>();
		parasiteScript.VolumeTween = Tween<TweenVolume>(parasite);
		parasite.AddComponent<AudioSource>();
		GameObject parasiteTrigger = Make("ParasiteTrigger", parasite.transform);
		Box(parasiteTrigger, 1.5f, true);
		parasiteTrigger.AddComponent<ParasiteTrigger>().ParasiteScript = parasiteScript;
		parasiteScript.ParasiteTrigger = parasiteTrigger;
		Make("ParasiteAnimationEvent", parasite.transform).AddComponent<ParasiteAnimationEvent>().ParasiteScript = parasiteScript;
		Prefab(parasite);
		gem.GetComponent<ItemPopUp>().Parasite = parasite;
		Prefab(gem);

		Prefab(Bomb());
		Prefab(FlashTrap());
		GameObject laser = LaserCube();
		Prefab(Projectile());
		// RealCube is neither a fail block nor on layer 8. TrapBox is built from it and registers
		// itself first. RealCube's AnimationEvents then links back to the trap box before RealCube
		// itself is registered, so the two refer to each other.
		GameObject realCube = Block("RealCube", "Boden", 0);
		GameObject trapBox = TrapBox(realCube);
		AnimationEvents swap = realCube.AddComponent<AnimationEvents>();
		swap.MyCubeScript = realCube.GetComponent<CubeScript>();
		swap.MainObject = realCube;
		swap.TrapBox = trapBox;
		Prefab(realCube);
		Prefab(RocketCube());
		Prefab(PressCube());

		// A 13-unit track section. SpawnPoint at z 13 is what Generator starts from as LastPoint,
		// GenTrigger sits at z 3, and the 13 floor cubes are centred at z 0.5 to 12.5, so the unit
		// cubes cover z 0 to 13 without a gap.
		GameObject tile = Make("BaseLine");
		Tile tileScript = tile.AddComponent<Tile>();
		tileScript.MyTransform = tile.transform;
		tileScript.SpawnPoint = Make("SpawnPoint", tile.transform, 0, 0, 13).transform;
		GameObject genTrigger = Make("GenTrigger", tile.transform, 0, 0, 3);
		Box(genTrigger, new Vector3(8, 8, 0.5f), true);
		tileScript.MyGenTrigger = genTrigger.AddComponent<GenTrigger>();
		tileScript.MyCubes = new GameObject[13];
		for(int i = 0; i < 13; i++)
		{
			GameObject floor = Block("basic_cube", "Boden", 0);
			floor.transform.parent = tile.transform;
			floor.transform.localPosition = new Vector3(0, 0, i + 0.5f);
			tileScript.MyCubes[i] = floor;
		}
		tileScript.Items = new[] { gem };
		tileScript.Suits = suits;
		tileScript.BadCubes = new[] { spike1, spike2 };
		tileScript.AlternativeBoxes = new[] { laser };
		// The same trap box prefab fills both entries.
		tileScript.Trapboxes = new[] { trapBox, trapBox };
		Prefab(tile);

		Prefab(Copter());
		Prefab(Kugel());
		Prefab(EBug());
		Prefab(HomingRocket());
		Prefab(FireBullet());
		Prefab(EnemyRocket());
		GameObject worker = Make("Worker", null, 0, 1, 0, "Worker");
		Box(worker, 0.8f, false);
		// Like Projectile, the worker needs a moving body, so the kinematic default from Body is
		// switched back off. Unlike the items, its box is solid.
		Body(worker).isKinematic = false;
		// HitMob must already be registered; it is added near the start of this method.
		worker.AddComponent<worker>().HitEffect = Prefabs["HitMob"].transform;
		Prefab(worker);
	}

	static GameObject GapTrigger(Transform parent)
	{
		// Tagged Gap with a box 2.2 units tall. Without a parent it is a root that Prefab can
		// register; with one it sits at the parent's origin.
		GameObject gap = Make("GapTrigger", parent, 0, 0, 0, "Gap");
		Box(gap, new Vector3(0.8f, 2.2f, 0.8f), true);
		gap.AddComponent<GapTrigger>();
		return gap;
	}

	/// <summary>
	/// A track cube with a hidden model; a block on the track (layer 8) kills on contact.
	/// </summary>
	static GameObject Block(string name, string tag, int layer, bool fail = false)
	{
		GameObject cube = Make(name, null, 0, 0, 0, tag, layer);
		Box(cube, 1, false);
		CubeScript script = cube.AddComponent<CubeScript>();
		script.MyAnimation = cube.AddComponent<Animation>();
		// The model and the help arrow start inactive, so the cube shows neither until game code
		// activates them. Since both fields are set, Fill leaves them alone.
		script.Model = Make("Model", cube.transform);
		script.Model.SetActive(false);
		script.HelpArrowsOben = new[] { Make("HelpArrowOben", cube.transform) };
		script.HelpArrowsOben[0].SetActive(false);
		if(fail)
		{
			// The fail trigger matches the cube's 1-unit box and points back at its cube through
			// MyCube.
			GameObject failTrigger = Make("FailTrigger", cube.transform, 0, 0, 0, "Fail");
			Box(failTrigger, 1, true);
			failTrigger.AddComponent<FailCollider>().MyCube = cube;
		}
		return cube;
	}

	/// <summary>
	/// A block whose spikes kill; passing its triggers folds them in, leaving a basic cube.
	/// </summary>
	static GameObject Spike(string name)
	{
		// On layer 0, unlike Cube, so it does not count as a layer-8 block; the Fail-tagged
		// Stachel child is what kills.
		GameObject spike = Block(name, "Boden", 0);
		spike.GetComponent<CubeScript>().isSpikeBox = true;
		GameObject stachel = Make("Stachel", spike.transform, 0, 0, 0, "Fail");
		Box(stachel, 1.1f, true);
		stachel.AddComponent<ZerberstLaser>().isSpike = true;
		AnimationEvents events = stachel.AddComponent<AnimationEvents>();
		events.MyModel = stachel.AddComponent<Animation>();
		events.MyCubeScript = spike.GetComponent<CubeScript>();
		events.MainObject = spike;
		events.BasicCube = Make("basic", spike.transform);
		events.BasicCube.AddComponent<Animation>();
		events.BasicCube.SetActive(false);
		// StachelTrigger sits 4 units lower in z than the cube and EinklappTrigger 1 unit higher.
		// Only the second gets the AnimationEvents, the first links to the second, and both share
		// the Stachel animation through Ani.
		GameObject up = Make("StachelTrigger", spike.transform, 0, 0, -4);
		Box(up, new Vector3(3, 3, 0.5f), true);
		StachelEinklapp upScript = up.AddComponent<StachelEinklapp>();
		upScript.isEinKlapp = false;
		GameObject down = Make("EinklappTrigger", spike.transform, 0, 0, 1);
		Box(down, new Vector3(3, 3, 0.5f), true);
		StachelEinklapp downScript = down.AddComponent<StachelEinklapp>();
		downScript.EventScript = events;
		upScript.StachelTriggerScript = downScript;
		upScript.Ani = downScript.Ani = events.MyModel;
		return Prefab(spike);
	}

	static GameObject MissingCube()
	{
		// The missing cube has no collider of its own. Its gap trigger sits at its origin, and an
		// AnimationTrigger 2 units lower in z plays Fall on the root Animation, with
		// DeleteCollider and MissingCube set for that script.
		GameObject missing = Make("MissingCube");
		missing.AddComponent<Animation>();
		GapTrigger(missing.transform);
		GameObject fall = Make("AnimationTrigger", missing.transform, 0, 0, -2);
		AnimationTrigger trigger = fall.AddComponent<AnimationTrigger>();
		trigger.Collider1 = Box(fall, new Vector3(5, 5, 0.5f), true);
		trigger.Anim = missing.GetComponent<Animation>();
		trigger.AnimationString = "Fall";
		trigger.DeleteCollider = true;
		trigger.MissingCube = true;
		trigger.MainObject = missing.transform;
		return missing;
	}

	static GameObject Item(string name, ItemPopUp.ItemTypes type)
	{
		// Every item is a kinematic 0.8-unit trigger tagged Item with hidden Model and Shadow
		// children. Program's Look checks this tag to steer toward items.
		GameObject item = Make(name, null, 0, 0, 0, "Item");
		Box(item, 0.8f, true);
		Body(item);
		ItemPopUp script = item.AddComponent<ItemPopUp>();
		script.ItemType = type;
		script.Model = Make("Model", item.transform);
		script.Model.SetActive(false);
		script.Shadow = Make("Shadow", item.transform);
		script.Shadow.SetActive(false);
		script.Effect3 = null;
		return item;
	}

	static GameObject Bomb()
	{
		GameObject bomb = Make("Bomb", null, 0, 0, 0, "Bomb");
		// The bomb's own 2.5-unit trigger is larger than the 1-unit BombTrigger child, which holds
		// the link back to the Bomb script.
		Box(bomb, 2.5f, true);
		Bomb script = bomb.AddComponent<Bomb>();
		script.MyRig = Body(bomb);
		script.MyAnimation = bomb.AddComponent<Animation>();
		script.Model = Make("Model", bomb.transform);
		script.Model.SetActive(false);
		script.Shadow = Make("Shadow", bomb.transform);
		script.Shadow.SetActive(false);
		GameObject trigger = Make("BombTrigger", bomb.transform);
		Box(trigger, 1, true);
		trigger.AddComponent<BombTrigger>().BombScript = script;
		return bomb;
	}

	static GameObject FlashTrap()
	{
		// Needs flashfield registered first, because each field trigger takes that prefab's
		// transform as Vorlage.
		GameObject trap = Make("FlashTrap", null, 0, 0, 0, "FlashTrap");
		Box(trap, 0.8f, true);
		FlashTrap script = trap.AddComponent<FlashTrap>();
		script.MyRig = Body(trap);
		script.MyAnimation = trap.AddComponent<Animation>();
		trap.AddComponent<AudioSource>();
		script.RotateScript = trap.AddComponent<Rotator>();
		GameObject[] fields = new GameObject[2];
		for(int i = 0; i < 2; i++)
		{
			// The loop index runs 0 to 1, so the names are FlashFieldTrigger1 and
			// FlashFieldTrigger2.
			fields[i] = Make("FlashFieldTrigger" + (i + 1), trap.transform);
			Box(fields[i], 0.5f, true);
			fields[i].AddComponent<FlashFieldTrigger>().Vorlage = Prefabs["flashfield"].transform;
		}
		// The Trigger1 and Trigger2 animations go on the same objects that hold the
		// FlashFieldTrigger scripts, so each animation and its script share one object.
		script.Trigger1 = fields[0].AddComponent<Animation>();
		script.Trigger2 = fields[1].AddComponent<Animation>();
		script.FlashFieldTriggerScript1 = fields[0].GetComponent<FlashFieldTrigger>();
		script.FlashFieldTriggerScript2 = fields[1].GetComponent<FlashFieldTrigger>();
		GameObject hit = Make("FlashPlayerZerberst", trap.transform);
		Box(hit, 1, true);
		hit.AddComponent<FlashPlayerZerberst>().FlashScript = script;
		script.ZerberstLaser1 = Make("Laser1", trap.transform).AddComponent<ZerberstLaser>();
		script.ZerberstLaser2 = Make("Laser2", trap.transform).AddComponent<ZerberstLaser>();
		return trap;
	}

	/// <summary>
	/// A box that leaves the track while its two lasers swing with the swipes.
	/// </summary>
	static GameObject LaserCube()
	{
		// On layer 8 like Cube, so a layer-8 check treats the laser box as a block.
		GameObject box = Block("LaserBox", "Boden", 8);
		GameObject rig = Make("Laser", box.transform);
		LaserCube laser = rig.AddComponent<LaserCube>();
		laser.MyAnimation = rig.AddComponent<Animation>();
		laser.MyAudio = rig.AddComponent<AudioSource>();
		laser.MainObj = box;
		laser.MyCubeScript = box.GetComponent<CubeScript>();
		laser.NormalCube = Make("NormalCube", box.transform);
		laser.NormalCube.AddComponent<Animation>();
		laser.NormalCube.SetActive(false);
		laser.Root = Make("Root", rig.transform).transform;
		GameObject[] beams = new GameObject[2];
		for(int i = 0; i < 2; i++)
		{
			// Both beams sit one unit up, Beam1 at x 1 and Beam2 at x -1. Each is a 0.2 by 0.2
			// trigger 3 units long in z with VerschonItems set.
			beams[i] = Make("Beam" + (i + 1), laser.Root, i == 0 ? 1 : -1, 1, 0);
			Box(beams[i], new Vector3(0.2f, 0.2f, 3), true);
			beams[i].AddComponent<ZerberstLaser>().VerschonItems = true;
		}
		laser.Ani1 = beams[0].AddComponent<Animation>();
		laser.Ani2 = beams[1].AddComponent<Animation>();
		// The part that drops when hit; the box's gap stays where it stood.
		GameObject body = Make("Body", box.transform);
		ItemGravityZerberst gravity = Breakable(box, body, laser.MyAnimation);
		gravity.IsLaser = true;
		gravity.LaserScript = laser;
		gravity.MyAudioSource = laser.MyAudio;
		return Prefab(box);
	}

	/// <summary>
	/// A cube that pops up and shoots at the player coming near.
	/// </summary>
	static GameObject TrapBox(GameObject realCube)
	{
		// Tagged Trapbox rather than Boden, and on layer 0.
		GameObject box = Block("TrapBox", "Trapbox", 0);
		TrapBox trap = box.AddComponent<TrapBox>();
		trap.MyCubeScript = box.GetComponent<CubeScript>();
		trap.MySource = box.AddComponent<AudioSource>();
		trap.SpawnPoint = Make("SpawnPoint", box.transform, 0, 1, -0.6f).transform;
		// Turning 180 degrees about Y points the spawn point's forward along -z. It sits one unit
		// up and 0.6 units lower in z than the box centre, facing a player who comes from lower z.
		trap.SpawnPoint.localRotation = Quaternion.Euler(0, 180, 0);
		// The bob that pops up, shoots and drops when hit; the box's gap stays on the track.
		Transform bob = Make("Bob", box.transform).transform;
		trap.TrapBoxAni1 = Make("Half1", bob).AddComponent<Animation>();
		trap.TrapBoxAni2 = Make("Half2", bob).AddComponent<Animation>();
		AnimationEvents events = trap.TrapBoxAni1.gameObject.AddComponent<AnimationEvents>();
		events.TrapBoxScript = trap;
		events.MyCubeScript = trap.MyCubeScript;
		events.MainObject = box;
		events.RealCube = realCube;
		// TriggerTrapBox sits 6 units lower in z and TrapBoxHide 1 unit lower. The hide trigger
		// gets the same two half animations, so both triggers act on the same halves.
		GameObject start = Make("TriggerTrapBox", box.transform, 0, 0, -6);
		Box(start, new Vector3(5, 5, 0.5f), true);
		start.AddComponent<TriggerTrapBox>().TrapBoxScript = trap;
		GameObject hide = Make("TrapBoxHide", box.transform, 0, 0, -1);
		Box(hide, new Vector3(5, 5, 0.5f), true);
		TrapBoxHide hideScript = hide.AddComponent<TrapBoxHide>();
		hideScript.TrapBoxAniHide1 = trap.TrapBoxAni1;
		hideScript.TrapBoxAniHide2 = trap.TrapBoxAni2;
		ItemGravityZerberst gravity = Breakable(box, bob.gameObject, trap.TrapBoxAni1);
		gravity.IsRodelBob = true;
		gravity.RodelBobScript = trap;
		gravity.AnimationEventsMe = events;
		return Prefab(box);
	}

	/// <summary>
	/// The hit box on top of a box: a shot breaks it, the falling part drops and the box's gap opens.
	/// </summary>
	static ItemGravityZerberst Breakable(GameObject box, GameObject falling, Animation clips)
	{
		// The hit box is a child of the falling part, one unit above it, so it moves with the part
		// that drops.
		GameObject hit = Make("Hit", falling.transform, 0, 1, 0);
		Box(hit, 1, true);
		ItemGravityZerberst gravity = hit.AddComponent<ItemGravityZerberst>();
		gravity.MainObj = falling;
		gravity.MyAnis = clips;
		gravity.DieAni = "Die";
		// Each breakable gets its own gap trigger as a child of the box, not of the falling part,
		// and it starts inactive, so the gap stays in place and is absent until something
		// activates it.
		gravity.GapTrigger = GapTrigger(box.transform);
		gravity.GapTrigger.SetActive(false);
		return gravity;
	}

	static GameObject Projectile()
	{
		GameObject shot = Make("Projectile");
		Box(shot, 0.3f, true);
		// Non-kinematic, unlike the default from Body, so physics moves the shot.
		Body(shot).isKinematic = false;
		shot.AddComponent<BulletScript>();
		return shot;
	}

	static GameObject RocketCube()
	{
		GameObject cube = Make("RocketCube", null, 0, 0, 0, "RocketCube");
		RocketCube rocket = cube.AddComponent<RocketCube>();
		rocket.MainTransform = cube.transform;
		// MainCollider is the cube's solid box, and Colliders pairs it with the ZerberstTrigger's
		// box so both are reachable through one array.
		rocket.MainCollider = Box(cube, 1, false);
		rocket.MyAnimations = cube.AddComponent<Animation>();
		rocket.Source = cube.AddComponent<AudioSource>();
		rocket.VolumeTween = Tween<TweenVolume>(cube);
		rocket.Root = Make("Root", cube.transform).transform;
		// Tall along its local z and turned 90 on X under the cube: upright in both of its poses.
		rocket.GapTrigger = GapTrigger(cube.transform);
		rocket.GapTrigger.transform.localRotation = Quaternion.Euler(90, 0, 0);
		rocket.GapTrigger.GetComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 2.2f);
		rocket.GapTrigger.SetActive(false);
		rocket.ZerberstTrigger = Make("ZerberstTrigger", cube.transform, 0, 0, 0, "RocketCube");
		rocket.Colliders = new Collider[] { rocket.MainCollider, Box(rocket.ZerberstTrigger, 1, true) };
		rocket.ZerberstTrigger.AddComponent<RocketCubeTrigger>().RocketScript = rocket;
		// The rocket's trigger starts inactive, like its gap trigger.
		rocket.ZerberstTrigger.SetActive(false);
		// Not built with Block. It adds its own CubeScript pointing at the rocket, and it carries
		// a RocketCubeTrigger on the root as well as on ZerberstTrigger.
		cube.AddComponent<CubeScript>().RocketScript = rocket;
		cube.AddComponent<RocketCubeTrigger>().RocketScript = rocket;
		return cube;
	}

	static GameObject PressCube()
	{
		GameObject cube = Block("PressCube", "Boden", 0);
		PressCube press = cube.AddComponent<PressCube>();
		press.MainTransform = cube.transform;
		// Block already added an Animation to this cube, so MyAni reuses it rather than adding a
		// second one.
		press.MyAni = cube.GetComponent<Animation>();
		press.Source = cube.AddComponent<AudioSource>();
		press.RealCube = Make("RealCube", cube.transform);
		press.GapTrigger = GapTrigger(cube.transform);
		press.GapTrigger.SetActive(false);
		// The crush trigger sits one unit up, tagged PlayerZerberst and inactive. The press
		// trigger 5 units lower in z hands the press script to PressCubeTrigger.
		press.BugeZerberstTrigger = Make("BugeZerberstTrigger", cube.transform, 0, 1, 0, "PlayerZerberst");
		Box(press.BugeZerberstTrigger, 1, true);
		press.BugeZerberstTrigger.SetActive(false);
		GameObject start = Make("PressCubeTrigger", cube.transform, 0, 0, -5);
		Box(start, new Vector3(5, 5, 0.5f), true);
		start.AddComponent<PressCubeTrigger>().PressScript = press;
		return cube;
	}

	static GameObject Copter()
	{
		GameObject copter = Make("Copter", null, 0, 0, 0, "Copter");
		Copter script = copter.AddComponent<Copter>();
		script.Me = copter.transform;
		script.MyCollider = Box(copter, new Vector3(2, 2, 2), false);
		script.MyAnimations = copter.AddComponent<Animation>();
		copter.AddComponent<AudioSource>();
		script.VolumeTween = Tween<TweenVolume>(copter);
		return copter;
	}

	static GameObject Kugel()
	{
		GameObject kugel = Make("Kugel", null, 0, 0, 0, "Kugel");
		// The Kugel is turned -90 degrees on X. Boden2's world rotation is then reset to identity
		// after parenting, so the object of the rotation tween stays level despite the parent's
		// turn.
		kugel.transform.rotation = Quaternion.Euler(-90, 0, 0);
		IndianaJonesKugelScript script = kugel.AddComponent<IndianaJonesKugelScript>();
		script.MyCollider = Box(kugel, 1, false);
		script.MyRig = kugel.AddComponent<Rigidbody>();
		script.MyRig.drag = 30;
		script.KugelAnim = kugel.AddComponent<Animation>();
		GameObject boden = Make("Boden2", kugel.transform);
		boden.transform.rotation = Quaternion.identity;
		script.Boden2 = boden.transform;
		script.BaseLineRotation = Tween<TweenRotation>(boden);
		return kugel;
	}

	static GameObject EBug()
	{
		GameObject bug = Make("EBug", null, 0, 0, 0, "Fail");
		BugE script = bug.AddComponent<BugE>();
		script.MyCollider = Box(bug, 0.8f, false);
		// With its centre raised 0.4, the 0.8-unit box spans y 0 to 0.8, so it rests on the bug's
		// origin. The front trigger sits at that height, 0.8 units ahead.
		script.MyCollider.center = new Vector3(0, 0.4f, 0);
		script.MyRig = bug.AddComponent<Rigidbody>();
		script.MyAnimation = bug.AddComponent<Animation>();
		script.MyAudioSource = bug.AddComponent<AudioSource>();
		script.Speed = 2;
		script.RayCastPos = Make("RayCastPos", bug.transform, 0, 0.1f, 0).transform;
		script.EbugModel = Make("EbugModel", bug.transform).transform;
		script.Zerbersttrigger = Make("Zerbersttrigger", bug.transform);
		GameObject front = Make("EBugTrigger", bug.transform, 0, 0.4f, 0.8f);
		Box(front, 0.6f, true);
		script.MyTrigger = front.AddComponent<EBugTrigger>();
		script.MyTrigger.BugScript = script;
		return bug;
	}

	static GameObject HomingRocket()
	{
		GameObject rocket = Make("HomingRocket", null, 0, 0, 0, "PlayerZerberst");
		Box(rocket, 0.5f, true);
		Body(rocket);
		Rockets script = rocket.AddComponent<Rockets>();
		script.MyTrans = rocket.transform;
		script.ZerberstScript = rocket.AddComponent<ZerberstLaser>();
		script.ZerberstScript.isRocket = true;
		script.ZerberstScript.GivePoints = true;
		script.ZerberstScript.VerschonPlayer = true;
		script.ZerberstScript.VerschonItems = true;
		// MainObject is one of the RunTimeLinks, so Fill never fills it; this assignment is the
		// only value it gets at build time.
		script.ZerberstScript.MainObject = rocket;
		return rocket;
	}

	static GameObject FireBullet()
	{
		GameObject bullet = Make("FireBullet", null, 0, 0, 0, "Fire");
		// Turned -90 degrees on X like the Kugel. The bullet carries both a BulletScript and a
		// FireBullet, and the FireBullet gets the BulletScript through MyBulletScript.
		bullet.transform.rotation = Quaternion.Euler(-90, 0, 0);
		Box(bullet, 0.3f, true);
		Body(bullet);
		BulletScript script = bullet.AddComponent<BulletScript>();
		script.GivePoints = true;
		script.VerschonPlayer = true;
		script.DestroyOnHit = true;
		FireBullet fire = bullet.AddComponent<FireBullet>();
		fire.trans = bullet.transform;
		fire.MyBulletScript = script;
		return bullet;
	}

	static GameObject EnemyRocket()
	{
		GameObject rocket = Make("EnemyRocket");
		Rocket script = rocket.AddComponent<Rocket>();
		script.Ani = rocket.AddComponent<Animation>();
		// The part its BulletFly clip carries to what it hits.
		GameObject bullet = Make("Bullet", rocket.transform);
		Box(bullet, 0.3f, true);
		Body(bullet);
		BulletScript hits = bullet.AddComponent<BulletScript>();
		hits.isBullet = hits.isRocket = true;
		hits.RocketScript = script;
		// HitPos is the moving child's transform, and the child's BulletScript points back at the
		// Rocket, so the two scripts reach each other.
		script.HitPos = bullet.transform;
		script.BulletFlyAni = bullet.AddComponent<Animation>();
		Make("PlayParticleEffect", rocket.transform).AddComponent<PlayParticleEffect>().RocketScript = script;
		return rocket;
	}

	// ---------------- MainGame ----------------

	static void BuildMainGame()
	{
		// Both collections are cleared first, so a second load rebuilds every prefab and root
		// instead of reusing entries from the earlier load.
		Roots.Clear();
		Prefabs.Clear();
		BuildPrefabs();

		GameObject mainTile = Make("MainTile", null, 0, 0, 0, "MainTile");
		GameObject testCube = Make("TestCube", mainTile.transform);
		// The first section is an instance of the BaseLine prefab at the origin under MainTile,
		// flagged isFirst. Its SpawnPoint becomes the Generator's LastPoint below.
		GameObject firstTile = (GameObject)Object.Instantiate(Prefabs["BaseLine"], Vector3.zero, Quaternion.identity);
		firstTile.transform.parent = mainTile.transform;
		firstTile.GetComponent<Tile>().isFirst = true;

		// The player starts at y 1, one unit above the floor cubes' centres, and at z 1 inside the
		// first section.
		GameObject player = Make("Player", null, 0, 1, 1, "Player");
		PlayerRun run = player.AddComponent<PlayerRun>();
		Box(player, 0.9f, false);
		run.MyRig = player.AddComponent<Rigidbody>();
		run.MyRig.useGravity = false;
		run.MyRig.drag = 5;
		// The animated model: the run clip's events (footsteps, FireSync) go to its object.
		GameObject model = Make("Model", player.transform);
		Animator animator = model.AddComponent<Animator>();
		run.Source = player.AddComponent<AudioSource>();
		run.MainTile = mainTile.transform;
		WalkSounds walk = model.AddComponent<WalkSounds>();
		run.WalkScript = walk;
		walk.PlayerScript = run;
		walk.Speaker = run.Source;
		// Fixed-length sound arrays with null entries. Fill does not touch them, because it only
		// replaces arrays that are null.
		walk.NormalSounds = new AudioClip[4];
		walk.BigSounds = new AudioClip[3];
		run.Plus1 = Make("Plus1", player.transform).AddComponent<Animation>();
		run.Plus5 = Make("Plus5", player.transform).AddComponent<Animation>();
		run.Plus25 = Make("Plus25", player.transform).AddComponent<Animation>();
		run.Plus50 = Make("Plus50", player.transform).AddComponent<Animation>();
		Make("HeadTarget", player.transform, 0, 1, 0, "HeadTarget");
		Make("Caution", player.transform, 0, 2, 3, "Caution").AddComponent<ParticleSystem>();
		run.RocketSpawn = Make("RocketSpawn", player.transform, 0, 1, 0).transform;
		run.RocketLookAt = Make("RocketLookAt", player.transform, 0, 4, 2).transform;
		run.FireSpawn = Make("FireSpawn", player.transform, 0, 0, 1).transform;

		// ShowTrigger spans z 0 to 16 relative to the player (centre 8, depth 16) and HideTrigger
		// spans z -5 to -3. Both use TestCube, and the second has Show turned off.
		GameObject show = Make("ShowTrigger", player.transform, 0, 0, 8);
		Box(show, new Vector3(8, 8, 16), true);
		show.AddComponent<ShowTrigger>().TemplateCube = testCube.transform;
		GameObject hide = Make("HideTrigger", player.transform, 0, 0, -4);
		Box(hide, new Vector3(8, 8, 2), true);
		ShowTrigger hideScript = hide.AddComponent<ShowTrigger>();
		hideScript.Show = false;
		hideScript.TemplateCube = testCube.transform;
		GameObject jump = Make("JumpTrigger", player.transform, 0, 1.5f, 0);
		Box(jump, new Vector3(1, 2, 1), true);
		jump.AddComponent<JumpTrigger>().PlayerScript = run;
		// SaugTrigger covers z 0 to 10 ahead of the player and starts inactive; PlayerRun holds it
		// as SaugTriggerObject.
		GameObject saug = Make("SaugTrigger", player.transform, 0, 0, 5);
		Box(saug, new Vector3(6, 6, 10), true);
		SaugTrigger saugScript = saug.AddComponent<SaugTrigger>();
		saugScript.Player = player.transform;
		saugScript.PlayerScript = run;
		saug.SetActive(false);
		run.SaugTriggerObject = saug;

		run.SuitTypes = SuitTypes;
		// Each suit object is named after its enum value with Suit appended, so FireSuit gives
		// FireSuitSuit, and each starts inactive.
		run.Suits = SuitTypes.Select(type => Make(type + "Suit", player.transform)).ToArray();
		foreach(GameObject suit in run.Suits)
		{
			suit.SetActive(false);
		}
		// Index 1 is TankSuit in SuitTypes, so this trigger hangs under the tank suit, 0.6 units
		// ahead.
		GameObject tank = Make("TankTrigger", run.Suits[1].transform, 0, 0, 0.6f, "PlayerZerberst");
		Box(tank, 1, true);
		ZerberstLaser tankLaser = tank.AddComponent<ZerberstLaser>();
		tankLaser.isTankSuite = tankLaser.isZerberster = tankLaser.GivePoints = tankLaser.VerschonPlayer = tankLaser.VerschonItems = true;
		tankLaser.PlayerScript = run;
		// Index 4 is Rocket in SuitTypes; the target box under that suit spans z 2 to 14.
		GameObject targets = Make("RocketTargets", run.Suits[4].transform, 0, 0, 8);
		Box(targets, new Vector3(4, 4, 12), true);
		targets.AddComponent<TargetForRockets>().PlayerScript = run;

		// The camera is a child of the player, 2 up and 5 back, and is tagged MainCamera so that
		// Camera.main finds it. Menu and Generator live on it, which is where Program reads them.
		GameObject cam = Make("Main Camera", player.transform, 0, 2, -5, "MainCamera");
		cam.AddComponent<Camera>();
		run.CamTransform = cam.transform;
		AudioSource camSource = cam.AddComponent<AudioSource>();
		AudioListener listener = cam.AddComponent<AudioListener>();
		Menu menu = cam.AddComponent<Menu>();
		run.MenuScript = menu;
		menu.PlayerScript = run;
		menu.PlayerAnimator = animator;
		menu.CamSource = camSource;
		Generator generator = cam.AddComponent<Generator>();
		generator.BaseLine = Prefabs["BaseLine"];
		generator.LastPoint = firstTile.GetComponent<Tile>().SpawnPoint;
		generator.MainTile = mainTile.transform;
		generator.PlayerScript = run;
		// Generator starts from the first tile's SpawnPoint and uses BaseLine as the section it
		// adds.
		generator.Amount = 3;
		menu.GeneratorScript = generator;

		GameObject sky = Make("SkyLimit", null, 0, 6, 0, "SkyLimit");
		SkyLimit skyScript = sky.AddComponent<SkyLimit>();
		skyScript.Player = player.transform;
		// Made only when no object with the Replay tag is present yet, and BackgroundMusic
		// likewise only when none is found, so neither is doubled.
		if(GameObject.FindWithTag("Replay") == null)
		{
			Make("ReplayOrNot", null, 0, 0, 0, "Replay").AddComponent<ReplayOrNot>();
		}
		if(GameObject.Find("BackgroundMusic") == null)
		{
			Make("BackgroundMusic").AddComponent<BackgroundMusic>().gameObject.AddComponent<AudioSource>();
		}
		Make("InternetCheck").AddComponent<InternetCheck>();
		Make("VolumeAuf1").AddComponent<VolumeAuf1>();
		Make("EasyTouch").AddComponent<EasyTouch>();
		GameObject flash = Make("Flash");
		run.FlashScript = flash.AddComponent<FadeInC>();
		run.FlashScript.ColorNew = Color.white;

		// The UI is built before the final Fill, so its hand-set labels and tweens are in place
		// and Fill leaves them alone.
		BuildUI(run, menu, walk, animator, camSource, listener);

		GameObject viewport = Make("ViewportCamera");
		viewport.AddComponent<Camera>();
		UIViewport view = viewport.AddComponent<UIViewport>();
		// The viewport corners sit 2 units to either side, 1.5 up and down, and 10 ahead of the
		// camera.
		view.topLeft = Make("TopLeft", cam.transform, -2, 1.5f, 10).transform;
		view.bottomRight = Make("BottomRight", cam.transform, 2, -1.5f, 10).transform;

		// Last step: each remaining root and its children get their empty fields filled. Prefabs
		// were filled when registered and are no longer in Roots.
		foreach(GameObject root in Roots.ToArray())
		{
			Fill(root);
		}
	}

	static void BuildUI(PlayerRun run, Menu menu, WalkSounds walk, Animator animator, AudioSource camSource, AudioListener listener)
	{
		// Builds the UI tree under UI Root and wires EndScreenServer, Menu and the in-game shop to
		// its labels, buttons and tweens.
		Transform ui = Make("UI Root").transform;
		EndScreenServer end = Make("EndScreen", ui).AddComponent<EndScreenServer>();
		run.EndScreenScript = end;
		end.PLayerScript = run;
		end.PlayerAnimator = animator;
		end.CamSource = camSource;
		end.CamListener = listener;
		end.LongestTime_TotalMoney = Label("LongestTime", ui, "");
		end.Menu_TotalMoney = Label("TotalMoney", ui);
		// Names and Prices match by index: item 0 is Fire Suit for 10 and item 6 is Sandwich for
		// 5. The in-game shop reuses the first seven of each.
		end.Names = new[] { "Fire Suit", "Tank Suit", "Air Suit", "Black Mesa", "Rocket Suit", "Time Suit", "Sandwich", "10000 Crystals", "25000 Crystals", "50000 Crystals", "100000 Crystals" };
		end.Prices = new[] { 10, 15, 20, 25, 30, 35, 5, 1, 2, 4, 7 };
		end.Slots = new[] { 0, 1, 2 };
		end.Android_Url = "market://details?id=com.example.runner";
		end.ColorNormal = Color.white;
		end.Green = new Color(0, 1, 0);
		end.TressorLabelBig_Vector3 = new Vector3(1.5f, 1.5f, 1);
		end.TressorLabel_UILabel = Label("Tressor", ui);
		end.TressorLabel_ScaleTween = Tween<TweenScale>(end.TressorLabel_UILabel.gameObject);
		end.TressorLabel_TweenColor = Tween<TweenColor>(end.TressorLabel_UILabel.gameObject);

		// 33 objects for 3 slots of 11 items, stored at i * 11 + item. The Sandwich of the second
		// slot sits at 17, and the Take and Skip calls below hand out indices 0 to 10, 11 to 21
		// and 22 to 32.
		GameObject[] slotObjects = new GameObject[33];
		end.StockLabels = new UILabel[3];
		end.ButtonScripts = new UIButton[3];
		end.SlotName_UILabels = new UILabel[3];
		end.SlotPrices_UILabels = new UILabel[3];
		end.SlotCrystalSprites_UISprites = new UISprite[3];
		end.Slot_TweenScales = new TweenScale[3];
		end.SlotName_TweenScales = new TweenScale[3];
		end.SlotPrice_TweenScales = new TweenScale[3];
		for(int i = 0; i < 3; i++)
		{
			GameObject slot = Make("Slot" + i, ui);
			end.Slot_TweenScales[i] = Tween<TweenScale>(slot);
			end.StockLabels[i] = Label("Stock" + i, slot.transform);
			end.SlotName_UILabels[i] = Label("Name" + i, slot.transform, "");
			end.SlotName_TweenScales[i] = Tween<TweenScale>(end.SlotName_UILabels[i].gameObject);
			end.SlotPrices_UILabels[i] = Label("Price" + i, slot.transform);
			end.SlotPrice_TweenScales[i] = Tween<TweenScale>(end.SlotPrices_UILabels[i].gameObject);
			end.SlotCrystalSprites_UISprites[i] = Make("Crystal" + i, slot.transform).AddComponent<UISprite>();
			GameObject buy = Button("Buy" + i, slot.transform, NGUIControlls.ButtonTypes.BuyButton, end, run);
			// ButtonNumber ties each Buy button to its slot, so Buy0 acts on slot 0, whose labels
			// are Name0, Price0 and Stock0.
			buy.GetComponent<NGUIControlls>().ButtonNumber = i;
			buy.AddComponent<NguiShopOnHover>().ShopScript = end;
			end.ButtonScripts[i] = buy.GetComponent<UIButton>();
			for(int item = 0; item < 11; item++)
			{
				slotObjects[i * 11 + item] = Make(end.Names[item], slot.transform);
			}
		}
		end.Slot1Objects = slotObjects.Take(11).ToArray();
		end.Slot2Objects = slotObjects.Skip(11).Take(11).ToArray();
		end.Slot3Objects = slotObjects.Skip(22).ToArray();

		GameObject play = Button("Play", ui, NGUIControlls.ButtonTypes.Play, end, run);
		walk.PlayButton = Tween<TweenScale>(Make("PlayPulse", play.transform));
		// The pulse tween grows the Play button's child to 1.2, while MenuScaleTweens scales Play
		// itself up from zero.
		walk.PlayButton.to = new Vector3(1.2f, 1.2f, 1);
		end.MenuScaleTweens = new[] { Tween<TweenScale>(play) };
		end.MenuScaleTweens[0].from = Vector3.zero;
		end.Menu_Buttons = new[] { play };
		GameObject replay = Button("Replay", ui, NGUIControlls.ButtonTypes.Replay, end, run);
		menu.ReplayButton = replay;
		end.RankButton_Object = Button("ShowRank", ui, NGUIControlls.ButtonTypes.ShowRank, end, run);
		end.RankButton_AplhaTween = Tween<TweenAlpha>(end.RankButton_Object);
		// The alpha tween zeroes the ShowShop button at build, so its alpha reads 0 until game
		// code changes it.
		end.ShopButton_AplhaTween = Tween<TweenAlpha>(Button("ShowShop", ui, NGUIControlls.ButtonTypes.ShowShop, end, run));
		// The end-screen alpha tween sits on the Replay button, so Replay's alpha shows the state
		// of EndScreen_AplhaTween.
		end.EndScreen_AplhaTween = Tween<TweenAlpha>(replay);
		end.BackButton_AplhaTween = Tween<TweenAlpha>(Button("Back", ui, NGUIControlls.ButtonTypes.Back, end, run));
		Button("ShowRating", ui, NGUIControlls.ButtonTypes.ShowRating, end, run);
		Button("Refund", ui, NGUIControlls.ButtonTypes.Refund, end, run);
		GameObject blackOut = Make("BlackOut", ui);
		blackOut.AddComponent<UISprite>();
		end.Blackbackground_AplhaTween = Tween<TweenAlpha>(blackOut);
		GameObject escape = Button("TutorialEscape", ui, NGUIControlls.ButtonTypes.TutorialEscape, end, run);
		// The tutorial escape button shares the BlackOut alpha tween with the end screen, so both
		// act on the same tween.
		escape.GetComponent<NGUIControlls>().BlackBlackOut_Tween = end.Blackbackground_AplhaTween;
		// Each of these widgets gets an alpha and a scale tween. They are found again by name with
		// FindChild so that the right tween lands in each field.
		foreach(string name in new[] { "EndScreenBackground", "ShopWindow", "TressorIcon", "MenuTitle", "MenuRank" })
		{
			GameObject widget = Make(name, ui);
			widget.AddComponent<UISprite>();
			Tween<TweenAlpha>(widget);
			Tween<TweenScale>(widget);
		}
		end.EndScreenBackground_AplhaTween = ui.FindChild("EndScreenBackground").GetComponent<TweenAlpha>();
		end.ShopWindow_AplhaTween = ui.FindChild("ShopWindow").GetComponent<TweenAlpha>();
		end.ShopStart_AlphaTweens = new[] { end.ShopWindow_AplhaTween };
		end.TressorIcon_ScaleTween = ui.FindChild("TressorIcon").GetComponent<TweenScale>();
		end.MenuAlphaTweens = new[] { ui.FindChild("MenuTitle").GetComponent<TweenAlpha>(), ui.FindChild("MenuRank").GetComponent<TweenAlpha>() };

		menu.GamaLabel = Label("Gems", ui);
		menu.LabelColorTween = Tween<TweenColor>(menu.GamaLabel.gameObject);
		menu.MeterLabel = Label("Meter", ui);
		menu.MinusTrophy = Label("MinusTrophy", ui);
		menu.TrophyProgress = Make("Trophy", ui).AddComponent<UIProgressBar>();
		menu.TrophyScale = Tween<TweenScale>(menu.TrophyProgress.gameObject);

		Shop_IngamGUICentral shop = Make("IngameShop", ui).AddComponent<Shop_IngamGUICentral>();
		shop.PlayerScript = run;
		shop.CamSource = camSource;
		shop.gameObject.AddComponent<UISprite>();
		shop.PanelAplhaTween = Tween<TweenAlpha>(shop.gameObject);
		shop.SwitchTween = Tween<TweenScale>(shop.gameObject);
		shop.TotalMoneyLabel = run.TotalMoneyLabel = Label("IngameTotal", shop.transform);
		// Six suits plus Sandwich make seven shop types, which matches the seven previews, titles,
		// colors, textures and prices.
		shop.AvailableItemTypes = SuitTypes.Concat(new[] { ItemPopUp.ItemTypes.Sandwich }).ToArray();
		shop.AvailibleItems = new Texture2D[7];
		shop.ItemsPreviews = shop.AvailableItemTypes.Select(type => Make(type + "Preview", shop.transform)).ToArray();
		shop.Prices = new[] { 10, 15, 20, 25, 30, 35, 5 };
		shop.Titel1 = end.Names.Take(7).ToArray();
		shop.Titel2 = new string[7];
		shop.TitelColors = new Color[7];
		shop.Minus1Parent = shop.transform;
		foreach(Shop_InGameGUI_Buttons.ButtonTypes type in new[] { Shop_InGameGUI_Buttons.ButtonTypes.Next, Shop_InGameGUI_Buttons.ButtonTypes.Item })
		{
			Shop_InGameGUI_Buttons button = Make("Ingame" + type, shop.transform).AddComponent<Shop_InGameGUI_Buttons>();
			button.ButtonType = type;
			button.CentralScript = shop;
		}
		// The name IngameNext comes from the Ingame prefix plus the enum value Next, as the loop
		// above builds it.
		shop.NextButton = shop.transform.FindChild("IngameNext").gameObject;

		// The array has six entries and each button is stored at its enum value plus two, so every
		// type's value plus two must stay below six. Entries no button fills stay null.
		run.SuitButtons = new GameObject[6];
		foreach(FlyNgui.ButtonTypes type in new[] { FlyNgui.ButtonTypes.Fly, FlyNgui.ButtonTypes.BlackMesa, FlyNgui.ButtonTypes.RocketFire, FlyNgui.ButtonTypes.TimeButton })
		{
			FlyNgui button = Make(type + "Button", ui).AddComponent<FlyNgui>();
			button.ButtonType = type;
			button.PlayerScript = run;
			button.gameObject.SetActive(false);
			run.SuitButtons[(int)type + 2] = button.gameObject;
		}
	}

	static GameObject Button(string name, Transform parent, NGUIControlls.ButtonTypes type, EndScreenServer end, PlayerRun run)
	{
		// Each button gets a sprite, a UIButton, a scale effect and NGUIControlls with its type
		// and links to the end screen and player; Program's Press sends OnPress to these objects
		// by name.
		GameObject button = Make(name, parent);
		button.AddComponent<UISprite>();
		button.AddComponent<UIButton>();
		button.AddComponent<UIButtonScale>();
		NGUIControlls controls = button.AddComponent<NGUIControlls>();
		controls.ButtonType = type;
		controls.EndScreenScript = end;
		controls.PlayerScript = run;
		return button;
	}

	// ---------------- NoInternet ----------------

	static void BuildNoInternet()
	{
		// Clears Roots but not Prefabs and builds only an internet check and a note label. No Fill
		// pass runs for this level.
		Roots.Clear();
		Make("InternetCheck").AddComponent<InternetCheck>();
		Make("NoInternetNote").AddComponent<UILabel>().text = "No connection";
	}
}
