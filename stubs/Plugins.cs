// Stand-ins for the engine plug-ins the scripts use: TextMesh Pro (TMPro), LeanTween (value and
// scale tweens with the easings and loop the scripts name, run each frame by the engine stand-in),
// Lean Localization (phrases from Resources/Localization.txt, "NAME = Text" lines) and the Spine
// namespace.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = string.Empty;

        public override string ToString()
        {
            return "\"" + text + "\" " + base.ToString();
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}

namespace Spine
{
    public class Skeleton
    {
    }
}

namespace Lean.Localization
{
    public class LeanTranslation
    {
        public string Text;
    }

    public class LeanLocalization
    {
        static Dictionary<string, string> phrases;

        /// <summary>The phrase of that name, or null when there is none.</summary>
        public static LeanTranslation GetTranslation(string name)
        {
            // Phrases come from one Resources text file, split on the first call and then kept,
            // not from the translation sources Lean Localization reads in the scene; in both, a
            // name with no phrase gives null.
            if (phrases == null)
                phrases = Resources.Load<TextAsset>("Localization").text.Split('\n')
                    .Select(line => line.Split(new[] { " = " }, 2, StringSplitOptions.None))
                    .Where(pair => pair.Length == 2)
                    .ToDictionary(pair => pair[0].Trim(), pair => pair[1].TrimEnd('\r'));
            string text;
            return phrases.TryGetValue(name, out text) ? new LeanTranslation { Text = text } : null;
        }
    }
}

public enum LeanTweenType
{
    linear,
    easeInOutQuad,
    punch
}

public class LTDescr
{
    internal float from;
    internal float to;
    internal float duration;
    internal GameObject target;
    internal Vector3 fromScale;
    internal Vector3 toScale;
    float passed;
    bool pingPong;
    LeanTweenType ease = LeanTweenType.linear;
    Action<float> onUpdate;
    Action onComplete;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    /// <summary>
    /// Punch here is the formula sin(3πr)(1−r) of the ratio r, not LeanTween's keyed punch curve;
    /// both begin and end at 0 and swing past it.
    /// </summary>
    public LTDescr setEasePunch()
    {
        return setEase(LeanTweenType.punch);
    }

    public LTDescr setOnUpdate(Action<float> action)
    {
        onUpdate = action;
        return this;
    }

    public LTDescr setOnComplete(Action action)
    {
        onComplete = action;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    /// <summary>Advances the tween; false once it has finished.</summary>
    internal bool Update(float deltaTime)
    {
        if ((object)target != null && target == null)
            return false;
        passed += deltaTime;
        float ratio = Math.Min(passed / duration, 1f);
        float eased = ratio;
        if (ease == LeanTweenType.easeInOutQuad)
            eased = ratio < 0.5f ? 2f * ratio * ratio : 1f - (2f - 2f * ratio) * (2f - 2f * ratio) / 2f;
        else if (ease == LeanTweenType.punch)
            eased = (float)(Math.Sin(ratio * Math.PI * 3) * (1 - ratio));
        if ((object)target != null)
            target.transform.localScale = Vector3.LerpUnclamped(fromScale, toScale, eased);
        else if (onUpdate != null)
            onUpdate(from + (to - from) * eased);
        if (ratio < 1f)
            return true;
        if (pingPong)
        {
            passed = 0f;
            (from, to, fromScale, toScale) = (to, from, toScale, fromScale);
            return true;
        }
        if (onComplete != null)
            onComplete();
        return false;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr value(float from, float to, float time)
    {
        return Add(new LTDescr { from = from, to = to, duration = time });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { target = gameObject, fromScale = gameObject.transform.localScale, toScale = to, duration = time });
    }

    public static void cancelAll()
    {
        tweens.Clear();
    }

    static LTDescr Add(LTDescr tween)
    {
        tweens.Add(tween);
        return tween;
    }

    internal static void Update(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToArray())
            if (!tween.Update(deltaTime))
                tweens.Remove(tween);
    }
}
