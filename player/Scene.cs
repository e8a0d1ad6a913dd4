// The scene the engine would load from the game's scene file: the managers, the camera, the event
// system, the level bounds and a Canvas holding every UI panel, built inactive, filled, then activated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

public static class Scene
{
	/// <summary>
	/// The UI panels of src/, one child of the Canvas each, named after its class (with the stage
	/// button and the score display that nothing creates).
	/// </summary>
	static readonly Type[] Panels = {
		typeof(UILaunchPanel), typeof(UIMainMenuPanel), typeof(UIStageSelectPanel), typeof(UIHUD),
		typeof(UICountDownPanel), typeof(UITipsPanel), typeof(UIStorePanel), typeof(UISettingsPanel),
		typeof(UICreditsPanel), typeof(UIConfirmationPanel), typeof(UIResultPanel), typeof(UISpellEffectPanel),
		typeof(UILevelBuilderPanel), typeof(UILogPanel), typeof(ScoreDisplay), typeof(UIStageSelectButton)
	};

	/// <summary>Components a script needs beside itself on its object.</summary>
	static readonly Dictionary<Type, Type[]> Beside = new Dictionary<Type, Type[]> {
		{ typeof(UIPulse), new[] { typeof(Text) } },
		{ typeof(UISetIntOverTime), new[] { typeof(Text) } },
		{ typeof(UITypewriterText), new[] { typeof(Text) } },
		{ typeof(UIFader), new[] { typeof(CanvasGroup) } },
		{ typeof(UIColourPulse), new[] { typeof(UIFader), typeof(Image) } },
		{ typeof(UIFillOverTimeEffect), new[] { typeof(Image) } },
		{ typeof(CopyCanvasAlpha), new[] { typeof(CanvasGroup) } },
		{ typeof(UIHUD), new[] { typeof(UIFader) } },
		{ typeof(Button), new[] { typeof(Image) } },
		{ typeof(BloomPulser), new[] { typeof(FastMobileBloom) } },
		{ typeof(EnableCamera), new[] { typeof(Camera) } },
		{ typeof(DestroyOnAudioClipEnd), new[] { typeof(AudioSource) } },
	};

	/// <summary>By field name: the components on the part the field points at that its users look up.</summary>
	static readonly Dictionary<string, Type[]> LookedUp = new Dictionary<string, Type[]> {
		{ "BaseWorldSelectObject", new[] { typeof(UIWorldSelectButton) } },
		{ "storeButtonBase", new[] { typeof(UIStoreButton) } },
		{ "SpellObjectBase", new[] { typeof(UISpellButton) } },
		{ "ObjectCreateButton", new[] { typeof(UIObjectCreateButton) } },
		{ "BaseWorldObjectPanel", new[] { typeof(UIWorldObjectPanel) } },
		{ "BaseBehaviourPanel", new[] { typeof(UIBehaviourPanel) } },
		{ "BehaviourBar", new[] { typeof(BehaviourPanelBase) } },
		{ "EditInputFieldPanel", new[] { typeof(UIInputField) } },
		{ "BehaviourDataContainerPanel", new[] { typeof(UIBehaviourDataContainerPanel) } },
		{ "BaseBehaviourDataPanel", new[] { typeof(UIBehaviourDataPanel) } },
		{ "StarBaseObject", new[] { typeof(Image) } },
		{ "sharePanelMover", new[] { typeof(UISharePanel) } },
		{ "addPanelMover", new[] { typeof(UIWatchAddPanel) } },
		{ "faderCanvas", new[] { typeof(UIFader) } },
	};

	/// <summary>
	/// Parts named otherwise than their field, as in the scene file: the level's objects sit under
	/// "CubeParent", which ScoreDisplay looks up by name, and the cubes under "Cubes".
	/// </summary>
	static readonly Dictionary<string, string> PartNames = new Dictionary<string, string> {
		{ "WorldObjectParent", "CubeParent" }, { "CubeParent", "Cubes" },
	};

