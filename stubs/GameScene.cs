// Stand-in for the game's Unity scene, which is not part of this code: it builds in code what the scene
// holds. A CGameLogic with its screens, animators, services and level data; every serialized part of the
// screens as a child object with the named component (parts sit under the screen, or under the part named
// in Parents); the prefabs of a letter, a flying key text and the flight animator; 20 keys and 10 progress
// sprites; the colour schemes; and each button's target and message. Positions are in a 640-unit-wide
// screen whose top edge is y = 0.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class GameScene
{
    // A button sends "On" + its name less "Button" to its screen, but for these.
    private static readonly Dictionary<string, string> Messages = new Dictionary<string, string>
    {
        { "_ThumbsButton", "OnThumbButton" }, { "_MenuBack", "OnMenu" }, { "_UseHintButton", "OnHint" },
        { "_AskFacebookButton", "OnExposeAd" },
    };

    private static readonly Dictionary<string, string> Parents = new Dictionary<string, string>
    {
        { "_KeyboardPanel", "_BottomPanel" }, { "_NextPanel", "_BottomPanel" },
        { "_AskFacebookButton", "_KeyboardPanel" }, { "_UseHintButton", "_KeyboardPanel" },
        { "_AskFacebookLabel", "_AskFacebookButton" }, { "_UseHintLabel", "_UseHintButton" },
        { "_NextButton", "_NextPanel" }, { "_SeeAllButton", "_NextPanel" }, { "_Info", "_NextPanel" },
        { "_PlusCoin", "_NextPanel" }, { "_PlusOne", "_NextPanel" }, { "_PlusThirty", "_NextPanel" },
        { "_PlusCoinSprite", "_PlusCoin" }, { "_Icon", "_IconLayout" }, { "_TypeLabel", "_TypeLayout" },
        { "_LetterGridFirstRow", "_LettersLayout" }, { "_LetterGridSecondRow", "_LettersLayout" },
        { "_LevelIndicator", "_ProgressPanel" }, { "_Level", "_LevelIndicator" },
        { "_CoinIcon", "_CoinIndicator" }, { "_CoinsLabel", "_CoinIndicator" },
    };

    private static readonly Dictionary<string, Vector3> Positions = new Dictionary<string, Vector3>
    {
        { "_ThumbsButton", new Vector3(40, -40, 0) }, { "_Eye", new Vector3(100, -40, 0) },
        { "_Menu", new Vector3(600, -40, 0) }, { "_MenuBack", new Vector3(600, -40, 0) },
        { "_ProgressPanel", new Vector3(220, -40, 0) }, { "_CoinIndicator", new Vector3(420, -40, 0) },
        { "_NotifyButton", new Vector3(320, -100, 0) }, { "_IconLayout", new Vector3(320, 0, 0) },
        { "_LetterGridFirstRow", new Vector3(50, 0, 0) }, { "_LetterGridSecondRow", new Vector3(50, -90, 0) },
        { "_Grid", new Vector3(20, -200, 0) },
    };

    // Parts placed up from the bottom edge of the screen.
    private static readonly Dictionary<string, Vector3> FromBottom = new Dictionary<string, Vector3>
    {
        { "_UseHintButton", new Vector3(160, 40, 0) }, { "_AskFacebookButton", new Vector3(480, 40, 0) },
        { "_NextButton", new Vector3(320, 150, 0) }, { "_SeeAllButton", new Vector3(320, 150, 0) },
        { "_Info", new Vector3(320, 60, 0) }, { "_PlusCoin", new Vector3(320, 220, 0) },
    };

    public static CGameLogic Load()
    {
        CGameLogic logic = null;
        EngineHost.Load(() => logic = Build());
        return logic;
    }

    private static CGameLogic Build()
    {
        float height = 640 / Camera.main.aspect;
        GameObject assets = new GameObject("Assets");
        assets.SetActive(false);

        CGameLogic logic = new GameObject("GameLogic").AddComponent<CGameLogic>();
        logic._GameScreenTransition = height - 100;
        logic._ColorSchemes = new[]
        {
            Scheme(new Color(0.93f, 0.33f, 0.31f), new Color(1, 0.85f, 0.8f)), Scheme(new Color(0.2f, 0.6f, 0.55f), new Color(0.54f, 1, 0.92f)),
            Scheme(new Color(0.25f, 0.4f, 0.7f), new Color(0.8f, 0.87f, 1)), Scheme(new Color(0.55f, 0.35f, 0.65f), new Color(0.92f, 0.85f, 1)),
            Scheme(new Color(0.26f, 0.23f, 0.21f), new Color(1, 0.84f, 0.4f)),
        };
        CLevelDAO levels = Child(logic.transform, "LevelData").AddComponent<CLevelDAO>();
        levels._GameLogic = logic;
        Wire(logic, logic, levels, height);

        CGameScreen screen = logic._GameScreen;
        CGuessLetterGUI letter = Child(assets.transform, "Letter").AddComponent<CGuessLetterGUI>();
        letter._Letter = Child(letter.transform, "Text").AddComponent<TextMesh>();
        letter._Dot = Child(letter.transform, "Dot");
        screen._LetterPrefab = letter.gameObject;
        screen._KeyTextPrefab = Child(assets.transform, "KeyText").AddComponent<TextMesh>().gameObject;
        screen._FlightAnimatorPrefab = Child(assets.transform, "FlightAnimator").AddComponent<CFlightAnimator>().gameObject;
        screen._PlusCoinColor = new Color(1, 0.84f, 0.2f);
        screen._PlusCoinFlyColor = Color.white;

        Transform keyboard = screen._KeyboardPanel.transform;
        screen._Keyboard = Enumerable.Range(0, 20).Select(i => Key(keyboard, i, height)).ToArray();
        screen._ProgressBar = Enumerable.Range(0, 10).Select(i => Child(screen._ProgressPanel.transform, "Bar" + i).AddComponent<FUISprite>()).ToArray();
        screen._Icon.AddComponent<FUIPlane>();
        BoxCollider2D blocker = screen._InputBlocker.AddComponent<BoxCollider2D>();
        blocker.size = new Vector2(2000, 4000);
        screen._InputBlocker.transform.localPosition = new Vector3(320, -1000, -1);

        foreach (GameObject part in new[] { logic._ThumbsScreen.gameObject, logic._HintsScreen.gameObject, logic._InfoScreen.gameObject,
            logic._MenuScreen.gameObject, screen._NotifyForm.gameObject, screen._UnlockForm.gameObject, screen._InputBlocker, screen._NextPanel })
        {
            part.SetActive(false);
        }
        return logic;
    }

    // Makes each part of the owner that the scene would hold, then the parts of those parts. The current
// screen is chosen at the start, and the prefabs are made apart.
    private static void Wire(Component owner, CGameLogic logic, CLevelDAO levels, float height)
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.FieldType == typeof(CGameLogic)) field.SetValue(owner, logic);
            else if (field.FieldType == typeof(CLevelDAO)) field.SetValue(owner, levels);
            else if ((typeof(Component).IsAssignableFrom(field.FieldType) || field.FieldType == typeof(GameObject)) && field.Name != "_CurrentScreen"
                && !field.Name.EndsWith("Prefab"))
            {
                Part(owner, field, logic, levels, height);
            }
        }
    }

    private static object Part(Component owner, FieldInfo field, CGameLogic logic, CLevelDAO levels, float height)
    {
        object value = field.GetValue(owner);
        if (value != null) return value;
        string parent;
        FieldInfo parentField = Parents.TryGetValue(field.Name, out parent) ? owner.GetType().GetField(parent) : null;
        Transform under = parentField != null ? TransformOf(Part(owner, parentField, logic, levels, height)) : owner.transform;
        GameObject obj = Child(under, field.Name.TrimStart('_'));
        Vector3 position;
        if (Positions.TryGetValue(field.Name, out position)) obj.transform.position = position;
        if (FromBottom.TryGetValue(field.Name, out position)) obj.transform.position = position - new Vector3(0, height, 0);
        value = field.FieldType == typeof(GameObject) ? (object)obj : obj.AddComponent(field.FieldType);
        field.SetValue(owner, value);
        FUIButton button = value as FUIButton;
        if (button != null)
        {
            string message;
            button._Target = owner.gameObject;
            button._Message = Messages.TryGetValue(field.Name, out message) ? message : "On" + obj.name.Replace("Button", "");
        }
        if (value is Component) Wire((Component)value, logic, levels, height);
        return value;
    }

    private static Transform TransformOf(object part)
    {
        return part is GameObject ? ((GameObject)part).transform : ((Component)part).transform;
    }

    private static GameObject Child(Transform parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent;
        return child;
    }

    private static CKeyboardLetterGUI Key(Transform keyboard, int index, float height)
    {
        CKeyboardLetterGUI key = Child(keyboard, "Key" + index).AddComponent<CKeyboardLetterGUI>();
        key._Index = index;
        key._Label = Child(key.transform, "Label").AddComponent<TextMesh>();
        key.transform.position = new Vector3(32 + 64 * (index % 10), 200 - 80 * (index / 10) - height, 0);
        return key;
    }

    private static CColorScheme Scheme(Color primary, Color icon)
    {
        return new CColorScheme { _Primary = primary, _Icon = icon, _PressDown = primary.WithAlpha(0.6f) };
    }
}
