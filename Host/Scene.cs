using System;
using System.Collections.Generic;
using System.Reflection;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public sealed class HostOptions
{
    public string DataPath = "save";
    public string ContentUrl = string.Empty;
    public RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
    public string ResourcesPath;
}

/// <summary>What the built scene holds, for the Host's commands and for tests.</summary>
public sealed class BuiltScene
{
    public GameObject Root;
    public GameObject Prefabs;
    public GameObject UI;
    public Camera GameCamera;
    public Camera UICamera;
    public Camera DirectorCamera;
    public GameDirector Director;
    public UIController UIController;
    public UIMain UIMain;
    public UIGameplay UIGameplay;
    public GameplayInputBlocker InputBlocker;
    public UIArtSelection ArtSelection;
    public ScrollRect ArtScroll;
    public ArtTexture ArtTexture;
    public SandboxTexture SandboxTexture;
    public LocalArtsProgressAccess Progress;
    public RemoteContentController RemoteContent;
    /// <summary>Screen areas (fractions of the screen) where UI catches the pointer while the object is active.</summary>
    public readonly List<(GameObject, Rect)> GuiAreas = new List<(GameObject, Rect)>();
    /// <summary>Objects with a screen-wide collider: they get OnMouseDown/OnMouseUp when the pointer is not over UI.</summary>
    public readonly List<GameObject> MouseTargets = new List<GameObject>();

    public void Activate() => Root.SetActive(true);
}

/// <summary>
/// Builds in code the scene a Unity project of this game holds: every object, component, serialized
/// field, prefab and material, under an inactive root that Activate turns on.
/// </summary>
public static partial class Scene
{
    internal static readonly Rect FullScreen = new Rect(0f, 0f, 1f, 1f);

    /// <summary>AESKeyProvider.AESKey: scene data, the key the remote content is encrypted with.</summary>
    public static byte[] AESKey => new byte[] { 0x3A, 0x91, 0x5C, 0x07, 0xE2, 0x4F, 0xB8, 0x16, 0x6D, 0xC3, 0x29, 0x8E, 0x50, 0xF4, 0x1B, 0xA7 };

    public static BuiltScene Current { get; private set; }

    public static BuiltScene Build(HostOptions options)
    {
        Unload();
        Player.DataPath = options.DataPath;
        Player.Platform = options.Platform;
        Player.ResourcesPath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(options.ResourcesPath)
            ? System.IO.Path.Combine(AppContext.BaseDirectory, "Resources") : options.ResourcesPath);
        BuiltScene s = new BuiltScene();
        Current = s;
        s.Prefabs = Player.CreateRoot("Prefabs");
        Prefabs p = BuildPrefabs(s.Prefabs.transform);
        s.Root = Player.CreateRoot("Scene");
        Transform root = s.Root.transform;
        World w = new World();
        Managers m = BuildCamerasAndManagers(s, root, p, options);
        BuildWorld(s, root, m, w);
        BuildUI(s, root, m, w, p);
        BuildCrossPromo(s, root);
        m.GtmLoader.Reload();
        return s;
    }

    /// <summary>Ends the previous scene (OnDisable runs, so static events lose its listeners) and forgets the player's state.</summary>
    public static void Unload()
    {
        foreach (GameObject go in new List<GameObject>(Player.AllGameObjects))
        {
            if (go.transform.parent == null)
            {
                go.SetActive(false);
            }
        }
        Current = null;
        Player.Reset();
        InAppManager.Instance = null;
        foreach (Type t in new[] { typeof(ArtDB), typeof(BuildSettingsDB), typeof(OffersFactory), typeof(InAppDB), typeof(CommonVisual) })
        {
            typeof(DBs.SingleCashedDB<>).MakeGenericType(t).GetField("dbInstance", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
        }
        typeof(ArtDBHelper).GetField("galleryArtInfos", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
    }

    /// <summary>Sets a serialized field (private ones too) anywhere in the component's type hierarchy; throws if there is none.</summary>
    public static T Set<T>(T target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return target;
            }
        }
        throw new MissingFieldException("Scene: " + target.GetType().Name + " has no field '" + field + "'");
    }

    /// <summary>A public parameterless handler of the target's most derived type, as a UnityAction; throws if there is none.</summary>
    public static UnityAction Handler(object target, string method)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
            {
                return (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, m);
            }
        }
        throw new MissingMethodException("Scene: " + target.GetType().Name + " has no handler '" + method + "'");
    }

    private static GameObject Node(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    private static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    private static RectTransform Panel(string name, Transform parent, bool active = true)
    {
        return Add<RectTransform>(name, parent, active);
    }

    private static Image Img(string name, Transform parent, Sprite sprite = null, bool active = true)
    {
        Image image = Add<Image>(name, parent, active);
        image.sprite = sprite;
        return image;
    }

    private static Image Blocker(string name, Transform parent, bool active)
    {
        Image image = Img(name, parent, null, active);
        image.color = Color.clear;
        return image;
    }

    private static TextMeshProUGUI Tmp(string name, Transform parent, string text, bool active = true)
    {
        TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent, active);
        t.text = text;
        return t;
    }

    private static Button Btn(string name, Transform parent, object target, string method, string label = null, Sprite sprite = null)
    {
        Image image = Img(name, parent, sprite);
        Button button = image.gameObject.AddComponent<Button>();
        button.onClick.AddListener(Handler(target, method));
        if (label != null)
        {
            Tmp("Label", image.transform, label);
        }
        return button;
    }

    private static Material Mat(string name)
    {
        return new Material { name = name };
    }

    private static Sprite LoadSprite(string path)
    {
        Sprite s = Resources.Load<Sprite>(path);
        if (s == null)
        {
            s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 1f);
            s.name = System.IO.Path.GetFileName(path);
        }
        return s;
    }
}
