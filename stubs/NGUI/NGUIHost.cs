// Stand-in for NGUI's input side (UICamera's keyboard and toggle handling): the host's `type` / `toggle` commands and
// what `dump` prints of NGUI widgets.
using System.Globalization;
using System.Runtime.CompilerServices;
using UnityEngine;

static class NGUIHost
{
    [ModuleInitializer]
    internal static void Register()
    {
        // type NAME|PATH TEXT: the text typed into the field (as its validation and limit take it), then Enter.
        // On a slider: TEXT is the value it is dragged to (onChange), then the drag ends (onDragFinished).
        Host.Commands["type"] = args =>
        {
            string target = args, text = "";
            int space = args.IndexOf(' ');
            if (space >= 0)
            {
                target = args.Substring(0, space);
                text = args.Substring(space + 1);
            }
            GameObject go = Host.FindTarget(target);
            if (go == null) return;
            UISlider[] sliders = go.GetComponents<UISlider>();
            if (sliders.Length > 0)
            {
                float v;
                if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) { Debug.LogWarning("not a number: " + text); return; }
                sliders[0].value = v;
                if (sliders[0].onDragFinished != null) sliders[0].onDragFinished();
                return;
            }
            UIInput input = Find<UIInput>(target);
            if (input == null) return;
            input.value = input.Validate(text);
            input.Submit();
        };

        // toggle NAME|PATH: as a click on the toggle.
        Host.Commands["toggle"] = args =>
        {
            UIToggle toggle = Find<UIToggle>(args.Trim());
            if (toggle != null && toggle.enabled) toggle.value = !toggle.value;
        };

        Host.Describers.Add(c =>
        {
            if (c is UILabel label) return "text=\"" + label.text + "\"";
            if (c is UIInput input) return "value=\"" + input.value + "\"";
            if (c is UIToggle toggle) return "toggle=" + (toggle.value ? "on" : "off");
            if (c is UIProgressBar bar) return "value=" + bar.value.ToString("0.###", CultureInfo.InvariantCulture);
            if (c is UIButton button && !button.isEnabled) return "isEnabled=false";
            if (c is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName)) return "sprite=" + sprite.spriteName;
            return null;
        });
    }

    static T Find<T>(string nameOrPath) where T : Component
    {
        GameObject go = Host.FindTarget(nameOrPath);
        if (go == null) return null;
        T[] comps = go.GetComponents<T>();
        if (comps.Length > 0) return comps[0];
        Debug.LogWarning("no " + typeof(T).Name + " on " + nameOrPath);
        return null;
    }
}
