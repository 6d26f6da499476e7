/*
 * Turns the player's text lines into input for the game. Run takes the first word as the command
 * and the rest of the line as its argument, then calls the UI camera or the engine host. After
 * each input it advances the engine one frame, so the effect shows before the next line. Errors
 * and the command list go to the writer given to the constructor, and Point parses the X Y pair
 * for touch and drag. Only quit makes Run return false; blank and unknown lines return true.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The player's commands, one a line: click NAME, press NAME, release NAME, touch X Y, drag X Y, lift,
    /// wait SECONDS, screen, quit. Each input runs one frame after it; wait runs frames for that many seconds.
    /// </summary>
    public class Commands
    {
        readonly TextWriter output;

        public Commands(TextWriter output) { this.output = output; }

        /// <summary>Runs one command; false when it asks to quit.</summary>
        public bool Run(string line)
        {
            // The count of 2 keeps everything after the command word in one piece, so "click Play
            // Button" gives the argument "Play Button"; the Trim below drops any spaces left
            // between the two.
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            // A blank line does nothing and keeps the reading loop going.
            if (words.Length == 0) return true;
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click":
                    // The frame runs even when no object took the tap, so time still moves on.
                    if (!UICamera.Tap(argument)) output.WriteLine("Nothing active is called " + argument);
                    EngineHost.Frame();
                    break;
                case "press":
                case "release":
                    GameObject target = UICamera.FindTarget(argument);
                    if (target == null) output.WriteLine("Nothing active is called " + argument);
                    else UICamera.Press(target, words[0] == "press");
                    EngineHost.Frame();
                    break;
                case "touch":
                case "drag":
                    float x, y;
                    // A bad point sends no input and runs no frame.
                    if (!Point(argument, out x, out y)) { output.WriteLine("Usage: " + words[0] + " X Y"); break; }
                    if (words[0] == "touch") EngineHost.Touch(x, y);
                    else EngineHost.Drag(x, y);
                    EngineHost.Frame();
                    break;
                case "lift":
                    EngineHost.Lift();
                    EngineHost.Frame();
                    break;
                case "wait":
                    float seconds;
                    // Invariant culture, so "0.5" reads the same on any locale; a bad number runs
                    // no frames at all.
                    if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { output.WriteLine("Usage: wait SECONDS"); break; }
                    EngineHost.Run(seconds);
                    break;
                case "screen":
                    foreach (string text in Display.Labels()) output.WriteLine(text);
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("Commands: click NAME, press NAME, release NAME, touch X Y, drag X Y, lift, wait SECONDS, screen, quit");
                    break;
            }
            return true;
        }

        /// <summary>
        /// True only for exactly two numbers: "10 20" gives x 10 and y 20, while "10" or "10 20 30"
        /// fails. Both outs are set first because the &amp;&amp; chain may stop before it assigns
        /// them.
        /// </summary>
        static bool Point(string argument, out float x, out float y)
        {
            string[] parts = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            x = y = 0f;
            return parts.Length == 2
                && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
        }
    }
}
