using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>The renderer's stand-in: what the interface shows, as the texts of the labels that can be seen.</summary>
    public static class Display
    {
        public static List<string> Labels()
        {
            var lines = new List<string>();
            foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
                if (label.enabled && label.text.Length > 0 && label.finalAlpha > 0.01f)
                    lines.Add(label.name + ": " + label.text.Replace("\n", " / "));
            return lines;
        }
    }
}
