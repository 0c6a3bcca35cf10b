/*
 * Static wrappers that build a GThreadParams target and pass it to GTransitions.To to tween a
 * GameObject's sprite colour, position, z rotation or scale. Cancel, complete and pause are handed
 * on to GTransitions by object. The fade helpers read the SpriteRenderer on the object itself and
 * change only its alpha, so that object needs one. ShowItem and HideItem either set alpha at once
 * or fade it, for one object or for every SpriteRenderer under it, and run the callback once.
 */
using UnityEngine;

public static class GEffects
{
    public static bool CancelTransition(GameObject obj)
    {
        return GTransitions.CancelThread(obj);
    }

    public static bool CompleteTransition(GameObject obj)
    {
        return GTransitions.CompleteThread(obj);
    }

    public static void PauseTransition(GameObject obj, bool pause)
    {
        GTransitions.PauseThread(obj, pause);
    }

    public static void FadeIn(GameObject obj, float time, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();
        var sprite = obj.GetComponent<SpriteRenderer>();
        // Copies the current colour so the RGB stays the same and only alpha heads to 1.
        param.color = sprite.color;
        param.color.a = 1;
        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }

    public static void FadeOut(GameObject obj, float time, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();
        var sprite = obj.GetComponent<SpriteRenderer>();
        // Same as FadeIn, but the target alpha is 0.
        param.color = sprite.color;
        param.color.a = 0;
        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }

    /// <summary>
    /// Sets the sprite's alpha to from at once before tweening, so the fade always starts there.
    /// For example, Fade(obj, 1, 0.2f, 0.8f) snaps to 0.2 and then goes to 0.8 over one second.
    /// </summary>
    public static void Fade(GameObject obj, float time, float from, float to, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();
        var sprite = obj.GetComponent<SpriteRenderer>();
        Color color = sprite.color;
        color.a = from;
        sprite.color = color;
        param.color = color;
        param.color.a = to;
        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }

    public static void ColorFade(GameObject obj, float time, Color from, Color to, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();
        var sprite = obj.GetComponent<SpriteRenderer>();
        // Snaps to from first; the tween then runs towards to.
        sprite.color = from;
        param.color = to;
        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }

    /// <summary>
    /// The offset is taken from the world position at call time, so Move(obj, 1, 1, -1) on an
    /// object at (2,3) targets (3,2). The Vector2 keeps only x and y.
    /// </summary>
    public static void Move(GameObject obj, float time, float dx, float dy, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        Vector2 pos = obj.transform.position;
        GThreadParams param = new GThreadParams();
        param.position = new Vector2(pos.x + dx, pos.y + dy);
        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.POSITION, onStart, onEnd);
    }

    public static void MoveTo(GameObject obj, float time, float x, float y, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();
        param.position = new Vector2(x, y);
        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.POSITION, onStart, onEnd);
    }

    public static void Rotate(GameObject obj, float time, float angle, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        // The target is the current z Euler angle plus angle, read at call time. eulerAngles gives
        // z in the range 0 to 360, so a z of 350 with angle 20 targets 370.
        Vector3 rotation = obj.transform.rotation.eulerAngles;
        GThreadParams param = new GThreadParams();
        param.rotation = rotation.z + angle;
        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.ROTATION, onStart, onEnd);
    }

    public static void RotateTo(GameObject obj, float time, float angle, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();
        param.rotation = angle;
        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.ROTATION, onStart, onEnd);
    }

    /// <summary>
    /// sx and sy are absolute target scales, not factors of the current scale.
    /// </summary>
    public static void Scale(GameObject obj, float time, float sx, float sy, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();
        param.scale = new Vector2(sx, sy);
        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.SCALE, onStart, onEnd);
    }

    /// <summary>
    /// When hierarchy is false, only obj's own SpriteRenderer is used. A time of 0 sets alpha to 1
    /// at once and calls callback right away; any other time fades alpha from 0 to 1 and calls
    /// callback at the end.
    /// </summary>
    public static void ShowItem(GameObject obj, float time = 0, Callback callback = null, bool hierarchy = false)
    {
        if (!hierarchy)
        {
            var sprite = obj.GetComponent<SpriteRenderer>();
            if (time == 0)
            {
                Color color = sprite.color;
                color.a = 1;
                sprite.color = color;

                if (callback != null)
                    callback();
            }
            else
                Fade(sprite.gameObject, time, 0, 1, 0, null, callback);
            return;
        }

        // GetComponentsInChildren includes obj's own renderer as well as those on its descendants.
        var sprites = obj.GetComponentsInChildren<SpriteRenderer>();
        if (time == 0)
        {
            foreach (var spr in sprites)
            {
                Color color = spr.color;
                color.a = 1;
                spr.color = color;
            }
            if (callback != null)
                callback();
        }
        else
        {
            // Every sprite fade ends in the same closure, and the shared called flag lets only the
            // first fade to finish run callback. If no sprites are found, callback never runs.
            bool called = false;
            foreach (var spr in sprites)
            {
                Fade(spr.gameObject, time, 0, 1, 0, null, () =>
                {
                    if (!called)
                    {
                        if (callback != null)
                            callback();
                        called = true;
                    }
                });
            }
        }
    }
    /// <summary>
    /// Mirror of ShowItem: alpha goes to 0, and fades run from 1 to 0.
    /// </summary>
    public static void HideItem(GameObject obj, float time = 0, Callback callback = null, bool hierarchy = false)
    {
        if (!hierarchy)
        {
            var sprite = obj.GetComponent<SpriteRenderer>();
            if (time == 0)
            {
                Color color = sprite.color;
                color.a = 0;
                sprite.color = color;

                if (callback != null)
                    callback();
            }
            else
                Fade(sprite.gameObject, time, 1, 0, 0, null, callback);
            return;
        }

        var sprites = obj.GetComponentsInChildren<SpriteRenderer>();
        if (time == 0)
        {
            foreach (var spr in sprites)
            {
                Color color = spr.color;
                color.a = 0;
                spr.color = color;
            }
            if (callback != null)
                callback();
        }
        else
        {
            bool called = false;
            foreach (var spr in sprites)
            {
                Fade(spr.gameObject, time, 1, 0, 0, null, () =>
                {
                    if (!called)
                    {
                        if (callback != null)
                            callback();
                        called = true;
                    }
                });
            }
        }
    }
}