	/// <summary>
	/// The field whose object holds a panel's other parts (`a/b`: b inside a), so hiding it hides
	/// them; after a colon, only the parts named; a later `;` part wins. UIMover parts move on
	/// their own and stay outside.
	/// </summary>
	static readonly Dictionary<Type, string> Holder = new Dictionary<Type, string> {
		{ typeof(UILaunchPanel), "fader" }, { typeof(UIStageSelectPanel), "panel/scaler" },
		{ typeof(UIStorePanel), "storeFader" }, { typeof(UISettingsPanel), "settingsFader" },
		{ typeof(UICreditsPanel), "panel" }, { typeof(UIConfirmationPanel), "panel" },
		{ typeof(UITipsPanel), "tipsFaderPanel" }, { typeof(UIResultPanel), "resultsPanelFader" },
		{ typeof(UIWorldSelectButton), "WorldButton;WorldButton/LockImage:starsRequiredText" }, { typeof(UILogPanel), "scrollView:text" },
	};

	/// <summary>
	/// The button that calls a handler, by `Type.Method`: the field holding it (`a.b`: field b of the
	/// part in field a). Other panel handlers are called by the buttons of the panel's holder part.
	/// </summary>
	static readonly Dictionary<string, string> Buttons = new Dictionary<string, string> {
		{ "UIWorldSelectButton.OnClick", "WorldButton" }, { "UIStageSelectButton.OnClickStart", "startButton" },
		{ "UIStoreButton.OnClickButton", "itemButton" }, { "UIResultPanel.OnClickNextLevel", "nextButtonControl.NextButton" },
		{ "UISharePanel.OnClickTwitter", "twitterButton" }, { "UISharePanel.OnClickFacebook", "facebookButton" },
		{ "UISpellButton.OnCick", "spellButton" }, { "UILaunchPanel.OnClickPlayGame", "SelectLevelButton" },
		{ "UILaunchPanel.OnClickQuit", "QuitLevelButton" }, { "UILaunchPanel.OnClickRestart", "RestartLevelButton" },
		{ "UILaunchPanel.OnClickTips", "TipButton" }, { "UILaunchPanel.OnClickExitGame", "QuitGameButton" },
		{ "UITipsPanel.OnClickPrevious", "previousButton" }, { "UITipsPanel.OnClickNext", "nextButton" },
		{ "UITipsPanel.OnClickConfirm", "confirmButton" }, { "UITipsPanel.OnClickBack", "backButton" },
	};

	/// <summary>The names of the panel handlers that a button, toggle, slider or field calls.</summary>
	static readonly Regex Handler = new Regex("^On.*(Click|Cick|Edit|Change|Toggle|Drag)");

	/// <summary>The parts that exist once in the scene, which a field of their type points at.</summary>
	static readonly Dictionary<Type, Component> once = new Dictionary<Type, Component>();

