using System.Collections.Generic;
using OBTAVEL;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds in code the scenes that Unity would load from its scene files: objects, components
    /// and field values, with blank placeholders for art. Tests load their scenes through these.
    /// </summary>
    public static partial class SceneBuilders
    {
        /// <summary>
        /// Layer of cars, road colliders, small barriers and check zones.
        /// </summary>
        public const int CarsLayer = 8;

        /// <summary>
        /// Layer of the colliders InputManager looks at (ButtonController, MovingControl).
        /// </summary>
        public const int TouchLayer = 9;

        /// <summary>
        /// Fills the layer table and registers a builder for every scene with scripts.
        /// </summary>
        public static void RegisterAll()
        {
            UnityHost.SetLayer(CarsLayer, "Cars");
            UnityHost.SetLayer(TouchLayer, "Touch");
            UnityHost.RegisterScene(Scenes.game, BuildGame);
            UnityHost.RegisterScene(Scenes.MainMenu, BuildMainMenu);
            UnityHost.RegisterScene(Scenes.HomeADSBox, BuildHomeAdsBox);
            UnityHost.RegisterScene(Scenes.RateMeScene, BuildRateMe);
        }

        /// <summary>
        /// Texts of every UI Text that is active, not scaled to nothing and on the screen.
        /// </summary>
        public static List<string> ScreenTexts()
        {
            var texts = new List<string>();
            foreach (Text text in Object.FindObjectsOfType<Text>())
            {
                if (!string.IsNullOrEmpty(text.text) && IsOnScreen(text))
                {
                    texts.Add(text.text.Replace('\n', ' '));
                }
            }
            return texts;
        }

        static bool IsOnScreen(Text text)
        {
            Vector3 scale = text.transform.lossyScale;
            if (!text.gameObject.activeInHierarchy || scale.x == 0 || scale.y == 0)
            {
                return false;
            }
            var screen = new Rect(0, 0, Screen.width, Screen.height);
            Transform t = text.transform;
            while (t.parent is RectTransform)
            {
                t = t.parent;
            }
            if (t.parent == null)
            {
                // Screen-space UI: the rectangle in pixels.
                Rect rect = ((RectTransform)text.transform).GetScreenRect();
                return rect.xMax > screen.xMin && rect.xMin < screen.xMax && rect.yMax > screen.yMin && rect.yMin < screen.yMax;
            }
            // A text in the world (on a panel or a button) is where the camera shows its holder.
            return Camera.main && screen.Contains(Camera.main.WorldToScreenPoint(t.parent.position));
        }

        #region Shared helpers

        /// <summary>
        /// An empty object at a local position.
        /// </summary>
        static GameObject Obj(string name, Transform parent, float x, float y, float z = 0)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// An object showing a blank sprite, scaled to w by h world units.
        /// </summary>
        static SpriteRenderer SpriteObj(string name, Transform parent, float x, float y, float w = 1, float h = 1, float z = 0)
        {
            var go = Obj(name, parent, x, y, z);
            go.transform.localScale = new Vector3(w, h, 1);
            var renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = Blank(name);
            return renderer;
        }

        static BoxCollider2D Box(GameObject go, float w, float h, string tag, int layer, float offset_y = 0)
        {
            go.tag = tag;
            go.layer = layer;
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(w, h);
            box.offset = new Vector2(0, offset_y);
            return box;
        }

        /// <summary>
        /// Placeholder art: a 1x1 sprite.
        /// </summary>
        static Sprite Blank(string name)
        {
            var sprite = Sprite.Create(new Texture2D(1, 1, TextureFormat.RGBA32, false), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// Placeholder sound: silence of the given length.
        /// </summary>
        static AudioClip Clip(string name, float seconds = 1f)
        {
            return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
        }

        static ParticleSystem Particles(string name, Transform parent, float duration = 1f)
        {
            var particles = Obj(name, parent, 0, 0).AddComponent<ParticleSystem>();
            particles.duration = duration;
            return particles;
        }

        static Camera MainCamera()
        {
            var go = Obj("Main Camera", null, 0, 0, -10);
            go.tag = "MainCamera";
            var camera = go.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5;
            return camera;
        }

        /// <summary>
        /// A screen-space canvas covering the whole screen. Its children are placed in pixels.
        /// </summary>
        static RectTransform UiCanvas(string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.AddComponent<Canvas>();
            var rect = (RectTransform)go.transform;
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.zero;
            rect.pivot = Vector2.zero;
            rect.anchoredPosition = Vector2.zero;
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            return rect;
        }

        /// <summary>
        /// A UI rectangle centred at pixel (x, y) of its parent's rectangle, w by h pixels.
        /// </summary>
        static RectTransform UiRect(string name, Transform parent, float x, float y, float w, float h)
        {
            var go = new GameObject(name, typeof(RectTransform));
            var rect = (RectTransform)go.transform;
            rect.SetParent(parent, false);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.zero;
            rect.pivot = new Vector2(0.5f, 0.5f);
            rect.anchoredPosition = new Vector2(x, y);
            rect.sizeDelta = new Vector2(w, h);
            return rect;
        }

        /// <summary>
        /// A UI rectangle filling its parent.
        /// </summary>
        static RectTransform UiFill(string name, Transform parent)
        {
            var rect = UiRect(name, parent, 0, 0, 0, 0);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            return rect;
        }

        static Text UiText(string name, Transform parent, string text, float x, float y, float w = 600, float h = 60)
        {
            var label = UiRect(name, parent, x, y, w, h).gameObject.AddComponent<Text>();
            label.text = text;
            label.raycastTarget = false;
            return label;
        }

        static Image UiImage(string name, Transform parent, float x, float y, float w, float h)
        {
            var image = UiRect(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
            image.sprite = Blank(name);
            return image;
        }

        /// <summary>
        /// A label filling its parent, which takes the taps.
        /// </summary>
        static Text Label(Transform parent, string text)
        {
            var label = UiFill("Label", parent).gameObject.AddComponent<Text>();
            label.text = text;
            label.raycastTarget = false;
            return label;
        }

        /// <summary>
        /// A UI button with a label and the click sound; on_click is its onClick listener.
        /// </summary>
        static Button UiButton(string name, Transform parent, string text, float x, float y, UnityAction on_click, float w = 400, float h = 100)
        {
            var image = UiImage(name, parent, x, y, w, h);
            var button = image.gameObject.AddComponent<Button>();
            button.onClick.AddListener(on_click);
            image.gameObject.AddComponent<ButtonClickSound>();
            Label(image.transform, text);
            return button;
        }

        /// <summary>
        /// A UI toggle with a label; the label's [x] stands for the checkmark graphic.
        /// </summary>
        static Toggle UiToggle(string name, Transform parent, string text, bool on, float x, float y, float w = 560, float h = 56)
        {
            var image = UiImage(name, parent, x, y, w, h);
            var toggle = image.gameObject.AddComponent<Toggle>();
            toggle.isOn = on;
            var label = Label(image.transform, (on ? "[x] " : "[ ] ") + text);
            toggle.onValueChanged.AddListener(value => label.text = (value ? "[x] " : "[ ] ") + text);
            image.gameObject.AddComponent<ButtonClickSound>();
            return toggle;
        }

        /// <summary>
        /// A text in the world, e.g. on a panel that moves in front of the camera. The Text sits
        /// on a child of a plain holder at (x, y), as UI elements are placed in screen pixels.
        /// </summary>
        static Text WorldText(string name, Transform parent, string text, float x, float y)
        {
            var label = Obj("Text", Obj(name, parent, x, y).transform, 0, 0).AddComponent<Text>();
            label.text = text;
            label.raycastTarget = false;
            return label;
        }

        /// <summary>
        /// A world button on the touch layer, found by InputManager under the finger.
        /// </summary>
        static ButtonController WorldButton(string name, Transform parent, ButtonController.Button type, float x, float y, float w, float h, string text = null)
        {
            var renderer = SpriteObj(name, parent, x, y, 1, 1, -1);
            Box(renderer.gameObject, w, h, "Untagged", TouchLayer);
            var button = renderer.gameObject.AddComponent<ButtonController>();
            button.type = type;
            button.sprites = new Sprite[] { Blank(name + "Up"), Blank(name + "Down") };
            if (text != null)
            {
                WorldText("Label", renderer.transform, text, 0, 0);
            }
            return button;
        }

        /// <summary>
        /// Screen pixel of a world point, for scripts that tap world buttons.
        /// </summary>
        public static Vector2 ToScreen(float x, float y)
        {
            return new Vector2(Screen.width * 0.5f + x * PixelsPerUnit, Screen.height * 0.5f + y * PixelsPerUnit);
        }

        /// <summary>
        /// Camera of orthographic size 5: the screen height is 10 world units.
        /// </summary>
        static float PixelsPerUnit
        {
            get { return Screen.height / 10f; }
        }

        #endregion
    }
}
