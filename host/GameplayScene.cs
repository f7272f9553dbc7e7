/*
 * Registers a builder for the "Gameplay" scene, then on each load makes one root object for each
 * manager script, sets the few fields given inline, and gives every inspector field still null a
 * placeholder. Make adds the script, runs its setter and calls Fill. Fill asks Placeholder for a
 * value for each null field. Placeholder recurses into arrays and into the components it creates,
 * whose own fields Fill fills in turn. The build runs while the engine is loading, so no Awake
 * runs until every object here exists. The order of the Make calls is the order of the engine's
 * object list, which sets the order of Start and Update in a frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZENBEVANGames;

/// <summary>
/// Builds the "Gameplay" scene as its scene file would: the objects, their scripts, and the fields
/// that Unity's inspector sets. No art: every clip, material, image and text is a blank placeholder
/// named after its field.
/// </summary>
public static class GameplayScene
{
    public static void Register()
    {
        // Only the builder is stored: LoadScene runs it on every load of "Gameplay", reloads
        // included, so each object below is made anew each time.
        SceneManager.Register("Gameplay", Build);
    }

    // The fields that Unity's inspector shows: public ones and [SerializeField] ones.
    public static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        // GetFields on a derived type does not return private fields declared in its base classes,
        // so private [SerializeField] fields of a base class are skipped. Public inherited fields
        // are included, and static fields are excluded.
        return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));
    }

    static void Build()
    {
        // Every network and every ad kind is switched on, and Admob_PRI 2 and Unity_PRI 1 give
        // each network its place in AdManager's queue.
        Make<AdManager>("AdManager", ads => ads.adsSwitch = new AdsSwitch
        {
            AdmobSwitch = true, AdmobRewardSwitch = true, AdmobInterstitalSwitch = true, AdmobBannerSwitch = true,
            UnitySwitch = true, UnityRewardSwitch = true, UnityInterstitalSwitch = true, Admob_PRI = 2, Unity_PRI = 1
        });
        // UIManager starts before GameManager, whose Start enters play after a restart.
        Make<UIManager>("Canvas");
        Make<GameManager>("GameManager");
        Make<SoundManager>("SoundManager");
        Make<ScoreManager>("ScoreManager");
        Make<CoinManager>("CoinManager");
        Make<GemManager>("GemManager");
        Make<GradeManager>("GradeManager");
        // Each name becomes a prefab that carries an Animator and a SimplePepleA. The array is set
        // here, so Fill leaves it alone and the characters get no placeholders.
        Make<PlayersManager>("PlayersManager", p => p.players = new[] { "Fox", "Panda", "Rabbit", "Tiger" }.Select(Character).ToArray());
        Make<DailyRewardController>("DailyRewardController");
        // GetRandomReward adds 1 to the exclusive top of Range, so each doubly reward is 2 or 3,
        // one hour apart.
        Make<DailyDoublyController>("DailyDoublyController", d =>
        {
            d.rewardHours = 1;
            d.minRewardValue = 2;
            d.maxRewardValue = 3;
        });
        // Strings must be set here: Placeholder has no case for string and returns null for it.
        Make<AppInfo>("AppInfo", app =>
        {
            app.shareText = "How many walls can you pass?";
            app.androidUrl = "https://play.google.com/store/apps/details?id=com.zenbevan.game";
            app.shareSubject = "My walls";
            app.googlePlayStoreHomepage = "https://play.google.com/store/apps/developer?id=ZENBEVAN+Games";
        });
        Make<PlayerController>("Player");
        Make<SkyMoving>("Sky");
        Make<SphereMoving>("Sphere");
        // Vector3 is a struct, so Fill never sees these fields as null; any value-type field not
        // set here keeps its default.
        Make<JumpArc>("Jump", jump =>
        {
            jump.pointA = new Vector3(0, 0, 0);
            jump.pointB = new Vector3(4, 1, 0);
            jump.time = 1.5f;
        });
    }

    /// <summary>
    /// Prefab makes an asset object, which AddComponent does not wake, so SimplePepleA's Awake runs
    /// only on the live copies that Instantiate makes. Fill is not run here, so these scripts keep
    /// their own initial field values.
    /// </summary>
    static GameObject Character(string name)
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.AddComponent<Animator>();
        prefab.AddComponent<SimplePepleA>();
        return prefab;
    }

    static void Make<T>(string name, Action<T> set = null) where T : MonoBehaviour
    {
        // The setter runs before Fill, so the values it gives are kept and are not replaced with
        // placeholders.
        T script = new GameObject(name).AddComponent<T>();
        set?.Invoke(script);
        Fill(script);
    }

    // Gives each field that the scene has not set an object of its type, named after the field.
    static void Fill(Component component)
    {
        foreach (FieldInfo field in SerializedFields(component.GetType()))
        {
            // Only null references count as unset. An array given by the setter is kept whole even
            // if its elements are null.
            if (field.GetValue(component) == null)
            {
                field.SetValue(component, Placeholder(field.FieldType, field.Name));
            }
        }
    }

    /// <summary>
    /// Any other type, such as string or a plain class, gives null, and the field stays null.
    /// </summary>
    static object Placeholder(Type type, string name)
    {
        if (type.IsArray)
        {
            // Every array gets four elements, named after the field with 0 to 3 appended. For
            // example, SoundManager.animal becomes clips animal0 to animal3, as many as the four
            // characters given to PlayersManager.
            Array items = Array.CreateInstance(type.GetElementType(), 4);
            for (int i = 0; i < items.Length; i++)
            {
                items.SetValue(Placeholder(type.GetElementType(), name + i), i);
            }
            return items;
        }
        if (type == typeof(GameObject))
        {
            return new GameObject(name);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject holder = new GameObject(name);
            // The Image is added before the Button, so GetComponent<Image> on the holder finds it.
            if (type == typeof(Button))
            {
                holder.AddComponent<Image>();
            }
            // AddComponent exists only as a generic method, so it is called by reflection with the
            // field's type. Fill then recurses: a RewardedCoinsController field gets a holder
            // whose coinsTxt and rewardTxt become Texts, and whose gemTxts becomes four Texts,
            // gemTxts0 to gemTxts3.
            Component component = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(holder, null);
            Fill(component);
            return component;
        }
        if (type == typeof(AudioClip))
        {
            // The length of 1 means AudioSource.isPlaying turns false one second of game time
            // after Play, unless the source loops.
            return new AudioClip { name = name, length = 1f };
        }
        if (type == typeof(AnimationClip) || type == typeof(Material))
        {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        return null;
    }
}