	/// <summary>
	/// Builds the scene for the mode, as loading the game's scene would. LoadScene("Launch") builds
	/// it again in play mode.
	/// </summary>
	public static void Build(GameMode mode)
	{
		SceneManager.sceneBuilder = Load;
		once.Clear();
		var roots = new List<GameObject>();
		Func<string, Type[], GameObject> root = (name, types) => {
			GameObject go = Make(name, null);
			foreach (Type t in types) Add(go, t);
			roots.Add(go);
			return go;
		};

		// The music is playing before the GameController starts (in test mode, a level at once).
		root("SoundController", new[] { typeof(SoundController) }).GetComponent<SoundController>().mixer = new AudioMixer(Enum.GetNames(typeof(SoundChannel)));
		root("MusicManager", new[] { typeof(RandomMusic), typeof(MusicManager) }).GetComponent<MusicManager>().musicList = new List<string> { "BoxCat_04", "BoxCat_29" };
		root("GameController", new[] { typeof(GameController) }).GetComponent<GameController>().currentGameMode = mode;
		root("ObjectPool", new[] { typeof(ObjectPool) });
		BackgroundController background = root("BackgroundController", new[] { typeof(BackgroundController) }).GetComponent<BackgroundController>();
		background.CubeSpawnPoints = new[] { -1, 1 }.Select(side => {
			GameObject point = Make(side < 0 ? "SpawnPointLeft" : "SpawnPointRight", background.transform);
			point.transform.position = new Vector3(side * 12f, 0f, 0f);
			point.transform.localScale = new Vector3(1f, 8f, 1f);
			return point;
		}).ToArray();
		root("AnalyticsController", new[] { typeof(AnalyticsController) });
		root("Main Camera", new[] { typeof(EnableCamera), typeof(ResolutionPositioner), typeof(BloomPulser) }).tag = "MainCamera";
		root("EventSystem", new[] { typeof(EventSystem), typeof(DragThresholdUtil) });
		root("Bounds", new[] { typeof(BoxCollider), typeof(BoundsCollision) });
		root("SafetyNet", new[] { typeof(BoxCollider), typeof(SafetyCollision) }).transform.position = new Vector3(0f, -9f, 0f);
		// The two destroy helpers that nothing adds sit on a one-shot sound that goes when its clip ends.
		root("OneShotSound", new[] { typeof(DestroyOnAudioClipEnd), typeof(DestroyAfterTime) })
			.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/SFX/Blank");

		GameObject canvas = root("Canvas", new[] { typeof(RectTransform) });
		foreach (Type panel in Panels)
			once[panel] = Add(Make(panel.Name, canvas.transform), panel);
		// The score display fades with the HUD.
		((CopyCanvasAlpha)Add(once[typeof(ScoreDisplay)].gameObject, typeof(CopyCanvasAlpha))).toCopy = once[typeof(UIHUD)].GetComponent<CanvasGroup>();
		// Its Awake already logs to the canvas's log panel.
		root("SocialMediaController", new[] { typeof(SocialMediaController) });
		foreach (GameObject go in roots) Fill(go);

		// The HUD's spell button shows a charge overlay per cast left, children named 1 to 6, as
		// the store button shows its charges.
		foreach (UISpellButton button in canvas.GetComponentsInChildren<UISpellButton>(true))
			Numbered(button.spellOverlayBase);
		foreach (UIStoreButton button in canvas.GetComponentsInChildren<UIStoreButton>(true))
			button.charges = Numbered(button.spellPanel.transform).Select(t => t.gameObject).ToArray();
		// The spell banner's text carries its movers in the order the panel takes them (slow,
		// haste in, haste out, unmove left, unmove right), a pulse and a typewriter.
		Text banner = ((UISpellEffectPanel)once[typeof(UISpellEffectPanel)]).spellText;
		foreach (var offset in new[] { new Vector3(0f, 200f), new Vector3(-800f, 0f), new Vector3(800f, 0f), new Vector3(-20f, 0f), new Vector3(20f, 0f) })
			((UIMover)Add(banner.gameObject, typeof(UIMover), true)).positionOffset = offset;
		Add(banner.gameObject, typeof(UIPulse));
		Add(banner.gameObject, typeof(UITypewriterText));
		foreach (UIStageSelectStarPanel stars in canvas.GetComponentsInChildren<UIStageSelectStarPanel>(true))
			stars.StarBaseObject.GetComponent<Image>().type = Image.Type.Filled;

		foreach (GameObject go in roots) go.SetActive(true);
	}

	static void Load(string sceneName)
	{
		if (sceneName == "Launch")
			Build(GameMode.Play);
		else
			Debug.LogError("No scene " + sceneName);
	}

	/// <summary>A new object under parent (a UI object under the Canvas); a root starts inactive.</summary>
	static GameObject Make(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent == null) go.SetActive(false);
		if (parent is RectTransform) go.AddComponent<RectTransform>();
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>Adds the component after what it needs beside it; only once unless many.</summary>
	static Component Add(GameObject go, Type type, bool many = false)
	{
		Component have = go.GetComponent(type);
		if (have != null && !many) return have;
		Type[] needs;
		if (Beside.TryGetValue(type, out needs))
			foreach (Type need in needs) Add(go, need);
		return go.AddComponent(type);
	}

	static IEnumerable<Transform> Numbered(Transform parent)
	{
		return Enumerable.Range(1, 6).Select(i => Make(i.ToString(), parent).transform).ToList();
	}

	/// <summary>
	/// The generic filler: each null public field of a game component that is a component or a
	/// GameObject gets a part, a child named after the field, filled in turn; strings, lists and
	/// arrays get empty ones, as the engine's serializer never leaves them null.
	/// </summary>
	static void Fill(GameObject go)
	{
		foreach (Component c in go.GetComponents<Component>().Where(c => c.GetType().Assembly == typeof(GameController).Assembly))
		{
			FieldInfo[] fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
			var parents = fields.ToDictionary(f => f, f => c.transform);
			string specs;
			if (Holder.TryGetValue(c.GetType(), out specs))
				foreach (string[] spec in specs.Split(';').Select(s => s.Split(':')))
				{
					Transform holder = c.transform;
					foreach (string name in spec[0].Split('/'))
						holder = Of(Part(c, fields.First(f => f.Name == name), holder));
					foreach (FieldInfo f in fields.Where(f => f.FieldType != typeof(UIMover) && (spec.Length == 1 || spec[1].Split(' ').Contains(f.Name))))
						parents[f] = holder;
				}
			foreach (FieldInfo f in fields)
				Part(c, f, parents[f]);
		}
		foreach (Transform child in go.transform.Cast<Transform>().ToList())
			Fill(child.gameObject);
	}

	/// <summary>
	/// Why the user cannot reach handler `method` of c, or null when they can: the button that calls
	/// it (or the panel part holding it) must be seen, interactable and not covered. Methods that no
	/// button calls are always reached.
	/// </summary>
	public static string Refusal(Component c, string method)
	{
		string key = c.GetType().Name + "." + method, path, specs;
		Object part = c;
		if (Buttons.TryGetValue(key, out path))
			part = (Object)path.Split('.').Aggregate((object)c, (o, f) => o.GetType().GetField(f).GetValue(o));
		else if (!c.GetType().Name.StartsWith("UI") || !Handler.IsMatch(method))
			return null;
		else if (Holder.TryGetValue(c.GetType(), out specs) && !(specs = specs.Split(';')[0]).Contains(":"))
			part = (Object)c.GetType().GetField(specs.Split('/').Last()).GetValue(c);
		Transform t = Of(part);
		Button button = t.GetComponent<Button>();
		if (!t.gameObject.activeInHierarchy || !Commands.Seen(t))
			return "its button is hidden";
		if (button != null && !button.interactable)
			return "its button is not interactable";
		if (c is UISpellButton && UIHUD.instance.SpellBlocker.activeInHierarchy)
			return "its button is covered";
		return null;
	}

	static Transform Of(Object part)
	{
		return part is GameObject ? ((GameObject)part).transform : ((Component)part).transform;
	}

	/// <summary>
	/// The part a field points at: kept when set, the scene's one when there is one, else made under
	/// parent with what its users look up on it; a button object carries its name as its caption.
	/// </summary>
	static Object Part(Component owner, FieldInfo f, Transform parent)
	{
		Type t = f.FieldType;
		object value = f.GetValue(owner);
		if (value is Object && (Object)value != null) return (Object)value;
		if (value != null || f.IsInitOnly) return null;
		if (t == typeof(string)) f.SetValue(owner, string.Empty);
		else if (t.IsArray) f.SetValue(owner, Array.CreateInstance(t.GetElementType(), 0));
		else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(owner, Activator.CreateInstance(t));
		if (t != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)) return null;

		Component single;
		if (once.TryGetValue(t, out single))
		{
			f.SetValue(owner, single);
			return single;
		}
		string name;
		GameObject go = Make(PartNames.TryGetValue(f.Name, out name) ? name : f.Name, parent);
		Type[] looked;
		if (LookedUp.TryGetValue(f.Name, out looked))
			foreach (Type l in looked) Add(go, l);
		if (t == typeof(GameObject))
		{
			if (f.Name.EndsWith("button", StringComparison.OrdinalIgnoreCase))
				((Text)Add(Make("Text", go.transform), typeof(Text))).text = f.Name;
			f.SetValue(owner, go);
			return go;
		}
		Component part = typeof(Transform).IsAssignableFrom(t) ? go.transform : Add(go, t);
		f.SetValue(owner, part);
		return part;
	}
}
